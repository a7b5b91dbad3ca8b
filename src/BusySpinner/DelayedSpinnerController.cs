using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using caltevia.Common.WPF.MVVM.Dialogs;

namespace caltevia.Common.WPF.MVVM.BusySpinner
{
    /// <summary>
    /// Shows a spinner window on its own STA thread with its own dispatcher, so it keeps animating
    /// while the calling thread is busy.
    /// </summary>
    public class DelayedSpinnerController<TView, TViewModel> : IDisposable
        where TView: Window, ISpinnerWindow, new()
        where TViewModel: new()
    {
        private readonly object syncObj = new object();
        private readonly TViewModel viewModel;
        private readonly Thread spinnerThread;
        private ParentWindowDefinition parentWindow;
        private TimeSpan? autoHideAfter;
        private readonly ManualResetEvent continueGate;
        private DispatcherTimer lingerTimer;
        private bool isLingering;
        private readonly TimeSpan showDelay;
        private DispatcherTimer showDelayTimer;
        private Dispatcher spinnerDispatcher = null;

        /// <summary>
        /// Please note that every usage of the window or this controller has to explicitly mention TWindow et al. and can not be just 'var'.
        /// </summary>
        private TView spinnerWindow;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelayedSpinnerController&lt;TView, TViewModel&gt;"/> class.
        /// </summary>
        /// <param name="showDelay">The show delay.</param>
        /// <param name="parentWindow">The parent window.</param>
        /// <param name="autoHideAfter">The auto hide after.</param>
        public DelayedSpinnerController(TimeSpan showDelay, ParentWindowDefinition parentWindow = null, TimeSpan? autoHideAfter = null)
        {
            this.showDelay = showDelay;
            
            this.viewModel = new TViewModel(); // this view's DataContext

            this.spinnerThread = new Thread(this.ThreadProc);
            // WPF windows require a single-threaded apartment, which must be set before Start.
            this.spinnerThread.SetApartmentState(ApartmentState.STA);

            this.continueGate = new ManualResetEvent(false);

            this.Show(parentWindow, autoHideAfter);
        }

        private void Show(ParentWindowDefinition parentWindow = null, TimeSpan? autoHideAfter = null)
        {
            this.parentWindow = parentWindow ?? ParentWindowDefinition.None;
            this.autoHideAfter = autoHideAfter;

            this.spinnerThread.Start();
            // Blocks the constructor until the spinner thread has created its window and timers.
            this.continueGate.WaitOne();
        }

        /// <summary>
        /// Procedures the logic that is running on the spinner thread (ThreadProc).
        /// </summary>
        /// <remarks>This method shows a window and starts a dispatcher.
        /// This will preserve TLS data of the thread.</remarks> 
        private void ThreadProc()
        {
            // Published under the lock because InvokeSpinnerWindow reads the dispatcher from other
            // threads.
            lock (this.syncObj)
            {
                this.spinnerDispatcher = Dispatcher.CurrentDispatcher;
            }

            this.spinnerWindow = new TView();

            this.spinnerWindow.DataContext = this.viewModel;

            this.spinnerWindow.Loaded += (s,e) => 
                {
                    if(this.autoHideAfter != null)
                    {
                        this.StartLingerTimer(this.autoHideAfter.Value);
                    }
                };

            this.spinnerWindow.Closed += this.OnSpinnerWindowClosed;

            parentWindow.AttachTo(this.spinnerWindow);

            this.spinnerWindow.Show();

            // Shown fully transparent so nothing appears until showDelay has elapsed; a fast
            // operation never makes the spinner visible.
            this.spinnerWindow.Opacity = 0;

            this.showDelayTimer = new DispatcherTimer();
            this.showDelayTimer.Interval = this.showDelay;
            this.showDelayTimer.Tick += (s, e) => 
                {
                    // stop this magic timer immediately
                    this.showDelayTimer.Stop();

                    // fade in is wished
                    this.spinnerWindow.BeginAnimation(Window.OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(500)));
                };
            this.showDelayTimer.Start();

            // Released only after the window and delay timer exist, so Hide and Invoke calls find
            // a window.
            this.continueGate.Set();

            // Runs the message loop until OnSpinnerWindowClosed shuts the dispatcher down.
            Dispatcher.Run();
        }

