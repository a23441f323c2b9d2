using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace EvreRex.iMenu
{
    /// <summary>
    /// The pages of an iMenu. Adding or removing a page raises PropertyChanged, and a change to
    /// any item of any page reaches the handlers given to AddItemChangedHandler
    /// </summary>
    public class iMenuPages : Collection<iMenuPage>, INotifyPropertyChanged
    {
        private iMenuItem.ItemChangedEventHandler m_ItemChanged;

        /// <summary>
        /// Raised with PropertyName "PAGES_PROPERTY_NAME" when a page is added or removed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Adds a handler which is told of every change to an item of any page, present or later
        /// </summary>
        /// <param name="handler">The handler to add</param>
        public void AddItemChangedHandler(iMenuItem.ItemChangedEventHandler handler)
        {
            m_ItemChanged += handler;
        }
        /// <summary>
        /// Inserts a page and listens to its items
        /// </summary>
        protected override void InsertItem(int index, iMenuPage item)
        {
            base.InsertItem(index, item);
            item.Items.ItemChanged += new iMenuItem.ItemChangedEventHandler(OnItemChanged);
            OnPropertyChanged();
        }
        /// <summary>
        /// Removes a page and stops listening to its items
        /// </summary>
        protected override void RemoveItem(int index)
        {
            this[index].Items.ItemChanged -= new iMenuItem.ItemChangedEventHandler(OnItemChanged);
            base.RemoveItem(index);
            OnPropertyChanged();
        }
        /// <summary>
        /// Replaces a page by removing the old one and inserting the new one
        /// </summary>
        protected override void SetItem(int index, iMenuPage item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }
        /// <summary>
        /// Removes every page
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
            if (m_ItemChanged != null)
            {
                m_ItemChanged(sender, item);
            }
        }
        private void OnPropertyChanged()
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("PAGES_PROPERTY_NAME"));
            }
        }
    }
}
