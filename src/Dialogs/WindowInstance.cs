using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using caltevia.Common.Core.Logging;
using caltevia.Common.WPF.MVVM.Helpers;
using caltevia.Common.WPF.MVVM.ViewModels.Base;

namespace caltevia.Common.WPF.MVVM.Dialogs
{
    /// <summary>Provides window management capabilities that can be used to manage the WPF windows in a MVVM friendly manner.</summary>
    public class WindowInstance : IIdProvider
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly LogProviderLogger logger = new LogProviderLogger(typeof(WindowInstance));

        /// <summary>
        /// The view model of the window (may be null).
        /// </summary>
        private DialogViewModelBase viewModel;

        /// <summary>
        /// Indicates that the window got closed programmatically.
        /// </summary>
        private bool closedProgrammatically;

        /// <summary>
        /// The window action list contains a weak reference to an optional window view model.
        /// </summary>
        private readonly List<WindowActionItem> windowActionList;

#region Properties

        /// <summary>
        /// Gets the Window that is associated with this <see cref="WindowInstance"/>.
        /// </summary>
        /// <value>Returns the window.</value>
        public Window Window { get; private set; }

        /// <summary>
        /// Gets a value indicating whether to try to dispose the assigned datacontext if the window gets closed.
        /// </summary>
        /// <value>Returns true if set, otherwise false.</value>
        public bool TryDisposeDataContext { get; private set; }

        /// <summary>
        /// Gets the DialogResult.
        /// </summary>
        /// <value>Returns the DialogResult.</value>
        public WindowDialogResult? DialogResult { get; private set; }

#endregion

        /// <summary>Initializes a new instance of the <see cref="WindowInstance" /> class.</summary>
        /// <param name="window">The WPF window object which is to be managed by this WindowController.</param>
        /// <param name="tryDisposeDataContext">
        /// If set to <c>true</c> the assigned window data context which implements IDisposable gets disposed after the window is closed.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal WindowInstance(Window window, bool tryDisposeDataContext)
        {
            this.Window = window;
            this.TryDisposeDataContext = tryDisposeDataContext;

            // Only a DialogViewModelBase gets Loaded and Closed wiring; any other DataContext
            // leaves viewModel null.
            this.viewModel = this.Window.DataContext as DialogViewModelBase;
            if (this.viewModel != null)
            {
                this.Window.Loaded += this.OnWindow_Loaded;
                this.viewModel.Closed += this.OnDataContext_Closed;
            }

            this.Window.Closed += this.OnWindow_Closed;
            this.Window.Closing += this.OnWindow_Closing;

            this.windowActionList = new List<WindowActionItem>();
        }

        /// <summary>
        /// Called when the window closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWindow_Closing(object sender, CancelEventArgs e)
        {
            // A Close() call from code skips both the CanClose veto and the CloseButton result, so
            // DialogResult stays unset.
            if (this.closedProgrammatically)
            {
                return;
            }

            if (this.viewModel != null && !this.viewModel.ShouldClose())
            {
                e.Cancel = true;
                return;
            }

            // Reached for a user-initiated close that was not vetoed, and for the view model's own
            // close, whose result OnDataContext_Closed has already set.
            if (!this.DialogResult.HasValue)
            {
                this.DialogResult = WindowDialogResult.CloseButton;
            }
        }

