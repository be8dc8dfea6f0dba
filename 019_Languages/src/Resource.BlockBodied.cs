/*
 * Exposes localized text as read-only static string properties on the partial Resource class. Each
 * getter passes a fixed key to TranslationManager.GetString and returns the result unchanged, and
 * in every getter here that key literal is identical to the property's name. Callers can therefore
 * write Resource.Save instead of a raw key string. Nothing is cached or stored in this part of the
 * class, so every read performs a fresh lookup and reflects what GetString yields at that moment.
 * The properties share no state, need no set-up and have no required call order, so any of them
 * can be read at any time, on its own.
 */
using Helpers.Translation;

namespace Languages
{
    public partial class Resource
    {
        /// <summary>
        /// The getter runs the lookup each time the property is read. There is no backing field and
        /// no setter, so the property cannot be assigned and holds no value between reads. Every
        /// property below has this same shape.
        /// </summary>
        public static string DRBF_RecoveryPrompt
        {
            get
            {
                // Only the string literal reaches GetString; the property name does not. Renaming
                // the property leaves the lookup as it is, while editing the literal changes which
                // translation entry is fetched. The result goes back to the caller exactly as
                // GetString returns it, with no null check, trimming or fallback text added here.
                return TranslationManager.GetString("DRBF_RecoveryPrompt");
            }
        }

        public static string FW_IdNotSpecified
        {
            get
            {
                // FW_IdNotSpecified, FW_ParentNotSpecified, FW_CannotReassignId and
                // FW_UnknownRecoveryState1 share the FW_ prefix only as part of their key text.
                // Each makes its own lookup, and nothing in this class groups, orders or checks
                // them together.
                return TranslationManager.GetString("FW_IdNotSpecified");
            }
        }

        public static string CPF_MaxUploadLabel
        {
            get
            {
                // Callers need no instance, because the property is static. The getter passes only
                // a key and no culture or language argument, so whichever language comes back is
                // decided entirely by GetString and whatever state it keeps.
                return TranslationManager.GetString("CPF_MaxUploadLabel");
            }
        }

        public static string Often
        {
            get
            {
                // Single-word keys such as "Often" are handled the same way as prefixed keys. No
                // namespace, prefix or suffix is added before the call, so the literal reaches
                // GetString exactly as written.
                return TranslationManager.GetString("Often");
            }
        }

        public static string NoServiceFound
        {
            get
            {
                return TranslationManager.GetString("NoServiceFound");
            }
        }

        public static string TT_CryptograhicKeyTextBlock
        {
            get
            {
                return TranslationManager.GetString("TT_CryptograhicKeyTextBlock");
            }
        }

        public static string MyData
        {
            get
            {
                // MyData, CompanyData and CompanyNameText are three separate keys. Reading one of
                // them never fills in or changes another, since this class keeps no values between
                // reads.
                return TranslationManager.GetString("MyData");
            }
        }

        public static string OBCKP_LagMinutesLabel
        {
            get
            {
                return TranslationManager.GetString("OBCKP_LagMinutesLabel");
            }
        }

        public static string SSILE_SynchronizationSubtreeIsLockedExceptionMessage
        {
            get
            {
                // A long key like this one has to match its translation entry character for
                // character. The getter builds no part of the key at run time, so any change to
                // the literal asks GetString for a different entry.
                return TranslationManager.GetString("SSILE_SynchronizationSubtreeIsLockedExceptionMessage");
            }
        }

        public static string DE_LocalPathEmpty
        {
            get
            {
                return TranslationManager.GetString("DE_LocalPathEmpty");
            }
        }

        public static string NetworkLocationBackupTooltip
        {
            get
            {
                return TranslationManager.GetString("NetworkLocationBackupTooltip");
            }
        }

        public static string SaveProxySettings
        {
            get
            {
                // SaveProxySettings and Save are independent keys. The shorter key is not a prefix
                // lookup for the longer one, and each getter passes only its own complete literal.
                return TranslationManager.GetString("SaveProxySettings");
            }
        }

        public static string FE_UserNotFound
        {
            get
            {
                return TranslationManager.GetString("FE_UserNotFound");
            }
        }

        public static string MP_CantMoveFilesOverIntoNotOwnedLocation
        {
            get
            {
                return TranslationManager.GetString("MP_CantMoveFilesOverIntoNotOwnedLocation");
            }
        }

        public static string CLE_ConnectionLost1
        {
            get
            {
                // The trailing 1 is part of the key text. This property and any entry named
                // without the digit would be separate lookups with separate results.
                return TranslationManager.GetString("CLE_ConnectionLost1");
            }
        }

        public static string ClientBootstraperNameExe
        {
            get
            {
                // The value is handed back as plain text with no further processing. The getter
                // neither inspects nor changes whatever GetString returns for this key.
                return TranslationManager.GetString("ClientBootstraperNameExe");
            }
        }

