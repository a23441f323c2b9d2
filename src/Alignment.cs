namespace EvreRex.iMenu
{
    /// <summary>
    /// The position of an item's text within its cell
    /// </summary>
    public enum Alignment
    {
        /// <summary>Top edge, left side</summary>
        TopLeft,
        /// <summary>Top edge, centred</summary>
        TopCenter,
        /// <summary>Top edge, right side</summary>
        TopRight,
        /// <summary>Middle, left side</summary>
        MiddleLeft,
        /// <summary>Middle, centred</summary>
        MiddleCenter,
        /// <summary>Middle, right side</summary>
        MiddleRight,
        /// <summary>Bottom edge, left side</summary>
        BottomLeft,
        /// <summary>Bottom edge, centred</summary>
        BottomCenter,
        /// <summary>Bottom edge, right side</summary>
        BottomRight
    }
}
