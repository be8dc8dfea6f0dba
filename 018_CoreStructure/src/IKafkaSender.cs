/*
 * Adds messages with an event name; Init takes a cancellation token.
 */
using System.Threading;

namespace CoreStructure
{
    public interface IKafkaSender
    {
        void AddMessage(object message, string eventName);

        void Init(CancellationToken cancellationToken);
    }
}
