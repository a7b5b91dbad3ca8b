using System;
using System.Diagnostics;

namespace caltevia.Common.Core.Logging
{
    /// <summary>
    /// Writes log entries for one type through <see cref="Trace"/>.
    /// </summary>
    public class LogProviderLogger
    {
        private readonly Type type;

        /// <summary>
        /// Creates a logger whose entries name the given type.
        /// </summary>
        /// <param name="type">The type that writes through this logger.</param>
        public LogProviderLogger(Type type)
        {
            this.type = type;
        }

        /// <summary>
        /// Writes a warning with the type's name, the message and the exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception.</param>
        public void WarnException(string message, Exception exception)
        {
            Trace.TraceWarning("{0}: {1} {2}", this.type.Name, message, exception);
        }
    }
}