        public static string NoDayOfTheMonthSelectedInTrigger
        {
            get
            {
                return TranslationManager.GetString("NoDayOfTheMonthSelectedInTrigger");
            }
        }

        public static string FADE_FunctionAccessDenied
        {
            get
            {
                return TranslationManager.GetString("FADE_FunctionAccessDenied");
            }
        }

        public static string URL_MelleVan_sharingLinkFormat
        {
            get
            {
                // Keys with the URL_ prefix go through the same GetString call as plain labels.
                // The getter does no parsing, formatting or validation of the returned text, so
                // any placeholders in it stay for the caller to fill.
                return TranslationManager.GetString("URL_MelleVan_sharingLinkFormat");
            }
        }

        public static string SAF_AddFolder
        {
            get
            {
                return TranslationManager.GetString("SAF_AddFolder");
            }
        }

        /// <summary>
        /// "CymeVel" is part of the key itself and is used as it stands. Only the key string
        /// decides the lookup; the property name does not.
        /// </summary>
        public static string LMFC_SynchronizeToCymeVelLabel
        {
            get
            {
                // The LMFC_ keys in this part of the class (this synchronize label, the copy label
                // and the unknown-status text) are independent lookups. The shared prefix gives
                // them no common state and no fixed order of reads.
                return TranslationManager.GetString("LMFC_SynchronizeToCymeVelLabel");
            }
        }

        public static string SFF_CannotShareFileToMyself
        {
            get
            {
                return TranslationManager.GetString("SFF_CannotShareFileToMyself");
            }
        }

        public static string DRBF_RecoverAll
        {
            get
            {
                // DRBF_RecoveryPrompt, DRBF_RecoverAll and DRBF_UncompletedOperationDescription
                // are three distinct keys under one prefix. Reading one does not prepare, load or
                // affect the others.
                return TranslationManager.GetString("DRBF_RecoverAll");
            }
        }

        public static string TT_AddFilterButton
        {
            get
            {
                return TranslationManager.GetString("TT_AddFilterButton");
            }
        }

        public static string ATEF_File
        {
            get
            {
                // ATEF_File, ATEF_Filter and ATEF_ReadOnlyCheckBox each pass their own full
                // literal. ATEF_File is not a shortened form of ATEF_Filter, since the whole
                // string is the key.
                return TranslationManager.GetString("ATEF_File");
            }
        }

        public static string RestoreFromCymeVel
        {
            get
            {
                return TranslationManager.GetString("RestoreFromCymeVel");
            }
        }

        public static string AOF_AutoOverwrite
        {
            get
            {
                return TranslationManager.GetString("AOF_AutoOverwrite");
            }
        }

        public static string NoCurrentTransfers
        {
            get
            {
                // The getter returns text only. It does not look at any transfer state itself, so
                // whether this message fits the current situation is for the caller to decide.
                return TranslationManager.GetString("NoCurrentTransfers");
            }
        }

        public static string ChooseFilesBackupSchedule
        {
            get
            {
                return TranslationManager.GetString("ChooseFilesBackupSchedule");
            }
        }

        public static string GADRW_ResponsePartsMissing
        {
            get
            {
                // Like every getter here, this one returns only the result of the single GetString
                // call for its key. It adds no context, arguments or extra detail to the text.
                return TranslationManager.GetString("GADRW_ResponsePartsMissing");
            }
        }

        public static string FAW_FidNotSpecified
        {
            get
            {
                return TranslationManager.GetString("FAW_FidNotSpecified");
            }
        }

        public static string FE_Error
        {
            get
            {
                // FE_Error, MF_Error, FSEIND_Error and L_ErrorMsg are four unrelated keys. Each is
                // fetched on its own, and none of them falls back to another inside this class.
                return TranslationManager.GetString("FE_Error");
            }
        }

        public static string RefreshSheduleAndFilter
        {
            get
            {
                return TranslationManager.GetString("RefreshSheduleAndFilter");
            }
        }

        public static string AccountBlockedHeader
        {
            get
            {
                return TranslationManager.GetString("AccountBlockedHeader");
            }
        }

        public static string URL_InsideSharingLinkFormat
        {
            get
            {
                return TranslationManager.GetString("URL_InsideSharingLinkFormat");
            }
        }

        public static string PermamentRemovalAfterXDaysPart2OneDay
        {
            get
            {
                // "Part2" and "OneDay" are literal pieces of the key. The getter does no counting
                // of days and does not join this text with any other part; it returns one entry.
                return TranslationManager.GetString("PermamentRemovalAfterXDaysPart2OneDay");
            }
        }

        public static string VirtualDriveInformation
        {
            get
            {
                return TranslationManager.GetString("VirtualDriveInformation");
            }
        }

        public static string Proxy
        {
            get
            {
                // Proxy and SaveProxySettings use mixed case, while PROXY_Exception and
                // PROXY_GroupSettingsComment use an upper-case prefix. Each getter spells out its
                // own literal, so the difference in case is part of the keys themselves.
                return TranslationManager.GetString("Proxy");
            }
        }

