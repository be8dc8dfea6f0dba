/*
 * Exposes a set of read-only static string properties on Resource, each one a single key lookup.
 * Every getter is an expression body that passes a string literal, spelled exactly like the
 * property's own name, to Helpers.Translation.TranslationManager.GetString and returns that call's
 * result unchanged. No field or cache sits in between, so each read performs a fresh call and the
 * class keeps no state of its own. This class imposes no call order: the properties never read one
 * another.
 */
namespace Languages
{
    public partial class Resource
    {
        /// <summary>
        /// Reading Resource.Schedule calls GetString with the literal "Schedule" and hands back
        /// whatever comes back. The key is a plain string literal that is not tied to the
        /// identifier, so renaming the property leaves the key as it was. Both must be edited
        /// together to keep them matching.
        /// </summary>
        public static string Schedule => Helpers.Translation.TranslationManager.GetString("Schedule");
        /// <summary>
        /// Each getter here is evaluated again on every read because there is no backing field. Two
        /// reads of AddFolder make two GetString calls. A caller that copies the returned string
        /// into its own variable keeps that text, even if a later call would return something else.
        /// </summary>
        public static string AddFolder => Helpers.Translation.TranslationManager.GetString("AddFolder");
        /// <summary>
        /// The LF_ prefix is part of the key text itself. GetString receives the whole literal
        /// "LF_DefaultText", underscore included, so it is a different key from "LF_Title" or from
        /// any key without the prefix.
        /// </summary>
        public static string LF_DefaultText => Helpers.Translation.TranslationManager.GetString("LF_DefaultText");
        /// <summary>
        /// This property and RAE_AuthenticationException1 further down pass different literals,
        /// because the trailing digit belongs to the key. They are separate lookups, and neither
        /// falls back to the other in this code.
        /// </summary>
        public static string RAE_AuthenticationException => Helpers.Translation.TranslationManager.GetString("RAE_AuthenticationException");
        /// <summary>
        /// Within Resource, the simple identifier Name binds to this static property. Code inside
        /// the class that writes Name on its own therefore triggers this lookup.
        /// </summary>
        public static string Name => Helpers.Translation.TranslationManager.GetString("Name");
        /// <summary>
        /// The key keeps LantaTor and the lower-case sharingLinkFormat exactly as the property name
        /// has them. The getter does no formatting of its own, so whatever the returned text
        /// contains reaches the caller untouched. Any substitution is left to the code that reads
        /// it.
        /// </summary>
        public static string URL_LantaTor_sharingLinkFormat => Helpers.Translation.TranslationManager.GetString("URL_LantaTor_sharingLinkFormat");
        /// <summary>
        /// UIF_ClientExpired and ClientExpiredDetailedException pass different literals, so one
        /// cannot stand in for the other. A caller choosing between them is choosing between two
        /// separate keys.
        /// </summary>
        public static string UIF_ClientExpired => Helpers.Translation.TranslationManager.GetString("UIF_ClientExpired");
        public static string SUF_SearchButton => Helpers.Translation.TranslationManager.GetString("SUF_SearchButton");
        public static string OfFilesBackup => Helpers.Translation.TranslationManager.GetString("OfFilesBackup");
        /// <summary>
        /// The trailing 1 is part of the literal, and no FEM_TaskDownload property without the
        /// digit is declared here. Dropping the digit from the string alone would request a key
        /// that no longer matches this property's name.
        /// </summary>
        public static string FEM_TaskDownload1 => Helpers.Translation.TranslationManager.GetString("FEM_TaskDownload1");
        public static string SMB_LocalCredentialsNotSetMessage1 => Helpers.Translation.TranslationManager.GetString("SMB_LocalCredentialsNotSetMessage1");
        /// <summary>
        /// Like every property in this declaration, AOF_IsKeySetFalse is read-only. It has an
        /// expression body and no set accessor, so an assignment such as Resource.AOF_IsKeySetFalse
        /// = "x" does not compile.
        /// </summary>
        public static string AOF_IsKeySetFalse => Helpers.Translation.TranslationManager.GetString("AOF_IsKeySetFalse");
        public static string PSF_CurrentPasswordLabel => Helpers.Translation.TranslationManager.GetString("PSF_CurrentPasswordLabel");
        /// <summary>
        /// Suspended and AccountSuspendedHeader share a word but are unrelated keys. GetString gets
        /// each whole literal, never a part of one.
        /// </summary>
        public static string Suspended => Helpers.Translation.TranslationManager.GetString("Suspended");
        public static string SMB_User => Helpers.Translation.TranslationManager.GetString("SMB_User");
        public static string WeUndertakeActions => Helpers.Translation.TranslationManager.GetString("WeUndertakeActions");
        public static string ComputerName => Helpers.Translation.TranslationManager.GetString("ComputerName");
        /// <summary>
        /// Nothing in the getter catches exceptions. If GetString throws for
        /// CRE_EncryptionFileError, the exception leaves the property read and reaches whatever
        /// code asked for the text.
        /// </summary>
        public static string CRE_EncryptionFileError => Helpers.Translation.TranslationManager.GetString("CRE_EncryptionFileError");
        public static string FSM_CannotAddFile => Helpers.Translation.TranslationManager.GetString("FSM_CannotAddFile");
        public static string LearnMore => Helpers.Translation.TranslationManager.GetString("LearnMore");
        public static string ILM_FileNotExist => Helpers.Translation.TranslationManager.GetString("ILM_FileNotExist");
        public static string OBCKP_PathsGroupBoxLabel => Helpers.Translation.TranslationManager.GetString("OBCKP_PathsGroupBoxLabel");
        /// <summary>
        /// FSM_ParentNotFound here and FSM_ParentNotFoundException lower down differ only by a
        /// suffix. Each property passes its own literal, so copying one literal into the other
        /// property would make both ask GetString for the same key.
        /// </summary>
        public static string FSM_ParentNotFound => Helpers.Translation.TranslationManager.GetString("FSM_ParentNotFound");
        public static string ShowSize => Helpers.Translation.TranslationManager.GetString("ShowSize");
        public static string DatabaseAlreadyExistsInfo => Helpers.Translation.TranslationManager.GetString("DatabaseAlreadyExistsInfo");
        public static string UAF_MoveFile => Helpers.Translation.TranslationManager.GetString("UAF_MoveFile");
        public static string GraphicFiles => Helpers.Translation.TranslationManager.GetString("GraphicFiles");
        public static string ATEF_MultiValues => Helpers.Translation.TranslationManager.GetString("ATEF_MultiValues");
        /// <summary>
        /// The digit at the end of LOE_SidNumberExceed1 appears in both the name and the key.
        /// Removing it from only one side would leave the property asking for a key that no longer
        /// matches its name.
        /// </summary>
        public static string LOE_SidNumberExceed1 => Helpers.Translation.TranslationManager.GetString("LOE_SidNumberExceed1");
        public static string ShowPreviousVersions => Helpers.Translation.TranslationManager.GetString("ShowPreviousVersions");
        public static string GoToPreviousFolder => Helpers.Translation.TranslationManager.GetString("GoToPreviousFolder");
        public static string Extend => Helpers.Translation.TranslationManager.GetString("Extend");
        public static string LastBackup => Helpers.Translation.TranslationManager.GetString("LastBackup");
        public static string CorporateAccountLabel => Helpers.Translation.TranslationManager.GetString("CorporateAccountLabel");
        public static string ServerConnectionFailedInfo => Helpers.Translation.TranslationManager.GetString("ServerConnectionFailedInfo");
        /// <summary>
        /// A long key costs nothing extra in this getter, which only hands the literal over. Any
        /// work done for the lookup happens inside GetString.
        /// </summary>
        public static string EX_CachedFileSystemExceptionMessage => Helpers.Translation.TranslationManager.GetString("EX_CachedFileSystemExceptionMessage");
        public static string WFGP_AttentionMessage => Helpers.Translation.TranslationManager.GetString("WFGP_AttentionMessage");
        /// <summary>
        /// Incompatibile is spelled the same way in the property name and the key. The literal is
        /// what GetString receives, so correcting it changes which key is requested. Correcting
        /// only the property name leaves the lookup alone but breaks every caller that uses the old
        /// name.
        /// </summary>
        public static string FW_IncompatibileType => Helpers.Translation.TranslationManager.GetString("FW_IncompatibileType");
        /// <summary>
        /// Lenght appears in both name and key. As with the other misspelled pairs in this file,
        /// the literal alone decides the lookup, so it has to stay letter for letter if the same
        /// key is still wanted.
        /// </summary>
        public static string ScheduleNameLenghtLimitExceededError => Helpers.Translation.TranslationManager.GetString("ScheduleNameLenghtLimitExceededError");
        public static string FUVC_FileUnderVersionControlException => Helpers.Translation.TranslationManager.GetString("FUVC_FileUnderVersionControlException");
        public static string MF_ConfirmQuittingQuestion => Helpers.Translation.TranslationManager.GetString("MF_ConfirmQuittingQuestion");
        /// <summary>
        /// The key is "UW_NewElementName" in full, prefix included. Another property with the UW_
        /// prefix, such as UW_OK, shares nothing with it but that leading text.
        /// </summary>
        public static string UW_NewElementName => Helpers.Translation.TranslationManager.GetString("UW_NewElementName");
        public static string AOF_ToolTip_MyFiles => Helpers.Translation.TranslationManager.GetString("AOF_ToolTip_MyFiles");
        /// <summary>
        /// The key keeps the odd name CymeVel exactly as the property does. The lookup depends on
        /// that exact spelling.
        /// </summary>
        public static string TT_CopyToCymeVel => Helpers.Translation.TranslationManager.GetString("TT_CopyToCymeVel");
        /// <summary>
        /// LOE_IncorrectLogin follows the same shape as the rest: one literal and one call. Callers
        /// that show this text get it as a plain string, with nothing else such as a code or
        /// category attached by this property.
        /// </summary>
        public static string LOE_IncorrectLogin => Helpers.Translation.TranslationManager.GetString("LOE_IncorrectLogin");
        public static string UW_OK => Helpers.Translation.TranslationManager.GetString("UW_OK");
        public static string Details => Helpers.Translation.TranslationManager.GetString("Details");
        public static string AutoAddDatabases => Helpers.Translation.TranslationManager.GetString("AutoAddDatabases");
        /// <summary>
        /// ByModyficationDate keeps the spelling Modyfication in both places. Changing the string
        /// to a corrected spelling would request a different key while the property name stayed the
        /// same.
        /// </summary>
        public static string ByModyficationDate => Helpers.Translation.TranslationManager.GetString("ByModyficationDate");
        public static string MF_NoConnection => Helpers.Translation.TranslationManager.GetString("MF_NoConnection");
        public static string OBCKP_ScheduleViewTabLabel => Helpers.Translation.TranslationManager.GetString("OBCKP_ScheduleViewTabLabel");
        public static string PGF_TransfersFinished => Helpers.Translation.TranslationManager.GetString("PGF_TransfersFinished");
        public static string CE_ServiceStartingException => Helpers.Translation.TranslationManager.GetString("CE_ServiceStartingException");
        /// <summary>
        /// Bcakups is spelled identically in name and key. The literal passed is exactly
        /// "TT_MaximumDifferentialDBBcakupsNumericUpDown", so editing the spelling inside the
        /// string alone would request a different key.
        /// </summary>
        public static string TT_MaximumDifferentialDBBcakupsNumericUpDown => Helpers.Translation.TranslationManager.GetString("TT_MaximumDifferentialDBBcakupsNumericUpDown");
        /// <summary>
        /// GetString receives "L_TypeToString" whole. The key is not built from L_Type, which
        /// passes its own shorter literal further down.
        /// </summary>
        public static string L_TypeToString => Helpers.Translation.TranslationManager.GetString("L_TypeToString");
        /// <summary>
        /// The getter adds no null check or default value. The property's result is exactly what
        /// GetString returns for "ScheduleNameCannotBeNull", whatever that is.
        /// </summary>
        public static string ScheduleNameCannotBeNull => Helpers.Translation.TranslationManager.GetString("ScheduleNameCannotBeNull");
        public static string SelectDirectoryToSynchronize => Helpers.Translation.TranslationManager.GetString("SelectDirectoryToSynchronize");
        public static string UITT_IsFolderException => Helpers.Translation.TranslationManager.GetString("UITT_IsFolderException");
        public static string LF_Title => Helpers.Translation.TranslationManager.GetString("LF_Title");
        public static string ExitApplication => Helpers.Translation.TranslationManager.GetString("ExitApplication");
        public static string SuggestionsMessage => Helpers.Translation.TranslationManager.GetString("SuggestionsMessage");
        public static string SharedByMeSubMenuTitle => Helpers.Translation.TranslationManager.GetString("SharedByMeSubMenuTitle");
        /// <summary>
        /// The 1 in the middle of NotificationBackupFinishedDelayed1Label is part of both the name
        /// and the key. It must appear in the same place in each.
        /// </summary>
        public static string NotificationBackupFinishedDelayed1Label => Helpers.Translation.TranslationManager.GetString("NotificationBackupFinishedDelayed1Label");
        public static string CLE_ConnectionLost => Helpers.Translation.TranslationManager.GetString("CLE_ConnectionLost");
        public static string SUF_UserNotSelectedMessage => Helpers.Translation.TranslationManager.GetString("SUF_UserNotSelectedMessage");
        public static string Send => Helpers.Translation.TranslationManager.GetString("Send");
        public static string BackupHistoryStatusWarning => Helpers.Translation.TranslationManager.GetString("BackupHistoryStatusWarning");
        public static string NFSM_SynchImportQuestion => Helpers.Translation.TranslationManager.GetString("NFSM_SynchImportQuestion");
        public static string CRYPT_Encrypt => Helpers.Translation.TranslationManager.GetString("CRYPT_Encrypt");
        public static string CSTSE_CannotShareToSelfExceptionMessage => Helpers.Translation.TranslationManager.GetString("CSTSE_CannotShareToSelfExceptionMessage");
        /// <summary>
        /// URL_ keys are handled like every other key here: the getter returns text and does not
        /// open, check or parse anything.
        /// </summary>
        public static string URL_DBScheduleNotEfficient => Helpers.Translation.TranslationManager.GetString("URL_DBScheduleNotEfficient");
        public static string AOF_StoreHistoryLabel => Helpers.Translation.TranslationManager.GetString("AOF_StoreHistoryLabel");
        public static string RemoteAccess => Helpers.Translation.TranslationManager.GetString("RemoteAccess");
        public static string AnotherProcessUseAPIAllowDeny => Helpers.Translation.TranslationManager.GetString("AnotherProcessUseAPIAllowDeny");
        public static string FilesBackupWizardTitle => Helpers.Translation.TranslationManager.GetString("FilesBackupWizardTitle");
        public static string FADE_FileAccessDenied => Helpers.Translation.TranslationManager.GetString("FADE_FileAccessDenied");
        public static string ChooseRemoteLocation => Helpers.Translation.TranslationManager.GetString("ChooseRemoteLocation");
        public static string Street => Helpers.Translation.TranslationManager.GetString("Street");
        /// <summary>
        /// Even a long key such as this one has no shortened alias. The full literal is the only
        /// form this property ever passes to GetString.
        /// </summary>
        public static string WaitingForTransferTransferGroupDetailedStatus => Helpers.Translation.TranslationManager.GetString("WaitingForTransferTransferGroupDetailedStatus");
        public static string SearchResult => Helpers.Translation.TranslationManager.GetString("SearchResult");
        public static string NotificationsHeaderTooltip => Helpers.Translation.TranslationManager.GetString("NotificationsHeaderTooltip");
        public static string FileGroupPermissions => Helpers.Translation.TranslationManager.GetString("FileGroupPermissions");
        public static string FileBackup => Helpers.Translation.TranslationManager.GetString("FileBackup");
        public static string MAF_SelectDistInfo => Helpers.Translation.TranslationManager.GetString("MAF_SelectDistInfo");
        /// <summary>
        /// CymeVel appears in this key exactly as in the property name. A rename must keep the two
        /// the same.
        /// </summary>
        public static string TT_CymeVelDriveReverseProgressBar => Helpers.Translation.TranslationManager.GetString("TT_CymeVelDriveReverseProgressBar");
        /// <summary>
        /// SyncFolderShortcut and SyncFolderShortcutDescription are two separate literals. The
        /// second is not derived by appending to the first, so each can be changed without
        /// affecting the other.
        /// </summary>
        public static string SyncFolderShortcut => Helpers.Translation.TranslationManager.GetString("SyncFolderShortcut");
        public static string PGF_PauseButton => Helpers.Translation.TranslationManager.GetString("PGF_PauseButton");
        public static string MAF_OldSyncPlace => Helpers.Translation.TranslationManager.GetString("MAF_OldSyncPlace");
        public static string AOF_ScheduleGroupBox1 => Helpers.Translation.TranslationManager.GetString("AOF_ScheduleGroupBox1");
        /// <summary>
        /// Status_Left and Status_Saved share the Status_ prefix only as text. Each property passes
        /// its own complete key.
        /// </summary>
        public static string Status_Left => Helpers.Translation.TranslationManager.GetString("Status_Left");
        public static string Minutes => Helpers.Translation.TranslationManager.GetString("Minutes");
        public static string ONAE_OperationNotAllowedException => Helpers.Translation.TranslationManager.GetString("ONAE_OperationNotAllowedException");
        public static string Read => Helpers.Translation.TranslationManager.GetString("Read");
        public static string BackupNowTooltip => Helpers.Translation.TranslationManager.GetString("BackupNowTooltip");
        public static string AOF_NeedHelpButtonToolTip => Helpers.Translation.TranslationManager.GetString("AOF_NeedHelpButtonToolTip");
        public static string FSM_CurrentFileNameEmpty => Helpers.Translation.TranslationManager.GetString("FSM_CurrentFileNameEmpty");
        /// <summary>
        /// TranslationChangeHint is read through the same uncached call. A caller gets whatever
        /// GetString returns at the moment of the read.
        /// </summary>
        public static string TranslationChangeHint => Helpers.Translation.TranslationManager.GetString("TranslationChangeHint");
        public static string LFS_IncompatibleElement => Helpers.Translation.TranslationManager.GetString("LFS_IncompatibleElement");
        public static string TT_EnableTransparency => Helpers.Translation.TranslationManager.GetString("TT_EnableTransparency");
        public static string AOF_Action => Helpers.Translation.TranslationManager.GetString("AOF_Action");
        public static string OBCKP_CopyLimit => Helpers.Translation.TranslationManager.GetString("OBCKP_CopyLimit");
        public static string LFMC_Address => Helpers.Translation.TranslationManager.GetString("LFMC_Address");
        /// <summary>
        /// The property returns only the looked-up text, and no decision is made here. Code that
        /// shows this text has to carry out any choice the text describes.
        /// </summary>
        public static string IfDifferentialDBBackupNotPossibleDoFull => Helpers.Translation.TranslationManager.GetString("IfDifferentialDBBackupNotPossibleDoFull");
        public static string LockingDatabaseInProgress => Helpers.Translation.TranslationManager.GetString("LockingDatabaseInProgress");
        public static string SCM_WaitingForResources => Helpers.Translation.TranslationManager.GetString("SCM_WaitingForResources");
        public static string DoFullBackup => Helpers.Translation.TranslationManager.GetString("DoFullBackup");
        public static string AOF_Text => Helpers.Translation.TranslationManager.GetString("AOF_Text");
        public static string Proxy_HostIsInvalid => Helpers.Translation.TranslationManager.GetString("Proxy_HostIsInvalid");
        public static string CTP_OperationNotAllowed => Helpers.Translation.TranslationManager.GetString("CTP_OperationNotAllowed");
        public static string FolderName => Helpers.Translation.TranslationManager.GetString("FolderName");
        public static string RepeatDuring => Helpers.Translation.TranslationManager.GetString("RepeatDuring");
        public static string IncompatibleFamilyInfo => Helpers.Translation.TranslationManager.GetString("IncompatibleFamilyInfo");
        public static string RecycleBinWorkspaceSubHeader => Helpers.Translation.TranslationManager.GetString("RecycleBinWorkspaceSubHeader");
        public static string TT_SchedulesComboBox => Helpers.Translation.TranslationManager.GetString("TT_SchedulesComboBox");
        /// <summary>
        /// PGF_File and the other PGF_ properties are independent reads. Showing several of them
        /// together means one GetString call per property.
        /// </summary>
        public static string PGF_File => Helpers.Translation.TranslationManager.GetString("PGF_File");
        public static string FilterLabelDetailsPanel => Helpers.Translation.TranslationManager.GetString("FilterLabelDetailsPanel");
        public static string LF_DeleteProfile => Helpers.Translation.TranslationManager.GetString("LF_DeleteProfile");
        public static string L_Type => Helpers.Translation.TranslationManager.GetString("L_Type");
        public static string FPF_Added => Helpers.Translation.TranslationManager.GetString("FPF_Added");
        public static string SSOAccountLocked => Helpers.Translation.TranslationManager.GetString("SSOAccountLocked");
        public static string SplashTitle => Helpers.Translation.TranslationManager.GetString("SplashTitle");
        public static string DRBF_CancelAndDelete => Helpers.Translation.TranslationManager.GetString("DRBF_CancelAndDelete");
        public static string SelectedElementsDetailsPanel => Helpers.Translation.TranslationManager.GetString("SelectedElementsDetailsPanel");
        public static string BackupedFilesLocalList => Helpers.Translation.TranslationManager.GetString("BackupedFilesLocalList");
        public static string FSM_MovingToSubdirectory => Helpers.Translation.TranslationManager.GetString("FSM_MovingToSubdirectory");
        /// <summary>
        /// ServiceNotStartedTip2 is declared before ServiceNotStartedTip1. Declaration order has no
        /// effect, because each property resolves its own key only when it is read.
        /// </summary>
        public static string ServiceNotStartedTip2 => Helpers.Translation.TranslationManager.GetString("ServiceNotStartedTip2");
        public static string ServiceNotStartedTip1 => Helpers.Translation.TranslationManager.GetString("ServiceNotStartedTip1");
        public static string Configure => Helpers.Translation.TranslationManager.GetString("Configure");
        public static string UIF_DownloadNewVersion => Helpers.Translation.TranslationManager.GetString("UIF_DownloadNewVersion");
        public static string ConnectionSettings => Helpers.Translation.TranslationManager.GetString("ConnectionSettings");
        public static string DB_DatabaseNotFoundException => Helpers.Translation.TranslationManager.GetString("DB_DatabaseNotFoundException");
        public static string ADP_AutoDecisionOverwrite => Helpers.Translation.TranslationManager.GetString("ADP_AutoDecisionOverwrite");
        public static string SSF_ServiceNotFound => Helpers.Translation.TranslationManager.GetString("SSF_ServiceNotFound");
        public static string AddFilter => Helpers.Translation.TranslationManager.GetString("AddFilter");
        /// <summary>
        /// The property returns a complete string. Code that joins it to a number, for example to
        /// show 5 followed by this text, has to add any spacing itself.
        /// </summary>
        public static string GigabytesAbbrev => Helpers.Translation.TranslationManager.GetString("GigabytesAbbrev");
        public static string ErrorMessage => Helpers.Translation.TranslationManager.GetString("ErrorMessage");
        public static string FE_AccountQuotaExceeded1 => Helpers.Translation.TranslationManager.GetString("FE_AccountQuotaExceeded1");
        public static string SFF_RemoveAllButton => Helpers.Translation.TranslationManager.GetString("SFF_RemoveAllButton");
        public static string LOE_AccountExpired => Helpers.Translation.TranslationManager.GetString("LOE_AccountExpired");
        public static string Message => Helpers.Translation.TranslationManager.GetString("Message");
        /// <summary>
        /// URL_SQLListEmptyFaqURL begins with URL_ and ends with URL. Both parts belong to the
        /// single literal passed to GetString.
        /// </summary>
        public static string URL_SQLListEmptyFaqURL => Helpers.Translation.TranslationManager.GetString("URL_SQLListEmptyFaqURL");
        public static string ClientExpiredDetailedException => Helpers.Translation.TranslationManager.GetString("ClientExpiredDetailedException");
        public static string TE_NewProfileNameFiller => Helpers.Translation.TranslationManager.GetString("TE_NewProfileNameFiller");
        public static string ValidatesOnExceptionMessage => Helpers.Translation.TranslationManager.GetString("ValidatesOnExceptionMessage");
        public static string AtTime => Helpers.Translation.TranslationManager.GetString("AtTime");
        public static string Optimal => Helpers.Translation.TranslationManager.GetString("Optimal");
        public static string UAF_DefaultProfile => Helpers.Translation.TranslationManager.GetString("UAF_DefaultProfile");
        public static string ATEF_NotEncrypted => Helpers.Translation.TranslationManager.GetString("ATEF_NotEncrypted");
        public static string SCM_VSSNotRecognized => Helpers.Translation.TranslationManager.GetString("SCM_VSSNotRecognized");
        public static string SyncFolderShortcutDescription => Helpers.Translation.TranslationManager.GetString("SyncFolderShortcutDescription");
        public static string FSM_UnsupportedTransferAction => Helpers.Translation.TranslationManager.GetString("FSM_UnsupportedTransferAction");
        public static string LMFC_TypeColumnHeader => Helpers.Translation.TranslationManager.GetString("LMFC_TypeColumnHeader");
        public static string PGF_ResumeButton => Helpers.Translation.TranslationManager.GetString("PGF_ResumeButton");
        public static string BeginAt => Helpers.Translation.TranslationManager.GetString("BeginAt");
        public static string OBCKP_Comment => Helpers.Translation.TranslationManager.GetString("OBCKP_Comment");
        public static string OfDirectorySynchronization => Helpers.Translation.TranslationManager.GetString("OfDirectorySynchronization");
        public static string FolderPathIsInvalid => Helpers.Translation.TranslationManager.GetString("FolderPathIsInvalid");
        public static string Example => Helpers.Translation.TranslationManager.GetString("Example");
        public static string LF_DefaultProfileCheckBox => Helpers.Translation.TranslationManager.GetString("LF_DefaultProfileCheckBox");
        public static string RemoveAfterSuccess => Helpers.Translation.TranslationManager.GetString("RemoveAfterSuccess");
        public static string LMFC_AutoStatusText => Helpers.Translation.TranslationManager.GetString("LMFC_AutoStatusText");
        public static string VD_Root => Helpers.Translation.TranslationManager.GetString("VD_Root");
        /// <summary>
        /// This key differs from FSM_ParentNotFound only by its Exception suffix. Using one
        /// property in place of the other makes a different call.
        /// </summary>
        public static string FSM_ParentNotFoundException => Helpers.Translation.TranslationManager.GetString("FSM_ParentNotFoundException");
        public static string AddTrigger => Helpers.Translation.TranslationManager.GetString("AddTrigger");
        public static string RSPIVRE_NonnegativeValueExpected => Helpers.Translation.TranslationManager.GetString("RSPIVRE_NonnegativeValueExpected");
        public static string LMFC_BackupColumnHeader => Helpers.Translation.TranslationManager.GetString("LMFC_BackupColumnHeader");
        public static string NameAndSurname => Helpers.Translation.TranslationManager.GetString("NameAndSurname");
        public static string OBCKP_DatabaseNameLabel => Helpers.Translation.TranslationManager.GetString("OBCKP_DatabaseNameLabel");
        public static string IncompleteFileOwnedByUserInProperties => Helpers.Translation.TranslationManager.GetString("IncompleteFileOwnedByUserInProperties");
        public static string ChangeAvatar => Helpers.Translation.TranslationManager.GetString("ChangeAvatar");
        public static string ChooseAccount => Helpers.Translation.TranslationManager.GetString("ChooseAccount");
        public static string BackupHistoryStatusSuccess => Helpers.Translation.TranslationManager.GetString("BackupHistoryStatusSuccess");
        public static string LackOfPermissionsInfo => Helpers.Translation.TranslationManager.GetString("LackOfPermissionsInfo");
        public static string BackupFeatureNotSupported => Helpers.Translation.TranslationManager.GetString("BackupFeatureNotSupported");
        public static string Status_Saved => Helpers.Translation.TranslationManager.GetString("Status_Saved");
        public static string LOE_AccountNotActivated1 => Helpers.Translation.TranslationManager.GetString("LOE_AccountNotActivated1");
        /// <summary>
        /// This is the digit-suffixed partner of RAE_AuthenticationException. Its literal ends in
        /// 1, and that digit must be kept for this property to request its own key.
        /// </summary>
        public static string RAE_AuthenticationException1 => Helpers.Translation.TranslationManager.GetString("RAE_AuthenticationException1");
        public static string UAF_WindowTitle => Helpers.Translation.TranslationManager.GetString("UAF_WindowTitle");
        public static string RemoteAccessAdministratorCheck => Helpers.Translation.TranslationManager.GetString("RemoteAccessAdministratorCheck");
        public static string FSM_FileNotFound => Helpers.Translation.TranslationManager.GetString("FSM_FileNotFound");
        public static string SUF_ShareButton => Helpers.Translation.TranslationManager.GetString("SUF_ShareButton");
        public static string UAF_AlreadyMoveInThisPlace => Helpers.Translation.TranslationManager.GetString("UAF_AlreadyMoveInThisPlace");
        public static string SIP_ClientDisconnected1 => Helpers.Translation.TranslationManager.GetString("SIP_ClientDisconnected1");
        public static string NotifyPartnerSubHeader => Helpers.Translation.TranslationManager.GetString("NotifyPartnerSubHeader");
        public static string DatabaseBackupTooltip => Helpers.Translation.TranslationManager.GetString("DatabaseBackupTooltip");
        public static string SMB_ConnectionError => Helpers.Translation.TranslationManager.GetString("SMB_ConnectionError");
        public static string AccountSuspendedHeader => Helpers.Translation.TranslationManager.GetString("AccountSuspendedHeader");
        public static string FolderActionFtpShare => Helpers.Translation.TranslationManager.GetString("FolderActionFtpShare");
        public static string FtpPasswordError => Helpers.Translation.TranslationManager.GetString("FtpPasswordError");
        public static string FE_FileNotFound1 => Helpers.Translation.TranslationManager.GetString("FE_FileNotFound1");
        /// <summary>
        /// AppName is looked up on each read rather than stored as a constant. It cannot be used
        /// where C# requires a compile-time constant, such as an attribute argument, a const field
        /// or a switch case label, because a property read is not a constant expression.
        /// </summary>
        public static string AppName => Helpers.Translation.TranslationManager.GetString("AppName");
        public static string LogsSendingInProgress => Helpers.Translation.TranslationManager.GetString("LogsSendingInProgress");
        public static string OBCKP_AvailableDatabases => Helpers.Translation.TranslationManager.GetString("OBCKP_AvailableDatabases");
        public static string Phone => Helpers.Translation.TranslationManager.GetString("Phone");
        public static string RemoveTrigger => Helpers.Translation.TranslationManager.GetString("RemoveTrigger");
        public static string PSF_NewPasswordLabel => Helpers.Translation.TranslationManager.GetString("PSF_NewPasswordLabel");
        public static string CPF_Text => Helpers.Translation.TranslationManager.GetString("CPF_Text");
        public static string Recommend => Helpers.Translation.TranslationManager.GetString("Recommend");
        /// <summary>
        /// AOF_AutoSynchronizationRemoval is independent of the other AOF_ keys. Changing its
        /// literal affects only this property.
        /// </summary>
        public static string AOF_AutoSynchronizationRemoval => Helpers.Translation.TranslationManager.GetString("AOF_AutoSynchronizationRemoval");
        public static string OBCKP_LagErrorMessage => Helpers.Translation.TranslationManager.GetString("OBCKP_LagErrorMessage");
        /// <summary>
        /// The odd name MelleVan is kept in the key exactly as in the property name. The URL_ text
        /// under this key comes from the current translation.
        /// </summary>
        public static string URL_MelleVan_upgradeAccountType => Helpers.Translation.TranslationManager.GetString("URL_MelleVan_upgradeAccountType");
        public static string LogoutConfirmationYesLabel => Helpers.Translation.TranslationManager.GetString("LogoutConfirmationYesLabel");
        public static string PGF_DownloadingPaused => Helpers.Translation.TranslationManager.GetString("PGF_DownloadingPaused");
        public static string SQLServerInheritedScheduleName => Helpers.Translation.TranslationManager.GetString("SQLServerInheritedScheduleName");
        public static string ReportSendingPrompt => Helpers.Translation.TranslationManager.GetString("ReportSendingPrompt");
        public static string NotificationBackupFinishedErrorLabel => Helpers.Translation.TranslationManager.GetString("NotificationBackupFinishedErrorLabel");
        public static string AccessDenied => Helpers.Translation.TranslationManager.GetString("AccessDenied");
        /// <summary>
        /// As with the other URL_ keys, the trailing 1 is part of the literal. The string GetString
        /// returns is passed through with no check on its content.
        /// </summary>
        public static string URL_AutoLogin1 => Helpers.Translation.TranslationManager.GetString("URL_AutoLogin1");
        public static string NoBackupFilesSelected => Helpers.Translation.TranslationManager.GetString("NoBackupFilesSelected");
        /// <summary>
        /// The _FS suffix belongs to the key, underscore included, so the literal must end in
        /// exactly "_FS" to match the property name.
        /// </summary>
        public static string TT_PlayPauseUploadButton_FS => Helpers.Translation.TranslationManager.GetString("TT_PlayPauseUploadButton_FS");
        public static string MSG_ApplicationAlreadyRunning => Helpers.Translation.TranslationManager.GetString("MSG_ApplicationAlreadyRunning");
        public static string NotificationBackupFinishedWarningLabel => Helpers.Translation.TranslationManager.GetString("NotificationBackupFinishedWarningLabel");
        public static string RemoteAccessAdministratorTooltip => Helpers.Translation.TranslationManager.GetString("RemoteAccessAdministratorTooltip");
        /// <summary>
        /// A new property added after this one takes the same single-line shape, with a key literal
        /// equal to its own name. Declaring a name that Resource already has fails to compile.
        /// </summary>
        public static string FPF_VersionNumberColumnName => Helpers.Translation.TranslationManager.GetString("FPF_VersionNumberColumnName");
    }
}
