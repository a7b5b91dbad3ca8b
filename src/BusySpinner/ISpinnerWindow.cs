namespace caltevia.Common.WPF.MVVM.BusySpinner
{
    /// <summary>
    /// A common interface used internally for spinner windows
    /// </summary>
    public interface ISpinnerWindow
    {
        /// <summary>
        /// Starts the closing procedure
        /// </summary>
        void BeginClose();
    }
}
