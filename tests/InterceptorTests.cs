/*
 * xUnit tests that build each of the five interceptors directly, feed it two entities and a fixed
 * actor, and check what reaches the recording doubles. Each bus interceptor must publish exactly
 * one LogTrackingCreateEvent, the service-log interceptor must make one TrackEventAsync call, and
 * on success nothing may be logged. The last test checks the other path: a null actor or a failing
 * bus or logging service is caught and written as an error log line instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Framework.Logging.Models.IntegrationEvents;
using GALREVAN.BaseService.Entities;
using Xunit;

namespace GALREVAN.BaseContact.Plugins.Logging.Tests
{
    public class InterceptorTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so these fields, the recorded messages and
        /// the log lines start fresh every time.
        /// </summary>
        private readonly Guid _applicationId = Guid.NewGuid();
        private readonly RequestUser _actor = new RequestUser { UserId = Guid.NewGuid(), FullName = "Jane Doe", UserType = "Staff", GroupType = "Sales" };
        private readonly ResContactEntity[] _contacts = { new ResContactEntity { Id = Guid.NewGuid(), Name = "A" }, new ResContactEntity { Id = Guid.NewGuid(), Name = "B" } };
        private readonly ResPartnerEntity[] _partners = { new ResPartnerEntity { Id = Guid.NewGuid(), Name = "P" }, new ResPartnerEntity { Id = Guid.NewGuid(), Name = "Q" } };
        private readonly RecordingBusPublisher _bus = new RecordingBusPublisher();
        private readonly List<string> _log = new List<string>();

        private RecordingLogger<T> Logger<T>() => new RecordingLogger<T>(_log);
        /// <summary>
        /// Expected EntityIds: two Guids in default format joined by a comma with no space, in
        /// array order.
        /// </summary>
        private string ContactIds => _contacts[0].Id + "," + _contacts[1].Id;
        private string PartnerIds => _partners[0].Id + "," + _partners[1].Id;

        /// <summary>
        /// Shared check for the bus interceptors: kind fills ServiceName and ObjectName, and
        /// EntityName is kind plus "Entity", so "ResContact" expects "ResContactEntity".
        /// </summary>
        private void AssertPublished(string kind, ActionEvent action, string ids, string message)
        {
            // Assert.Single fails unless exactly one message was published.
            var published = Assert.IsType<LogTrackingCreateEvent>(Assert.Single(_bus.Messages));
            Assert.Equal(_applicationId, published.ApplicationId);
            Assert.Equal((_actor.UserId, "Jane Doe", "Staff", "Sales"), (published.UserId, published.FullName, published.UserType, published.GroupType));
            Assert.Equal((kind, kind, action, kind + "Entity"), (published.ServiceName, published.ObjectName, published.Action, published.EntityName));
            Assert.Equal((ids, message), (published.EntityIds, published.Message));
            // Any log line would mean the interceptor took its error path.
            Assert.Empty(_log);
        }

        [Fact]
        public async Task ContactSavePublishesModify()
        {
            await new BusPublisherLogResContactAfterSavedInterceptor(_bus, Logger<BusPublisherLogResContactAfterSavedInterceptor>()).Intercept(_applicationId, _contacts, _actor);
            // The message is the action, the kind and the entity names in brackets: Modify,
            // ResContact, A and B give "ModifyResContact[A,B]".
            AssertPublished("ResContact", ActionEvent.Modify, ContactIds, "ModifyResContact[A,B]");
        }

        [Fact]
        public async Task ContactDeletePublishesDelete()
        {
            await new BusPublisherLogResContactAfterDeletedInterceptor(_bus, Logger<BusPublisherLogResContactAfterDeletedInterceptor>()).Intercept(_applicationId, _contacts, _actor);
            AssertPublished("ResContact", ActionEvent.Delete, ContactIds, "DeleteResContact[A,B]");
        }

        [Fact]
        public async Task PartnerSavePublishesModify()
        {
            await new BusPublisherLogRespartnerAfterSavedInterceptor(_bus, Logger<BusPublisherLogRespartnerAfterSavedInterceptor>()).Intercept(_applicationId, _partners, _actor);
            AssertPublished("ResPartner", ActionEvent.Modify, PartnerIds, "ModifyResPartner[P,Q]");
        }

        [Fact]
        public async Task PartnerSaveIsTrackedByTheLoggingService()
        {
            var service = new RecordingLoggingService();
            await new ServiceLogRespartnerAfterSavedInterceptor(service, Logger<ServiceLogRespartnerAfterSavedInterceptor>()).Intercept(_applicationId, _partners, _actor);
            // The recorder stores seven values and leaves out the timestamp; the actor matches by
            // reference because it is the same instance passed in.
            Assert.Equal(new object[] { _applicationId, _actor, "ResPartner", ActionEvent.Modify, "ResPartnerEntity", PartnerIds, "ModifyResPartner[P,Q]" }, Assert.Single(service.Events));
            Assert.Empty(_log);
        }

        [Fact]
        public async Task PartnerDeletePublishesDelete()
        {
            await new BusPublisherLogRespartnerAfterDeletedInterceptor(_bus, Logger<BusPublisherLogRespartnerAfterDeletedInterceptor>()).Intercept(_applicationId, _partners, _actor);
            AssertPublished("ResPartner", ActionEvent.Delete, PartnerIds, "DeleteResPartner[P,Q]");
        }

        [Fact]
        public async Task NullActorAndFailedPublishOrTrackingAreLoggedNotThrown()
        {
            var failingBus = new RecordingBusPublisher { Fail = true };
            // Null actors go to the working bus; nothing is published, and each such call logs
            // NullReferenceException rather than throwing.
            await new BusPublisherLogResContactAfterSavedInterceptor(_bus, Logger<BusPublisherLogResContactAfterSavedInterceptor>()).Intercept(_applicationId, _contacts, null);
            await new BusPublisherLogResContactAfterDeletedInterceptor(failingBus, Logger<BusPublisherLogResContactAfterDeletedInterceptor>()).Intercept(_applicationId, _contacts, _actor);
            await new BusPublisherLogRespartnerAfterSavedInterceptor(failingBus, Logger<BusPublisherLogRespartnerAfterSavedInterceptor>()).Intercept(_applicationId, _partners, _actor);
            await new BusPublisherLogRespartnerAfterDeletedInterceptor(_bus, Logger<BusPublisherLogRespartnerAfterDeletedInterceptor>()).Intercept(_applicationId, _partners, null);
            await new ServiceLogRespartnerAfterSavedInterceptor(new RecordingLoggingService { Fail = true }, Logger<ServiceLogRespartnerAfterSavedInterceptor>()).Intercept(_applicationId, _partners, _actor);

            Assert.Empty(_bus.Messages);
            // Log lines come in call order, each formatted by RecordingLogger as level, message
            // and exception type name, for example "Error: Call logging service error
            // InvalidOperationException" for the failing bus.
            Assert.Equal(new[] { "NullReferenceException", "InvalidOperationException", "InvalidOperationException", "NullReferenceException", "InvalidOperationException" }.Select(name => "Error: Call logging service error " + name), _log);
        }
    }
}
