/*
 * Keeps per-profile settings in memory and mirrors them to an XML file. Open loads the file
 * through XmlSerializer or creates it, attaches a handler that saves the whole object on every
 * ConfigurationChanged, and then fills in unset nullable settings. Each property setter stores its
 * value, most of them under the static _fieldsLock, and raises ConfigurationChanged, so every
 * single change rewrites the file. The download and upload limit setters also raise
 * TransferLimitsChanged first. Deserialization itself goes through the same setters, before any
 * handler is attached.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using Helpers;
using NLog;

namespace CoreStructure.Configuration
{
    [XmlRoot("ProfileConfiguration")]
    public class ProfileConfiguration
    {
        /// <summary>
        /// Defaults used by the field initializers below. XmlSerializer builds the object with the
        /// parameterless constructor before applying elements, so a file that lacks an element
        /// keeps these values; for example, a missing TransfersHistoryInDays loads as 7.
        /// </summary>
        private const int TransfersHistoryInDaysDefaultValue = 7;
        private const int DownloadLimitDefaultValue = 0;
        private const int UploadLimitDefaultValue = 0;
        private const int SynchronizationRecoveryDatabaseDefaultVersion = 23;
        private const int DatabaseBackupLocalDatabaseDefaultVersion = 1;
        private const int WorkingCopyAreaInPercentOfFreeSpaceDefaultValue = 100;
        private const int SynchronizationVersionDefaultValue = 0;
        private const bool HasEncryptionKeyEverBeenSetDefaultValue = false;
        private const bool ForceVSSByDefaultDefaultValue = false;
        private const bool UseRichVisualStylesDefaultValue = false;

        private int _downloadLimit = DownloadLimitDefaultValue;
        private int _uploadLimit = UploadLimitDefaultValue;
        private int _transfersHistoryInDays = TransfersHistoryInDaysDefaultValue;
        private int _synchronizationDatabaseVersion = SynchronizationRecoveryDatabaseDefaultVersion;
        private int _databaseBackupLocalDatabaseVersion = DatabaseBackupLocalDatabaseDefaultVersion;
        private int _workingCopyAreaInPercentOfFreeSpace = WorkingCopyAreaInPercentOfFreeSpaceDefaultValue;
        private int _synchronizationVersion = SynchronizationVersionDefaultValue;
        /// <summary>
        /// Starts at -1, not the int default of 0, until a value is set or loaded.
        /// </summary>
        private int _smbCredentialsIdx = -1;

        private bool _showWelcomeWindow = true;
        private bool _checkDBScheduleFrequency = true;
        private bool _hasEncryptionKeyEverBeenSet = HasEncryptionKeyEverBeenSetDefaultValue;
        private bool _forceVSSByDefault = ForceVSSByDefaultDefaultValue;
        private bool _useRichVisualStyles = UseRichVisualStylesDefaultValue;
        private string _scheduleMigrationTag;
        private bool _schedulePowerSettingMigrated;
        /// <summary>
        /// These nullable settings start as null so that Open can tell a file that never stored
        /// them from one that stored false, and apply its own defaults.
        /// </summary>
        private bool? _twoWaySync;
        private bool? _disableNetworkBackupErrorsLimit;
        private bool? _useTrustServerCertificate;
        private bool? _enableBackupCaseSensitivity;

        /// <summary>
        /// Evaluated on every construction, including the one XmlSerializer performs while loading,
        /// so a file without a TemporaryPath element keeps TempPathHelper's path.
        /// </summary>
        private string _temporaryPath = TempPathHelper.GetTempPath();
        private string _defaultBackupFolder = "";
        private string _overrideProfileSyncPath = string.Empty;
        private string _encryptionKeyPath = string.Empty;
        private bool _scheduleIsUpToDate = false;
        private LockedFilesAction _lockedFilesAction = LockedFilesAction.AlwaysDoWorkingCopy;

        /// <summary>
        /// Path used by Save. Open sets it after loading, and it is never read from or written to
        /// the file.
        /// </summary>
        [XmlIgnore]
        private string _profileConfigPath;

        /// <summary>
        /// Handler storage for the two events; the custom add and remove accessors further down
        /// send subscriptions here.
        /// </summary>
        private ThreadSafeEventWrapper<EventArgs> _transferLimitsChanged = new ThreadSafeEventWrapper<EventArgs>();
        private ThreadSafeEventWrapper<ConfigurationChangedEventArgs> _configurationChanged = new ThreadSafeEventWrapper<ConfigurationChangedEventArgs>();
        private bool _userProfileHashMigrated;
        private string _fixingNonExistingScheduleTag;
        /// <summary>
        /// Set by Load when a file exists but could not be read. The save handler in Open checks
        /// it, so that file stays untouched on disk and is not overwritten with defaults.
        /// </summary>
        private bool _existingFileUnreadable;

        /// <summary>
        /// Loads or creates the file, then fills in defaults for unset nullable settings; each
        /// default written here raises ConfigurationChanged and so saves the file again, unless an
        /// existing file could not be read.
        /// </summary>
        public static ProfileConfiguration Open(string profileConfigPath, ILogger logger)
        {
            ProfileConfiguration config;
            // Load runs under the shared lock, so no Save on any instance can write while the file
            // is read. Setters called during deserialization take the same lock again on this
            // thread, which Monitor allows.
            lock (_fieldsLock)
            {
                config = Load(profileConfigPath, logger);
            }

            // Attached only after Load, so the setter calls made by deserialization and
            // NewProfileConfig do not try to save while _profileConfigPath is still unset.
            config.ConfigurationChanged += (a, e) =>
            {
                if (!config._existingFileUnreadable)
                    config.Save(logger);
            };

            // Must be assigned before any setter runs from here on, because each setter now
            // triggers Save, which opens this path.
            config._profileConfigPath = profileConfigPath;

            // A loaded file without TwoWaySync gets true here. A newly created or unreadable-file
            // config already carries false from NewProfileConfig and is left alone.
            if (!config.TwoWaySync.HasValue)
                config.TwoWaySync = true;

            if (!config.DisableNetworkBackupErrorsLimit.HasValue)
                config.DisableNetworkBackupErrorsLimit = false;

            if (!config.UseTrustServerCertificate.HasValue)
                config.UseTrustServerCertificate = false;

            if (!config.EnableBackupCaseSensitivity.HasValue)
                config.EnableBackupCaseSensitivity = false;

            return config;
        }

        /// <summary>
        /// Never throws: any read or create failure is logged and a fresh in-memory default is
        /// returned, which the first later change then saves unless an existing file could not be read.
        /// </summary>
        private static ProfileConfiguration Load(string profileConfigPath, ILogger logger)
        {
            // The UnknownElement hook lets an element with an older name be mapped onto a property
            // instead of being dropped.
            var serializer = new XmlSerializer(typeof(ProfileConfiguration));

            serializer.UnknownElement += SerializerOnUnknownElement;

            ProfileConfiguration config;

            try
            {
                // The existence check and CreateNew are separate steps. If the file appears in
                // between, CreateNew throws, and the catch then finds the file and sets
                // _existingFileUnreadable.
                if (File.Exists(profileConfigPath))
                {
                    // Opened read-only with FileShare.Read, so other readers are not blocked while
                    // this one deserializes.
                    using (Stream stream = new FileStream(profileConfigPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        config = (ProfileConfiguration)serializer.Deserialize(stream);
                        stream.Flush();
                    }
                }
                else
                {
                    // CreateNew never overwrites a file. The new defaults are serialized at once,
                    // so the next start reads explicit values, including TwoWaySync false.
                    using (Stream stream = new FileStream(profileConfigPath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                    {
                        config = NewProfileConfig(logger);
                        serializer.Serialize(stream, config);
                        stream.Flush();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, from a missing directory to malformed XML, is logged as a warning
                // and replaced by a fresh default object.
                logger.Warn(e);
                config = NewProfileConfig(logger);
                // True only when the file is present, for example with corrupt XML. When the file
                // could not be created at all, the flag stays false, so later changes still try to
                // save to this path.
                config._existingFileUnreadable = File.Exists(profileConfigPath);
            }

            return config;
        }

        /// <summary>
        /// Static, so one lock orders loading, saving and the locked setters across all
        /// ProfileConfiguration instances.
        /// </summary>
        private static object _fieldsLock = new object();

        /// <summary>
        /// Builds the defaults for a profile that has no usable file. The setter calls raise
        /// ConfigurationChanged, but no handler is attached yet. It differs from Open's fill-in:
        /// TwoWaySync starts false, and SchedulePowerSettingMigrated is marked true.
        /// </summary>
        private static ProfileConfiguration NewProfileConfig(ILogger logger)
        {
            logger.Info("Creating user configuration");

            var config = new ProfileConfiguration();
            config.SchedulePowerSettingMigrated = true;
            config.TwoWaySync = false;
            config.DisableNetworkBackupErrorsLimit = false;
            config.UseTrustServerCertificate = false;
            config.EnableBackupCaseSensitivity = false;
            
            return config;
        }

        /// <summary>
        /// Runs for elements that no property matches. Only DatabaseTemporaryPath is mapped,
        /// through the TemporaryPath setter, so a directory that does not exist falls back to the
        /// temp path; any other unknown element is dropped.
        /// </summary>
        private static void SerializerOnUnknownElement(object sender, XmlElementEventArgs args)
        {
            var config = (ProfileConfiguration) args.ObjectBeingDeserialized;

            if (args.Element.Name == "DatabaseTemporaryPath")
            {
                config.TemporaryPath = args.Element.InnerText;
            }
        }

        /// <summary>
        /// Rewrites the whole file, truncating it through FileMode.Create and writing through the
        /// OS cache. It holds the shared lock so that locked setters cannot change fields
        /// mid-serialization. Errors are logged and swallowed, so a failed save leaves the new
        /// value in memory while the file keeps the old one.
        /// </summary>
        private void Save(ILogger logger)
        {
            lock (_fieldsLock)
            {
                try
                {
                    using (Stream stream = new FileStream(_profileConfigPath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, FileOptions.WriteThrough))
                    {
                        var serializer = new XmlSerializer(typeof(ProfileConfiguration));
                        serializer.Serialize(stream, this);
                    }
                }
                catch (Exception e)
                {
                    logger.Error(e);
                }
            }
        }

        /// <summary>
        /// Null only until Open fills it in; a null assigned later is stored and saved as given.
        /// </summary>
        public bool? TwoWaySync
        {
            get { return _twoWaySync; }
            set
            {
                lock (_fieldsLock)
                {
                    _twoWaySync = value;
                    OnConfigurationChanged();
                }
            }
        }

        public bool? DisableNetworkBackupErrorsLimit
        {
            get { return _disableNetworkBackupErrorsLimit; }
            set
            {
                lock (_fieldsLock)
                {
                    _disableNetworkBackupErrorsLimit = value;
                    OnConfigurationChanged();
                }
            }
        }

        public bool? EnableBackupCaseSensitivity
        {
            get { return _enableBackupCaseSensitivity; }
            set
            {
                lock (_fieldsLock)
                {
                    _enableBackupCaseSensitivity = value;
                    OnConfigurationChanged();
                }
            }
        }

        public bool? UseTrustServerCertificate
        {
            get { return _useTrustServerCertificate; }
            set
            {
                lock (_fieldsLock)
                {
                    _useTrustServerCertificate = value;
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// True for a new object and for a loaded file that lacks the element.
        /// </summary>
        public bool ShowWelcomeWindow
        {
            get { return _showWelcomeWindow; }
            set
            {
                lock (_fieldsLock)
                {
                    _showWelcomeWindow = value;
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Przy starcie programu nastąpi sprawdzenie czy w bazie danych są nieaktualne harmonogramy
        /// </summary>
        public bool CheckDBScheduleFrequency
        {
            get { return _checkDBScheduleFrequency; }
            set
            {
                lock (_fieldsLock)
                {
                    _checkDBScheduleFrequency = value;
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// A null, empty, whitespace-only or non-existent directory falls back to TempPathHelper's
        /// path, and the result is stored as a full path. For example, "  " becomes the helper's
        /// path, while an existing relative "tmp" is resolved against the current directory.
        /// </summary>
        public string TemporaryPath
        {
            get { return _temporaryPath; }
            set
            {
                var path = value;

                // This check runs before the lock is taken.
                if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(value.Trim()) || !Directory.Exists(value))
                {
                    path = TempPathHelper.GetTempPath();
                }

                lock (_fieldsLock)
                {
                    _temporaryPath = Path.GetFullPath(path);
                    OnConfigurationChanged();
                }
            }
        }

        public bool SchedulePowerSettingMigrated
        {
            get { return _schedulePowerSettingMigrated; }
            set
            {
                lock (_fieldsLock)
                {
                    _schedulePowerSettingMigrated = value;
                    OnConfigurationChanged();
                }
            }
        }

        public bool ScheduleIsUpToDate
        {
            get { return _scheduleIsUpToDate; }
            set
            {
                lock (_fieldsLock)
                {
                    _scheduleIsUpToDate = value;
                    OnConfigurationChanged();
                }
            }
        }

        #region ConfigurationVersion1.0.5

        /// <summary>
        /// Domyślny folder kopii zapasowych - używany przez moduł kopii zapasowych w przypadku braku wybranego
        /// lub dostępnego folderu.
        /// </summary>
        public string DefaultBackupFolder
        {
            get { return _defaultBackupFolder; }
            set
            {
                lock (_fieldsLock)
                {
                    _defaultBackupFolder = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion1.0.5

        #region ConfigurationVersion2.0.0

        /// <summary>
        /// Maksymalna prędkość pobierania kopii zapasowych w KB/s. Jeżeli wartość jest ujemna lub zero, to prędkość jest nielimitowana.
        /// </summary>
        public int DownloadLimit
        {
            get { return _downloadLimit; }
            set
            {
                lock (_fieldsLock)
                {
                    // TransferLimitsChanged is raised before ConfigurationChanged, both while the
                    // lock is held.
                    _downloadLimit = value;
                    OnTransferLimitsChanged();
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Maksymalna prędkość wysyłania kopii zapasowych w KB/s. Jeżeli wartość jest ujemna lub zero, to prędkość jest nielimitowana.
        /// </summary>
        public int UploadLimit
        {
            get { return _uploadLimit; }
            set
            {
                lock (_fieldsLock)
                {
                    _uploadLimit = value;
                    OnTransferLimitsChanged();
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Ustawienie wskazujące czy klucz szyfrowania kiedykolwiek został ustawiony (nie można go wtedy na null ustawic)
        /// </summary>
        public bool HasEncryptionKeyEverBeenSet
        {
            get { return _hasEncryptionKeyEverBeenSet; }
            set
            {
                // One-way flag: once it is true, assigning false throws, while assigning true
                // again is allowed and still raises ConfigurationChanged. While loading, a stored
                // true arrives on a fresh object whose field is false, so loading never throws
                // here.
                if (!value && _hasEncryptionKeyEverBeenSet)
                {
                    throw new InvalidOperationException("Cannot reset encryption key to null if it was once set!");
                }

                lock (_fieldsLock)
                {
                    _hasEncryptionKeyEverBeenSet = value;
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// No range is enforced, so zero or negative values are stored as given.
        /// </summary>
        public int TransfersHistoryInDays
        {
            get { return _transfersHistoryInDays; }
            set
            {
                lock (_fieldsLock)
                {
                    _transfersHistoryInDays = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion2.0.0

        #region ConfigurationVersion3.0.0

        /// <summary>
        /// Starts at 23 for new objects and for files that lack the element.
        /// </summary>
        public int SynchronizationDatabaseVersion
        {
            get { return _synchronizationDatabaseVersion; }
            set
            {
                lock (_fieldsLock)
                {
                    _synchronizationDatabaseVersion = value;
                    OnConfigurationChanged();
                }
            }
        }

        public int DatabaseBackupLocalDatabaseVersion
        {
            get { return _databaseBackupLocalDatabaseVersion; }
            set
            {
                lock (_fieldsLock)
                {
                    _databaseBackupLocalDatabaseVersion = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion3.0.0

        #region ConfigurationVersion5.0.0

        /// <summary>
        /// Starts at 100, and the setter does not clamp the value to 0–100.
        /// </summary>
        public int WorkingCopyAreaInPercentOfFreeSpace
        {
            get { return _workingCopyAreaInPercentOfFreeSpace; }
            set
            {
                lock (_fieldsLock)
                {
                    _workingCopyAreaInPercentOfFreeSpace = value;
                    OnConfigurationChanged();
                }
            }
        }

        public LockedFilesAction ActionWhenFileLocked
        {
            get { return _lockedFilesAction; }
            set
            {
                lock (_fieldsLock)
                {
                    _lockedFilesAction = value;

                    // NeverDoWorkingCopy also clears ForceVSSByDefault through its field, so one
                    // ConfigurationChanged covers both changes. XmlSerializer handles
                    // ActionWhenFileLocked before the later-declared ForceVSSByDefault, so on load
                    // the stored ForceVSSByDefault value is applied last.
                    if (_lockedFilesAction == LockedFilesAction.NeverDoWorkingCopy)
                    {
                        _forceVSSByDefault = false;
                    }

                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion5.0.0

        #region ConfigurationVersion6.0.0

        /// <summary>
        /// Starts at 0 for new objects and for files that lack the element.
        /// </summary>
        public int SynchronizationVersion
        {
            get { return _synchronizationVersion; }
            set
            {
                lock (_fieldsLock)
                {
                    _synchronizationVersion = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion6.0.0

        #region ConfigurationVersion6.18.0

        public bool ForceVSSByDefault
        {
            get { return _forceVSSByDefault; }
            set
            {
                lock (_fieldsLock)
                {
                    _forceVSSByDefault = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion6.18.0

        #region ConfigurationVersion6.18.2

        public bool UseRichVisualStyles
        {
            get { return _useRichVisualStyles; }
            set
            {
                _useRichVisualStyles = value;
                OnConfigurationChanged();
            }
        }

        #endregion ConfigurationVersion6.18.2

        #region ConfigurationVersion6.21.0

        /// <summary>
        /// Stays -1 when the element is absent.
        /// </summary>
        public int SmbCredentialsIdx
        {
            get { return _smbCredentialsIdx; }
            set
            {
                lock (_fieldsLock)
                {
                    _smbCredentialsIdx = value;
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// Stored exactly as given, with no path normalization, unlike TemporaryPath.
        /// </summary>
        public string OverrideProfileSyncPath
        {
            get { return _overrideProfileSyncPath; }
            set
            {
                lock (_fieldsLock)
                {
                    _overrideProfileSyncPath = value;
                    OnConfigurationChanged();
                }
            }
        }

        public string EncryptionKeyPath
        {
            get { return _encryptionKeyPath; }
            set
            {
                lock (_fieldsLock)
                {
                    _encryptionKeyPath = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion6.21.0

        #region ConfigurationVersion6.21.11

        /// <summary>
        /// Starts null. XmlSerializer omits null string elements, so an unset tag still reads back
        /// as null after a reload.
        /// </summary>
        public string FixingNonExistingScheduleTag
        {
            get { return _fixingNonExistingScheduleTag; }
            set
            {
                lock (_fieldsLock)
                {
                    _fixingNonExistingScheduleTag = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion ConfigurationVersion6.21.11

        public string ScheduleMigrationTag
        {
            get { return _scheduleMigrationTag; }
            set
            {
                lock (_fieldsLock)
                {
                    _scheduleMigrationTag = value;
                    OnConfigurationChanged();
                }
            }
        }

        public bool UserProfileHashMigrated
        {
            get { return _userProfileHashMigrated; }
            set
            {
                lock (_fieldsLock)
                {
                    _userProfileHashMigrated = value;
                    OnConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// The custom accessors keep handlers in the ThreadSafeEventWrapper instead of a plain
        /// delegate field.
        /// </summary>
        public event EventHandler<EventArgs> TransferLimitsChanged
        {
            add { _transferLimitsChanged.AddHandler(value); }
            remove { _transferLimitsChanged.RemoveHandler(value); }
        }

        /// <summary>
        /// Raised only by the DownloadLimit and UploadLimit setters.
        /// </summary>
        private void OnTransferLimitsChanged()
        {
            OnTransferLimitsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Virtual, so a derived class can change or suppress the notification.
        /// </summary>
        protected virtual void OnTransferLimitsChanged(EventArgs e)
        {
            _transferLimitsChanged.Raise(this, e);
        }


        public event EventHandler<ConfigurationChangedEventArgs> ConfigurationChanged
        {
            add { _configurationChanged.AddHandler(value); }
            remove { _configurationChanged.RemoveHandler(value); }
        }

        /// <summary>
        /// The args carry this same instance, not a snapshot, so handlers read the current values.
        /// </summary>
        private void OnConfigurationChanged()
        {
            OnConfigurationChanged(new ConfigurationChangedEventArgs(this));
        }

        /// <summary>
        /// Every setter reaches this method, and the handler Open attaches saves the file from
        /// here.
        /// </summary>
        protected virtual void OnConfigurationChanged(ConfigurationChangedEventArgs e)
        {
            _configurationChanged.Raise(this, e);
        }
    }
}
