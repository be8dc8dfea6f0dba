/*
 * Two exceptions keyed by a multi-database task remote id. Each stores the id and overrides
 * Message to report only that id, for example "MultiDatabaseTaskRemoteId: 42", with no inner
 * exception.
 */
using System;

namespace MSSqlServerBackup.Workflow.Services.Impl
{
	public class MultiDatabaseRunnerNotFoundByMultiDatabaseTaskIdException : Exception
	{
		private readonly long _multiDatabaseTaskRemoteId;

		public MultiDatabaseRunnerNotFoundByMultiDatabaseTaskIdException(
			long multiDbTaskRemoteId)
		{
			_multiDatabaseTaskRemoteId = multiDbTaskRemoteId;
		}

		public override string Message => $"MultiDatabaseTaskRemoteId: {_multiDatabaseTaskRemoteId}";
	}

	public class MultiDatabaseTaskAlreadyRegistered : Exception
	{
		private readonly long _multiDbTaskRemoteId;

		public MultiDatabaseTaskAlreadyRegistered(
			long multiDbTaskRemoteId)
		{
			_multiDbTaskRemoteId = multiDbTaskRemoteId;
		}

		public override string Message => $"MultiDatabaseTaskId: {_multiDbTaskRemoteId}";
	}
}
