using System.Collections.ObjectModel;
using System.Windows.Threading;
using caltevia.Common.WPF.MVVM.ViewModels.Base;
using caltevia.Common.WPF.MVVM.ViewModels.Specialized;

namespace caltevia.Common.WPF.MVVM.Tree
{
	/// <summary>
	/// Base view model for a whole tree; context menu and drop default to enabled.
	/// </summary>
	public abstract class TreeViewModelBase : ViewModelBase
	{
		ObservableCollection<MenuItemViewModel> _contextMenuItems;
		bool _isContextMenuEnabled;
		ObservableCollection<TreeItemViewModelBase> _rootItemViewModels;
		bool _isDropEnabled;
		TreeItemViewModelBase _selectedItem;

		protected TreeViewModelBase()
		{
			_isContextMenuEnabled = true;
			_isDropEnabled = true;
		}

		public ObservableCollection<MenuItemViewModel> ContextMenuItems
		{
			get
			{
				return _contextMenuItems;
			}
			set
			{
				_contextMenuItems = value;
				OnPropertyChanged("ContextMenuItems");
			}
		}

		public bool IsContextMenuEnabled
		{
			get
			{
				return _isContextMenuEnabled;
			}
			set
			{
				_isContextMenuEnabled = value;
				OnPropertyChanged("IsContextMenuEnabled");
			}
		}

		public ObservableCollection<TreeItemViewModelBase> RootTreeItemViewModels
		{
			get
			{
				return _rootItemViewModels;
			}
			set
			{
				ObservableCollection<TreeItemViewModelBase> oldValue = _rootItemViewModels;
				_rootItemViewModels = value;
				OnPropertyChanged("RootTreeItemViewModels");
				// Runs after the change notification, with the previous collection, which may be
				// null, as oldValue.
				OnRootItemsViewModelsSet(oldValue, value);
			}
		}

		public bool IsDropEnabled
		{
			get
			{
				return _isDropEnabled;
			}
			set
			{
				_isDropEnabled = value;
				OnPropertyChanged("IsDropEnabled");
			}
		}

		/// <summary>
		/// The currently selected item in the tree view. Only one item may be selected at any time.
		/// </summary>
		public TreeItemViewModelBase SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				var oldValue = _selectedItem;
				_selectedItem = value;
				OnPropertyChanged("SelectedItem");
				// When the new item is not yet marked selected, selecting it is deferred at Input
				// priority, and OnSelectedItemChanged is not called from this path; otherwise the
				// change is reported immediately.
				if(_selectedItem != null && !_selectedItem.IsSelected)
				{
					QueueExecute(() =>
					{
						// Reads the field when the queued action runs, so a later assignment
						// before then selects that newer item instead, and a later null selects
						// nothing.
						if(_selectedItem != null)
							_selectedItem.IsSelected = true;
					}, DispatcherPriority.Input);
				}
				else
				{
					OnSelectedItemChanged(oldValue, _selectedItem);
				}
			}
		}

		/// <summary>
		/// Called when the selected item of this tree view changed.
		/// </summary>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected virtual void OnSelectedItemChanged(TreeItemViewModelBase oldValue, TreeItemViewModelBase newValue)
		{ }

		/// <summary>
		/// Called when the collection of root tree items is set.
		/// </summary>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected virtual void OnRootItemsViewModelsSet(ObservableCollection<TreeItemViewModelBase> oldValue, ObservableCollection<TreeItemViewModelBase> newValue)
		{ }
	}
}
