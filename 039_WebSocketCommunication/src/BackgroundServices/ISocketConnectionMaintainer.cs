/*
 * Contract for a long-running job that repeats its work at a given interval until the token is
 * cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace WebSocketCommunication.BackgroundServices
{
    public interface ISocketConnectionMaintainer
    {
        Task Init(TimeSpan interval, CancellationToken cancellationToken);
    }
}
