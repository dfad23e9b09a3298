using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALREVAN.Framework.Business;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.BaseContact.Business.ResPartners.Interceptors
{
    /// <summary>
    /// A plug-in that the contact service calls, lowest Order first, after partners are saved.
    /// </summary>
    public interface IRespartnerAfterSavedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor);
    }
}
