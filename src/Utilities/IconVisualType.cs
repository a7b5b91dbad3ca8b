namespace caltevia.Common.WPF.MVVM.Utilities
{
    /// <summary>
    /// Defines commonly used icons
    /// </summary>
    public enum IconVisualType
    {
        /// <summary>
        /// Upload arrow icon
        /// </summary>
        Upload,
        /// <summary>
        /// Download arrow icon
        /// </summary>
        Download,
        /// <summary>
        /// Fullscreen icon
        /// </summary>
        Fullscreen,
        /// <summary>
        /// Reload icon
        /// </summary>
        Reload,
        /// <summary>
        /// Three dots icon
        /// </summary>
        ShowMore,
        /// <summary>
        /// SetWallpaper icon
        /// </summary>
        SetWallpaper,
        /// <summary>
        /// Magnifying glass icon
        /// </summary>
        Search,
        /// <summary>
        /// Image picture icon
        /// </summary>
        Image,
        /// <summary>
        /// Eye icon
        /// </summary>
        Eye,
        /// <summary>
        /// Overlapped squares icon
        /// </summary>
        Similarity
    }
}
