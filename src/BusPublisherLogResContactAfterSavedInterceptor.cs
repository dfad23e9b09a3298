/*
 * Records saved ResContact entities by publishing one LogTrackingCreateEvent with
 * ActionEvent.Modify on the message bus. The flow is the same as in the delete interceptor: the
 * constructor stores the publisher and logger, and Intercept builds and publishes the event.
 * Errors are caught and logged, not rethrown. There is no separate create action, so a save is
 * always reported as a modification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Convey.MessageBrokers;
using Microsoft.Extensions.Logging;

using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging.Models;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Framework.Logging.Models.IntegrationEvents;
using GALREVAN.BaseContact.Business.ResContact.Interceptors;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.BaseContact.Plugins.Logging
{
    public class BusPublisherLogResContactAfterSavedInterceptor: IResContactAfterSavedInterceptor
    {
        public int Order { get; } = 99;

        private readonly IBusPublisher _publisher;
        private readonly ILogger<BusPublisherLogResContactAfterSavedInterceptor> _logger;

        public BusPublisherLogResContactAfterSavedInterceptor(IBusPublisher publisher, ILogger<BusPublisherLogResContactAfterSavedInterceptor> logger)
        {
            _publisher = publisher;
            _logger = logger;
        }

        public async Task Intercept(Guid applicationId, IEnumerable<ResContactEntity> resContacts, RequestUser actor)
        {
            try
            {
                // The batch is enumerated twice, once for ids and once for names. A batch with one
                // contact named X yields the description ModifyResContact[X]. A null name is
                // joined as an empty string, so the result would be ModifyResContact[].
                var logTrackingCreateEvent = new LogTrackingCreateEvent(applicationId, Guid.NewGuid(), "ResContact", actor.UserId, actor.FullName, actor.UserType, actor.GroupType, "ResContact", ActionEvent.Modify, "ResContactEntity", string.Empty, string.Empty, string.Empty, string.Join(",", resContacts.Select(x => x.Id.ToString())), "ModifyResContact[" + String.Join(",", resContacts.Select(x => x.Name).ToArray()) + "]", DateTime.UtcNow);
                await _publisher.PublishAsync(logTrackingCreateEvent);
            }
            catch (Exception ex)
            {
                // Swallowing the exception keeps a logging failure from turning the completed save
                // into an error for the caller.
                _logger.LogError(ex, "Call logging service error");
            }
        }
    }
}
