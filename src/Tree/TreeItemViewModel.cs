using System.Windows;

namespace caltevia.Common.WPF.MVVM.Tree
{
	/// <summary>
	/// View model for a tree item containing an item of type T
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class TreeItemViewModel<T> : TreeItemViewModelBase
	{
		T _item;
		/// <summary>
		/// Creates an item with a value of type T
		/// </summary>
		/// <param name="item">Value of this tree item</param>
		/// <param name="parent">Optional parent of this item</param>
		public TreeItemViewModel(T item, TreeItemViewModelBase parent = null)
		{
			Item = item;
			// Setting Parent does not add this item to the parent's Children; callers must add it
			// themselves.
			Parent = parent;
		}

		/// <summary>
		/// The item contained in this tree item
		/// </summary>
		public T Item
		{
			get
			{
				return _item;
			}
			protected set
			{
				_item = value;
				OnPropertyChanged("Item");
			}
		}
	}
}
