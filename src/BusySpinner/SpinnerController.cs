using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using caltevia.Common.WPF.MVVM.Dialogs;

namespace caltevia.Common.WPF.MVVM.BusySpinner
{
	/// <summary>
	/// Allows displaying and controlling the lifetime of a busy spinner (an empty window displayed until it's disposed)
	/// </summary>
	/// <typeparam name="TView">Type of the WPF window</typeparam>
	/// <typeparam name="TViewModel">Type of the window's ViewModel</typeparam>
	public class SpinnerController<TView, TViewModel> : IDisposable
		where TView : Window, ISpinnerWindow, new()
		where TViewModel : new()
	{
		readonly object _syncLock;
		readonly TViewModel _viewModel;
		readonly Thread _thread;
		ParentWindowDefinition _parentWindow;
		TimeSpan? _autoHideAfter;
		readonly ManualResetEvent _isInitializedEvent;
		DispatcherTimer _autoHideTimer;
		bool _lingering;
		Dispatcher _dispatcher;
		TView _window;

		/// <summary>
		/// Creates and displays a busy spinner
		/// </summary>
		/// <param name="parentWindow">Optional parent window. The spinner window will position itself in the center of that window.</param>
		/// <param name="autoHideAfter">Optional maximum duration. If exceeded, the spinner will be closed automatically.</param>
		public SpinnerController(ParentWindowDefinition parentWindow = null, TimeSpan? autoHideAfter = null)
		{
			// The lock guards _dispatcher and _window, which are written on the spinner thread and
			// read by callers on other threads.
			_syncLock = new object();
			_viewModel = new TViewModel();
			_thread = new Thread(ShowSpinner);
			// WPF windows must be created on an STA thread; without this the window constructor
			// throws.
			_thread.SetApartmentState(ApartmentState.STA);
			_isInitializedEvent = new ManualResetEvent(false);
			initialize(parentWindow, autoHideAfter);
		}

		void initialize(ParentWindowDefinition parentWindow = null, TimeSpan? autoHideAfter = null)
		{
			_parentWindow = parentWindow ?? ParentWindowDefinition.None;
			_autoHideAfter = autoHideAfter;
			_thread.Start();
			// Blocks the caller until the window has been shown, so Hide and InvokeForWindow find
			// _window and _dispatcher set.
			_isInitializedEvent.WaitOne();
		}

		/// <summary>
		/// Displays the spinner window for at least the given duration
		/// </summary>
		public void Linger(TimeSpan duration)
		{
			InvokeForWindow(view => setAutoHide(duration));
			// Once lingering, Dispose no longer hides the window; only the linger timer or an
			// explicit Hide closes it.
			_lingering = true;
		}

		/// <summary>
		/// Hides the spinner window 
		/// </summary>
		/// <param name="wait">If true, the method blocks until the window is actually closed (self-deadlock in case the method is called on the GUI thread!)</param>
		public void Hide(bool wait = false)
		{
			if(_thread.IsAlive) // Might actually get called twice if Dispose is called because of a using block
				_isInitializedEvent.WaitOne();
			InvokeForWindow(view => view.BeginClose());

			// Joins for at most 2500 ms, so a window that never closes cannot block the caller
			// indefinitely.
			if(wait)
				if(!_thread.Join(2500))
				{
					_thread.Abort();
				}
		}

		bool InvokeForWindow(Action<TView> action)
		{
			lock(_syncLock)
			{
				if(_window == null)
				{
					// Returns false when the window has not been created yet; the action is then
					// dropped, not queued.
					return false;
				}

				TView window = _window;
				// Captures the window in a local so the queued delegate uses the instance seen
				// under the lock.
				_dispatcher.BeginInvoke((Action)(() => action(window)));
				return true;
			}
		}

		/// <summary>
		/// Provides access to the corresponding window's ViewModel (if available), preventing certain race conditions
		/// </summary>
		/// <param name="action">Action to perform</param>
		/// <returns>True if the action was run, false otherwise</returns>
		public bool InvokeForSpinnerViewModel(Action<TViewModel> action)
		{
			lock(_syncLock)
			{
				if(_viewModel == null)
				{
					return false;
				}

				TViewModel viewModel = _viewModel;
				// Runs asynchronously on the spinner dispatcher, so true means queued, not
				// completed.
				_dispatcher.BeginInvoke((Action)(() => action(viewModel)));
				return true;
			}
		}

		void ShowSpinner()
		{
			lock(_syncLock)
			{
				// Set under the lock because other threads read _dispatcher inside the same lock.
				_dispatcher = Dispatcher.CurrentDispatcher;
			}

			_window = new TView();
			_window.DataContext = _viewModel;

			_window.Loaded += _window_Loaded;
			_window.Closed += _window_Closed;

			_parentWindow.AttachTo(_window);

			_window.Show();

			// Signalled only after Show, releasing the constructor's wait.
			_isInitializedEvent.Set();

			// Pumps messages for the window until _window_Closed shuts this dispatcher down, which
			// ends the thread.
			Dispatcher.Run();
		}

		void _window_Loaded(object sender, RoutedEventArgs e)
		{
			// The auto-hide timer starts on Loaded, so the delay is counted from when the window
			// has loaded rather than from construction.
			if(_autoHideAfter.HasValue)
				setAutoHide(_autoHideAfter.Value);
		}

		void _autoHideTimer_Tick(object sender, EventArgs e)
		{
			_autoHideTimer.Stop();
			try
			{
				_window.BeginClose();
			}
			catch
			{
			}
		}

		void _window_Closed(object sender, EventArgs e)
		{
			try
			{
				_window.Closed -= _window_Closed;
				// Shutting down the dispatcher ends Dispatcher.Run in ShowSpinner and lets the
				// thread finish so Join can return.
				_dispatcher.BeginInvokeShutdown(DispatcherPriority.Send);
			}
			catch
			{
			}
		}

		void setAutoHide(TimeSpan delay)
		{
			if(_autoHideTimer == null)
			{
				// Created on the spinner thread, so the timer ticks on that thread's dispatcher.
				_autoHideTimer = new DispatcherTimer { Interval = delay, IsEnabled = true };
				_autoHideTimer.Tick += _autoHideTimer_Tick;
				return;
			}

			// If a timer is already running, we need to stop it before starting it again, as adding an instance method to an existing Timer event only works if the timer is not running
			_autoHideTimer.Stop();
			_autoHideTimer.Interval = delay;
			_autoHideTimer.Start();
		}

		/// <inheritdoc />
		public void Dispose()
		{
			if(!_lingering)
				Hide();
		}
	}
}
