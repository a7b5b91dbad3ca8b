/*
 * Bindable spinner view-model whose Text setter always calls OnPropertyChanged with "Text", even
 * when the value is unchanged.
 */
using caltevia.Common.WPF.MVVM.ViewModels.Base;

namespace caltevia.Common.WPF.MVVM.BusySpinner
{
    public class DefaultSpinnerViewModel : ViewModelBase
    {
        public string Text
        {
            get { return this.text; }
            set { this.text = value; OnPropertyChanged("Text"); }
        }
        private string text;
    }
}
