using System;
using System.Drawing;
using System.IO;

namespace EvreRex.iMenu
{
    /// <summary>
    /// An item image: a bitmap set in code, else a bitmap set in the designer, else a file
    /// </summary>
    public class TImage
    {
        private Bitmap m_ImageFromBitmap;
        private Bitmap m_ImageInDesigner;
        private string m_ImageFromFile;
        private bool m_UseColorKey;
        private Metafile m_MetaFile;

        /// <summary>
        /// Gets or sets the bitmap set in code
        /// </summary>
        public Bitmap ImageFromBitmap
        {
            get { return m_ImageFromBitmap; }
            set { m_ImageFromBitmap = value; }
        }
        /// <summary>
        /// Gets or sets the bitmap set in the designer
        /// </summary>
        public Bitmap ImageInDesigner
        {
            get { return m_ImageInDesigner; }
            set { m_ImageInDesigner = value; }
        }
        /// <summary>
        /// Gets or sets the name of the image file; a relative name starts from the application's folder
        /// </summary>
        public string ImageFromFile
        {
            get { return m_ImageFromFile; }
            set
            {
                m_ImageFromFile = value;
                m_MetaFile = null;
            }
        }
        /// <summary>
        /// Gets or sets whether the colour of the top-left pixel is drawn transparent
        /// </summary>
        public bool UseColorKey
        {
            get { return m_UseColorKey; }
            set
            {
                m_UseColorKey = value;
                m_MetaFile = null;
            }
        }
        /// <summary>
        /// Gets the Metafile of ImageFromFile, loaded once; null when a bitmap is set or there is no such file
        /// </summary>
        /// <returns>The Metafile, or null</returns>
        public Metafile GetImageMetaFile()
        {
            if (m_ImageFromBitmap != null || m_ImageInDesigner != null || String.IsNullOrEmpty(m_ImageFromFile))
            {
                return null;
            }
            if (m_MetaFile == null)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, m_ImageFromFile);
                if (File.Exists(path))
                {
                    m_MetaFile = new Metafile(path, m_UseColorKey);
                }
            }
            return m_MetaFile;
        }
    }
}
