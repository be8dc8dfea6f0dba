/*
 * Exception that carries a task id in a public readonly field and passes no message to the base
 * Exception.
 */
using System;

namespace MSSqlServerBackup
{
    public class TryingToDeleteTaskInProgressException : Exception
    {
        public readonly long MultiDbTaskAgentInternalId;
        
        public TryingToDeleteTaskInProgressException(long multiDbTaskAgentInternalId)
        {
            MultiDbTaskAgentInternalId = multiDbTaskAgentInternalId;
        }
    }
}
