using System;

namespace EvreRex.iMenu
{
    /// <summary>
    /// Settings for running on Windows CE devices
    /// </summary>
    public static class WinCESettings
    {
        private static bool m_UsePngLibrary;

        /// <summary>
        /// Gets or sets whether files are drawn through the Windows CE library PNGNative.dll; off by default
        /// </summary>
        public static bool UsePngLibrary
        {
            get { return m_UsePngLibrary; }
            set { m_UsePngLibrary = value; }
        }
    }
}
