using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using caltevia.Common.WPF.MVVM.ViewModels.Base;

namespace caltevia.Common.WPF.MVVM.Dialogs
{
    /// <summary>
    /// Provides easy to use (static) methods for opening dialogs/windows.
    /// </summary>
    public static class ModalDialogService
    {
        /// <summary>
        /// Occurs when an exception gets thrown while displaying a dialog.
        /// This is handy, if the window did not successfully open because
        /// the dialog instance was null etc.
        /// </summary>
        public static event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// The opened windows are stored here, so CloseAllWindows() can close them all.
        /// </summary>
        private static readonly List<Window> openedWindows;

        /// <summary>
        /// Is true, when CloseAllWindows() was called.
        /// </summary>
        private static bool allWindowsClosing;

        /// <summary>
        /// Initializes static members of the <see cref="ModalDialogService" /> class.
        /// </summary>
        static ModalDialogService()
        {
            // The list is touched without locking, so every call into this class has to come from
            // the thread that owns the windows.
            openedWindows = new List<Window>();
            allWindowsClosing = false;
        }

        /// <summary>
        /// Creates a new instance of the given window type and shows it as modal dialog.
        /// </summary>
        /// <typeparam name="TView">The type of the view.</typeparam>
        /// <param name="viewModel">The view model.</param>
        /// <returns>A nullable <see cref="bool"/> value that signifies how a window was closed.</returns>
        /// <exception cref="System.InvalidOperationException">Gets thrown when an exception occured when
        /// this method was called. The exception is wrapped in this case.
        /// (Note, that no exception gets thrown if the hosting window got closed. In this case
        /// the result property of the HostedDialog is set to <code>null</code>).
        /// </exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? ShowDialog<TView>(DialogViewModelBase viewModel)
            where TView : Window, new()
        {
            var window = new TView();
            return ShowDialog(window, viewModel);
        }

        /// <summary>
        /// Shows the specified view as modal dialog.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="viewModel">The view model.</param>
        /// <returns>A nullable <see cref="bool"/> value that signifies how a window was closed.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? ShowDialog(Window view, DialogViewModelBase viewModel)
        {
            try
            {
                view.DataContext = viewModel;

                // Closing the view makes ShowDialog return, which then detaches both handlers and
                // unregisters the window.
                EventHandler<DialogResultEventArgs> dialogResultHandler = (sender, args) => view.Close();
                CancelEventHandler cancelEventHandler = (sender, args) =>
                    {
                        // During CloseAllWindows the view model's CanClose veto is skipped, so a
                        // bulk close cannot be refused by a single dialog.
                        if (!allWindowsClosing && !viewModel.ShouldClose())
                        {
                            args.Cancel = true;
                        }
                    };

                // Registered before ShowDialog blocks, so CloseAllWindows can reach this window
                // while its dialog loop is running.
                openedWindows.Add(view);
                view.Closing += cancelEventHandler;
                viewModel.Closed += dialogResultHandler;
                // Blocks until the window closes; the view model's Result, not the return value of
                // Window.ShowDialog, is what gets returned.
                try
                {
                    view.ShowDialog();
                }
                finally
                {
                    viewModel.Closed -= dialogResultHandler;
                    view.Closing -= cancelEventHandler;
                }
                openedWindows.Remove(view);
                return viewModel.Result;
            }
            catch (Exception ex)
            {
                // A failing ShowDialog has already detached both handlers; the list entry is undone
                // here.
                openedWindows.Remove(view);
                // With no subscriber the exception is rethrown unchanged; with one, the caller
                // receives null as the result.
                if (!OnUnhandledException(view, new UnhandledExceptionEventArgs(ex, false)))
                {
                    throw;
                }

                return null;
            }
        }

        /// <summary>
        /// Calls the Close() method of the opened <see cref="Window"/>s.
        /// </summary>
        /// <returns>A value indicating if all windows were closed.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CloseAllWindows()
        {
            bool allWindowsClosed = true;
            // A copy is iterated because each closing ShowDialog call removes its own window from
            // openedWindows during the loop.
            var windows = new List<Window>(openedWindows);
            // Newest first, so nested modal dialogs close from the innermost outward; for windows
            // A, B, C opened in that order, C closes first.
            windows.Reverse();

            // Set before any Close call so the Closing handlers stop consulting CanClose for the
            // rest of the loop.
            allWindowsClosing = true;
            foreach (var window in windows)
            {
                try
                {
                    window.Close();
                }
                catch
                {
                    // A failing window does not stop the loop; the remaining windows are still
                    // closed and only the result turns false.
                    allWindowsClosed = false;
                }
            }

            // Reset only after the loop, and not in a finally block, so this stays true if Close
            // throws something the catch above cannot absorb.
            allWindowsClosing = false;
            return allWindowsClosed;
        }

        /// <summary>
        /// Raises the UnhandledException event.
        /// </summary>
        /// <param name="currentWindow">The current window.</param>
        /// <param name="e">The <see cref="UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        /// <returns><code>true</code> if an exception handler handled the exception first, otherwise <code>false</code>.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool OnUnhandledException(Window currentWindow, UnhandledExceptionEventArgs e)
        {
            // Copied into a local so that an unsubscribe between the null check and the call
            // cannot leave a null delegate.
            var handler = UnhandledException;
            if (handler != null)
            {
                handler.Invoke(currentWindow, e);
                // Having a subscriber counts as handled, whatever the subscriber does with the
                // exception.
                return true;
            }

            return false;
        }
    }
}
