using System;
using System.Collections.Generic;

namespace caltevia.Common.WPF.MVVM.MVVMFoundation
{
    /// <summary>
    /// Passes messages between view models that do not know each other: callbacks are registered
    /// under a message name and called with the parameter sent for that message.
    /// </summary>
    public class Messenger
    {
        #region Data

        private readonly object _syncLock = new object();
        private readonly Dictionary<string, List<Action<object>>> _callbacks = new Dictionary<string, List<Action<object>>>();

        #endregion // Data

        #region Public Members

        /// <summary>
        /// Registers a callback to be called when the message is sent.
        /// </summary>
        /// <typeparam name="T">The type of the parameter sent with the message.</typeparam>
        /// <param name="message">The message to listen for.</param>
        /// <param name="callback">Called with the parameter each time the message is sent.</param>
        public void Register<T>(string message, Action<T> callback)
        {
            lock (_syncLock)
            {
                List<Action<object>> callbacks;
                if (!_callbacks.TryGetValue(message, out callbacks))
                {
                    callbacks = new List<Action<object>>();
                    _callbacks.Add(message, callbacks);
                }

                callbacks.Add(parameter => callback((T)parameter));
            }
        }

        /// <summary>
        /// Sends the message: calls each callback registered for it, in the order they were
        /// registered, with the parameter.
        /// </summary>
        /// <typeparam name="T">The type of the parameter.</typeparam>
        /// <param name="message">The message to send.</param>
        /// <param name="parameter">The parameter handed to each callback.</param>
        public void NotifyColleagues<T>(string message, T parameter)
        {
            List<Action<object>> callbacks;
            lock (_syncLock)
            {
                if (!_callbacks.TryGetValue(message, out callbacks))
                    return;

                // Called outside the lock on a copy, so a callback may register or send in turn.
                callbacks = new List<Action<object>>(callbacks);
            }

            foreach (Action<object> callback in callbacks)
            {
                callback(parameter);
            }
        }

        #endregion // Public Members
    }
}