        /// <summary>
        /// Called when the window gets loaded.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.viewModel != null)
                this.viewModel.RaiseShown();
        }

        /// <summary>
        /// Called when the data context gets closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DialogResultEventArgs"/> instance containing the event data.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDataContext_Closed(object sender, DialogResultEventArgs args)
        {
            // The result is set before Window.Close, which raises Closing and Closed
            // synchronously, so Closed hands the view model's result to the actions. Only the
            // first result sticks.
            if (!this.DialogResult.HasValue)
            {
                if (!args.Result.HasValue)
                {
                    this.DialogResult = WindowDialogResult.Unset;
                }
                else if (args.Result.Value)
                {
                    this.DialogResult = WindowDialogResult.OK;
                }
                else
                {
                    this.DialogResult = WindowDialogResult.Cancel;
                }
            }

            this.Window.Close();
        }

        /// <summary>Called when window is closed.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnWindow_Closed(object sender, EventArgs args)
        {
            try
            {
                // Detached first, so a repeated Closed event cannot invoke these handlers a second
                // time.
                this.Window.Closed -= this.OnWindow_Closed;
                this.Window.Closing -= this.OnWindow_Closing;

                if (this.viewModel != null)
                {
                    this.viewModel.RaiseClosed();

                    this.viewModel.Closed -= this.OnDataContext_Closed;
                    this.Window.Loaded -= this.OnWindow_Loaded;
                }
            }
            catch (Exception ex)
            {
                // Failures while detaching are only logged, so the close actions and disposal
                // below still run.
                logger.WarnException("Exception during window close.", ex);
            }

            // DialogResult may still be null here, for example after a programmatic Close;
            // GetValueOrDefault then passes the enum's default value to the actions.
            this.CallActions();

            if (this.TryDisposeDataContext)
            {
                // Disposed last, after the actions have run, so actions can still use the data
                // context.
                TryDispose(this.Window.DataContext);
            }
        }

        /// <summary>
        /// Shows the window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Show()
        {
            this.Window.Show();
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Close()
        {
            // Must be set before Close so the Closing handler skips the CanClose veto.
            this.closedProgrammatically = true;
            this.Window.Close();
        }

        /// <summary>
        /// Activates the Window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Activate()
        {
            // Activate alone does not restore a minimized window, so the state is reset first.
            if (this.Window.WindowState == WindowState.Minimized)
            {
                this.Window.WindowState = WindowState.Normal;
            }

            this.Window.Activate();
        }

        /// <summary>
        /// Registers an action for when the window was closed.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="associatedWindowViewModel">The associated window view model.</param>
        /// <param name="onCloseActionOptions">The options that specify how the action gets stored. By default it just gets stored without an associated window view model.</param>
        /// <exception cref="System.InvalidOperationException">If the UniquePerViewModel or LinkToViewModel options are specified without specifying the window view model.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnClose(Action<WindowDialogResult> action, object associatedWindowViewModel = null, OnCloseActionOptions onCloseActionOptions = OnCloseActionOptions.None)
        {
            this.OnClose(null, action, associatedWindowViewModel, onCloseActionOptions);
        }

        /// <summary>
        /// Registers an action for when the window was closed with the dialog result OK.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="associatedWindowViewModel">The associated window view model.</param>
        /// <param name="onCloseActionOptions">The options that specify how the action gets stored. By default it just gets stored without an associated window view model.</param>
        /// <exception cref="System.InvalidOperationException">If the UniquePerViewModel or LinkToViewModel options are specified without specifying the window view model.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnOK(Action<WindowDialogResult> action, object associatedWindowViewModel = null, OnCloseActionOptions onCloseActionOptions = OnCloseActionOptions.None)
        {
            this.OnClose(WindowDialogResult.OK, action, associatedWindowViewModel, onCloseActionOptions);
        }

        /// <summary>
        /// Registers an action for when the window was closed with the dialog result Cancel.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="associatedWindowViewModel">The associated window view model.</param>
        /// <param name="onCloseActionOptions">The options that specify how the action gets stored. By default it just gets stored without an associated window view model.</param>
        /// <exception cref="System.InvalidOperationException">If the UniquePerViewModel or LinkToViewModel options are specified without specifying the window view model.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCancel(Action<WindowDialogResult> action, object associatedWindowViewModel = null, OnCloseActionOptions onCloseActionOptions = OnCloseActionOptions.None)
        {
            this.OnClose(WindowDialogResult.Cancel, action, associatedWindowViewModel, onCloseActionOptions);
        }

        /// <summary>
        /// Registers an action for when the window was closed manually by using the close button of the window.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="associatedWindowViewModel">The associated window view model.</param>
        /// <param name="onCloseActionOptions">The options that specify how the action gets stored. By default it just gets stored without an associated window view model.</param>
        /// <exception cref="System.InvalidOperationException">If the UniquePerViewModel or LinkToViewModel options are specified without specifying the window view model.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnCloseButton(Action<WindowDialogResult> action, object associatedWindowViewModel = null, OnCloseActionOptions onCloseActionOptions = OnCloseActionOptions.None)
        {
            this.OnClose(WindowDialogResult.CloseButton, action, associatedWindowViewModel, onCloseActionOptions);
        }

        /// <summary>
        /// Registers an action for when the window was closed.
        /// </summary>
        /// <param name="dialogResult">The dialog result.</param>
        /// <param name="action">The action.</param>
        /// <param name="associatedWindowViewModel">The associated window view model.</param>
        /// <param name="onCloseActionOptions">The options that specify how the action gets stored. By default it just gets stored without an associated window view model.</param>
        /// <exception cref="System.InvalidOperationException">If the UniquePerViewModel or LinkToViewModel options are specified without specifying the window view model.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnClose(WindowDialogResult? dialogResult, Action<WindowDialogResult> action, object associatedWindowViewModel, OnCloseActionOptions onCloseActionOptions)
        {
            // Both flags compare against the view model, so each of them needs a non-null
            // instance.
            if ((onCloseActionOptions.HasFlag(OnCloseActionOptions.UniquePerViewModel) ||
                onCloseActionOptions.HasFlag(OnCloseActionOptions.LinkToViewModel)) && 
                associatedWindowViewModel == null)
            {
                throw new InvalidOperationException("Window view model not specified.");
            }

            // Once a result exists, the window is treated as closed: nothing is stored, and an
            // action for that exact result, or for every result (null), runs immediately.
            if (!this.DialogResult.HasValue)
            {
                if (onCloseActionOptions.HasFlag(OnCloseActionOptions.UniquePerViewModel))
                {
                    // Replaces an earlier action for the same result and view model, so only the
                    // newest one remains. Entries whose view model has been collected read as null
                    // and do not match.
                    this.windowActionList.RemoveAll(x => 
                        x.DialogResult == dialogResult && 
                        x.WindowViewModel == associatedWindowViewModel);
                }

                this.windowActionList.Add(new WindowActionItem(dialogResult, action, associatedWindowViewModel, onCloseActionOptions.HasFlag(OnCloseActionOptions.LinkToViewModel)));
            }
            else
            {
                if (dialogResult == null || this.DialogResult == dialogResult)
                {
                    action(this.DialogResult.Value);
                }
            }
        }

        /// <summary>
        /// Sets a new DataContext afterwards.
        /// </summary>
        /// <param name="dataContext">The data context.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetDataContext(object dataContext)
        {
            // Detached before disposal so that the old view model closing cannot close this
            // window.
            if (this.viewModel != null)
            {
                this.viewModel.Closed -= this.OnDataContext_Closed;
            }

            // Cleared before disposal so handlers running meanwhile do not see a disposed view
            // model.
            this.viewModel = null;

            if (this.TryDisposeDataContext)
            {
                TryDispose(this.Window.DataContext);
            }

            this.Window.DataContext = dataContext;

            // The Loaded handler is added here too, removed first so that one added in the
            // constructor is not added twice; a view model assigned before Loaded receives it.
            this.viewModel = dataContext as DialogViewModelBase;
            if (this.viewModel != null)
            {
                this.Window.Loaded -= this.OnWindow_Loaded;
                this.Window.Loaded += this.OnWindow_Loaded;
                this.viewModel.Closed += this.OnDataContext_Closed;
            }
        }

        /// <summary>
        /// Removes an entry from the dialogActions list.
        /// </summary>
        /// <param name="associatedWindowViewModel">The associated window view model.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RemoveAction(object associatedWindowViewModel)
        {
            // Matches only items added with LinkToViewModel.
            this.windowActionList.RemoveAll(x => x.IsLinkedTo(associatedWindowViewModel));
        }

        /// <summary>
        /// Asks the window's view model whether it has the given id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Returns true if the view model has the id, otherwise false. Returns null if the view model provides no ids.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool? MatchesId(object id)
        {
            var idProvider = this.viewModel as IIdProvider;
            if (idProvider != null)
            {
                return idProvider.HasId(id);
            }

            return null;
        }

        /// <summary>
        /// Determines whether [has element with identifier specified] [the specified id].
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns><c>true</c> if [has element with identifier specified] [the specified id]; otherwise, <c>false</c>.</returns>
        /// <exception cref="System.InvalidOperationException">When called for not implemented types.</exception>
        bool IIdProvider.HasId(object id)
        {
            var idProvider = this.viewModel as IIdProvider;
            if (idProvider != null)
            {
                return idProvider.HasId(id);
            }

            throw new InvalidOperationException("Window does not support ids.");
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <returns>The window ID.</returns>
        /// <exception cref="System.InvalidOperationException">When called for not implemented types.</exception>
        object IIdProvider.GetId()
        {
            var idProvider = this.viewModel as IIdProvider;
            if (idProvider != null)
            {
                return idProvider.GetId();
            }

            throw new InvalidOperationException("Window does not support ids.");
        }

        /// <summary>
        /// Tries the dispose the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>A value indicating whether Dispose was called.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool TryDispose(object obj)
        {
            var dispose = obj as IDisposable;
            if (dispose != null)
            {
                dispose.Dispose();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calls the window actions.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CallActions()
        {
            // A throwing action stops the loop and skips Clear, which leaves every action in the
            // list.
            foreach (var item in this.windowActionList)
            {
                item.RaiseAction(this.DialogResult.GetValueOrDefault());
            }

            this.windowActionList.Clear();
        }

        /// <summary>
        /// Defines a WindowAction dialog action item.
        /// </summary>
        private class WindowActionItem
        {
            /// <summary>
            /// The action to call.
            /// </summary>
            private readonly Action<WindowDialogResult> action;

            /// <summary>
            /// The window view model as a weak reference.
            /// </summary>
            private readonly WeakReference windowViewModel;

            /// <summary>
            /// Indicates that the dialog result action corresponds to the window view model.
            /// </summary>
            private readonly bool linkToViewModel;

            /// <summary>
            /// Initializes a new instance of the <see cref="WindowActionItem" /> class.
            /// </summary>
            /// <param name="dialogResult">The dialog result.</param>
            /// <param name="action">The action.</param>
            /// <param name="associatedWindowViewModel">The associated window view model.</param>
            /// <param name="linkToViewModel">Indicates that the dialog result action corresponds to the window view model.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal WindowActionItem(WindowDialogResult? dialogResult, Action<WindowDialogResult> action, object associatedWindowViewModel = null, bool linkToViewModel = false)
            {
                this.DialogResult = dialogResult;
                this.action = action;
                // A null view model leaves linkToViewModel false, even when true is passed in.
                if (associatedWindowViewModel != null)
                {
                    // Held weakly so a stored action does not keep the view model alive.
                    this.windowViewModel = new WeakReference(associatedWindowViewModel);
                    this.linkToViewModel = linkToViewModel;
                }
            }

            /// <summary>
            /// Gets the DialogResult.
            /// </summary>
            internal WindowDialogResult? DialogResult { get; private set; }

            /// <summary>
            /// Gets the window view model the action belongs to.
            /// </summary>
            internal object WindowViewModel
            {
                get { return this.windowViewModel != null ? this.windowViewModel.Target : null; }
            }

            /// <summary>
            /// Raises the action if the dialog result matches.
            /// </summary>
            /// <param name="value">The value to check.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void RaiseAction(WindowDialogResult value)
            {
                // A null DialogResult means the action runs for every result.
                if (this.DialogResult == null || this.DialogResult == value)
                {
                    if (this.windowViewModel != null)
                    {
                        var target = this.windowViewModel.Target;
                        if (target == null)
                        {
                            // The view model has been collected, so the action is dropped.
                            return;
                        }

                        var viewModel = target as DialogViewModelBase;

                        // if the view is closed, this means that this is a remaining action from another than the fired window
                        if (viewModel == null || !viewModel.WasClosed)
                        {
                            this.action(value);
                        }
                    }
                    else
                    {
                        this.action(value);
                    }
                }
            }

            /// <summary>
            /// Determines whether this item is linked to the given window view model;
            /// if it is, RemoveAction removes this WindowActionItem from the list.
            /// </summary>
            /// <param name="windowViewModel">Window ViewModel to check</param>
            /// <returns>Returns false if either windowViewModel is null or
            /// if this.windowViewModel is null.  Else returns window view models equality</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool IsLinkedTo(object windowViewModel)
            {
                // Only linked items can match, so unlinked actions survive RemoveAction.
                if (this.windowViewModel == null || !this.linkToViewModel)
                {
                    return false;
                }

                // This compares references, so an equal but distinct view model does not match.
                return this.windowViewModel.Target == windowViewModel;
            }
        }
    }
}
