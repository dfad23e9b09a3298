// Stand-in for the message broker, which is not part of this project: it writes each message
// published to standard output as one line, its type's name and its JSON.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Convey.MessageBrokers;

namespace Stubs
{
    public class ConsoleBusPublisher : IBusPublisher
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };

        public Task PublishAsync<T>(T message)
        {
            Console.WriteLine(typeof(T).Name + " " + JsonSerializer.Serialize(message, Options));
            return Task.CompletedTask;
        }
    }
}