        public static string NotSet
        {
            get
            {
                return TranslationManager.GetString("NotSet");
            }
        }

        public static string YourMessage
        {
            get
            {
                return TranslationManager.GetString("YourMessage");
            }
        }

        public static string WF_Text
        {
            get
            {
                return TranslationManager.GetString("WF_Text");
            }
        }

        public static string PostalCode
        {
            get
            {
                return TranslationManager.GetString("PostalCode");
            }
        }

        public static string FSM_ParentNotFoundException2
        {
            get
            {
                // The digit 2 belongs to the key. The getter returns this single entry and does
                // not combine it with any other exception text.
                return TranslationManager.GetString("FSM_ParentNotFoundException2");
            }
        }

        public static string LMFC_CopyToCymeVelLabel
        {
            get
            {
                // This copy label and the synchronize label above differ only in the middle word
                // of the key. Each one has its own getter and its own lookup.
                return TranslationManager.GetString("LMFC_CopyToCymeVelLabel");
            }
        }

        public static string AOF_RunAtStartupLabel
        {
            get
            {
                return TranslationManager.GetString("AOF_RunAtStartupLabel");
            }
        }

        public static string DirectoryWithFileOverwriteAttempt
        {
            get
            {
                return TranslationManager.GetString("DirectoryWithFileOverwriteAttempt");
            }
        }

        public static string CompressionPackages
        {
            get
            {
                return TranslationManager.GetString("CompressionPackages");
            }
        }

        public static string PSF_PasswordChangedSuccessufully
        {
            get
            {
                // The key is passed exactly as spelled here. Whatever spelling the translation
                // data uses for this entry must match the literal for the lookup to find it.
                return TranslationManager.GetString("PSF_PasswordChangedSuccessufully");
            }
        }

        public static string WFGP_ConfirmDownloadCrashRecovery
        {
            get
            {
                return TranslationManager.GetString("WFGP_ConfirmDownloadCrashRecovery");
            }
        }

        public static string ScheduleNameAlreadyExists
        {
            get
            {
                return TranslationManager.GetString("ScheduleNameAlreadyExists");
            }
        }

        public static string CannotRestoreToNetworkLocation
        {
            get
            {
                return TranslationManager.GetString("CannotRestoreToNetworkLocation");
            }
        }

        public static string ACT_Archivization
        {
            get
            {
                // ACT_Archivization and ACT_Synchronization are the two ACT_ keys in this part of
                // the class. They are looked up separately, even though they share a prefix.
                return TranslationManager.GetString("ACT_Archivization");
            }
        }

        public static string SharedWithMeSubMenuTitle
        {
            get
            {
                return TranslationManager.GetString("SharedWithMeSubMenuTitle");
            }
        }

        public static string Login
        {
            get
            {
                return TranslationManager.GetString("Login");
            }
        }

        public static string VssErrorMessage
        {
            get
            {
                return TranslationManager.GetString("VssErrorMessage");
            }
        }

        public static string CompanyNameText
        {
            get
            {
                return TranslationManager.GetString("CompanyNameText");
            }
        }

        public static string Retry
        {
            get
            {
                // Because nothing is cached, code that reads this property many times, for example
                // inside a loop, repeats the lookup on every read. Storing the result in a local
                // variable avoids the repeated calls.
                return TranslationManager.GetString("Retry");
            }
        }

        public static string AOF_CheckForUpdatesButton
        {
            get
            {
                return TranslationManager.GetString("AOF_CheckForUpdatesButton");
            }
        }

        public static string BackupedFilesRemoteList
        {
            get
            {
                return TranslationManager.GetString("BackupedFilesRemoteList");
            }
        }

        public static string URL_RecoverCymeVelPassword
        {
            get
            {
                return TranslationManager.GetString("URL_RecoverCymeVelPassword");
            }
        }

        public static string FADE_FileAccessDenied1
        {
            get
            {
                return TranslationManager.GetString("FADE_FileAccessDenied1");
            }
        }

        public static string RangeFrom1To100ExceededError
        {
            get
            {
                // The numbers in this name are only part of the key. The getter checks no range
                // and inserts no values into the returned text.
                return TranslationManager.GetString("RangeFrom1To100ExceededError");
            }
        }

        public static string FW_ParentNotSpecified
        {
            get
            {
                return TranslationManager.GetString("FW_ParentNotSpecified");
            }
        }

        public static string EX_SessionLimitExceeded
        {
            get
            {
                return TranslationManager.GetString("EX_SessionLimitExceeded");
            }
        }

        public static string NoPrivilagesToOpenFileInfo
        {
            get
            {
                return TranslationManager.GetString("NoPrivilagesToOpenFileInfo");
            }
        }

        public static string ServiceInitializationSplashText
        {
            get
            {
                return TranslationManager.GetString("ServiceInitializationSplashText");
            }
        }

