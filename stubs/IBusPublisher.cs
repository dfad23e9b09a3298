// Stand-in for Convey's message-bus publisher, which no registry here serves: only the member
// that the interceptors call.
using System.Threading.Tasks;

namespace Convey.MessageBrokers
{
    public interface IBusPublisher
    {
        Task PublishAsync<T>(T message);
    }
}
