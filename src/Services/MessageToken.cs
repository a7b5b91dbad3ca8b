using caltevia.Common.WPF.MVVM.ViewModels.Base;

namespace caltevia.Common.WPF.MVVM.Services
{
    /// <summary>
    /// The message names view models send through the shared messenger.
    /// </summary>
    public static class MessageToken
    {
        /// <summary>
        /// Messages handled by <see cref="ShellWindowViewModelBase"/>; each is sent with the
        /// child's <see cref="ClosableViewViewModelBase"/>.
        /// </summary>
        public static class ShellWindow
        {
            /// <summary>
            /// Asks the shell to open, or select, a child window.
            /// </summary>
            public const string RequestOpenChildWindow = ShellWindowViewModelBase.Message_RequestOpen;

            /// <summary>
            /// Asks the shell to close a child window.
            /// </summary>
            public const string RequestCloseChildWindow = "ShellWindow.RequestClose";
        }
    }
}