        /// <summary>
        /// Delayedly close the window because of external events (only relevant if <c>Show(..., autoHideAfter)</c> had been given).
        /// </summary>
        /// <param name="duration">Determínes the duration the window will stay visible until it will close itself.</param>
        public void Linger(TimeSpan duration)
        {
            this.InvokeSpinnerWindow(window => this.StartLingerTimer(duration));
            // Marks the controller so Dispose leaves closing to the linger timer.
            this.isLingering = true;
        }

        /// <summary>
        /// Hides this window.
        /// </summary>
        /// <param name="wait">Defines if you want to wait within the current thread
        /// for synchronized shutdown until the spinner thread is closed.</param>
        public void Hide(bool wait = false)
        {
            if (this.spinnerThread.IsAlive)
            {
                // Waits for the spinner thread to finish initializing before the close is posted.
                this.continueGate.WaitOne();
            }

            this.InvokeSpinnerWindow(view => view.BeginClose());

            if (wait)
            {
                // Waits at most 2.5 seconds for the spinner thread to end before aborting it.
                if (!spinnerThread.Join(2500))
                {
                    this.spinnerThread.Abort();
                }
            }
        }

        /// <summary>
        /// Invokes the spinner window if it is not <see langword="null" />.
        /// </summary>
        /// <param name="action">The action.</param>
        private bool InvokeSpinnerWindow(Action<TView> action)
        {
            lock (this.syncObj)
            {
                if (this.spinnerWindow != null)
                {
                    var window = this.spinnerWindow;
                    // Posted asynchronously; the action runs later on the spinner thread, not on
                    // the caller's.
                    this.spinnerDispatcher.BeginInvoke((Action)(() => action(window)));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Invokes for the spinner view model, explicitly typed, if it is not <see langword="null" />.
        /// </summary>
        /// <param name="action">The action.</param>
        public bool InvokeForSpinnerViewModel(Action<TViewModel> action)
        {
            lock (this.syncObj)
            {
                if (this.viewModel != null)
                {
                    var model = this.viewModel;
                    this.spinnerDispatcher.BeginInvoke((Action)(() => action(model)));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs on the spinner thread; calling it again restarts the countdown with the new
        /// duration.
        /// </summary>
        private void StartLingerTimer(TimeSpan duration)
        {
            // (re)start timer for waiting for a long period, 
            // after expiring close the package info window
            if (this.lingerTimer == null)
            {
                // Created with the spinner thread's dispatcher, so Tick fires on that thread.
                this.lingerTimer = new DispatcherTimer()
                {
                    Interval = duration,
                    IsEnabled = true
                };
                this.lingerTimer.Tick += this.OnLingerTimerTick;
            }
            else
            {
                this.lingerTimer.Stop();
                this.lingerTimer.Interval = duration;
                this.lingerTimer.Start();
            }
        }

        private void OnLingerTimerTick(object sender, EventArgs e)
        {
            // the timer elapsed close the window
            this.lingerTimer.Stop();
            try
            {
                if (this.spinnerWindow != null)
                {
                    this.spinnerWindow.BeginClose();
                }
            }
            catch
            {
            }
        }

        private void OnSpinnerWindowClosed(object sender, EventArgs e)
        {
            try
            {
                if (this.spinnerWindow != null)
                {
                    this.spinnerWindow.Closed -= this.OnSpinnerWindowClosed;
                }

                // Ends Dispatcher.Run so the spinner thread can exit.
                this.spinnerDispatcher.BeginInvokeShutdown(DispatcherPriority.Send);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposing does not wait for the spinner thread to finish.
        /// </summary>
        public void Dispose()
        {
            // suppress hiding of window if it is already lingering
            if (!this.isLingering)
            {
                this.Hide();
            }
        }
    }
}
