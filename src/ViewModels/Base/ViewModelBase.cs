using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using caltevia.Common.Core;
using caltevia.Common.WPF.MVVM.MVVMFoundation;
using caltevia.Common.WPF.MVVM.Utilities;
using Messenger = caltevia.Common.WPF.MVVM.MVVMFoundation.Messenger;

namespace caltevia.Common.WPF.MVVM.ViewModels.Base
{
    /// <summary>
    /// Base for view models: bindable state flags, a shared messenger, per-instance services and
    /// dispatch to the thread that created the view model.
    /// </summary>
    public abstract class ViewModelBase : ObservableObject
    {
        bool isBusy;
        bool isEnabled = true;
        bool isVisible = true;
        /// <summary>
        /// Static, so one messenger instance is shared by every view model in the process.
        /// </summary>
        static readonly Messenger sMessenger = new Messenger();
        string viewName;
        
        /// <summary>
        /// Indicates whether the viewModel is busy processing
        /// </summary>
        public virtual bool IsBusy 
        { 
            get { return isBusy; } 
            set { isBusy = value; OnPropertyChanged("IsBusy"); } 
        }

        /// <summary>
        /// Indicates whether the viewModel is enabled within
        /// the UI.  This property is bindable.
        /// </summary>
        public bool IsEnabled 
        { 
            get { return isEnabled; }
            set { isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// Indicates whether the viewModel is visible in the UI.  This property is bindable.
        /// </summary>
        public bool IsVisible 
        { 
            get { return isVisible; }
            set { isVisible = value; OnPropertyChanged("IsVisible"); }
        }

        /// <summary>
        /// The default messenger instances shared by all viewmodels
        /// </summary>
        protected static Messenger Messenger
        {
            get { return sMessenger; }
        }

        /// <summary>
        /// A programmatic name assigned to the view that this viewModel represents.
        /// </summary>
        /// <remarks>This is a business specific identifier, such as "CustomerView" or "WelcomeView",
        /// so that the view model can identify the view that it represents.  This is not the same
        /// as the x:Name of the view within the resource, although you could choose to always 
        /// set it to be the same as the resource name.  It is, similarly, not the same as the name 
        /// assigned to this resource through the ViewLoader.</remarks>
        public virtual string ViewName
        {
            get { return viewName; }
            set { viewName = value; OnPropertyChanged("ViewName"); }
        }

        /// <summary>
        /// Cached after the first read; the design-mode check is performed once per process.
        /// </summary>
        static Boolean? _IsInDesignMode;

        /// <summary>
        /// Gets a value indicating whether the control is in design mode
        /// (running under Blend or Visual Studio).
        /// </summary>
        public static Boolean IsInDesignModeStatic     
        {     
            get     
            {     
                if (!_IsInDesignMode.HasValue)     
                {     
                    var prop = System.ComponentModel.DesignerProperties.IsInDesignModeProperty;
                    // Reads the default value of the dependency property's metadata for
                    // FrameworkElement, which designers override to true.
                    _IsInDesignMode = (bool)System.ComponentModel.DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement)).Metadata.DefaultValue;
                }
                return _IsInDesignMode.Value;
            }
        }

        /// <summary>
        /// Indicates whether the viewModel is in design mode.  This property is bindable.
        /// </summary>
        public Boolean IsInDesignMode
        {     
            get { return IsInDesignModeStatic;  }
        }

        /// <summary>
        /// Gets the collection of services available to the view model
        /// </summary>
        public ServiceLocator ServiceLocator
        {
            get { return serviceLocator; }
        }
        private readonly ServiceLocator serviceLocator = new ServiceLocator();

        /// <summary>
        /// Gets the specified service from the <see cref="ServiceLocator"/>.
        /// </summary>
        /// <typeparam name="T">The type of service to retrieve.</typeparam>
        public T GetService<T>()
        {
            return this.serviceLocator.GetService<T>();
        }

        protected Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }
        /// <summary>
        /// Captured at construction, so the view model should be created on the UI thread whose
        /// dispatcher it should use.
        /// </summary>
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        /// <summary>
        /// Invokes the <paramref name="action"/> on the current dispatcher thread depending on
        /// its <see cref="Dispatcher.CheckAccess"/>.
        /// Therefore <see cref="Dispatcher.BeginInvoke(DispatcherPriority,Delegate,Object[])"/> can be avoided ("fire and forget").
        /// </summary>
        /// <param name="action">The action.</param>
        protected void Execute(Action action)
        {
            // Runs inline only on the dispatcher's thread with a synchronization context
            // installed; otherwise it is queued asynchronously and the caller does not wait.
            if (Dispatcher.CheckAccess() && SynchronizationContext.Current != null)
            {
                action();
                return;
            }
            // DataBind priority runs the action after higher-priority input and rendering work
            // already queued.
            Dispatcher.BeginInvoke(DispatcherPriority.DataBind, action);
        }

        /// <summary>
        /// Queues the action on the UI thread dispatcher.
        /// </summary>
        /// <param name="action">The action to execute at its proper time.</param>
        protected void QueueExecute(Action action, DispatcherPriority priority = DispatcherPriority.Send)
        {
            // Always queued, even on the UI thread; Send is the highest priority, so it runs
            // before other pending work.
            Dispatcher.BeginInvoke(priority, action);
        }

        [Obsolete("Use OnPropertyChanged() instead.")]
        protected void SendNotify(String propertyName)
        {
            this.OnPropertyChanged(propertyName);
        }
    }
}
