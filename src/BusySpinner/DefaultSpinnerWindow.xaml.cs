/*
 * A SpinnerWindow subclass whose constructor just loads its layout from the paired XAML.
 */
using System.Windows.Controls;

namespace caltevia.Common.WPF.MVVM.BusySpinner
{
    public partial class DefaultSpinnerWindow : SpinnerWindow
    {
        public DefaultSpinnerWindow()
        {
            InitializeComponent();
        }
    }
}
