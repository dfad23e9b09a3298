/*
 * Records the deletion of a batch of ResContact entities by publishing one LogTrackingCreateEvent
 * on the message bus. The event carries the acting user's details and the current UTC time. The
 * constructor stores the publisher and logger, and Intercept builds and sends the event in a
 * single step. Any exception is logged and swallowed, so a publishing failure does not reach
 * whoever invoked Intercept.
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
    public class BusPublisherLogResContactAfterDeletedInterceptor: IResContactAfterDeletedInterceptor
    {
        public int Order { get; } = 99;

        private readonly IBusPublisher _publisher;
        private readonly ILogger<BusPublisherLogResContactAfterDeletedInterceptor> _logger;

        public BusPublisherLogResContactAfterDeletedInterceptor(IBusPublisher publisher, ILogger<BusPublisherLogResContactAfterDeletedInterceptor> logger)
        {
            _publisher = publisher;
            _logger = logger;
        }

        public async Task Intercept(Guid applicationId, IEnumerable<ResContactEntity> resContacts, RequestUser actor)
        {
            try
            {
                // Ids and names are each joined with commas. For contacts named A and B, the
                // description becomes DeleteResContact[A,B]. An empty batch gives an empty id list
                // and DeleteResContact[]. A null actor or a null batch throws inside the try and
                // ends up in the catch below.
                var logTrackingCreateEvent = new LogTrackingCreateEvent(applicationId, Guid.NewGuid(), "ResContact", actor.UserId, actor.FullName, actor.UserType, actor.GroupType, "ResContact", ActionEvent.Delete, "ResContactEntity", string.Empty, string.Empty, string.Empty, string.Join(",", resContacts.Select(x => x.Id.ToString())), "DeleteResContact[" + String.Join(",", resContacts.Select(x => x.Name).ToArray()) + "]", DateTime.UtcNow);
                await _publisher.PublishAsync(logTrackingCreateEvent);
            }
            catch (Exception ex)
            {
                // Publishing runs inside the try, so a bus error is written to the log rather than
                // propagated.
                _logger.LogError(ex, "Call logging service error");
            }
        }
    }
}
