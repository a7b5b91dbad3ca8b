using System;
using System.Windows.Threading;
using caltevia.Common.WPF.MVVM.Tree;
using Xunit;

namespace caltevia.Common.WPF.MVVM.Tests
{
    public class TreeTests
    {
        class TestTree : TreeViewModelBase
        {
            public TreeItemViewModelBase ChangedFrom;
            public TreeItemViewModelBase ChangedTo;

            protected override void OnSelectedItemChanged(TreeItemViewModelBase oldValue, TreeItemViewModelBase newValue)
            {
                ChangedFrom = oldValue;
                ChangedTo = newValue;
            }
        }

        static TreeItemViewModel<string> AddChild(TreeItemViewModelBase parent, string name)
        {
            var child = new TreeItemViewModel<string>(name, parent);
            parent.Children.Add(child);
            return child;
        }

        [Fact]
        public void SelectingAnItemExpandsItsAncestorsAndBringsItIntoView()
        {
            var root = new TreeItemViewModel<string>("root");
            var child = AddChild(root, "child");
            var grandchild = AddChild(child, "grandchild");
            bool broughtIntoView = false;
            grandchild.BringIntoView = () => broughtIntoView = true;

            grandchild.IsSelected = true;

            Assert.True(child.IsExpanded);
            Assert.True(root.IsExpanded);
            Assert.False(grandchild.IsExpanded);
            Assert.True(broughtIntoView);
        }

        [Fact]
        public void SetVisibilityRecursivelyReachesGrandchildren()
        {
            var root = new TreeItemViewModel<string>("root");
            var grandchild = AddChild(AddChild(root, "child"), "grandchild");

            root.SetVisibilityRecursively(false);

            Assert.False(root.IsVisible);
            Assert.False(grandchild.IsVisible);
        }

        [Fact]
        public void SelectingAnAlreadySelectedItemReportsTheChange()
        {
            var tree = new TestTree();
            var first = new TreeItemViewModel<string>("first") { IsSelected = true };
            var second = new TreeItemViewModel<string>("second") { IsSelected = true };
            tree.SelectedItem = first;

            tree.SelectedItem = second;

            Assert.Same(first, tree.ChangedFrom);
            Assert.Same(second, tree.ChangedTo);
        }

        [Fact]
        public void ClearingTheSelectionBeforeTheQueuedSelectRunsDoesNotThrow()
        {
            var tree = new TestTree();
            var item = new TreeItemViewModel<string>("item");
            tree.SelectedItem = item;
            tree.SelectedItem = null;

            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);

            Assert.False(item.IsSelected);
        }
    }
}
