using System;
using System.Threading.Tasks;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.Framework.Logging
{
    /// <summary>
    /// The logging service, which records audit events.
    /// </summary>
    public interface ILoggingService
    {
        Task TrackEventAsync(Guid applicationId, RequestUser actor, string objectName, ActionEvent action, string entityName, string entityIds, string message, DateTime createdAt);
    }
}
