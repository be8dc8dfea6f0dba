/*
 * Exposes display and error texts as static string properties. Each property reads its value from
 * TranslationManager.GetString, using a key literal spelled the same as the property's own name.
 * Every property is get-only and expression-bodied, so this class stores no value. Each read makes
 * a fresh lookup and hands the result straight back. The properties share no state with one
 * another, depend on none of the others and can be read in any order.
 */
using Helpers.Translation;

namespace Languages
{
    public partial class Resource
    {
        /// <summary>
        /// The body runs on every access. Code that copies this text into a field or a control
        /// keeps the string it got at that moment, while reading the property again performs a new
        /// GetString call with the same key.
        /// </summary>
        public static string RCSSE_ConcurrentSharingAndSynchronizationException => TranslationManager.GetString("RCSSE_ConcurrentSharingAndSynchronizationException");
        /// <summary>
        /// The key is a plain string literal, not tied to the property name by the compiler.
        /// Renaming the property with a refactoring tool therefore leaves the key unchanged, so the
        /// lookup still asks for the same entry while the name and key drift apart.
        /// </summary>
        public static string DownloadDiffInfo => TranslationManager.GetString("DownloadDiffInfo");
        public static string FSE_FileFromFolder => TranslationManager.GetString("FSE_FileFromFolder");
        public static string SQL_SMONotInstalledExceptionMessage => TranslationManager.GetString("SQL_SMONotInstalledExceptionMessage");
        /// <summary>
        /// Short captions such as this one go through exactly the same lookup as long messages.
        /// This class adds no length limit, trimming or case change to the text it returns.
        /// </summary>
        public static string FileTransfers => TranslationManager.GetString("FileTransfers");
        public static string TT_FiltersComboBox => TranslationManager.GetString("TT_FiltersComboBox");
        public static string AOF_NeedHelp => TranslationManager.GetString("AOF_NeedHelp");
        public static string FSC_FilesEmpty => TranslationManager.GetString("FSC_FilesEmpty");
        public static string CTP_TaskTypeDatabase => TranslationManager.GetString("CTP_TaskTypeDatabase");
        /// <summary>
        /// Entries named like exceptions, such as this one and the RCSSE entry above, only return
        /// text. No exception object is created or thrown here; the string is whatever the lookup
        /// yields for the key.
        /// </summary>
        public static string FAEE_FileAlreadyExists => TranslationManager.GetString("FAEE_FileAlreadyExists");
        public static string IncompleteFile => TranslationManager.GetString("IncompleteFile");
        public static string FAQHeader => TranslationManager.GetString("FAQHeader");
        public static string VersionInfoWindowTitle => TranslationManager.GetString("VersionInfoWindowTitle");
        public static string NewDatabaseName => TranslationManager.GetString("NewDatabaseName");
        public static string OfDatabasesBackup => TranslationManager.GetString("OfDatabasesBackup");
        public static string DRBF_CancelAll => TranslationManager.GetString("DRBF_CancelAll");
        public static string RelayCommandFailedInformation => TranslationManager.GetString("RelayCommandFailedInformation");
        /// <summary>
        /// The key literal repeats the property name's spelling letter for letter. Correcting the
        /// spelling in both places would make the getter ask for a different key, which the
        /// translation data would also have to carry.
        /// </summary>
        public static string FSM_OverwritngIncompatibleElement => TranslationManager.GetString("FSM_OverwritngIncompatibleElement");
        public static string Searching => TranslationManager.GetString("Searching");
        public static string WrongBackupFileTypeInfo => TranslationManager.GetString("WrongBackupFileTypeInfo");
        public static string WFGP_ConfirmDeleteFiles => TranslationManager.GetString("WFGP_ConfirmDeleteFiles");
        public static string UseVSSCheckboxText => TranslationManager.GetString("UseVSSCheckboxText");
        /// <summary>
        /// No formatting is applied here, even when a key name mentions a format. The raw looked-up
        /// text is returned, and filling in any placeholders it may contain is left to whoever
        /// reads it.
        /// </summary>
        public static string PTC_LogonFailedFormatHint => TranslationManager.GetString("PTC_LogonFailedFormatHint");
        public static string OverwriteDatabaseIfExists => TranslationManager.GetString("OverwriteDatabaseIfExists");
        public static string AOF_EditScheduleGroupBoxText => TranslationManager.GetString("AOF_EditScheduleGroupBoxText");
        public static string MF_CymeVelMessages => TranslationManager.GetString("MF_CymeVelMessages");
        public static string RecentVersionUpdateInProgress => TranslationManager.GetString("RecentVersionUpdateInProgress");
        /// <summary>
        /// The trailing digit is part of the key itself, so this getter and any similarly numbered
        /// entry each make their own separate lookup. Nothing in this class joins numbered entries
        /// together.
        /// </summary>
        public static string AOF_HelpLabel1 => TranslationManager.GetString("AOF_HelpLabel1");
        public static string SSOFailed => TranslationManager.GetString("SSOFailed");
        public static string FullRestoreInProgress => TranslationManager.GetString("FullRestoreInProgress");
        /// <summary>
        /// Unit texts such as this one, MegabytesAbbrev and SpeedUnitkBOnSec are bare strings. No
        /// size or speed is computed, converted or rounded in this class.
        /// </summary>
        public static string BytesAbbrev => TranslationManager.GetString("BytesAbbrev");
        public static string EnableAnimations => TranslationManager.GetString("EnableAnimations");
        public static string ChangeExtend => TranslationManager.GetString("ChangeExtend");
        public static string URL_EditProfileInfo => TranslationManager.GetString("URL_EditProfileInfo");
        public static string SAF_MoveToFolderText => TranslationManager.GetString("SAF_MoveToFolderText");
        public static string CryptKeyWarning1 => TranslationManager.GetString("CryptKeyWarning1");
        public static string Finish => TranslationManager.GetString("Finish");
        public static string RemoveSchedule => TranslationManager.GetString("RemoveSchedule");
        /// <summary>
        /// This entry and PermamentRemovalAfterXDaysPart1 further down are separate keys, each read
        /// on its own. Their distance from each other in the declaration list has no effect,
        /// because declaration order plays no part in any lookup.
        /// </summary>
        public static string PermamentRemovalAfterXDaysPart2ManyDays => TranslationManager.GetString("PermamentRemovalAfterXDaysPart2ManyDays");
        public static string FTP_TaskType => TranslationManager.GetString("FTP_TaskType");
        public static string SendInvitationFailedMessage => TranslationManager.GetString("SendInvitationFailedMessage");
        /// <summary>
        /// No address is written into this code. The returned link text comes from the same lookup
        /// as ordinary captions, so it depends only on what the translation data holds for this
        /// key.
        /// </summary>
        public static string URL_SharingLinkFormat => TranslationManager.GetString("URL_SharingLinkFormat");
        public static string SpeedUnitkBOnSec => TranslationManager.GetString("SpeedUnitkBOnSec");
        public static string OBEIF_InformationLabel => TranslationManager.GetString("OBEIF_InformationLabel");
        public static string ChooseRemoteLocationSynchronization => TranslationManager.GetString("ChooseRemoteLocationSynchronization");
        public static string SAF_ImportKeyToEncrypt => TranslationManager.GetString("SAF_ImportKeyToEncrypt");
        public static string FE_FileNotFound => TranslationManager.GetString("FE_FileNotFound");
        public static string ATEF_CreationDate => TranslationManager.GetString("ATEF_CreationDate");
        public static string OBCKP_SelectedDatabasesErrorMessage => TranslationManager.GetString("OBCKP_SelectedDatabasesErrorMessage");
        public static string EncryptionTipMessage => TranslationManager.GetString("EncryptionTipMessage");
        public static string AOF_IsKeySetTrue => TranslationManager.GetString("AOF_IsKeySetTrue");
        public static string TT_UseVSSCheckBox => TranslationManager.GetString("TT_UseVSSCheckBox");
        /// <summary>
        /// Despite its name, this returns text rather than a number. No numeric comparison or range
        /// check takes place in this getter.
        /// </summary>
        public static string Schedule_MinimumValue => TranslationManager.GetString("Schedule_MinimumValue");
        public static string OBCKP_BackupTypeGroupBoxLabel => TranslationManager.GetString("OBCKP_BackupTypeGroupBoxLabel");
        public static string Groups => TranslationManager.GetString("Groups");
        public static string RAE_AuthorizationException1 => TranslationManager.GetString("RAE_AuthorizationException1");
        public static string EnableVirtualDrive => TranslationManager.GetString("EnableVirtualDrive");
        public static string DbBackup => TranslationManager.GetString("DbBackup");
        public static string TT_EditScheduleButton => TranslationManager.GetString("TT_EditScheduleButton");
        public static string SMB_ConnectionOK => TranslationManager.GetString("SMB_ConnectionOK");
        public static string OBCKP_AddSelectedDatabase => TranslationManager.GetString("OBCKP_AddSelectedDatabase");
        public static string FPF_LocalPathLabel => TranslationManager.GetString("FPF_LocalPathLabel");
        /// <summary>
        /// A status-related message is still a plain lookup. The getter inspects no task or status
        /// value, and it returns the same kind of result for every caller.
        /// </summary>
        public static string TQTS_InvalidStatus => TranslationManager.GetString("TQTS_InvalidStatus");
        public static string RemoteAccessPartnerCheck => TranslationManager.GetString("RemoteAccessPartnerCheck");
        public static string SAF_ChooseButton => TranslationManager.GetString("SAF_ChooseButton");
        public static string RemoveFiles => TranslationManager.GetString("RemoveFiles");
        public static string LMFC_CannotOpenPath => TranslationManager.GetString("LMFC_CannotOpenPath");
        public static string SFF_CloseButton => TranslationManager.GetString("SFF_CloseButton");
        public static string SMB_AccessDenied => TranslationManager.GetString("SMB_AccessDenied");
        public static string NeedMoreSpace => TranslationManager.GetString("NeedMoreSpace");
        public static string PSF_CurrentPasswordIncorrect => TranslationManager.GetString("PSF_CurrentPasswordIncorrect");
        public static string TT_StopDownloadButton => TranslationManager.GetString("TT_StopDownloadButton");
        public static string TriggerNotFound => TranslationManager.GetString("TriggerNotFound");
        public static string SMB_LocalCredentials => TranslationManager.GetString("SMB_LocalCredentials");
        /// <summary>
        /// Each URL_ entry is its own key and its own GetString call, and none is built from
        /// another. A change to the text stored under one of these keys reaches only the getter
        /// that names that key.
        /// </summary>
        public static string URL_LantaTor_autoLogin => TranslationManager.GetString("URL_LantaTor_autoLogin");
        public static string AccountValidTo => TranslationManager.GetString("AccountValidTo");
        public static string ProxyPortIsInvalid => TranslationManager.GetString("ProxyPortIsInvalid");
        public static string MegabytesAbbrev => TranslationManager.GetString("MegabytesAbbrev");
        public static string OBCKP_BackupDifferential => TranslationManager.GetString("OBCKP_BackupDifferential");
        public static string SQLServerAdditionsNotAvailable => TranslationManager.GetString("SQLServerAdditionsNotAvailable");
        public static string CEF_ErrorsDuringTransfers => TranslationManager.GetString("CEF_ErrorsDuringTransfers");
        public static string ShowOnMyComputer => TranslationManager.GetString("ShowOnMyComputer");
        public static string URL_MelleVan_market => TranslationManager.GetString("URL_MelleVan_market");
        public static string FillInTheField => TranslationManager.GetString("FillInTheField");
        /// <summary>
        /// Even an entry meant for unhandled errors adds no fallback or error handling of its own.
        /// If GetString itself throws, the exception propagates out of this getter to the reader.
        /// </summary>
        public static string L_UnhandledException => TranslationManager.GetString("L_UnhandledException");
        public static string OutOf => TranslationManager.GetString("OutOf");
        public static string Appearance => TranslationManager.GetString("Appearance");
        public static string TT_PlayPauseButton_CheckedArgs => TranslationManager.GetString("TT_PlayPauseButton_CheckedArgs");
        public static string LOE_LogOnError => TranslationManager.GetString("LOE_LogOnError");
        public static string AOF_Status => TranslationManager.GetString("AOF_Status");
        public static string UTT_ParentPathNotExists => TranslationManager.GetString("UTT_ParentPathNotExists");
        public static string LF_RegisterIntro => TranslationManager.GetString("LF_RegisterIntro");
        public static string IBPassword => TranslationManager.GetString("IBPassword");
        public static string WFGP_CloseOpenedLaterSelectAddWindow => TranslationManager.GetString("WFGP_CloseOpenedLaterSelectAddWindow");
        public static string SAF_Add => TranslationManager.GetString("SAF_Add");
        public static string CFS_CannotRetrieveFolderDataException => TranslationManager.GetString("CFS_CannotRetrieveFolderDataException");
        public static string PSF_IncorrectPasswordFormat => TranslationManager.GetString("PSF_IncorrectPasswordFormat");
        public static string FilesSynchronizationWizardTitle => TranslationManager.GetString("FilesSynchronizationWizardTitle");
        public static string FileWithDirectoryOverwriteAttempt => TranslationManager.GetString("FileWithDirectoryOverwriteAttempt");
        public static string LOE_SidAlreadyRegistered1 => TranslationManager.GetString("LOE_SidAlreadyRegistered1");
        public static string WeeklySchedule => TranslationManager.GetString("WeeklySchedule");
        public static string NotificationsButtonDetailsPanel => TranslationManager.GetString("NotificationsButtonDetailsPanel");
        public static string TT_CymeVelPathTextBox => TranslationManager.GetString("TT_CymeVelPathTextBox");
        public static string Drive => TranslationManager.GetString("Drive");
        /// <summary>
        /// The extra space before the arrow has no effect in C#, and the key literal still matches
        /// the property name exactly.
        /// </summary>
        public static string ConsultantsWorkingOnTask  => TranslationManager.GetString("ConsultantsWorkingOnTask");
        public static string OBCKP_ServerLoginErrorMessage => TranslationManager.GetString("OBCKP_ServerLoginErrorMessage");
        /// <summary>
        /// The key keeps the property name's spelling as it stands. The literal must match the
        /// translation data character for character, and this getter does no lookup by any
        /// alternative spelling.
        /// </summary>
        public static string ShowModyficationDate => TranslationManager.GetString("ShowModyficationDate");
        public static string LOF_ErrorOpeningBrowser => TranslationManager.GetString("LOF_ErrorOpeningBrowser");
        public static string DailyRepeat => TranslationManager.GetString("DailyRepeat");
        public static string SharedByMeDataWorkspaceSubHeader => TranslationManager.GetString("SharedByMeDataWorkspaceSubHeader");
        public static string NFSM_StartMessage => TranslationManager.GetString("NFSM_StartMessage");
        public static string FiltersWorkspaceHeader => TranslationManager.GetString("FiltersWorkspaceHeader");
        public static string UECE_UnknownErrorCodeException => TranslationManager.GetString("UECE_UnknownErrorCodeException");
        public static string UIF_CurrentIsNewestDetails => TranslationManager.GetString("UIF_CurrentIsNewestDetails");
        public static string ATEF_ModificationDate => TranslationManager.GetString("ATEF_ModificationDate");
        public static string FW_ParentNotSpecified1 => TranslationManager.GetString("FW_ParentNotSpecified1");
        public static string Used => TranslationManager.GetString("Used");
        public static string BackupTasksWorkspaceSubHeader => TranslationManager.GetString("BackupTasksWorkspaceSubHeader");
        public static string FileAlreadyExistWWW2 => TranslationManager.GetString("FileAlreadyExistWWW2");
        public static string BackupHistoryMenuText => TranslationManager.GetString("BackupHistoryMenuText");
        public static string OfDatabases => TranslationManager.GetString("OfDatabases");
        public static string URL_MelleVan_autoLogin => TranslationManager.GetString("URL_MelleVan_autoLogin");
        public static string AOF_Saturday => TranslationManager.GetString("AOF_Saturday");
        public static string MyComputer => TranslationManager.GetString("MyComputer");
        public static string AOF_Sunday => TranslationManager.GetString("AOF_Sunday");
        public static string NoTimeLimitAccount => TranslationManager.GetString("NoTimeLimitAccount");
        public static string SMB_UseCredentials => TranslationManager.GetString("SMB_UseCredentials");
        public static string UW_Error => TranslationManager.GetString("UW_Error");
        public static string AutoDownloadRecentVersionCheckText => TranslationManager.GetString("AutoDownloadRecentVersionCheckText");
        public static string NotificationBackupStartLabel => TranslationManager.GetString("NotificationBackupStartLabel");
        public static string Description => TranslationManager.GetString("Description");
        public static string CLF_NewSyncPlace => TranslationManager.GetString("CLF_NewSyncPlace");
        public static string SettingsGroupText => TranslationManager.GetString("SettingsGroupText");
        public static string FW_FileNotFound => TranslationManager.GetString("FW_FileNotFound");
        public static string SMB_TestConnection => TranslationManager.GetString("SMB_TestConnection");
        /// <summary>
        /// Although the name mentions a directory name, this property only returns text. Nothing
        /// here creates, checks or opens a folder, and the trailing digit belongs to the key.
        /// </summary>
        public static string VD_MySharedFilesDirName1 => TranslationManager.GetString("VD_MySharedFilesDirName1");
        public static string SessionLoggedOutException => TranslationManager.GetString("SessionLoggedOutException");
        public static string SeeMoreHistoryButtonDetailsPanel => TranslationManager.GetString("SeeMoreHistoryButtonDetailsPanel");
        public static string FNFOSE_FileNotFound => TranslationManager.GetString("FNFOSE_FileNotFound");
        public static string ICRM_Termination => TranslationManager.GetString("ICRM_Termination");
        public static string URL_MelleVan_insideSharingLinkFormat => TranslationManager.GetString("URL_MelleVan_insideSharingLinkFormat");
        public static string FE_ParentNotFound => TranslationManager.GetString("FE_ParentNotFound");
        public static string LocalFileNotFoundUnderPathException => TranslationManager.GetString("LocalFileNotFoundUnderPathException");
        public static string LF_PasswordLabelText => TranslationManager.GetString("LF_PasswordLabelText");
        public static string NoHistoryLabelDetailsPanel => TranslationManager.GetString("NoHistoryLabelDetailsPanel");
        public static string IsVersioning => TranslationManager.GetString("IsVersioning");
        public static string ForgetCypherKeyWarnInfo => TranslationManager.GetString("ForgetCypherKeyWarnInfo");
        public static string MP_CantMoveTransferedElement => TranslationManager.GetString("MP_CantMoveTransferedElement");
        /// <summary>
        /// Table headers like this one are looked up each time they are read. A grid that reads
        /// them once keeps those strings until it reads the properties again.
        /// </summary>
        public static string BackupHistoryTableLastBackup => TranslationManager.GetString("BackupHistoryTableLastBackup");
        public static string OfWindowsNetwork => TranslationManager.GetString("OfWindowsNetwork");
        public static string InvalidComputerName => TranslationManager.GetString("InvalidComputerName");
        public static string LMFC_BackupToCymeVelToolTip => TranslationManager.GetString("LMFC_BackupToCymeVelToolTip");
        public static string UW_Apply => TranslationManager.GetString("UW_Apply");
        public static string IE_BasicMessage => TranslationManager.GetString("IE_BasicMessage");
        public static string FTP_InvalidPath => TranslationManager.GetString("FTP_InvalidPath");
        public static string FE_Default => TranslationManager.GetString("FE_Default");
        public static string TT_ToggleButton_ShowCheckedArgs => TranslationManager.GetString("TT_ToggleButton_ShowCheckedArgs");
        public static string NotAcceptablePath => TranslationManager.GetString("NotAcceptablePath");
        public static string HiddenFilesDeny => TranslationManager.GetString("HiddenFilesDeny");
        /// <summary>
        /// Very short keys such as ID, To, No and Used are passed exactly as written. This class
        /// adds no prefix or group name to them before calling GetString.
        /// </summary>
        public static string ID => TranslationManager.GetString("ID");
        public static string SynchronizeContent => TranslationManager.GetString("SynchronizeContent");
        public static string ListingServerDatabasesInProgress => TranslationManager.GetString("ListingServerDatabasesInProgress");
        public static string AOF_MaxDownloadSpeedLabel => TranslationManager.GetString("AOF_MaxDownloadSpeedLabel");
        public static string FE_AccessDenied => TranslationManager.GetString("FE_AccessDenied");
        public static string UITT_RemotePathException => TranslationManager.GetString("UITT_RemotePathException");
        public static string YourPlanMessage => TranslationManager.GetString("YourPlanMessage");
        public static string ACT_Restore => TranslationManager.GetString("ACT_Restore");
        public static string BackupFilesValidationInProgress => TranslationManager.GetString("BackupFilesValidationInProgress");
        public static string NotEmptyFolderRemovalConfirm => TranslationManager.GetString("NotEmptyFolderRemovalConfirm");
        public static string AOF_ToolTip_Status => TranslationManager.GetString("AOF_ToolTip_Status");
        public static string AllowRemoteLogout => TranslationManager.GetString("AllowRemoteLogout");
        public static string AOF_Friday => TranslationManager.GetString("AOF_Friday");
        /// <summary>
        /// Backup option texts carry no logic. This getter does not decide whether a differential
        /// or full backup runs; it only supplies the wording for that option.
        /// </summary>
        public static string DoOnlyDifferentialDBBackup => TranslationManager.GetString("DoOnlyDifferentialDBBackup");
        public static string DeleteFilterConfirmationText => TranslationManager.GetString("DeleteFilterConfirmationText");
        public static string SSF_Title => TranslationManager.GetString("SSF_Title");
        public static string ErrorReport => TranslationManager.GetString("ErrorReport");
        public static string To => TranslationManager.GetString("To");
        public static string ADP_AutoDecisionNotEnoughSpace => TranslationManager.GetString("ADP_AutoDecisionNotEnoughSpace");
        public static string SQL_MissingFullBackupMessage => TranslationManager.GetString("SQL_MissingFullBackupMessage");
        public static string Waiting => TranslationManager.GetString("Waiting");
        public static string TT_EncryptCheckBox_FS => TranslationManager.GetString("TT_EncryptCheckBox_FS");
        public static string SMB_LocationPath => TranslationManager.GetString("SMB_LocationPath");
        public static string BirthDate => TranslationManager.GetString("BirthDate");
        public static string OBCKP_DatabasesSelectionViewTabLabel => TranslationManager.GetString("OBCKP_DatabasesSelectionViewTabLabel");
        /// <summary>
        /// No and UW_No further down are two different keys, so each can hold its own text. Reading
        /// one never falls back to the other in this code.
        /// </summary>
        public static string No => TranslationManager.GetString("No");
        public static string SyncFolderShortcutProfiledDescription => TranslationManager.GetString("SyncFolderShortcutProfiledDescription");
        public static string URL_AutoLogin => TranslationManager.GetString("URL_AutoLogin");
        public static string ElementRemovalConfirm => TranslationManager.GetString("ElementRemovalConfirm");
        public static string CurrentTransfers => TranslationManager.GetString("CurrentTransfers");
        public static string DetailedInformations => TranslationManager.GetString("DetailedInformations");
        public static string PermamentRemovalAfterXDaysPart1 => TranslationManager.GetString("PermamentRemovalAfterXDaysPart1");
        public static string FAW_WaNotSpecified => TranslationManager.GetString("FAW_WaNotSpecified");
        public static string GalraRixDrive => TranslationManager.GetString("GalraRixDrive");
        public static string SMB_LocalCredentialsNotSetMessage => TranslationManager.GetString("SMB_LocalCredentialsNotSetMessage");
        public static string ChangeAccount => TranslationManager.GetString("ChangeAccount");
        /// <summary>
        /// The getter performs no null check on its own result. Whatever GetString returns for this
        /// key, null included, is handed back unchanged, so callers that need a non-null string
        /// must check it themselves.
        /// </summary>
        public static string FilterNameCannotBeNull => TranslationManager.GetString("FilterNameCannotBeNull");
        public static string SFW_ShareIdNotSpecified => TranslationManager.GetString("SFW_ShareIdNotSpecified");
        public static string Sharing => TranslationManager.GetString("Sharing");
        public static string EncryptionKeyNotSetDetailsPanel => TranslationManager.GetString("EncryptionKeyNotSetDetailsPanel");
        public static string ClientVersionNotSupported => TranslationManager.GetString("ClientVersionNotSupported");
        public static string UW_No => TranslationManager.GetString("UW_No");
        /// <summary>
        /// Tooltip entries prefixed TT_ are ordinary getters like the rest. Nothing in this class
        /// binds them to a control; they become tooltips only where a caller assigns the returned
        /// string.
        /// </summary>
        public static string TT_MaximumDBBackupsNumericUpDown => TranslationManager.GetString("TT_MaximumDBBackupsNumericUpDown");
        public static string ExceptionDuringReadText => TranslationManager.GetString("ExceptionDuringReadText");
        public static string TasksInProgress => TranslationManager.GetString("TasksInProgress");
        public static string OBCKP_SelectCymeVelPath => TranslationManager.GetString("OBCKP_SelectCymeVelPath");
        public static string PSF_PasswordsDoNotMatch => TranslationManager.GetString("PSF_PasswordsDoNotMatch");
        /// <summary>
        /// Long descriptive names like this one are ordinary keys. Key length has no special
        /// meaning here, and the whole literal is passed to GetString as a single key.
        /// </summary>
        public static string WFGP_CloseOpenedLaterConfirmRenameWindow => TranslationManager.GetString("WFGP_CloseOpenedLaterConfirmRenameWindow");
        public static string DefaultBackupFolder => TranslationManager.GetString("DefaultBackupFolder");
        public static string SMB_Protocol => TranslationManager.GetString("SMB_Protocol");
        public static string SMB_ConnectionTestFailed => TranslationManager.GetString("SMB_ConnectionTestFailed");
        /// <summary>
        /// A new entry is one more line of this same shape. A mistyped key literal still compiles,
        /// because the compiler cannot check string contents against the translation data, so a
        /// mismatch only shows up when the property is read.
        /// </summary>
        public static string AF_SynchronizationDatabaseNotFound => TranslationManager.GetString("AF_SynchronizationDatabaseNotFound");
    }
}
