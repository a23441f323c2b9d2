using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EvreRex.Library
{
    /// <summary>
    /// A container which shows a background picture that controls placed on it, such as the
    /// iMenu, can show through
    /// </summary>
    public class TransparentContainer : Panel, INotifyPropertyChanged
    {
        private Bitmap m_BackGroundImage;

        /// <summary>
        /// Raised when BackGroundImage changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the picture shown at the top-left corner, unscaled
        /// </summary>
        public Bitmap BackGroundImage
        {
            get { return m_BackGroundImage; }
            set
            {
                m_BackGroundImage = value;
                Invalidate();
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("BackGroundImage"));
                }
            }
        }
        /// <summary>
        /// Paints the background colour, then the BackGroundImage over it
        /// </summary>
        /// <param name="e">The paint event arguments</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (m_BackGroundImage != null)
            {
                e.Graphics.DrawImage(m_BackGroundImage, new Rectangle(Point.Empty, m_BackGroundImage.Size));
            }
        }
    }
}
