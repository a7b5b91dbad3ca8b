using System;

namespace caltevia.Common.WPF.MVVM.Images
{
    /// <summary>
    /// Defines Uri resources for commonly used images
    /// </summary>
    public static class WpfResourceUris
    {
        #region Fields
        // base url for images
        private const string BaseUrl = "pack://application:,,,/caltevia.Common.WPF.MVVM.Dev;component/Images/";

        // uris for each image
        internal const string FolderNewUrl = BaseUrl + "folder-new.png";
        /// <summary>
        /// Each image path is the pack base plus a file name, so the image must be bundled under
        /// Images with a Resource build action in that assembly.
        /// </summary>
        internal const string FolderUrl = BaseUrl + "folder.png";
        internal const string FolderOpenUrl = BaseUrl + "folder_open.png";
        internal const string FolderSmallUrl = BaseUrl + "folder_small.png";
        #endregion
    }
}
