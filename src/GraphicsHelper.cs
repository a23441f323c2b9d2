using System;
using System.Drawing;

namespace EvreRex.iMenu
{
    /// <summary>
    /// Drawing helpers for the iMenu
    /// </summary>
    internal static class GraphicsHelper
    {
        /// <summary>
        /// Draws the text within the bounds, placed by the format
        /// </summary>
        internal static void DrawString(Graphics e, Font font, string text, Brush brush, Rectangle bounds, StringFormat format)
        {
            e.DrawString(text, font, brush, bounds, format);
        }
    }
}
