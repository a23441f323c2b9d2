namespace EvreRex.iMenu
{
    /// <summary>
    /// The direction in which the pages are swiped
    /// </summary>
    public enum ScrollModes
    {
        /// <summary>Pages are swiped to the left and to the right</summary>
        LeftAndRight,
        /// <summary>Pages are swiped upwards and downwards</summary>
        UpAndDown
    }
}
