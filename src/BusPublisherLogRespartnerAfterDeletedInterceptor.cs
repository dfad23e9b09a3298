/*
 * Records the deletion of a batch of ResPartner entities by publishing one LogTrackingCreateEvent
 * with ActionEvent.Delete on the message bus. The event holds the actor's user id, name, user type
 * and group type, plus the current UTC time. Intercept builds the event and publishes it. Any
 * exception raised while doing so is logged and does not propagate.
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
using GALREVAN.BaseContact.Business.ResPartners.Interceptors;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.BaseContact.Plugins.Logging
{
    public class BusPublisherLogRespartnerAfterDeletedInterceptor: IRespartnerAfterDeletedInterceptor
    {
        /// <summary>
        /// Unlike the other interceptors here, Order has a public setter, so it starts at 99 but
        /// can be changed after construction.
        /// </summary>
        public int Order { get; set;} = 99;

        private readonly IBusPublisher _publisher;
        private readonly ILogger<BusPublisherLogRespartnerAfterDeletedInterceptor> _logger;

        public BusPublisherLogRespartnerAfterDeletedInterceptor(IBusPublisher publisher, ILogger<BusPublisherLogRespartnerAfterDeletedInterceptor> logger)
        {
            _publisher = publisher;
            _logger = logger;
        }

        public async Task Intercept(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor)
        {
            try
            {
                // Two partners named P and Q produce the description DeletePartner text
                // DeleteResPartner[P,Q] and a matching comma-separated id list. The three empty
                // strings fill event fields this interceptor has no value for.
                var logTrackingCreateEvent = new LogTrackingCreateEvent(applicationId, Guid.NewGuid(), "ResPartner", actor.UserId, actor.FullName, actor.UserType, actor.GroupType, "ResPartner", ActionEvent.Delete, "ResPartnerEntity", string.Empty, string.Empty, string.Empty, string.Join(",", resPartners.Select(x => x.Id.ToString())), "DeleteResPartner[" + String.Join(",", resPartners.Select(x => x.Name).ToArray()) + "]", DateTime.UtcNow);
                await _publisher.PublishAsync(logTrackingCreateEvent);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Call logging service error");
            }
        }
    }
}
