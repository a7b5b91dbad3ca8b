/*
 * Drives a dialog that ends by accept or cancel. AcceptCommand and CancelCommand are gated by
 * CanAccept and CanCancel through the virtual CanExecute methods, and they run OnAccept or
 * OnCancel. When that hook returns true, the command stores Result as true or false, marks a close
 * as requested and raises Closed with that result. The internal ShouldClose, RaiseShown and
 * RaiseClosed let code in the same assembly ask whether closing may proceed and record visibility.
 * Subclasses join each step by overriding the protected virtual hooks.
 */
using System;
using System.Windows.Input;
using caltevia.Common.WPF.MVVM.Dialogs;
using caltevia.Common.WPF.MVVM.MVVMFoundation;

namespace caltevia.Common.WPF.MVVM.ViewModels.Base
{
    /// <summary>
    ///     Base type for all view-models that are displayed as dialogs.
    /// </summary>
    public abstract class DialogViewModelBase : DisposableViewModelBase
    {
        #region Commands

        public virtual ICommand AcceptCommand
        {
            // Created once and cached; its can-execute check forwards to the virtual
            // CanExecuteAccept, which by default returns CanAccept.
            get { return _acceptCommand ?? (_acceptCommand = new RelayCommand(ExecuteAcceptCommand, CanExecuteAcceptCommand)); }
        }

        public bool CanAccept
        {
            get { return _canAccept; }
            set
            {
                _canAccept = value;
                // PropertyChanged is raised on every set, even when the value does not change.
                OnPropertyChanged("CanAccept");
            }
        }

        public bool CanCancel
        {
            get { return _canCancel; }
            set
            {
                _canCancel = value;
                OnPropertyChanged("CanCancel");
            }
        }

        public virtual ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(ExecuteCancelCommand, CanExecuteCancelCommand)); }
        }

        #endregion

        #region Data

        private ICommand _acceptCommand;
        private bool _canAccept;
        private bool _canCancel;
        private ICommand _cancelCommand;
        private bool? _result;
        private bool _closeRequested;
        private bool _wasClosed;
        private bool _isShown;

        #endregion Data

        #region Constructors

        protected DialogViewModelBase()
        {
            // Both commands start enabled; derived constructors run after this one and may disable
            // either.
            CanAccept = true;
            CanCancel = true;
        }

        #endregion Constructors

        #region Public Members

        /// <summary>
        ///     Raised when the dialog requests to be closed with a result.
        /// </summary>
        public event EventHandler<DialogResultEventArgs> Closed;

        /// <summary>
        ///     Gets the result of the dialog.
        /// </summary>
        public bool? Result
        {
            get { return _result; }
        }

        internal bool ShouldClose()
        {
            // Returns true at once after a completed accept or cancel; otherwise OnRequestClose
            // decides, and by default it allows closing.
            return _closeRequested || OnRequestClose();
        }

        /// <summary>
        ///     Gets a value indicating whether this window is no longer visible.
        /// </summary>
        public bool WasClosed
        {
            get { return _wasClosed; }
        }

        internal void RaiseClosed()
        {
            // No member resets this flag, so WasClosed stays true after the first close while
            // IsShown drops back to false.
            _wasClosed = true;
            _isShown = false;
            OnClosed();
        }

        public bool IsShown
        {
            get { return _isShown; }
        }

        internal void RaiseShown()
        {
            _isShown = true;
            OnShown();
        }

        #endregion Public Members

        #region Protected Members

        protected virtual bool CanExecuteAccept()
        {
            return CanAccept;
        }

        protected virtual bool CanExecuteCancel()
        {
            return CanCancel;
        }

        protected void ExecuteAccept()
        {
            // A false return vetoes the close: Result and the close flag stay unchanged and Closed
            // is not raised.
            bool okToClose = OnAccept();

            if (!okToClose)
                return;

            _result = true;
            // With this flag set before Closed is raised, a later ShouldClose returns true without
            // calling OnRequestClose.
            _closeRequested = true;

            RaiseRequestClose();
        }

        void RaiseRequestClose()
        {
            OnRaiseRequestClosed(new DialogResultEventArgs(_result));
        }

        protected void ExecuteCancel()
        {
            bool okToClose = OnCancel();

            if (!okToClose)
                return;

            // Cancel records false, so Result stays null until an accept or cancel has completed.
            _result = false;
            _closeRequested = true;

            RaiseRequestClose();
        }

        protected virtual bool OnAccept()
        {
            return true;
        }

        protected virtual bool OnCancel()
        {
            return true;
        }

        protected virtual bool OnRequestClose()
        {
            return true;
        }

        protected virtual void OnClosed()
        {
        }

        protected virtual void OnShown()
        {
        }

        #endregion // Protected Members

        #region Private Helpers

        void OnRaiseRequestClosed(DialogResultEventArgs e)
        {
            // Copying the delegate to a local keeps a handler that unsubscribes after the null
            // check from causing a null invocation.
            EventHandler<DialogResultEventArgs> handler = Closed;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Private Helpers

        #region Event Handlers

        private void ExecuteAcceptCommand(object c)
        {
            ExecuteAccept();
        }

        private bool CanExecuteAcceptCommand(object c)
        {
            return CanExecuteAccept();
        }

        private void ExecuteCancelCommand(object c)
        {
            ExecuteCancel();
        }

        private bool CanExecuteCancelCommand(object c)
        {
            return CanExecuteCancel();
        }

        #endregion Event Handlers
    }
}
