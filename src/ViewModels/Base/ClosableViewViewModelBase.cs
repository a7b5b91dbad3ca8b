namespace caltevia.Common.WPF.MVVM.ViewModels.Base
{
    /// <summary>
    /// A child view of <see cref="ShellWindowViewModelBase"/> that the user may close.
    /// </summary>
    public abstract class ClosableViewViewModelBase : ViewModelBase
    {
        bool isClosable = true;

        /// <summary>
        /// Indicates whether the view may be closed; true until set otherwise. This property is
        /// bindable.
        /// </summary>
        public bool IsClosable
        {
            get { return isClosable; }
            set { isClosable = value; OnPropertyChanged("IsClosable"); }
        }

        /// <summary>
        /// Called before the view is closed; an override returns false to keep it open.
        /// </summary>
        /// <returns>True when the view may close.</returns>
        public virtual bool PrepareClose()
        {
            return true;
        }
    }
}
