/*
 * Lets a view-model ask to be closed. Reading RequestCloseCommand creates it on first use, and
 * invoking it runs ExecuteRequestClose. That raises RequestClose through the overridable
 * RaiseRequestClose with empty event args.
 */
using System;
using System.Windows.Input;
using caltevia.Common.WPF.MVVM.MVVMFoundation;

namespace caltevia.Common.WPF.MVVM.ViewModels.Base
{
    public class ClosingViewModelBase : DisposableViewModelBase
    {
        #region Base Overrides

        #region RequestClose [event]

        /// <summary>
        ///     Raised when this view-model requests to be closed.
        /// </summary>
        public event EventHandler RequestClose;

        protected virtual void RaiseRequestClose(EventArgs e)
        {
            // RequestClose is null when nobody has subscribed, so with no subscriber the request
            // does nothing.
            if (RequestClose != null)
                RequestClose(this, e);
        }

        #endregion // RequestClose

        public ICommand RequestCloseCommand
        {
            // Built on first read and cached, so every binding shares one instance; no can-execute
            // delegate is passed.
            get { return _requestCloseCommand ?? (_requestCloseCommand = new RelayCommand(ExecuteRequestClose)); }
        }

        #endregion // Base Overrides

        #region Data

        #endregion // Data

        #region Constructors

        public ClosingViewModelBase()
        {
        }

        #endregion // Constructors

        #region Private Helpers

        #endregion // Private Helpers

        #region Event Handlers

        private ICommand _requestCloseCommand;

        #endregion // Event Handlers

        private void ExecuteRequestClose(object c)
        {
            // Derived classes that override RaiseRequestClose can change or suppress this
            // notification.
            RaiseRequestClose(new EventArgs());
        }
    }
}
