/*
 * Immutable audit event: every property is get-only and set once from the matching constructor
 * parameter, so an event cannot change after it is built. The tests expect ServiceName and
 * ObjectName to both hold the object kind, such as "ResPartner", and EntityName to hold that kind
 * plus "Entity".
 */
using System;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.Framework.Logging.Models.IntegrationEvents
{
    /// <summary>
    /// The audit event published on the message bus; it carries what it was given.
    /// </summary>
    public class LogTrackingCreateEvent
    {
        public Guid ApplicationId { get; }
        public Guid Id { get; }
        public string ServiceName { get; }
        public Guid UserId { get; }
        public string FullName { get; }
        public string UserType { get; }
        public string GroupType { get; }
        public string ObjectName { get; }
        public ActionEvent Action { get; }
        public string EntityName { get; }
        public string OldValue { get; }
        public string NewValue { get; }
        public string IpAddress { get; }
        /// <summary>
        /// Comma-joined Ids of the affected entities, for example "id1,id2" for two entities.
        /// </summary>
        public string EntityIds { get; }
        public string Message { get; }
        public DateTime CreatedAt { get; }

        /// <summary>
        /// Sixteen positional parameters, many of them strings, so swapping two of the same type
        /// still compiles; callers must keep this order.
        /// </summary>
        public LogTrackingCreateEvent(Guid applicationId, Guid id, string serviceName, Guid userId, string fullName, string userType, string groupType, string objectName, ActionEvent action, string entityName, string oldValue, string newValue, string ipAddress, string entityIds, string message, DateTime createdAt)
        {
            ApplicationId = applicationId;
            Id = id;
            ServiceName = serviceName;
            UserId = userId;
            FullName = fullName;
            UserType = userType;
            GroupType = groupType;
            ObjectName = objectName;
            Action = action;
            EntityName = entityName;
            OldValue = oldValue;
            NewValue = newValue;
            IpAddress = ipAddress;
            EntityIds = entityIds;
            Message = message;
            CreatedAt = createdAt;
        }
    }
}
