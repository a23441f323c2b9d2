using System;
using System.Collections.ObjectModel;

namespace EvreRex.iMenu
{
    /// <summary>
    /// The items of an iMenuPage, which reports every change to its items and
    /// every item added or removed
    /// </summary>
    public class iMenuItemCollection : Collection<iMenuItem>
    {
        /// <summary>
        /// Raised when an item is added or removed, or an item's property changes
        /// </summary>
        internal event iMenuItem.ItemChangedEventHandler ItemChanged;

        /// <summary>
        /// Inserts an item and listens to its changes
        /// </summary>
        protected override void InsertItem(int index, iMenuItem item)
        {
            base.InsertItem(index, item);
            item.ItemChanged += new iMenuItem.ItemChangedEventHandler(OnItemChanged);
            OnItemChanged(this, item);
        }
        /// <summary>
        /// Removes an item and stops listening to it
        /// </summary>
        protected override void RemoveItem(int index)
        {
            iMenuItem item = this[index];
            item.ItemChanged -= new iMenuItem.ItemChangedEventHandler(OnItemChanged);
            base.RemoveItem(index);
            OnItemChanged(this, item);
        }
        /// <summary>
        /// Replaces an item by removing the old one and inserting the new one
        /// </summary>
        protected override void SetItem(int index, iMenuItem item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }
        /// <summary>
        /// Removes every item
        /// </summary>
        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
        private void OnItemChanged(object sender, iMenuItem item)
        {
            if (this.ItemChanged != null)
            {
                this.ItemChanged(sender, item);
            }
        }
    }
}
