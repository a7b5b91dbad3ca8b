using System;
using System.Collections.ObjectModel;
using caltevia.Common.WPF.MVVM.ViewModels.Base;
using caltevia.Common.WPF.MVVM.ViewModels.Specialized;

namespace caltevia.Common.WPF.MVVM.Tree
{
	/// <summary>
	/// Base view model for a tree node, keeping expansion and selection in step with its ancestors.
	/// </summary>
	public abstract class TreeItemViewModelBase : ViewModelBase
	{
		ObservableCollection<TreeItemViewModelBase> _children;
		ObservableCollection<MenuItemViewModel> _contextMenuItems;
		object _header;
		bool _isExpanded;
		bool _isSelected;
		string _name;
		object _toolTip;
		TreeItemViewModelBase _parent;
		Action _bringIntoView;
		/// <summary> Direct parent of this item or null if this item is a root item </summary>
		public virtual TreeItemViewModelBase Parent
		{
			get
			{
				return _parent;
			}
			protected set
			{
				_parent = value;
				OnPropertyChanged("Parent");
			}
		}

		/// <summary>
		/// List of children of this item. In a TreeView, this is the list of nodes displayed beneath this node.
		/// </summary>
		public virtual ObservableCollection<TreeItemViewModelBase> Children
		{
			get
			{
				return _children;
			}
			protected set
			{
				_children = value;
				OnPropertyChanged("Children");
			}
		}

		/// <summary>
		/// List of <see cref="MenuItemViewModel" /> items available when right clicking at this tree item' header
		/// </summary>
		public virtual ObservableCollection<MenuItemViewModel> ContextMenuItems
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

		/// <summary>
		/// Defines the content of this tree item. In WPF, this is a <see cref="UIElement" /> or String
		/// </summary>
		public virtual object Header
		{
			get
			{
				return _header;
			}
			protected set
			{
				_header = value;
				OnPropertyChanged("Header");
			}
		}

		/// <summary>
		/// If this item is expanded, its direct children are shown
		/// </summary>
		public virtual bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				_isExpanded = value;
				OnPropertyChanged("IsExpanded");
				// Setting true propagates up the chain, so every ancestor ends up expanded;
				// setting false leaves ancestors unchanged.
				if(_isExpanded && _parent != null)
				{
					_parent.IsExpanded = true;
				}
			}
		}

		/// <summary>
		/// If this item is selected, it is highlighted in the UI or otherwise treated in a special way. Only one item in a TreeView may be selected at any given point in time.
		/// </summary>
		public virtual bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				_isSelected = value;
				OnPropertyChanged("IsSelected");
				// Selecting an item expands all its ancestors, making it reachable, then asks the
				// view to scroll it into view.
				if(_isSelected)
				{
					if(_parent != null)
					{
						_parent.IsExpanded = true;
					}
					// BringIntoView is optional; when no view has assigned it, selection only
					// expands ancestors.
					if(BringIntoView != null)
					{
						BringIntoView();
					}
				}
			}
		}

		/// <summary>
		/// This item's display name as shown in the UI
		/// </summary>
		public virtual string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				OnPropertyChanged("Name");
			}
		}

		/// <summary>
		/// Content shown if the user hovers the mouse over this item
		/// </summary>
		public virtual object ToolTip
		{
			get
			{
				return _toolTip;
			}
			protected set
			{
				_toolTip = value;
				OnPropertyChanged("ToolTip");
			}
		}

		/// <summary>
		/// Callback used (together with <see cref="IsSelected" />) to ensure a tree item becomes visible if it is selected
		/// </summary>
		public Action BringIntoView
		{
			get
			{
				return _bringIntoView;
			}
			set
			{
				_bringIntoView = value;
			}
		}

		/// <summary>
		/// Sets the <see cref="IsVisible" /> property of this item and shows or hides all its children accordingly.
		/// </summary>
		/// <param name="isVisible"></param>
		public void SetVisibilityRecursively(bool isVisible)
		{
			IsVisible = isVisible;
			// Throws if a subclass sets Children to null.
			foreach(TreeItemViewModelBase child in Children)
			{
				child.SetVisibilityRecursively(isVisible);
			}
		}

		protected TreeItemViewModelBase()
		{
			// Children starts empty, never null, so recursion over it works without a check.
			_children = new ObservableCollection<TreeItemViewModelBase>();
		}
	}
}
