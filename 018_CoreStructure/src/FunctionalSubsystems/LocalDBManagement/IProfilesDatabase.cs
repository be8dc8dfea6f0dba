/*
 * Declares database calls that attach a schedule or filter to a synchronization root by id, and
 * look up a filter by a nullable id.
 */
using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement
{
	public interface IProfilesDatabase : IDisposable
	{
		/// <summary>
		/// Unlike SetFilter, options has no default here, so callers must pass it, even if only as
		/// null.
		/// </summary>
		void SetSchedule(ISynchronizationRoot item, long p, IDbAccessOptions options);

		void SetFilter(ISynchronizationRoot item, long p, IDbAccessOptions options = null);

		IFileFilter GetFilter(long? filterId, IDbAccessOptions options = null);
    }
}
