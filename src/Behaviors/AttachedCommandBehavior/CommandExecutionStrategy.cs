namespace caltevia.Common.WPF.MVVM.Behaviors.AttachedCommandBehavior
{
    /// <summary>
    /// Executes the binding's command with the parameter when the command can execute.
    /// </summary>
    public class CommandExecutionStrategy : IExecutionStrategy
    {
        /// <summary>
        /// Gets/sets the behavior
        /// </summary>
        public CommandBehaviorBinding Behavior { get; set; }

        /// <summary>
        /// Executes the behavior's command if it can execute with the parameter.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        public void Execute(object parameter)
        {
            if (Behavior.Command != null && Behavior.Command.CanExecute(parameter))
            {
                Behavior.Command.Execute(parameter);
            }
        }
    }
}
