/*
 * Copies a TreeView's selected item into a bindable property so that a view model can follow the
 * selection. Attaching subscribes to the tree's SelectedItemChanged event, and each change writes
 * the new item into SelectedTreeItemViewModel. Detaching removes that subscription.
 */
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
namespace caltevia.Common.WPF.MVVM.Behaviors
{
    public class TreeViewSelectedItemBehavior : Behavior<TreeView>
    {
        /// <summary>
        /// Bindings to this property are two-way by default, so the selection reaches the source
        /// without setting a Mode. Nothing listens for writes from the source, so they do not
        /// select anything in the tree.
        /// </summary>
        public static readonly DependencyProperty SelectedTreeItemViewModelProperty =
            DependencyProperty.Register(@"SelectedTreeItemViewModel",
                typeof(object),
                typeof(TreeViewSelectedItemBehavior),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object SelectedTreeItemViewModel
        {
            get => GetValue(SelectedTreeItemViewModelProperty); 
            set => SetValue(SelectedTreeItemViewModelProperty, value);
        }

        private void AttachHandlers()
        {
            Parent.SelectedItemChanged += TreeView_SelectedItemChanged;
        }

        protected override void OnAttached(TreeView parent)
        {
            base.OnAttached(parent);
            AttachHandlers();
        }



        private void TreeView_SelectedItemChanged(object caller, RoutedPropertyChangedEventArgs<object> e)
        {
            // A cleared selection arrives as a null NewValue and is passed on unchanged.
            SelectedTreeItemViewModel = e.NewValue;
        }

        private void DetachHandlers()
        {
            Parent.SelectedItemChanged -= TreeView_SelectedItemChanged;
        }
        protected override void OnDetached()
        {
            DetachHandlers();
            base.OnDetached();
        }
    }
}
