using System;

namespace caltevia.Common.WPF.MVVM.ViewModels.Base
{
    /// <summary>
    /// A view model that is disposed when its window has closed, so it can release what it holds.
    /// </summary>
    public abstract class DisposableViewModelBase : ViewModelBase, IDisposable
    {
        #region IDisposable Members

        /// <summary>
        /// Calls <see cref="OnDispose"/>.
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        #endregion // IDisposable Members

        #region Protected Members

        /// <summary>
        /// Override to release the view model's resources; called by Dispose.
        /// </summary>
        protected virtual void OnDispose()
        {
        }

        #endregion // Protected Members
    }
}
