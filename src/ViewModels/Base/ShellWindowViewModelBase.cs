using caltevia.Common.WPF.MVVM.MVVMFoundation;
using caltevia.Common.WPF.MVVM.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace caltevia.Common.WPF.MVVM.ViewModels.Base
{
    /// <summary>
    /// This class holds information about the ShellWindow's geometry (*ViewModel*). 
    /// </summary>
    public class WindowSettings
    {
        public double? Width { get; set; }
        public double? Height { get; set; }
        public double? Left { get; set; }
        public double? Top { get; set; }
        public WindowState WindowState { get; set; }
    }

    public class ShellWindowViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Message to let the ViewModel know to open a ChildWindow. 
        /// </summary>
        public const string Message_RequestOpen = "ShellWindow.RequestOpen";

        /// <summary>
        /// Holds information about which ChildWindow was recently focused.
        /// The most recently active ChildWindow will be at the front of the List, and the
        /// least recently active ChildWindow will be at the end of the List.
        /// </summary>
        private List<ClosableViewViewModelBase> _recentlyFocusedChildWindows = new List<ClosableViewViewModelBase>();

        /// <summary>
        /// This ObservableCollection holds a collection of child window viewmodels.
        /// </summary>
        ObservableCollection<ClosableViewViewModelBase> _childWindowViewModels;


        #region Constructor

        public ShellWindowViewModelBase()
        {
            _childWindowViewModels = new ObservableCollection<ClosableViewViewModelBase>();

            // Children can ask to be closed or opened through the messenger as well as through the
            // protected methods.
            Messenger.Register<ClosableViewViewModelBase>(MessageToken.ShellWindow.RequestCloseChildWindow, CloseChildWindow);
            Messenger.Register<ClosableViewViewModelBase>(MessageToken.ShellWindow.RequestOpenChildWindow, OpenChildWindow);
        }

        #endregion

        #region Public Properties

        #region ChildWindows

        /// <summary>
        /// Gets/Sets the ObservableCollection containing child windows (*ViewModels*).
        /// </summary>
        public ObservableCollection<ClosableViewViewModelBase> ChildWindowViewModels
        {
            get { return _childWindowViewModels; }
            set
            {
                _childWindowViewModels = value;
                OnPropertyChanged("ChildWindowViewModels");
            }
        }

        private ICommand _closeActiveChildWindow;
        /// <summary>
        /// Closes the currently active child window.
        /// </summary>
        public ICommand CloseActiveChildWindowCommand
        {
            get
            {
                // The command is created on first use and cached, so bindings always see the same
                // instance.
                return _closeActiveChildWindow ?? (_closeActiveChildWindow = new RelayCommand(
                                                                                    param => CloseChildWindow(SelectedChildWindowViewModel),
                                                                                    param => SelectedChildWindowViewModel != null
                                                                                            && SelectedChildWindowViewModel.IsClosable));
            }
        }

        /// <summary>
        /// This method closes the specified closableViewViewModelBase.
        /// </summary>
        /// <param name="closableViewViewModelBase">the closableViewViewModelBase</param>
        protected void CloseChildWindow(ClosableViewViewModelBase closableViewViewModelBase)
        {
            // PrepareClose gets the chance to veto; when it returns false the child stays open and
            // in the recent-focus list.
            if (closableViewViewModelBase.PrepareClose())
            {
                // The child is dropped from the recent-focus list first, so the selection falls
                // back to the previously focused child that is still open, or to null if none is.
                this._recentlyFocusedChildWindows.RemoveAll(c => c == closableViewViewModelBase);
                // Raised before the removal so that bindings read the new selection while the
                // child is still in the collection.
                OnPropertyChanged("SelectedChildWindowViewModel");
                // A child that is not in the collection is ignored here, since removing a missing
                // item only returns false.
                ChildWindowViewModels.Remove(closableViewViewModelBase);
            }
        }

        /// <summary>
        /// This method opens the WindowViewmodel to show up in the User Interface.
        /// </summary>
        /// <param name="closableViewViewModelBase">the closableViewViewModelBase that is open or added</param>
        protected void OpenChildWindow(ClosableViewViewModelBase closableViewViewModelBase)
        {
            if (closableViewViewModelBase == null)
            {
                // Null is rejected because a null selection would be silently ignored by the
                // SelectedChildWindowViewModel setter.
                throw new ArgumentException("closableViewViewModelBase");
            }

            // An existing match is reused and only selected, so the same view is never listed
            // twice.
            var child = FindExistingChildWindow(closableViewViewModelBase);

            if (child == null)
            {
                ChildWindowViewModels.Add(closableViewViewModelBase);
                child = closableViewViewModelBase;
            }

            SelectedChildWindowViewModel = child;
        }

        /// <summary>
        /// This method is used when opening a WindowViewmodel to find out if there is already open a
        /// viewmodel that should be reused. If no window should be reused, 
        /// this virtual method returns null.
        /// </summary>
        /// <param name="closableViewViewModelBase">the ClosableViewViewModelBase to find an existing window for</param>
        /// <returns>an existing ClosableViewViewModelBase or null</returns>
        protected virtual ClosableViewViewModelBase FindExistingChildWindow(ClosableViewViewModelBase closableViewViewModelBase)
        {
            // The default match is by reference only; overrides can match by content so that an
            // equal request reuses an already open child.
            return ChildWindowViewModels.FirstOrDefault(c => c == closableViewViewModelBase);
        }

        /// <summary>
        /// Try to get the last recently activate Child Window. If there was no
        /// Child Window focused, null is returned.
        /// </summary>
        public ClosableViewViewModelBase SelectedChildWindowViewModel
        {
            get
            {
                return this._recentlyFocusedChildWindows.FirstOrDefault();
            }
            set
            {
                // Null, or the child already at the front, changes nothing and raises no
                // notification.
                if (value == null || value == this._recentlyFocusedChildWindows.FirstOrDefault())
                    return;

                // A child focused earlier loses its older entry before it is inserted at the front,
                // so the list holds each child once.
                this._recentlyFocusedChildWindows.Remove(value);
                this._recentlyFocusedChildWindows.Insert(0, value);

                // Only keep track of the 10 last recently focused Child Windows.
                while (this._recentlyFocusedChildWindows.Count > 10)
                    this._recentlyFocusedChildWindows.RemoveAt(this._recentlyFocusedChildWindows.Count - 1);

                OnPropertyChanged("SelectedChildWindowViewModel");
            }
        }

        # endregion ChildWindows

        #endregion Public Methods
    }
}
