using System;
using System.Threading;
using System.Threading.Tasks;

namespace MSSqlServerBackup.MSSqlServerDbFacade;

public class TaskWithCancellationTokenRunner
{
    /// <summary>
    /// Only stops waiting when cancelled; the given task then keeps running and its later exceptions
    /// are not observed here.
    /// </summary>
    public static async Task RunTaskWithCancellationToken(Task function, CancellationToken cancellationToken)
    {
        // A delay of -1 never ends by itself and finishes only through the token.
        var delayTask = Task.Delay(-1, cancellationToken);
        var completedTask = await Task.WhenAny(
            function, delayTask
        );
        
        if (completedTask == delayTask)
        {
            throw new OperationCanceledException();
        }

        await function;
    }
}
