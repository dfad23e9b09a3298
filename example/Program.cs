// The contact service's part, and no more: it registers the five interceptors and, for one save
// or delete given on the command line, calls those of that kind in Order.
using System;
using System.Linq;
using System.Threading.Tasks;
using Convey.MessageBrokers;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.BaseContact.Business.ResContact.Interceptors;
using GALREVAN.BaseContact.Business.ResPartners.Interceptors;
using GALREVAN.BaseContact.Plugins.Logging;
using GALREVAN.BaseService.Entities;
using Stubs;

public static class Program
{
    /// <summary>
    /// Writes the usage line to standard error and returns exit code 2, used for too few arguments
    /// and for any unknown kind and action pair.
    /// </summary>
    private static int Usage()
    {
        Console.Error.WriteLine("usage: contact|partner save|delete \"<actor's full name>\" [name ...]");
        return 2;
    }

    public static async Task<int> Main(string[] args)
    {
        if (args.Length < 3)
            return Usage();

        // Partner save has two registrations, so GetServices yields both; each other kind has one.
        // Disposing the provider when Main ends disposes its singletons.
        await using var provider = new ServiceCollection()
            .AddLogging(logging => logging.AddConsole())
            .AddSingleton<IBusPublisher, ConsoleBusPublisher>()
            .AddSingleton<ILoggingService, ConsoleLoggingService>()
            .AddSingleton<IResContactAfterSavedInterceptor, BusPublisherLogResContactAfterSavedInterceptor>()
            .AddSingleton<IResContactAfterDeletedInterceptor, BusPublisherLogResContactAfterDeletedInterceptor>()
            .AddSingleton<IRespartnerAfterSavedInterceptor, BusPublisherLogRespartnerAfterSavedInterceptor>()
            .AddSingleton<IRespartnerAfterSavedInterceptor, ServiceLogRespartnerAfterSavedInterceptor>()
            .AddSingleton<IRespartnerAfterDeletedInterceptor, BusPublisherLogRespartnerAfterDeletedInterceptor>()
            .BuildServiceProvider();

        var applicationId = Guid.NewGuid();
        // An empty third argument gives the interceptors a null actor.
        var actor = args[2] == "" ? null : new RequestUser { UserId = Guid.NewGuid(), FullName = args[2] };
        // Both lists get the same names but separate fresh Ids; only the one for the chosen kind
        // is passed on, and giving no names yields an empty list.
        var contacts = args.Skip(3).Select(name => new ResContactEntity { Id = Guid.NewGuid(), Name = name }).ToList();
        var partners = args.Skip(3).Select(name => new ResPartnerEntity { Id = Guid.NewGuid(), Name = name }).ToList();

        // Awaits each interceptor before starting the next, lowest Order first; OrderBy is stable,
        // so equal Orders keep registration order.
        async Task Run<TInterceptor>(Func<TInterceptor, int> order, Func<TInterceptor, Task> intercept)
        {
            foreach (var interceptor in provider.GetServices<TInterceptor>().OrderBy(order))
                await intercept(interceptor);
        }

        // Run is called as soon as an arm is chosen, so the interceptors are already running when
        // the task comes back; an unlisted pair such as "partner update" yields null.
        var job = (args[0] + " " + args[1]) switch
        {
            "contact save" => Run<IResContactAfterSavedInterceptor>(i => i.Order, i => i.Intercept(applicationId, contacts, actor)),
            "contact delete" => Run<IResContactAfterDeletedInterceptor>(i => i.Order, i => i.Intercept(applicationId, contacts, actor)),
            "partner save" => Run<IRespartnerAfterSavedInterceptor>(i => i.Order, i => i.Intercept(applicationId, partners, actor)),
            "partner delete" => Run<IRespartnerAfterDeletedInterceptor>(i => i.Order, i => i.Intercept(applicationId, partners, actor)),
            _ => null
        };
        if (job == null)
            return Usage();
        // An exception from any interceptor surfaces here and ends Main without returning 0.
        await job;
        return 0;
    }
}
