// Stand-in for the logging service, which is not part of this project: it writes each event
// tracked to standard output as one line with every value it was given.
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;

namespace Stubs
{
    public class ConsoleLoggingService : ILoggingService
    {
        public Task TrackEventAsync(Guid applicationId, RequestUser actor, string objectName, ActionEvent action, string entityName, string entityIds, string message, DateTime createdAt)
        {
            Console.WriteLine($"TrackEvent {applicationId} {actor.UserId} \"{actor.FullName}\" {actor.UserType} {actor.GroupType} {objectName} {action} {entityName} {entityIds} {message} {createdAt:O}");
            return Task.CompletedTask;
        }
    }
}
