/*
 * Database exception naming the table in which a lookup failed and the request that failed,
 * through constructors that chain to a single full one.
 */
using System;
using System.Runtime.Serialization;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions
{
    [Serializable]
	public class ElementNotFoundException : IBardDatabaseException
	{
		public DBTable Table
		{
			get;
			private set;
		}

		public string Details
		{
			get;
			private set;
		}

		/// <summary>
		/// Restores only base state; Table and Details stay unset after deserialization.
		/// </summary>
		protected ElementNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) {}

        /// <summary>
        /// Numbering starts at 1, so Directories is 2 and MultiDbTask is 8, and 0 names no table.
        /// </summary>
        public enum DBTable
        {
            Files = 1,
            Directories,            
            RootNodes,
            Schedules,
            Filters,
            FilesAndDirectories,
            CachedFile,
            MultiDbTask
        }

		/// <summary>
		/// A null message leaves Exception to supply its default text.
		/// </summary>
		public ElementNotFoundException(DBTable tableName, string requestString)
            : this(tableName, requestString, null, null)
        {}

        public ElementNotFoundException(DBTable tableName, string requestString, string message)
            : this(tableName, requestString, message, null)
        {}

        public ElementNotFoundException(DBTable tableName, string requestString, string message, Exception innerException)
			: base(message, innerException)
		{
			Table = tableName;
			Details = requestString;
		}
	}
}
