using System;
using System.ComponentModel;
using System.Drawing;

namespace EvreRex.iMenu
{
    /// <summary>
    /// Four margins given in 96-DPI pixels and kept in screen pixels, by the scale from SetDpiScale
    /// </summary>
    public class Margins : INotifyPropertyChanged
    {
        private static SizeF m_DpiScale = new SizeF(1, 1);
        private int m_Left;
        private int m_Top;
        private int m_Right;
        private int m_Bottom;

        /// <summary>
        /// Raised when one of the margins changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the Margins class
        /// </summary>
        /// <param name="left">The left margin in 96-DPI pixels</param>
        /// <param name="top">The top margin in 96-DPI pixels</param>
        /// <param name="right">The right margin in 96-DPI pixels</param>
        /// <param name="bottom">The bottom margin in 96-DPI pixels</param>
        public Margins(int left, int top, int right, int bottom)
        {
            m_Left = (int)(left * m_DpiScale.Width);
            m_Top = (int)(top * m_DpiScale.Height);
            m_Right = (int)(right * m_DpiScale.Width);
            m_Bottom = (int)(bottom * m_DpiScale.Height);
        }
        /// <summary>
        /// Sets the scale by which values given in 96-DPI pixels are multiplied
        /// </summary>
        /// <param name="scale">The screen's DPI over 96, on each axis</param>
        public static void SetDpiScale(SizeF scale)
        {
            m_DpiScale = scale;
        }
        /// <summary>
        /// Gets the left margin in screen pixels, or sets it in 96-DPI pixels
        /// </summary>
        public int Left
        {
            get { return m_Left; }
            set { SetMargin(ref m_Left, (int)(value * m_DpiScale.Width), "Left"); }
        }
        /// <summary>
        /// Gets the top margin in screen pixels, or sets it in 96-DPI pixels
        /// </summary>
        public int Top
        {
            get { return m_Top; }
            set { SetMargin(ref m_Top, (int)(value * m_DpiScale.Height), "Top"); }
        }
        /// <summary>
        /// Gets the right margin in screen pixels, or sets it in 96-DPI pixels
        /// </summary>
        public int Right
        {
            get { return m_Right; }
            set { SetMargin(ref m_Right, (int)(value * m_DpiScale.Width), "Right"); }
        }
        /// <summary>
        /// Gets the bottom margin in screen pixels, or sets it in 96-DPI pixels
        /// </summary>
        public int Bottom
        {
            get { return m_Bottom; }
            set { SetMargin(ref m_Bottom, (int)(value * m_DpiScale.Height), "Bottom"); }
        }
        private void SetMargin(ref int margin, int value, string name)
        {
            if (margin != value)
            {
                margin = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(name));
                }
            }
        }
    }
}
