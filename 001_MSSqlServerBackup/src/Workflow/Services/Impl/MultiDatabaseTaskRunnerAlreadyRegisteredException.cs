/*
 * Exception carrying the Guid of a multi-database task whose runner is already present; the
 * message embeds it as "Multi db task runner already registered. TaskId: " followed by the Guid.
 */
using System;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
    public class MultiDatabaseTaskRunnerAlreadyRegisteredException : Exception
    {
        private readonly Guid _multiDbTaskApiId;

        public MultiDatabaseTaskRunnerAlreadyRegisteredException(Guid multiDbTaskApiId)
        {
            _multiDbTaskApiId = multiDbTaskApiId;
        }

        public override string Message => $"Multi db task runner already registered. TaskId: {_multiDbTaskApiId}";
    }
}
