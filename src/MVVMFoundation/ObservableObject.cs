using System.ComponentModel;

namespace caltevia.Common.WPF.MVVM.MVVMFoundation
{
    /// <summary>
    /// Base for bindable objects: raises PropertyChanged for the property named by the caller.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged Members

        #region Protected Members

        /// <summary>
        /// Raises PropertyChanged for the given property; does nothing when no one listens.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // Protected Members
    }
}
