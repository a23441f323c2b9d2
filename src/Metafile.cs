using System;
using System.Drawing;

namespace EvreRex.iMenu
{
    /// <summary>
    /// An image loaded from a file, as TImage.GetImageMetaFile gives it
    /// </summary>
    public class Metafile
    {
        private Bitmap m_Image;

        internal Metafile(string fileName, bool useColorKey)
        {
            // The file is copied into memory, so it is not kept open.
            using (Bitmap file = new Bitmap(fileName))
            {
                m_Image = new Bitmap(file);
            }
            if (useColorKey)
            {
                m_Image.MakeTransparent(m_Image.GetPixel(0, 0));
            }
        }
        /// <summary>
        /// Gets the size of the image in pixels
        /// </summary>
        /// <returns>The size of the image</returns>
        public Size Size()
        {
            return m_Image.Size;
        }
        /// <summary>
        /// Draws the image stretched into the given bounds
        /// </summary>
        /// <param name="e">The Graphics context</param>
        /// <param name="bounds">The left and top edges in X and Y, the right and bottom edges in Width and Height</param>
        public void DrawPicture(Graphics e, Rectangle bounds)
        {
            e.DrawImage(m_Image, Rectangle.FromLTRB(bounds.X, bounds.Y, bounds.Width, bounds.Height));
        }
    }
}
