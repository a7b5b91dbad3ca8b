/*
 * Keeps a bound IList and the selection of the attached Selector in step, in both directions.
 * Selection changes on the control are copied into the list. If the list raises collection
 * notifications, those are replayed onto a MultiSelector's or ListBox's SelectedItems. Two flags
 * stop each handler from echoing the change the other one just made. Handlers are subscribed on
 * attach and again whenever the SelectedItems property is given a new list.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace caltevia.Common.WPF.MVVM.Behaviors
{
    public class SelectedItemsBehavior : Behavior<DependencyObject>
    {
        /// <summary>
        /// The list currently subscribed to, kept so its handler can be removed when SelectedItems
        /// is replaced.
        /// </summary>
        private INotifyCollectionChanged _collection;
        /// <summary>
        /// True while list changes are being pushed into the control, so the SelectionChanged
        /// events those pushes raise are ignored.
        /// </summary>
        private bool _updatingSource;
        private Selector _selector;
        /// <summary>
        /// True while control selection changes are written into the list, so the CollectionChanged
        /// events that writing raises are ignored.
        /// </summary>
        private bool _updatingTarget;

        /// <summary>
        /// Bound list that mirrors the selection; only a list implementing INotifyCollectionChanged
        /// sends its own changes back to the control.
        /// </summary>
        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems",
            typeof(IList), typeof(SelectedItemsBehavior),
            new PropertyMetadata(null, OnSelectedItemsPropertyChanged));

        protected override void OnAttached(DependencyObject parent)
        {
            AttachHandlers();
            base.OnAttached(parent);
        }

        /// <summary>
        /// Copies the control's added and removed items into the list, and does nothing when no
        /// list is bound. Example: in single selection, picking B while A is selected gives
        /// AddedItems {B} and RemovedItems {A}, so the list goes from [A] to [B].
        /// </summary>
        private void OnSelectorSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            if (_updatingSource) { return; } // recursive loop
            var source = SelectedItems;
            if (source == null) { return; }

            _updatingTarget = true; // tell collection changed event handler not to change Target
            foreach (var addedItem in args.AddedItems)
            {
                source.Add(addedItem);
            }
            foreach (var removedItem in args.RemovedItems)
            {
                source.Remove(removedItem);
            }
            _updatingTarget = false;
        }

        /// <summary>
        /// Replays a list change on the control's selection. MultiSelector is tried first, then
        /// ListBox; any other parent gets no update. Move changes only order, not which items are
        /// selected, so it is ignored.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_updatingTarget) { return; }
            _updatingSource = true; // tell selected changed event handler not to change Source

            var multiSelector = Parent as MultiSelector;
            if (multiSelector != null)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var newItem in e.NewItems)
                            multiSelector.SelectedItems.Add(newItem);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var oldItem in e.OldItems)
                            multiSelector.SelectedItems.Remove(oldItem);
                        break;
                    case NotifyCollectionChangedAction.Replace:
                        foreach (var oldItem in e.OldItems)
                            multiSelector.SelectedItems.Remove(oldItem);

                        foreach (var newItem in e.NewItems)
                            multiSelector.SelectedItems.Add(newItem);
                        break;
                    // Reset carries no item list, so the selection is cleared rather than rebuilt
                    // from the list's contents.
                    case NotifyCollectionChangedAction.Reset:
                        multiSelector.SelectedItems.Clear();
                        break;
                    case NotifyCollectionChangedAction.Move:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                var listBox = Parent as ListBox;
                if (listBox != null)
                {
                    switch (e.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            foreach (var newItem in e.NewItems)
                                listBox.SelectedItems.Add(newItem);
                            break;
                        case NotifyCollectionChangedAction.Remove:
                            foreach (var oldItem in e.OldItems)
                                listBox.SelectedItems.Remove(oldItem);
                            break;
                        case NotifyCollectionChangedAction.Replace:
                            foreach (var oldItem in e.OldItems)
                                listBox.SelectedItems.Remove(oldItem);

                            foreach (var newItem in e.NewItems)
                                listBox.SelectedItems.Add(newItem);
                            break;
                        case NotifyCollectionChangedAction.Reset:
                            listBox.SelectedItems.Clear();
                            break;
                        case NotifyCollectionChangedAction.Move:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            _updatingSource = false;
        }

        /// <summary>
        /// Subscribes to SelectionChanged if the parent is a Selector, and to CollectionChanged if
        /// the list raises it, remembering each so RemoveHandlers can unsubscribe it.
        /// </summary>
        private void AttachHandlers()
        {
            var selector = Parent as Selector;
            if (selector != null)
            {
                selector.SelectionChanged += OnSelectorSelectionChanged;
                _selector = selector;
            }

            var incc = SelectedItems as INotifyCollectionChanged;
            if (incc != null)
            {
                incc.CollectionChanged += OnCollectionChanged;
                _collection = incc;
            }
        }

        private void RemoveHandlers()
        {
            if (_selector != null)
            {
                _selector.SelectionChanged -= OnSelectorSelectionChanged;
                _selector = null;
            }

            if (_collection != null)
            {
                _collection.CollectionChanged -= OnCollectionChanged;
                _collection = null;
            }
        }

        /// <summary>
        /// Unsubscribing before subscribing means a list that was replaced stops driving the
        /// control, and only the new list is followed.
        /// </summary>
        private static void OnSelectedItemsPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var propertyBehavior = (SelectedItemsBehavior)sender;

            // remove all the old handlers
            propertyBehavior.RemoveHandlers();

            // attach to the selected items property
            propertyBehavior.AttachHandlers();
        }
    }
}
