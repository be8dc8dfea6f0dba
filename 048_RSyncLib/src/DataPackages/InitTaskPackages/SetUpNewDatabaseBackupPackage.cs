namespace RSyncLib.DataPackages.InitTaskPackages
{
	/// <summary>
	/// Package defining DataPackage for setting up new database backup.
	/// </summary>
	public abstract class SetUpNewDatabaseBackupPackage : DataPackage
	{
		/// <summary>
		/// Defaults to 1 until a constructor overwrites it.
		/// </summary>
		private uint _maxAmountOfBackups = 1;

        /// <summary>
        /// The schedule name is set only by the argument constructor. It is not part of the wire
        /// format, so it keeps its default of an empty string on a received package.
        /// </summary>
        protected string _scheduleName = string.Empty;

        private string _serverName;
        /// <summary>
        /// SQL Server instance name - with server name. E.g. SERVER\SQLEXPRESS
        /// </summary>
        public string ServerName { get { return _serverName; } }

		private string _databaseName;
        /// <summary>
        /// Database name - must exactly match the name in the SQL Server instance
        /// </summary>
        public string DatabaseName { get { return _databaseName; } }

        /// <summary>
        /// Maximum amount of backups to keep stored in the file
        /// </summary>
        public uint MaxAmountOfBackups { get { return _maxAmountOfBackups; } }
		
		private string _sid;
        /// <summary>
        /// Authentication key
        /// </summary>
        public string Sid { get { return _sid; } }
		
		/// <summary>
        /// Database Backup Schedule Name
        /// </summary>
        public string ScheduleName { get { return _scheduleName; } }

        public SetUpNewDatabaseBackupPackage(PackageTypes pacakgeType, string sid, string serverName, string databaseName, uint maxAmountOfBackups, string scheduleName)
			: base(pacakgeType)
		{			
			_serverName = serverName;
			_databaseName = databaseName;
			_maxAmountOfBackups = maxAmountOfBackups;
			_sid = sid;
        _scheduleName = scheduleName;
		}

		public SetUpNewDatabaseBackupPackage(PackageTypes packageType, RawPackage package)
			: base(packageType)
		{
			ThrowIfPackageTypeDiffers(package);

			// Field order on the wire: sid, server name, database name, then the backup count as a
			// uint32. GetRawPackage must keep the same order.
			_sid = package.ReadString();
			_serverName = package.ReadString();
			_databaseName = package.ReadString();
			_maxAmountOfBackups = package.ReadUInt32();
		}

		internal override RawPackage GetRawPackage()
		{
			// Builds the package from scratch instead of calling a base serializer, so only the
			// four fields below go on the wire.
			RawPackage rp = new RawPackage((ushort)PackageType);

			rp.WriteString(Sid);
			rp.WriteString(ServerName);
			rp.WriteString(DatabaseName);
			rp.WriteUInt32(MaxAmountOfBackups);

			return rp;
		}
	}
}
