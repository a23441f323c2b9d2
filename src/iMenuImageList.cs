using System;
using System.ComponentModel;

namespace EvreRex.iMenu
{
    /// <summary>
    /// A list of images which iMenuItems share and point into by index
    /// </summary>
    public class iMenuImageList : Component
    {
        private TImageCollection m_Images = new TImageCollection();

        /// <summary>
        /// Gets the images of this list
        /// </summary>
        public TImageCollection Images
        {
            get { return m_Images; }
        }
    }
}
