/*
 * Records saved ResPartner entities by calling ILoggingService.TrackEventAsync directly instead of
 * publishing a bus event. It sends the same actor, entity name, ids and description as the
 * bus-based saved interceptor for partners. Any exception is logged and swallowed, so the caller
 * is not affected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Convey.MessageBrokers;
using Microsoft.Extensions.Logging;

using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.BaseContact.Business.ResPartners.Interceptors;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.BaseContact.Plugins.Logging
{
    public class ServiceLogRespartnerAfterSavedInterceptor: IRespartnerAfterSavedInterceptor
    {
        public int Order { get; } = 99;

        private readonly ILoggingService _loggingService;
        private readonly ILogger<ServiceLogRespartnerAfterSavedInterceptor> _logger;

        public ServiceLogRespartnerAfterSavedInterceptor(ILoggingService loggingService, ILogger<ServiceLogRespartnerAfterSavedInterceptor> logger)
        {
            _logger = logger;
            _loggingService = loggingService;
        }

        public async Task Intercept(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor)
        {
            try
            {
                // For partners named P and Q, the description is ModifyResPartner[P,Q]. This call
                // takes the actor object whole, rather than its separate fields, and supplies
                // neither a new Guid nor the empty-string arguments the bus event needs.
                await _loggingService.TrackEventAsync(applicationId, actor, "ResPartner", ActionEvent.Modify, "ResPartnerEntity", string.Join(",", resPartners.Select(x => x.Id.ToString())), "ModifyResPartner[" + String.Join(",", resPartners.Select(x => x.Name).ToArray()) + "]", DateTime.UtcNow);
            }
            catch (Exception ex)
            {
                // A failure inside the logging service is only written to the local logger.
                _logger.LogError(ex, "Call logging service error");
            }
        }
    }
}
