/*
 * Creates or upgrades a SQLite database file at the handle's path and reports the outcome on that
 * handle. A missing file is created, built with the creating scripts and recorded at
 * MostCurrentDatabaseVersion. An existing file gets every registered upgrade group whose version
 * is above the handle's PredictedDatabaseVersion, in ascending order. Each module runs on its own
 * helper from the connection provider, so the provider's lock is taken and released once per
 * module.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace DbCommonTools
{
    public class SQLiteScriptDatabaseCreator 
    {
        public NLog.ILogger _logger { get; }
        private readonly List<IDatabaseUpgradeModule> _creatingFromBeginingScripts = new List<IDatabaseUpgradeModule>();
        private readonly CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement.LocalDatabaseCreationHandle _creationHandle;

        /// <summary>
        /// Keyed by target version; the sorted dictionary makes upgrade groups run from lowest to
        /// highest.
        /// </summary>
        private readonly SortedDictionary<int, List<IDatabaseUpgradeModule>> _rawUpgradingModules =
            new SortedDictionary<int, List<IDatabaseUpgradeModule>>();
        private readonly ISQLiteConnectionProvider _connectionProvider;
        /// <summary>
        /// Message fragment of a SQLite error that an upgrade is allowed to hit.
        /// </summary>
        private const string DuplicateColumnError = "duplicate column name";

        public SQLiteScriptDatabaseCreator(ISQLiteConnectionProvider connectionProvider,CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement.LocalDatabaseCreationHandle handle, NLog.ILogger logger)
        {
            _logger = logger;
            _creationHandle = handle;
            _connectionProvider = connectionProvider;
        }

        /// <summary>
        /// Version recorded for a freshly created database, so it must be set before
        /// PrepareDatabase.
        /// </summary>
        public int MostCurrentDatabaseVersion { get; set; }


        public void AddCreatingScript(string script)
        {            
            // Scripts run in the order added, and only when the database file does not exist yet.
            _creatingFromBeginingScripts.Add(new DatabaseScriptUpgrade(script));
        }
        
        public CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement.LocalDatabaseCreationHandle PrepareDatabase()
        {
            string pathToDatabase = _creationHandle.PathToDatabase;
            if (!File.Exists(pathToDatabase))
            {
                _creationHandle.CreatedFromBegining = true;
                // Creates the file before the creating scripts run through the provider's
                // connection.
                SQLiteConnection.CreateFile(pathToDatabase);

                // Errors are not caught here, so a failing creating script stops preparation with
                // its exception.
                RunModules(_creatingFromBeginingScripts,false);
                _creationHandle.PredictedDatabaseVersion = MostCurrentDatabaseVersion;
                _creationHandle.PreparedDatabaseVersion = MostCurrentDatabaseVersion;
            }
            else
            {
                _creationHandle.CreatedFromBegining = false;
                int preparedDatabaseVersion = _creationHandle.PredictedDatabaseVersion;
                // With predicted version 2 and groups 1, 2, 3 and 5, groups 3 then 5 run and 5 is
                // recorded. With no higher group, the predicted version is kept.
                foreach (var version in _rawUpgradingModules.Keys.Where(v => v > _creationHandle.PredictedDatabaseVersion))
                {
                    RunModules(_rawUpgradingModules[version],true);
                    preparedDatabaseVersion = version;
                }
                _creationHandle.PreparedDatabaseVersion = preparedDatabaseVersion;
            }
            return _creationHandle;
        }


        private void RunModules(IEnumerable<IDatabaseUpgradeModule> modules, bool catchExceptions)
        {
            foreach (var upgradeModule in modules)
            {
                try
                {
                    using (var connectionHelper = _connectionProvider.GetConnectionHelper())
                    {
                        try
                        {
                            connectionHelper.Open();
                            upgradeModule.RunUpgrade(connectionHelper.Connection);
                        }
                        finally
                        {
                            connectionHelper.Close();
                        }
                    }
                }
                catch (SQLiteException exception)
                {
                    // Only upgrades tolerate errors, and only a duplicate column error, which is
                    // logged. Returning skips the rest of this group's modules, while
                    // PrepareDatabase still records the group's version as prepared.
                    if (!catchExceptions || !exception.Message.Contains(DuplicateColumnError)) throw;
                    _logger.Error(exception);
                    return;
                }
            }
        }
    }
}
