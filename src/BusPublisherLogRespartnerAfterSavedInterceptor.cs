/*
 * Records saved ResPartner entities by publishing one LogTrackingCreateEvent with
 * ActionEvent.Modify on the message bus. Intercept builds the event from the actor, the
 * comma-joined ids and the names, stamps it with the current UTC time, and publishes it.
 * Exceptions from building or publishing are caught and logged, so the caller does not see a
 * failure.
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
    public class BusPublisherLogRespartnerAfterSavedInterceptor: IRespartnerAfterSavedInterceptor
    {
        public int Order { get; } = 99;

        private readonly IBusPublisher _publisher;
        private readonly ILogger<BusPublisherLogRespartnerAfterSavedInterceptor> _logger;

        public BusPublisherLogRespartnerAfterSavedInterceptor(IBusPublisher publisher, ILogger<BusPublisherLogRespartnerAfterSavedInterceptor> logger)
        {
            _publisher = publisher;
            _logger = logger;
        }

        public async Task Intercept(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor)
        {
            try
            {
                // A fresh Guid is generated for every event, so two calls with the same batch
                // still yield distinct events. An empty batch gives an empty id list and
                // ModifyResPartner[].
                var logTrackingCreateEvent = new LogTrackingCreateEvent(applicationId, Guid.NewGuid(), "ResPartner", actor.UserId, actor.FullName, actor.UserType, actor.GroupType, "ResPartner", ActionEvent.Modify, "ResPartnerEntity", string.Empty, string.Empty, string.Empty, string.Join(",", resPartners.Select(x => x.Id.ToString())), "ModifyResPartner[" + String.Join(",", resPartners.Select(x => x.Name).ToArray()) + "]", DateTime.UtcNow);
                await _publisher.PublishAsync(logTrackingCreateEvent);
            }
            catch (Exception ex)
            {
                // The catch covers null actor or batch errors as well as publisher errors, since
                // both occur inside the try.
                _logger.LogError(ex, "Call logging service error");
            }
        }
    }
}
