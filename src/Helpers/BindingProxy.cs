using System.Windows;

namespace caltevia.Common.WPF.MVVM.Helpers
{
    /// <summary>
    /// Helper class which allows to access to DataContext in a Column of a DataGrid.
    /// </summary>
    public class BindingProxy : Freezable
    {
        #region Overrides of Freezable

        /// <summary>
        /// Freezable requires this factory for cloning and freezing.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        #endregion

        #region Implementation of Dependency Properties

        /// <summary>
        /// As a Freezable held in resources the proxy can inherit a DataContext, so elements
        /// outside the visual tree can bind through Data.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        #endregion
    }
}