        public static string COE_ConnectionOpeningException
        {
            get
            {
                // COE_ConnectionOpeningException and COE_ConnectionOpeningException1 differ by a
                // trailing digit. That makes them two separate entries, each fetched by its own
                // getter.
                return TranslationManager.GetString("COE_ConnectionOpeningException");
            }
        }

        public static string TT_RefreshUserProfile
        {
            get
            {
                return TranslationManager.GetString("TT_RefreshUserProfile");
            }
        }

        public static string ConnectionLostInfo
        {
            get
            {
                return TranslationManager.GetString("ConnectionLostInfo");
            }
        }

        public static string ExtTTState_Connecting
        {
            get
            {
                // The underscore inside ExtTTState_Connecting is part of the key and is passed
                // through unchanged, just like the underscore after a prefix.
                return TranslationManager.GetString("ExtTTState_Connecting");
            }
        }

        public static string PGF_AdvancedButton
        {
            get
            {
                return TranslationManager.GetString("PGF_AdvancedButton");
            }
        }

        public static string FSM_ActionNotSupported
        {
            get
            {
                return TranslationManager.GetString("FSM_ActionNotSupported");
            }
        }

        public static string PGF_VersionLabel
        {
            get
            {
                return TranslationManager.GetString("PGF_VersionLabel");
            }
        }

        public static string SFF_CannotShareSynchornizedFileWithWriteAccessMessage
        {
            get
            {
                return TranslationManager.GetString("SFF_CannotShareSynchornizedFileWithWriteAccessMessage");
            }
        }

        public static string LF_Text
        {
            get
            {
                // LF_Text, WF_Text and OF_Text share the _Text suffix but have different prefixes.
                // So they are three independent keys, not one entry with variants.
                return TranslationManager.GetString("LF_Text");
            }
        }

        public static string WFGP_DownloadQueryTitle
        {
            get
            {
                return TranslationManager.GetString("WFGP_DownloadQueryTitle");
            }
        }

        public static string PS_PipeServerStarted
        {
            get
            {
                // Reading this property performs only the lookup and has no other effect. The
                // getter starts nothing and reports nothing; it returns the text stored under this
                // key.
                return TranslationManager.GetString("PS_PipeServerStarted");
            }
        }

        public static string FileOrDirectoryAlreadyExists
        {
            get
            {
                return TranslationManager.GetString("FileOrDirectoryAlreadyExists");
            }
        }

        public static string AOF_AddDate
        {
            get
            {
                return TranslationManager.GetString("AOF_AddDate");
            }
        }

        public static string BackedUpDatabases
        {
            get
            {
                return TranslationManager.GetString("BackedUpDatabases");
            }
        }

        public static string LogsSendingFinish
        {
            get
            {
                return TranslationManager.GetString("LogsSendingFinish");
            }
        }

        public static string OBCKP_ServerPasswordErrorMessage
        {
            get
            {
                return TranslationManager.GetString("OBCKP_ServerPasswordErrorMessage");
            }
        }

        public static string UAF_FileAcessedByOtherProcess
        {
            get
            {
                return TranslationManager.GetString("UAF_FileAcessedByOtherProcess");
            }
        }

        public static string UAF_ConfirmRemoveAllPreviousVersions
        {
            get
            {
                // UAF_FileAcessedByOtherProcess and UAF_ConfirmRemoveAllPreviousVersions share a
                // prefix but are looked up independently, each with its own literal.
                return TranslationManager.GetString("UAF_ConfirmRemoveAllPreviousVersions");
            }
        }

        public static string ProxyChangeWarning
        {
            get
            {
                return TranslationManager.GetString("ProxyChangeWarning");
            }
        }

        public static string ProblemDescription
        {
            get
            {
                return TranslationManager.GetString("ProblemDescription");
            }
        }

        public static string TT_CantShareSynchronizedFileToWrite
        {
            get
            {
                return TranslationManager.GetString("TT_CantShareSynchronizedFileToWrite");
            }
        }

        public static string Area
        {
            get
            {
                return TranslationManager.GetString("Area");
            }
        }

        public static string ValidUntilMessage
        {
            get
            {
                return TranslationManager.GetString("ValidUntilMessage");
            }
        }

        public static string OpenFilesLocalization
        {
            get
            {
                return TranslationManager.GetString("OpenFilesLocalization");
            }
        }

        public static string Restore1
        {
            get
            {
                // The trailing 1 is part of the key. No property in this part of the class uses
                // the key without the digit.
                return TranslationManager.GetString("Restore1");
            }
        }

        public static string AOF_HelpLabel2
        {
            get
            {
                return TranslationManager.GetString("AOF_HelpLabel2");
            }
        }

        public static string UntilTime
        {
            get
            {
                // UntilTime and FromTime are separate keys. Neither getter deals with actual
                // times; each one returns only translated text.
                return TranslationManager.GetString("UntilTime");
            }
        }

