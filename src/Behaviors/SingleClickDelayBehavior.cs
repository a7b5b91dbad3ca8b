/*
 * Delays the action of a single left click so that a second mouse-down can cancel it. When the
 * behavior is enabled, a mouse-down on the parent starts a DispatcherTimer. Another mouse-down
 * while the timer runs stops it; if the timer ticks first, the Action is invoked.
 * DelayMilliseconds sets the timer interval, and turning IsEnabled off stops a pending timer.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using caltevia.Common.Core.Logging;

namespace caltevia.Common.WPF.MVVM.Behaviors
{
    public class SingleClickDelayBehavior : Behavior<DependencyObject>
    {
        private static readonly LogProviderLogger logger = new LogProviderLogger(typeof(SingleClickDelayBehavior));
        /// <summary>
        /// One timer per behavior, created in the constructor; while it is running, a click is
        /// pending.
        /// </summary>
        private DispatcherTimer _clickTimer;
        public Action Action
        {
            get { return (Action)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }
        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action",
            typeof(Action), typeof(SingleClickDelayBehavior), new PropertyMetadata(null));

        public double DelayMilliseconds
        {
            get { return (double)GetValue(DelayMillisecondsProperty); }
            set { SetValue(DelayMillisecondsProperty, value); }
        }
        /// <summary>
        /// Defaults to 500 ms; the change callback copies each new value into the timer's interval.
        /// </summary>
        public static readonly DependencyProperty DelayMillisecondsProperty =
            DependencyProperty.Register("DelayMilliseconds",
            typeof(double), typeof(SingleClickDelayBehavior),
            new PropertyMetadata(500d, DelayMillisecondsChangedCallback));

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled",
            typeof(bool), typeof(SingleClickDelayBehavior),
            new PropertyMetadata(false, IsEnabledChangedCallback));

        public SingleClickDelayBehavior()
        {
            // Reads the registered default here, so the timer starts with a 500 ms interval until
            // the property is set.
            _clickTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(DelayMilliseconds) };
            _clickTimer.Tick += TimerElapsed;
        }

        protected override void OnAttached(DependencyObject parent)
        {
            base.OnAttached(parent);
            Mouse.AddMouseDownHandler(parent, Parent_MouseDown);
        }

        private static void DelayMillisecondsChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = sender as SingleClickDelayBehavior;
            behavior._clickTimer.Interval = TimeSpan.FromMilliseconds((double)e.NewValue);
        }

        protected override void OnDetached()
        {
            base.OnDetached();
            Mouse.RemoveMouseDownHandler(Parent, Parent_MouseDown);
        }

        /// <summary>
        /// Stopping first makes each started timer fire only once, so one click runs the action at
        /// most once.
        /// </summary>
        private void TimerElapsed(object sender, EventArgs args)
        {
            (sender as DispatcherTimer).Stop();
            try
            {
                if (Action != null)
                {
                    Action();
                }
            }
            catch (Exception ex)
            {
                // Logged, not rethrown, so a failing action is not hidden and later clicks still
                // run.
                logger.WarnException("Exception in the delayed click action.", ex);
            }
        }

        /// <summary>
        /// Disabling stops a pending click so it never fires; enabling starts nothing until the
        /// next click.
        /// </summary>
        private static void IsEnabledChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (SingleClickDelayBehavior)sender;
            if (!(bool)e.NewValue && behavior._clickTimer.IsEnabled)
            {
                behavior._clickTimer.Stop();
            }
        }

        /// <summary>
        /// Example: a left mouse-down with ClickCount 1 starts the timer. A second mouse-down
        /// within the interval finds the timer running and stops it, so a double click runs no
        /// action. A mouse-down of any button also cancels a pending click.
        /// </summary>
        private void Parent_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_clickTimer.IsEnabled)
            {
                _clickTimer.Stop();
            }
            else if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1 && this.IsEnabled)
            {
                _clickTimer.Start();
            }
        }
    }
}
