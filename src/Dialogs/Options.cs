using System;

namespace caltevia.Common.WPF.MVVM.Dialogs
{
    /// <summary>
    /// Specifies the dialog result.
    /// </summary>
    public enum WindowDialogResult
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unset,
        /// <summary>
        /// User pressed Ok
        /// </summary>
        OK,
        /// <summary>
        /// User pressed Cancel
        /// </summary>
        Cancel,
        /// <summary>
        /// User pressed Close (title bar X button)
        /// </summary>
        CloseButton
    }

    /// <summary>
    /// Defines the window instance mode (independent vs single instance, or single instance per a given ID)
    /// </summary>
    public enum WindowInstanceMode
    {
        /// <summary>
        /// Open multiple instances of the same window
        /// </summary>
        Independent,
        /// <summary>
        /// Open only a single instance of the window
        /// </summary>
        SingleInstance,
        /// <summary>
        /// Open only a single window per a given ID
        /// </summary>
        SingleInstancePerId,
    }

    /// <summary>
    /// Defines window opening behavior
    /// </summary>
    [Flags]
    public enum ShowWindowOptions
    {
        /// <summary>
        /// Use defaults
        /// </summary>
        UseDefaults,
        /// <summary>
        /// Keep the ViewModel instance after the dialog
        /// </summary>
        DoNotDisposeViewModel = 1,
        /// <summary>
        /// Close and reopen if re-opening
        /// </summary>
        CloseAndReopen = 2,
        /// <summary>
        /// Replace the ViewModel if rebinding to associated view
        /// </summary>
        ReplaceViewModelOnReuse = 4
    }

    /// <summary>
    /// Options for linking ViewModels to the window's OnRequestClose method
    /// </summary>
    [Flags]
    public enum OnCloseActionOptions
    {
        /// <summary>
        /// No special action needed
        /// </summary>
        None = 0, 
        /// <summary>
        /// A unique OnCloseAction should be created each time the ViewModel is constructed
        /// </summary>
        UniquePerViewModel = 1,
        /// <summary>
        /// Link the OnCloseAction to the ViewModel instance
        /// </summary>
        LinkToViewModel = 2
    }
}