        public static string SAF_InvalidFolderName
        {
            get
            {
                return TranslationManager.GetString("SAF_InvalidFolderName");
            }
        }

        public static string PROXY_Exception
        {
            get
            {
                return TranslationManager.GetString("PROXY_Exception");
            }
        }

        public static string AOF_ToolTip_Help
        {
            get
            {
                return TranslationManager.GetString("AOF_ToolTip_Help");
            }
        }

        public static string SMB_InvalidPath
        {
            get
            {
                return TranslationManager.GetString("SMB_InvalidPath");
            }
        }

        public static string ConnectingToServerInProgress
        {
            get
            {
                return TranslationManager.GetString("ConnectingToServerInProgress");
            }
        }

        public static string TT_DatabaseBackupMenuItemOnDisabled
        {
            get
            {
                // The getter takes no argument about menu state. It always asks for the same key,
                // whatever the state of any menu item.
                return TranslationManager.GetString("TT_DatabaseBackupMenuItemOnDisabled");
            }
        }

        public static string SharedByMeDataWorkspaceHeader
        {
            get
            {
                return TranslationManager.GetString("SharedByMeDataWorkspaceHeader");
            }
        }

        public static string OfWindowsNetworkBackup
        {
            get
            {
                return TranslationManager.GetString("OfWindowsNetworkBackup");
            }
        }

        public static string MoreFilesRemovalWarning
        {
            get
            {
                return TranslationManager.GetString("MoreFilesRemovalWarning");
            }
        }

        public static string LogoutConfirmationText
        {
            get
            {
                return TranslationManager.GetString("LogoutConfirmationText");
            }
        }

        public static string ChangePassword
        {
            get
            {
                // ChangePassword and PSF_PasswordChangedSuccessufully are unrelated lookups.
                // Reading one does not trigger or prepare the other.
                return TranslationManager.GetString("ChangePassword");
            }
        }

        public static string AOF_Change
        {
            get
            {
                return TranslationManager.GetString("AOF_Change");
            }
        }

        public static string OF_Text
        {
            get
            {
                return TranslationManager.GetString("OF_Text");
            }
        }

        public static string TT_NewPasswordBox
        {
            get
            {
                return TranslationManager.GetString("TT_NewPasswordBox");
            }
        }

        public static string EnterEMail
        {
            get
            {
                // EnterEMail and ChangeEMail use a capital M, while YourEmail and URL_ChangeEmail
                // use a lower-case m. Each getter carries its own exact literal, so this
                // difference is part of the keys.
                return TranslationManager.GetString("EnterEMail");
            }
        }

        public static string SMB_ImpersonationErrorEmptyPassword
        {
            get
            {
                // The getter returns message text only. It checks no password, empty or otherwise,
                // and performs no impersonation.
                return TranslationManager.GetString("SMB_ImpersonationErrorEmptyPassword");
            }
        }

        public static string SynchronizationPath
        {
            get
            {
                return TranslationManager.GetString("SynchronizationPath");
            }
        }

        public static string Save
        {
            get
            {
                // A short, common key like Save is passed to GetString as the complete literal. No
                // other key in this class is formed from it.
                return TranslationManager.GetString("Save");
            }
        }

        public static string ATEF_Filter
        {
            get
            {
                return TranslationManager.GetString("ATEF_Filter");
            }
        }

        public static string ElementIsSynchronizedWarning
        {
            get
            {
                return TranslationManager.GetString("ElementIsSynchronizedWarning");
            }
        }

        public static string SelectTempFolderLocation
        {
            get
            {
                return TranslationManager.GetString("SelectTempFolderLocation");
            }
        }

        public static string URL_MelleVan_registration
        {
            get
            {
                return TranslationManager.GetString("URL_MelleVan_registration");
            }
        }

        public static string RemoteAccessPartnerTooltip
        {
            get
            {
                return TranslationManager.GetString("RemoteAccessPartnerTooltip");
            }
        }

        public static string FE_InvalidFileName
        {
            get
            {
                return TranslationManager.GetString("FE_InvalidFileName");
            }
        }

        public static string COE_ConnectionOpeningException1
        {
            get
            {
                // This is the numbered partner of COE_ConnectionOpeningException. Changing either
                // literal would break only its own lookup, not the other's.
                return TranslationManager.GetString("COE_ConnectionOpeningException1");
            }
        }

        public static string EnableShadows
        {
            get
            {
                return TranslationManager.GetString("EnableShadows");
            }
        }

        public static string CEF_TypeHeader
        {
            get
            {
                return TranslationManager.GetString("CEF_TypeHeader");
            }
        }

        public static string ReportSendingProblem
        {
            get
            {
                return TranslationManager.GetString("ReportSendingProblem");
            }
        }

        public static string LMFC_UnknownStatusText
        {
            get
            {
                return TranslationManager.GetString("LMFC_UnknownStatusText");
            }
        }

        public static string YourEmail
        {
            get
            {
                return TranslationManager.GetString("YourEmail");
            }
        }

