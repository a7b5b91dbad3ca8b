/*
 * Describes how one WPF window class is created: how many instances may exist, its default parent,
 * its default view model and its default show options. The service reads these settings and calls
 * CreateWindow. After the first window has been created, every property setter throws, so the
 * settings cannot change while windows built from them exist.
 */
#region Using Directives

using System;
using System.Windows;

#endregion

namespace caltevia.Common.WPF.MVVM.Dialogs
{
    /// <summary>
    /// Non-generic base so that the service can key its registry and accept definitions without
    /// knowing the window type parameter.
    /// </summary>
    public abstract class WindowTypeDefinition
    {
        internal abstract Type WindowType { get; }
    }

    public class WindowTypeDefinition<TWindow> : WindowTypeDefinition
        where TWindow : Window, new()
    {
        /// <summary>
        /// Set by CreateWindow and never cleared; once it is true, every setter fails in
        /// EnsureNotCreated.
        /// </summary>
        private bool isCreated;
        private WindowInstanceMode instanceMode;
        private ParentWindowDefinition defaultParentWindow;
        private Func<object> defaultViewModelProvider;
        private ShowWindowOptions defaultShowWindowOptions;

        #region Properties

        internal override Type WindowType
        {
            get { return typeof(TWindow); }
        }

        public WindowInstanceMode InstanceMode
        {
            get { return this.instanceMode; }
            set 
            {
                EnsureNotCreated();
                this.instanceMode = value; 
            }
        }

        public ParentWindowDefinition DefaultParentWindow
        {
            get { return this.defaultParentWindow; }
            set
            {
                EnsureNotCreated();
                this.defaultParentWindow = value;
            }
        }

        public Func<object> DefaultViewModelProvider
        {
            get { return this.defaultViewModelProvider; }
            set
            {
                EnsureNotCreated();
                this.defaultViewModelProvider = value;
            }
        }

        public ShowWindowOptions DefaultShowWindowOptions
        {
            get { return this.defaultShowWindowOptions; }
            set
            {
                EnsureNotCreated();
                this.defaultShowWindowOptions = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Writes the fields directly, so constructor arguments are never blocked by the freeze
        /// check.
        /// </summary>
        public WindowTypeDefinition(WindowInstanceMode instanceMode = WindowInstanceMode.Independent, ParentWindowDefinition defaultParentWindow = null, Func<Object> defaultViewModelProvider = null, ShowWindowOptions defaultShowWindowOptions = ShowWindowOptions.UseDefaults)
        {
            this.instanceMode = instanceMode;
            this.defaultParentWindow = defaultParentWindow;
            this.defaultViewModelProvider = defaultViewModelProvider;
            this.defaultShowWindowOptions = defaultShowWindowOptions;
        }

        #endregion

        #region CreateWindow

        /// <summary>
        /// A provider passed by the caller wins over the default provider; with neither,
        /// DataContext is not assigned here.
        /// </summary>
        internal TWindow CreateWindow(Func<Object> viewModelProvider = null)
        {
            // Set before the window is constructed, so the settings are frozen even if the
            // window's constructor throws.
            isCreated = true;
            TWindow window = new TWindow();

            if (viewModelProvider != null)
            {
                window.DataContext = viewModelProvider();
            }
            else if(this.defaultViewModelProvider != null)
            {
                window.DataContext = this.defaultViewModelProvider();
            }

            return window;
        }

        #endregion

        #region Few Helper Methods

        #region EnsureNotCreated

        /// <summary>
        /// Called by each setter before it writes its field.
        /// </summary>
        private void EnsureNotCreated()
        {
            if (isCreated)
                throw new InvalidOperationException("After the first 'WindowInstance' was created for 'WindowTypeDefinition', this 'WindowTypeDefinition' must not be changed anymore.");
        }

        #endregion

        #endregion
    }
}
