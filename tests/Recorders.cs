/*
 * In-memory test doubles for the bus, the logging service and the logger. When Fail is set, the
 * bus and the service throw InvalidOperationException before recording, so a failed call leaves no
 * entry and the exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Convey.MessageBrokers;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.BaseContact.Plugins.Logging.Tests
{
    public class RecordingBusPublisher : IBusPublisher
    {
        public bool Fail { get; set; }
        public List<object> Messages { get; } = new List<object>();

        public Task PublishAsync<T>(T message)
        {
            if (Fail) throw new InvalidOperationException("bus down");
            Messages.Add(message);
            return Task.CompletedTask;
        }
    }

    public class RecordingLoggingService : ILoggingService
    {
        public bool Fail { get; set; }
        public List<object[]> Events { get; } = new List<object[]>();

        public Task TrackEventAsync(Guid applicationId, RequestUser actor, string objectName, ActionEvent action, string entityName, string entityIds, string message, DateTime createdAt)
        {
            if (Fail) throw new InvalidOperationException("logging service down");
            // The timestamp is dropped, so tests compare events without depending on the clock.
            Events.Add(new object[] { applicationId, actor, objectName, action, entityName, entityIds, message });
            return Task.CompletedTask;
        }
    }

    public class RecordingLogger<T> : ILogger<T>
    {
        /// <summary>
        /// The list is supplied by the caller and shared, so several loggers append to one ordered
        /// record.
        /// </summary>
        private readonly List<string> _lines;

        public RecordingLogger(List<string> lines) { _lines = lines; }

        public IDisposable BeginScope<TState>(TState state) => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        /// <summary>
        /// Every level is recorded as "Level: message TypeName"; with no exception the type name is
        /// null and the line ends in a space.
        /// </summary>
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            => _lines.Add(logLevel + ": " + formatter(state, exception) + " " + exception?.GetType().Name);
    }
}
