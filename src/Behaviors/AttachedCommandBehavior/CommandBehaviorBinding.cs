using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace caltevia.Common.WPF.MVVM.Behaviors.AttachedCommandBehavior
{
    /// <summary>
    /// Binds a named event of an owner to a command: each time the event fires, the strategy
    /// executes the command with the command parameter.
    /// </summary>
    public class CommandBehaviorBinding : IDisposable
    {
        #region Data

        private DependencyObject owner;
        private EventInfo eventInfo;
        private Delegate eventHandler;
        private IExecutionStrategy strategy;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with a <see cref="CommandExecutionStrategy"/>.
        /// </summary>
        public CommandBehaviorBinding()
        {
            Strategy = new CommandExecutionStrategy();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The command to execute when the event fires.
        /// </summary>
        public ICommand Command { get; set; }

        /// <summary>
        /// The parameter handed to the command.
        /// </summary>
        public object CommandParameter { get; set; }

        /// <summary>
        /// Executes the command; setting it hands this binding to the strategy.
        /// </summary>
        public IExecutionStrategy Strategy
        {
            get { return strategy; }
            set
            {
                strategy = value;
                strategy.Behavior = this;
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Hooks the event of the owner that has the given name.
        /// </summary>
        /// <param name="owner">The object whose event runs the command.</param>
        /// <param name="eventName">The name of the event.</param>
        /// <exception cref="InvalidOperationException">When the owner has no such event.</exception>
        public void BindEvent(DependencyObject owner, string eventName)
        {
            EventInfo info = owner.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
            if (info == null)
                throw new InvalidOperationException(String.Format("Could not resolve event name {0}", eventName));

            this.owner = owner;
            this.eventInfo = info;
            // Bound through parameter contravariance, so one handler serves every (sender, args)
            // event type.
            this.eventHandler = Delegate.CreateDelegate(info.EventHandlerType, this, ((EventHandler)OnEventRaised).Method);
            info.AddEventHandler(owner, this.eventHandler);
        }

        /// <summary>
        /// Hands the command parameter to the strategy.
        /// </summary>
        public void Execute()
        {
            strategy.Execute(CommandParameter);
        }

        /// <summary>
        /// Unhooks the event.
        /// </summary>
        public void Dispose()
        {
            if (eventInfo != null)
            {
                eventInfo.RemoveEventHandler(owner, eventHandler);
                eventInfo = null;
            }
        }

        #endregion

        #region Event Handlers

        private void OnEventRaised(object sender, EventArgs e)
        {
            Execute();
        }

        #endregion
    }
}