        public static string FSM_CannotSynchronize
        {
            get
            {
                return TranslationManager.GetString("FSM_CannotSynchronize");
            }
        }

        public static string SSF_StartServiceButton
        {
            get
            {
                return TranslationManager.GetString("SSF_StartServiceButton");
            }
        }

        public static string OBCKP_SelectButton
        {
            get
            {
                return TranslationManager.GetString("OBCKP_SelectButton");
            }
        }

        public static string Resource_
        {
            get
            {
                // The trailing underscore is part of both the property name and the key. The
                // string passed is exactly "Resource_", with nothing appended.
                return TranslationManager.GetString("Resource_");
            }
        }

        public static string Databases
        {
            get
            {
                return TranslationManager.GetString("Databases");
            }
        }

        public static string DoOneFullBackup
        {
            get
            {
                return TranslationManager.GetString("DoOneFullBackup");
            }
        }

        public static string StartNow
        {
            get
            {
                return TranslationManager.GetString("StartNow");
            }
        }

        public static string ForceVSSCheckboxText
        {
            get
            {
                return TranslationManager.GetString("ForceVSSCheckboxText");
            }
        }

        public static string AccountSettings
        {
            get
            {
                return TranslationManager.GetString("AccountSettings");
            }
        }

        public static string SynchronizationRoot
        {
            get
            {
                return TranslationManager.GetString("SynchronizationRoot");
            }
        }

        public static string Date
        {
            get
            {
                // The property returns a string, not a date value. No date formatting or
                // culture-specific conversion happens in this getter.
                return TranslationManager.GetString("Date");
            }
        }

        public static string TooManyCommandsExecuted
        {
            get
            {
                return TranslationManager.GetString("TooManyCommandsExecuted");
            }
        }

        public static string AddTask
        {
            get
            {
                // AddTask, TaskName and TaskCount are three distinct keys. TaskCount returns text,
                // and the getter counts nothing.
                return TranslationManager.GetString("AddTask");
            }
        }

        public static string LOE_SidNumberExceed
        {
            get
            {
                return TranslationManager.GetString("LOE_SidNumberExceed");
            }
        }

        public static string Complaint
        {
            get
            {
                return TranslationManager.GetString("Complaint");
            }
        }

        public static string LF_UserNameLabelText
        {
            get
            {
                return TranslationManager.GetString("LF_UserNameLabelText");
            }
        }

        public static string ATEF_ReadOnlyCheckBox
        {
            get
            {
                return TranslationManager.GetString("ATEF_ReadOnlyCheckBox");
            }
        }

        public static string TaskCount
        {
            get
            {
                return TranslationManager.GetString("TaskCount");
            }
        }

        public static string NotificationBackupStartDelayedLabel
        {
            get
            {
                return TranslationManager.GetString("NotificationBackupStartDelayedLabel");
            }
        }

        public static string AOF_Thursday
        {
            get
            {
                // AOF_Thursday is one of many AOF_ keys in this part of the class. Like the others
                // it is fetched on its own, and the order of declaration has no effect on the
                // lookup.
                return TranslationManager.GetString("AOF_Thursday");
            }
        }

        public static string ShareList
        {
            get
            {
                return TranslationManager.GetString("ShareList");
            }
        }

        public static string OBCKP_Title
        {
            get
            {
                return TranslationManager.GetString("OBCKP_Title");
            }
        }

        public static string URL_EmptySQLServerDatabasesList
        {
            get
            {
                // The URL_ prefix does not change how this key is handled. It goes to the same
                // GetString call with no request sent and no address checked.
                return TranslationManager.GetString("URL_EmptySQLServerDatabasesList");
            }
        }

        public static string FtpUsersAddedError
        {
            get
            {
                return TranslationManager.GetString("FtpUsersAddedError");
            }
        }

        public static string SSF_Status
        {
            get
            {
                return TranslationManager.GetString("SSF_Status");
            }
        }

        public static string UIF_ClientExpiredQuit
        {
            get
            {
                return TranslationManager.GetString("UIF_ClientExpiredQuit");
            }
        }

        public static string Status_Files
        {
            get
            {
                return TranslationManager.GetString("Status_Files");
            }
        }

        public static string ThanksForContact
        {
            get
            {
                return TranslationManager.GetString("ThanksForContact");
            }
        }

        public static string DRBF_UncompletedOperationDescription
        {
            get
            {
                return TranslationManager.GetString("DRBF_UncompletedOperationDescription");
            }
        }

        public static string FSEIND_Error
        {
            get
            {
                return TranslationManager.GetString("FSEIND_Error");
            }
        }

        public static string LOE_AccountNotActivated
        {
            get
            {
                return TranslationManager.GetString("LOE_AccountNotActivated");
            }
        }

        public static string MAF_Move
        {
            get
            {
                return TranslationManager.GetString("MAF_Move");
            }
        }

