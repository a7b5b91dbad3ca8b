using System.Windows;
using System.Windows.Controls;

namespace caltevia.Common.WPF.MVVM.Behaviors.ListViewLayoutManager
{
    /// <summary>
    /// Base for the attached width settings of a GridViewColumn.
    /// </summary>
    public abstract class LayoutColumn
    {
        /// <summary>
        /// True when the column holds its own value of the property.
        /// </summary>
        protected static bool HasPropertyValue(GridViewColumn column, DependencyProperty dp)
        {
            return column.ReadLocalValue(dp) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// The column's own width value of the property, or null when it holds none.
        /// </summary>
        protected static double? GetColumnWidth(GridViewColumn column, DependencyProperty dp)
        {
            return column.ReadLocalValue(dp) as double?;
        }
    }
}
