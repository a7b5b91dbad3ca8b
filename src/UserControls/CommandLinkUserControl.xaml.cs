/*
 * Code-behind that only loads the control's XAML content; it defines no properties or behavior of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace caltevia.Common.WPF.MVVM.UserControls
{
    public partial class CommandLinkUserControl : UserControl
    {
        public CommandLinkUserControl()
        {
            InitializeComponent();
        }
    }
}
