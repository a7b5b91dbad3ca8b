/*
 * Marks GridView columns as proportional by storing a double in an attached property, and reads
 * that mark and value back. IsProportionalColumn and GetProportionalWidth pass the property to
 * base-class helpers. ApplyWidth sets the value and returns the same column, so calls can be
 * chained.
 */
using System.Windows;
using System.Windows.Controls;

namespace caltevia.Common.WPF.MVVM.Behaviors.ListViewLayoutManager
{
    public sealed class ProportionalColumn : LayoutColumn
    {
        public static readonly DependencyProperty WidthProperty = DependencyProperty.RegisterAttached("LayoutWidth", typeof(double), typeof(ProportionalColumn));

        /// <summary>
        /// Private constructor, so the type is used only through its static members.
        /// </summary>
        private ProportionalColumn()
        {
        }

        public static double GetWidth(DependencyObject obj)
        {
            return (double)obj.GetValue(WidthProperty);
        }

        public static void SetWidth(DependencyObject obj, double width)
        {
            obj.SetValue(WidthProperty, width);
        }

        public static bool IsProportionalColumn(GridViewColumn column)
        {
            if (column == null)
            {
                return false;
            }
            return HasPropertyValue(column, WidthProperty);
        }

        public static double? GetProportionalWidth(GridViewColumn column)
        {
            return GetColumnWidth(column, WidthProperty);
        }

        public static GridViewColumn ApplyWidth(GridViewColumn gridViewColumn, double width)
        {
            SetWidth(gridViewColumn, width);
            return gridViewColumn;
        }
    }
}
