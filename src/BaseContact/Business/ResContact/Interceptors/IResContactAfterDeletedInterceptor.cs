using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Business;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.BaseContact.Business.ResContact.Interceptors
{
    /// <summary>
    /// A plug-in that the contact service calls, lowest Order first, after contacts are deleted.
    /// </summary>
    public interface IResContactAfterDeletedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, IEnumerable<ResContactEntity> resContacts, RequestUser actor);
    }
}
