namespace caltevia.Common.WPF.MVVM.Behaviors.AttachedCommandBehavior
{
    /// <summary>
    /// All execution strategies must implement this interface
    /// </summary>
    public interface IExecutionStrategy
    {
        /// <summary>
        /// Gets/sets the behavior
        /// </summary>
        CommandBehaviorBinding Behavior { get; set; }

        /// <summary>
        /// Calls the strategy's command
        /// </summary>
        /// <param name="parameter"></param>
        void Execute(object parameter);
    }
}
