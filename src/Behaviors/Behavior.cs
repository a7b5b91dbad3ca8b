using System.Windows;

namespace caltevia.Common.WPF.MVVM.Behaviors
{
    /// <summary>
    /// Base for behaviors that a view attaches to one of its elements. Parent is set before
    /// OnAttached runs and stays set while OnDetached runs.
    /// </summary>
    /// <typeparam name="T">The type of element the behavior attaches to.</typeparam>
    public abstract class Behavior<T> : DependencyObject
        where T : DependencyObject
    {
        /// <summary>
        /// The element this behavior is attached to, or null while it is not attached.
        /// </summary>
        public T Parent { get; private set; }

        /// <summary>
        /// Attaches the behavior to the element.
        /// </summary>
        /// <param name="parent">The element.</param>
        public void Attach(T parent)
        {
            Parent = parent;
            OnAttached(parent);
        }

        /// <summary>
        /// Detaches the behavior from its element.
        /// </summary>
        public void Detach()
        {
            OnDetached();
            Parent = null;
        }

        /// <summary>
        /// Called after the behavior was attached to the element.
        /// </summary>
        /// <param name="parent">The element.</param>
        protected virtual void OnAttached(T parent)
        {
        }

        /// <summary>
        /// Called when the behavior is being detached, while Parent is still set.
        /// </summary>
        protected virtual void OnDetached()
        {
        }
    }
}
