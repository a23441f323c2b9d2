namespace EvreRex.iMenu
{
    /// <summary>
    /// How an item looks while it is pressed
    /// </summary>
    public enum AnimationTypesOnClick
    {
        /// <summary>The pressed item's image is drawn larger</summary>
        ZoomIn,
        /// <summary>The pressed item's image is drawn smaller</summary>
        ZoomOut,
        /// <summary>The pressed item shows the image at its ImageIndexPressed</summary>
        UsePressedImage,
        /// <summary>The whole page shrinks away when the item is clicked</summary>
        ZoomOutWholePage
    }
}
