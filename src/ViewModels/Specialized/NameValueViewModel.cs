/*
 * Holds a display name and a value, calling OnPropertyChanged from either setter, even when the
 * value has not changed. The constructor writes the fields directly and raises no notification.
 */
namespace caltevia.Common.WPF.MVVM.ViewModels.Specialized
{
    public class NameValueViewModel<T> : Base.ViewModelBase
    {
        private string name;
        private T value;

        public string Name
        {
            get { return this.name; }
            set { this.name = value; this.OnPropertyChanged("Name"); }
        }

        public T Value
        {
            get { return this.value; }
            set { this.value = value; this.OnPropertyChanged("Value"); }
        }

        public NameValueViewModel(string name, T value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
