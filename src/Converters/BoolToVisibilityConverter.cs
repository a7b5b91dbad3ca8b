/*
 * Turns a boolean into one of two configurable Visibility values and back. By default true gives
 * Visible and false gives Collapsed. ProvideValue returns the instance itself, so XAML can create
 * the converter inline instead of declaring it as a resource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Runtime.CompilerServices;

namespace caltevia.Common.WPF.MVVM.Converters
{
    public class BoolToVisibilityConverter : MarkupExtension, IValueConverter
    {
        Visibility trueValue;
        Visibility falseValue;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BoolToVisibilityConverter()
        {
            this.TrueValue = Visibility.Visible;
            this.FalseValue = Visibility.Collapsed;
        }

        public Visibility TrueValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => trueValue;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => trueValue = value;
        }

        public Visibility FalseValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => falseValue;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => falseValue = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // System.Convert.ToBoolean accepts bools, numbers and strings such as "True". A null
            // value gives false, so an unset source shows FalseValue. A string that cannot be
            // parsed throws FormatException.
            var b = System.Convert.ToBoolean(value);
            return b ? TrueValue : FalseValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only an exact match with TrueValue gives true. With the defaults, both Collapsed and
            // Hidden convert back to false.
            return TrueValue.Equals(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
