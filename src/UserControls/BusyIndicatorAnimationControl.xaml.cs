/*
 * Renders a busy indicator whose rectangles, held in the XAML-defined grid, are all painted with
 * the HighlightColor dependency property, which defaults to white. The constructor applies the
 * color once after the XAML loads, and the property-changed callback applies it again each time
 * the value changes. Each change builds a new brush that all the rectangles share.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace caltevia.Common.WPF.MVVM.UserControls
{
    public partial class BusyIndicatorAnimationControl : UserControl
    {
        public BusyIndicatorAnimationControl()
        {
            InitializeComponent();
            // This call must come after InitializeComponent, which creates the grid. The callback
            // never runs for the default value, so without this call the default white would not
            // be applied.
            ApplyHighlightColor();
        }

        public static readonly DependencyProperty HighlightColorProperty =
            DependencyProperty.Register("HighlightColor", typeof(Color), typeof(BusyIndicatorAnimationControl), new FrameworkPropertyMetadata(Colors.White, new PropertyChangedCallback(OnHighlightColorPropertyChanged)));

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
            ((BusyIndicatorAnimationControl)d).ApplyHighlightColor();
        }

        /// <summary>
        /// Fills every spoke with the current HighlightColor.
        /// </summary>
        private void ApplyHighlightColor()
        {
            var brush = new SolidColorBrush(HighlightColor);
            foreach (Rectangle rectangle in grid.Children)
            {
                rectangle.Fill = brush;
            }
        }

    }
}
