using System;

namespace EvreRex.iMenu
{
    /// <summary>
    /// One entry of an iMenuPage: a text and an image taken from an image list
    /// </summary>
    public class iMenuItem
    {
        /// <summary>
        /// A method which will be told of a change to an iMenuItem
        /// </summary>
        /// <param name="sender">The object which reports the change</param>
        /// <param name="item">The iMenuItem which was changed, added or removed</param>
        public delegate void ItemChangedEventHandler(object sender, iMenuItem item);

        private string m_Text;
        private int m_ImageIndex = -1;
        private int m_ImageIndexPressed = -1;
        private iMenuImageList m_iMenuImages;

        /// <summary>
        /// Raised when a property of this item changes, so the page it is on can be repainted
        /// </summary>
        internal event ItemChangedEventHandler ItemChanged;

        /// <summary>
        /// Gets or sets the text shown in the item's cell
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                OnItemChanged();
            }
        }
        /// <summary>
        /// Gets or sets the index of the item's image in iMenuImages
        /// </summary>
        public int ImageIndex
        {
            get { return m_ImageIndex; }
            set
            {
                m_ImageIndex = value;
                OnItemChanged();
            }
        }
        /// <summary>
        /// Gets or sets the index of the image in iMenuImages shown while the item is pressed
        /// </summary>
        public int ImageIndexPressed
        {
            get { return m_ImageIndexPressed; }
            set
            {
                m_ImageIndexPressed = value;
                OnItemChanged();
            }
        }
        /// <summary>
        /// Gets or sets the image list which ImageIndex and ImageIndexPressed point into
        /// </summary>
        public iMenuImageList iMenuImages
        {
            get { return m_iMenuImages; }
            set
            {
                m_iMenuImages = value;
                OnItemChanged();
            }
        }
        private void OnItemChanged()
        {
            if (this.ItemChanged != null)
            {
                this.ItemChanged(this, this);
            }
        }
    }
}
