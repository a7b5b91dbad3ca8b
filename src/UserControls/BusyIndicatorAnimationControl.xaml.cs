using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace caltevia.Common.WPF.MVVM.UserControls
{
    public partial class BusyIndicatorAnimationControl : UserControl
    {
        public BusyIndicatorAnimationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered with the control as owner and a default of white, so the colour is white
        /// until a caller, style or binding sets it.
        /// </summary>
        public static readonly DependencyProperty HighlightColorProperty =
            DependencyProperty.Register("HighlightColor", typeof(Color), typeof(BusyIndicatorAnimationControl), new FrameworkPropertyMetadata(Colors.White, new PropertyChangedCallback(OnHighlightColorPropertyChanged)));

        /// <summary>
        /// Keep this wrapper to GetValue and SetValue only, because WPF bindings and styles set the
        /// property directly and skip it.
        /// </summary>
        public Color HighlightColor
        {
            get { return (Color)GetValue(HighlightColorProperty); }
            set
            {
                SetValue(HighlightColorProperty, value);
            }
        }

        private static void OnHighlightColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

    }
}