        public static string PS_PipeServerName1
        {
            get
            {
                // The trailing digit is part of the key. Reading this property only looks up text;
                // it has no effect on anything else in the program.
                return TranslationManager.GetString("PS_PipeServerName1");
            }
        }

        public static string ProfilesMigrationProblem
        {
            get
            {
                return TranslationManager.GetString("ProfilesMigrationProblem");
            }
        }

        public static string URL_FaqWebPage
        {
            get
            {
                // As with the other URL_ keys, the getter returns whatever text is stored under
                // this key and does not validate it.
                return TranslationManager.GetString("URL_FaqWebPage");
            }
        }

        public static string ErrorFtpAncestorConflict
        {
            get
            {
                return TranslationManager.GetString("ErrorFtpAncestorConflict");
            }
        }

        public static string PermissionsCheckWrite
        {
            get
            {
                return TranslationManager.GetString("PermissionsCheckWrite");
            }
        }

        public static string AOF_Forget
        {
            get
            {
                return TranslationManager.GetString("AOF_Forget");
            }
        }

        public static string AccountNotCreated
        {
            get
            {
                return TranslationManager.GetString("AccountNotCreated");
            }
        }

        public static string FtpOffWarning
        {
            get
            {
                return TranslationManager.GetString("FtpOffWarning");
            }
        }

        public static string AOF_Speed
        {
            get
            {
                return TranslationManager.GetString("AOF_Speed");
            }
        }

        public static string CE_NotConnected
        {
            get
            {
                return TranslationManager.GetString("CE_NotConnected");
            }
        }

        public static string ShareInsideEmail
        {
            get
            {
                return TranslationManager.GetString("ShareInsideEmail");
            }
        }

        public static string TT_ToggleButton_HideCheckedArgs
        {
            get
            {
                return TranslationManager.GetString("TT_ToggleButton_HideCheckedArgs");
            }
        }

        public static string RestartToApplyChanges
        {
            get
            {
                return TranslationManager.GetString("RestartToApplyChanges");
            }
        }

        public static string GenerateLink
        {
            get
            {
                return TranslationManager.GetString("GenerateLink");
            }
        }

        public static string Port
        {
            get
            {
                // Host, Port and Proxy are separate label keys. Port comes back as a string, and
                // the getter parses no number from it.
                return TranslationManager.GetString("Port");
            }
        }

        public static string PROXY_GroupSettingsComment
        {
            get
            {
                return TranslationManager.GetString("PROXY_GroupSettingsComment");
            }
        }

        public static string CS_NotLoggedIn1
        {
            get
            {
                // The digit 1 is part of the key literal. This getter is the only place in the
                // shown code that holds this exact key.
                return TranslationManager.GetString("CS_NotLoggedIn1");
            }
        }

        public static string MonthlyRepeat
        {
            get
            {
                // MonthlyRepeat and WeeklyRepeat are independent keys. Neither getter reads or
                // sets any schedule; each returns its own text.
                return TranslationManager.GetString("MonthlyRepeat");
            }
        }

        public static string AfterIdleTime
        {
            get
            {
                return TranslationManager.GetString("AfterIdleTime");
            }
        }

        public static string RemoveFilter
        {
            get
            {
                return TranslationManager.GetString("RemoveFilter");
            }
        }

        public static string WeeklyRepeat
        {
            get
            {
                return TranslationManager.GetString("WeeklyRepeat");
            }
        }

        public static string FW_UnknownRecoveryState1
        {
            get
            {
                // As with the other numbered keys, the trailing 1 is part of the key, and this
                // lookup is independent of the other FW_ keys.
                return TranslationManager.GetString("FW_UnknownRecoveryState1");
            }
        }

        public static string AvatarSizeExceeded
        {
            get
            {
                return TranslationManager.GetString("AvatarSizeExceeded");
            }
        }

        public static string SAF_NewFolderName
        {
            get
            {
                return TranslationManager.GetString("SAF_NewFolderName");
            }
        }

        public static string CompanyData
        {
            get
            {
                return TranslationManager.GetString("CompanyData");
            }
        }

        public static string UIF_NewVersion
        {
            get
            {
                return TranslationManager.GetString("UIF_NewVersion");
            }
        }

        public static string SearchStringTooShort
        {
            get
            {
                return TranslationManager.GetString("SearchStringTooShort");
            }
        }

        public static string FtpLinkText
        {
            get
            {
                return TranslationManager.GetString("FtpLinkText");
            }
        }

        public static string Options
        {
            get
            {
                return TranslationManager.GetString("Options");
            }
        }

        public static string EX_UnknownInternalPriorityExceptionMessage
        {
            get
            {
                return TranslationManager.GetString("EX_UnknownInternalPriorityExceptionMessage");
            }
        }

        public static string OBCKP_PropertiesTabName
        {
            get
            {
                return TranslationManager.GetString("OBCKP_PropertiesTabName");
            }
        }

        public static string AOF_SettingsGroupBox3
        {
            get
            {
                // AOF_SettingsGroupBox3, 2 and 1 are declared in descending order. Declaration
                // order has no effect, because each getter passes its own numbered key.
                return TranslationManager.GetString("AOF_SettingsGroupBox3");
            }
        }

        public static string AOF_SettingsGroupBox2
        {
            get
            {
                return TranslationManager.GetString("AOF_SettingsGroupBox2");
            }
        }

        public static string AOF_SettingsGroupBox1
        {
            get
            {
                return TranslationManager.GetString("AOF_SettingsGroupBox1");
            }
        }

        public static string LoginOrEmail
        {
            get
            {
                return TranslationManager.GetString("LoginOrEmail");
            }
        }

        public static string Partner
        {
            get
            {
                return TranslationManager.GetString("Partner");
            }
        }

        public static string AOF_FileName
        {
            get
            {
                return TranslationManager.GetString("AOF_FileName");
            }
        }

        public static string OverwriteVersionedFileWithDifferentEncryptionMessage
        {
            get
            {
                // A long key like this is still one literal passed in a single call. The getter
                // carries out no check involving files or encryption.
                return TranslationManager.GetString("OverwriteVersionedFileWithDifferentEncryptionMessage");
            }
        }

        public static string FileRemovalWarning
        {
            get
            {
                return TranslationManager.GetString("FileRemovalWarning");
            }
        }

        public static string TransferStoppedInfo
        {
            get
            {
                return TranslationManager.GetString("TransferStoppedInfo");
            }
        }

        public static string FTP_InvalidCredentials
        {
            get
            {
                return TranslationManager.GetString("FTP_InvalidCredentials");
            }
        }

        public static string SchedulesWorkspaceSubHeader
        {
            get
            {
                return TranslationManager.GetString("SchedulesWorkspaceSubHeader");
            }
        }

        public static string L_ErrorMsg
        {
            get
            {
                // L_ErrorMsg is a separate key from the other error keys. It has no relationship
                // to FE_Error, MF_Error or FSEIND_Error through this class.
                return TranslationManager.GetString("L_ErrorMsg");
            }
        }

        public static string FW_CannotReassignId
        {
            get
            {
                return TranslationManager.GetString("FW_CannotReassignId");
            }
        }

        public static string ACT_Synchronization
        {
            get
            {
                return TranslationManager.GetString("ACT_Synchronization");
            }
        }

        public static string LF_CreateAccountButtonText
        {
            get
            {
                return TranslationManager.GetString("LF_CreateAccountButtonText");
            }
        }

        public static string FromTime
        {
            get
            {
                return TranslationManager.GetString("FromTime");
            }
        }

        public static string AccountInfo
        {
            get
            {
                return TranslationManager.GetString("AccountInfo");
            }
        }

        public static string ChangeEMail
        {
            get
            {
                return TranslationManager.GetString("ChangeEMail");
            }
        }

        public static string IncompleteSingleFileInformation
        {
            get
            {
                return TranslationManager.GetString("IncompleteSingleFileInformation");
            }
        }

        public static string Host
        {
            get
            {
                return TranslationManager.GetString("Host");
            }
        }

        public static string URL_ChangeEmail
        {
            get
            {
                // This key differs from ChangeEMail in both its prefix and the case of one letter.
                // The two lookups are independent.
                return TranslationManager.GetString("URL_ChangeEmail");
            }
        }

        public static string FtpUserEditHeader
        {
            get
            {
                return TranslationManager.GetString("FtpUserEditHeader");
            }
        }

        public static string MF_Error
        {
            get
            {
                return TranslationManager.GetString("MF_Error");
            }
        }

        public static string NoPreviousVersions
        {
            get
            {
                return TranslationManager.GetString("NoPreviousVersions");
            }
        }

        public static string TaskName
        {
            get
            {
                return TranslationManager.GetString("TaskName");
            }
        }

        public static string AOF_Security
        {
            get
            {
                return TranslationManager.GetString("AOF_Security");
            }
        }

        public static string FSE_OverflowException
        {
            get
            {
                // The getter has no throw statement of its own. It returns the message text for
                // this key, and any exception that is raised comes from elsewhere.
                return TranslationManager.GetString("FSE_OverflowException");
            }
        }

        public static string URL_MelleVan_help
        {
            get
            {
                return TranslationManager.GetString("URL_MelleVan_help");
            }
        }

        public static string Localization
        {
            get
            {
                // Localization is a key like the others. This getter does not switch or report the
                // current language; it only returns the stored text.
                return TranslationManager.GetString("Localization");
            }
        }

        public static string EX_IncorrectInputParameters
        {
            get
            {
                // EX_IncorrectInputParameters, EX_SessionLimitExceeded and
                // EX_UnknownInternalPriorityExceptionMessage are the three EX_ keys in this part
                // of the class. Each is looked up on its own when read.
                return TranslationManager.GetString("EX_IncorrectInputParameters");
            }
        }
    }
}
