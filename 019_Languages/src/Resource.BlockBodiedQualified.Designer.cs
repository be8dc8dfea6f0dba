namespace Languages {
    
    
    public partial class Resource {
        public static string FilterNameAlreadyExists {
            get {
                return Helpers.Translation.TranslationManager.GetString("FilterNameAlreadyExists");
            }
        }

        public static string FSM_MovingToSubdirectory1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSM_MovingToSubdirectory1");
            }
        }

        public static string SCM_WorkingCopyAborted {
            get {
                return Helpers.Translation.TranslationManager.GetString("SCM_WorkingCopyAborted");
            }
        }

        public static string DisableBackup {
            get {
                return Helpers.Translation.TranslationManager.GetString("DisableBackup");
            }
        }

        public static string SelectComputersToLogout {
            get {
                return Helpers.Translation.TranslationManager.GetString("SelectComputersToLogout");
            }
        }

        public static string DiffDBBackupPath {
            get {
                return Helpers.Translation.TranslationManager.GetString("DiffDBBackupPath");
            }
        }

        public static string RestartNeeded {
            get {
                return Helpers.Translation.TranslationManager.GetString("RestartNeeded");
            }
        }

        public static string ATEF_ScheduleOrFilterNameError {
            get {
                return Helpers.Translation.TranslationManager.GetString("ATEF_ScheduleOrFilterNameError");
            }
        }

        public static string SMB_ImpersonationError {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_ImpersonationError");
            }
        }

        public static string FSM_RemotePath {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSM_RemotePath");
            }
        }

        public static string EnableProxyCheckbox {
            get {
                return Helpers.Translation.TranslationManager.GetString("EnableProxyCheckbox");
            }
        }

        public static string SelectToStart {
            get {
                return Helpers.Translation.TranslationManager.GetString("SelectToStart");
            }
        }

        public static string CEF_Information {
            get {
                return Helpers.Translation.TranslationManager.GetString("CEF_Information");
            }
        }

        public static string AOF_FreeAccount {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_FreeAccount");
            }
        }

        public static string Messages {
            get {
                return Helpers.Translation.TranslationManager.GetString("Messages");
            }
        }

        public static string Weekly {
            get {
                return Helpers.Translation.TranslationManager.GetString("Weekly");
            }
        }

        public static string More {
            get {
                return Helpers.Translation.TranslationManager.GetString("More");
            }
        }

        public static string VD_OthersSharedFilesDirName {
            get {
                return Helpers.Translation.TranslationManager.GetString("VD_OthersSharedFilesDirName");
            }
        }

        public static string MyDataItemsList {
            get {
                return Helpers.Translation.TranslationManager.GetString("MyDataItemsList");
            }
        }

        public static string ForceHashsumCheckboxText {
            get {
                return Helpers.Translation.TranslationManager.GetString("ForceHashsumCheckboxText");
            }
        }

        public static string ATEF_Schedule {
            get {
                return Helpers.Translation.TranslationManager.GetString("ATEF_Schedule");
            }
        }

        public static string FEM_TaskExecuteLocally1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("FEM_TaskExecuteLocally1");
            }
        }

        public static string LOE_IncorectLoginOrPassword {
            get {
                return Helpers.Translation.TranslationManager.GetString("LOE_IncorectLoginOrPassword");
            }
        }

        public static string FSM_MovingToOthersSharedDirectory {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSM_MovingToOthersSharedDirectory");
            }
        }

        public static string PGF_DownloadingText {
            get {
                return Helpers.Translation.TranslationManager.GetString("PGF_DownloadingText");
            }
        }

        public static string ByName {
            get {
                return Helpers.Translation.TranslationManager.GetString("ByName");
            }
        }

        public static string Adding {
            get {
                return Helpers.Translation.TranslationManager.GetString("Adding");
            }
        }

        public static string NoDownloads {
            get {
                return Helpers.Translation.TranslationManager.GetString("NoDownloads");
            }
        }

        public static string ATEF_HiddenCheckBox {
            get {
                return Helpers.Translation.TranslationManager.GetString("ATEF_HiddenCheckBox");
            }
        }

        public static string TerabytesAbbrev {
            get {
                return Helpers.Translation.TranslationManager.GetString("TerabytesAbbrev");
            }
        }

        public static string SelectedAccountBlocked {
            get {
                return Helpers.Translation.TranslationManager.GetString("SelectedAccountBlocked");
            }
        }

        public static string TT_StopUploadButton {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_StopUploadButton");
            }
        }

        public static string PS_PipeServerStopped1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("PS_PipeServerStopped1");
            }
        }

        public static string ForceVSS {
            get {
                return Helpers.Translation.TranslationManager.GetString("ForceVSS");
            }
        }

        public static string LMFC_GoToParentDirectory {
            get {
                return Helpers.Translation.TranslationManager.GetString("LMFC_GoToParentDirectory");
            }
        }

        public static string ProxyTypeLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("ProxyTypeLabel");
            }
        }

        public static string NotifyPartnerTooltip {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotifyPartnerTooltip");
            }
        }

        public static string AOF_SettingsGroupBox4 {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_SettingsGroupBox4");
            }
        }

        public static string DownloadData {
            get {
                return Helpers.Translation.TranslationManager.GetString("DownloadData");
            }
        }

        public static string OperationFailedCriticalExceptionMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("OperationFailedCriticalExceptionMessage");
            }
        }

        public static string InstallMajorVersion {
            get {
                return Helpers.Translation.TranslationManager.GetString("InstallMajorVersion");
            }
        }

        public static string URL_UpgradeAccountType {
            get {
                return Helpers.Translation.TranslationManager.GetString("URL_UpgradeAccountType");
            }
        }

        public static string NotificationBackupEmailHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotificationBackupEmailHeader");
            }
        }

        public static string URL_MelleVan_faq {
            get {
                return Helpers.Translation.TranslationManager.GetString("URL_MelleVan_faq");
            }
        }

        public static string KGENF_Warning {
            get {
                return Helpers.Translation.TranslationManager.GetString("KGENF_Warning");
            }
        }

        public static string WrongGUIPrincipalError {
            get {
                return Helpers.Translation.TranslationManager.GetString("WrongGUIPrincipalError");
            }
        }

        public static string LOE_InvalidSession {
            get {
                return Helpers.Translation.TranslationManager.GetString("LOE_InvalidSession");
            }
        }

        public static string LF_LogOnButtonText {
            get {
                return Helpers.Translation.TranslationManager.GetString("LF_LogOnButtonText");
            }
        }

        public static string UAF_SourceAndDestinationAreTheSame {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_SourceAndDestinationAreTheSame");
            }
        }

        public static string UW_Information {
            get {
                return Helpers.Translation.TranslationManager.GetString("UW_Information");
            }
        }

        public static string SMB_ChooseSmbPath {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_ChooseSmbPath");
            }
        }

        public static string DeleteTaskConfirmationText {
            get {
                return Helpers.Translation.TranslationManager.GetString("DeleteTaskConfirmationText");
            }
        }

        public static string MakingDumpTransferGroupDetailedStatus {
            get {
                return Helpers.Translation.TranslationManager.GetString("MakingDumpTransferGroupDetailedStatus");
            }
        }

        public static string NoFilter {
            get {
                return Helpers.Translation.TranslationManager.GetString("NoFilter");
            }
        }

        public static string RepeatEvery {
            get {
                return Helpers.Translation.TranslationManager.GetString("RepeatEvery");
            }
        }

        public static string PermissionsNone {
            get {
                return Helpers.Translation.TranslationManager.GetString("PermissionsNone");
            }
        }

        public static string DatabasesListingInProgress {
            get {
                return Helpers.Translation.TranslationManager.GetString("DatabasesListingInProgress");
            }
        }

        public static string AddDatabasesConfiguration {
            get {
                return Helpers.Translation.TranslationManager.GetString("AddDatabasesConfiguration");
            }
        }

        public static string ConsultantsWillContactYou {
            get {
                return Helpers.Translation.TranslationManager.GetString("ConsultantsWillContactYou");
            }
        }

        public static string MyDataWorkspaceHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("MyDataWorkspaceHeader");
            }
        }

        public static string SystemFilesDeny {
            get {
                return Helpers.Translation.TranslationManager.GetString("SystemFilesDeny");
            }
        }

        public static string SCM_NotEnoughDiskSpaceToCreateSnapshot {
            get {
                return Helpers.Translation.TranslationManager.GetString("SCM_NotEnoughDiskSpaceToCreateSnapshot");
            }
        }

        public static string FNFOSE_FileNotFound1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("FNFOSE_FileNotFound1");
            }
        }

        public static string AOF_Tuesday {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_Tuesday");
            }
        }

        public static string SourceLocationNotExisiting {
            get {
                return Helpers.Translation.TranslationManager.GetString("SourceLocationNotExisiting");
            }
        }

        public static string BackupTasksWorkspaceHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("BackupTasksWorkspaceHeader");
            }
        }

        public static string TasksParameters {
            get {
                return Helpers.Translation.TranslationManager.GetString("TasksParameters");
            }
        }

        public static string RestoreFromLocalFiles {
            get {
                return Helpers.Translation.TranslationManager.GetString("RestoreFromLocalFiles");
            }
        }

        public static string DailyNotificationsSubHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("DailyNotificationsSubHeader");
            }
        }

        public static string SSNLE_SynchronizationSubtreeNotLockedExceptionMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("SSNLE_SynchronizationSubtreeNotLockedExceptionMessage");
            }
        }

        public static string UserGuide {
            get {
                return Helpers.Translation.TranslationManager.GetString("UserGuide");
            }
        }

        public static string HelloInvocation {
            get {
                return Helpers.Translation.TranslationManager.GetString("HelloInvocation");
            }
        }

        public static string OnIdle {
            get {
                return Helpers.Translation.TranslationManager.GetString("OnIdle");
            }
        }

        public static string LF_RunAtStartupCheckBox {
            get {
                return Helpers.Translation.TranslationManager.GetString("LF_RunAtStartupCheckBox");
            }
        }

        public static string SuggestionsSendingFinish {
            get {
                return Helpers.Translation.TranslationManager.GetString("SuggestionsSendingFinish");
            }
        }

        public static string TT_AddingNormalElementToSynchronizedFolder {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_AddingNormalElementToSynchronizedFolder");
            }
        }

        public static string OBCKP_UserAuthentication {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_UserAuthentication");
            }
        }

        public static string FtpDeleteUserConfirmation {
            get {
                return Helpers.Translation.TranslationManager.GetString("FtpDeleteUserConfirmation");
            }
        }

        public static string L_UnhandledException2 {
            get {
                return Helpers.Translation.TranslationManager.GetString("L_UnhandledException2");
            }
        }

        public static string AccountExpiredException {
            get {
                return Helpers.Translation.TranslationManager.GetString("AccountExpiredException");
            }
        }

        public static string FSM_FileExistsOnLocalFS {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSM_FileExistsOnLocalFS");
            }
        }

        public static string OBCKP_SelectLogin {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_SelectLogin");
            }
        }

        public static string NoResults {
            get {
                return Helpers.Translation.TranslationManager.GetString("NoResults");
            }
        }

        public static string FAEE_FileAlreadyExists1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("FAEE_FileAlreadyExists1");
            }
        }

        public static string NI_LoggingInProgress {
            get {
                return Helpers.Translation.TranslationManager.GetString("NI_LoggingInProgress");
            }
        }

        public static string CommonQuestion {
            get {
                return Helpers.Translation.TranslationManager.GetString("CommonQuestion");
            }
        }

        public static string WeeksInDays {
            get {
                return Helpers.Translation.TranslationManager.GetString("WeeksInDays");
            }
        }

        public static string UITT_TasksException {
            get {
                return Helpers.Translation.TranslationManager.GetString("UITT_TasksException");
            }
        }

        public static string ExtTTState_WaitingForStream {
            get {
                return Helpers.Translation.TranslationManager.GetString("ExtTTState_WaitingForStream");
            }
        }

        public static string DefaultFileScheduleName {
            get {
                return Helpers.Translation.TranslationManager.GetString("DefaultFileScheduleName");
            }
        }

        public static string SFF_UserAlreadyAddedMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("SFF_UserAlreadyAddedMessage");
            }
        }

        public static string MangeProxy {
            get {
                return Helpers.Translation.TranslationManager.GetString("MangeProxy");
            }
        }

        public static string Download {
            get {
                return Helpers.Translation.TranslationManager.GetString("Download");
            }
        }

        public static string SQL_BackupFiles {
            get {
                return Helpers.Translation.TranslationManager.GetString("SQL_BackupFiles");
            }
        }

        public static string OBCKP_AdvancedTabName {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_AdvancedTabName");
            }
        }

        public static string AOF_DaysLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_DaysLabel");
            }
        }

        public static string LogsSendingFailedMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("LogsSendingFailedMessage");
            }
        }

        public static string UW_Login {
            get {
                return Helpers.Translation.TranslationManager.GetString("UW_Login");
            }
        }

        public static string AOF_AutoRemove {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_AutoRemove");
            }
        }

        public static string UAF_CantBackupTargetFolderContainsBackupedElements {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_CantBackupTargetFolderContainsBackupedElements");
            }
        }

        public static string AOF_ScheduleGroupBox2 {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_ScheduleGroupBox2");
            }
        }

        public static string MissingArsRegulations {
            get {
                return Helpers.Translation.TranslationManager.GetString("MissingArsRegulations");
            }
        }

        public static string CPF_MaxDownloadLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("CPF_MaxDownloadLabel");
            }
        }

        public static string InvitationPreview {
            get {
                return Helpers.Translation.TranslationManager.GetString("InvitationPreview");
            }
        }

        public static string UploadSpeedLimit {
            get {
                return Helpers.Translation.TranslationManager.GetString("UploadSpeedLimit");
            }
        }

        public static string FPF_RemotePathLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("FPF_RemotePathLabel");
            }
        }

        public static string IncompleteFileSharedToUserInProperties {
            get {
                return Helpers.Translation.TranslationManager.GetString("IncompleteFileSharedToUserInProperties");
            }
        }

        public static string FtpUserAdd {
            get {
                return Helpers.Translation.TranslationManager.GetString("FtpUserAdd");
            }
        }

        public static string EC_ClientLangVersionExpired1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("EC_ClientLangVersionExpired1");
            }
        }

        public static string OBCKP_ConnectionViewTabLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_ConnectionViewTabLabel");
            }
        }

        public static string SCM_UnableToCreateWorkingCopy {
            get {
                return Helpers.Translation.TranslationManager.GetString("SCM_UnableToCreateWorkingCopy");
            }
        }

        public static string SMB_TooManyConnections {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_TooManyConnections");
            }
        }

        public static string WFGP_UnableToModifyFile {
            get {
                return Helpers.Translation.TranslationManager.GetString("WFGP_UnableToModifyFile");
            }
        }

        public static string EmailSended {
            get {
                return Helpers.Translation.TranslationManager.GetString("EmailSended");
            }
        }

        public static string HelpWorkspaceSubHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("HelpWorkspaceSubHeader");
            }
        }

        public static string AnalyzingTransferGroupDetailedStatus {
            get {
                return Helpers.Translation.TranslationManager.GetString("AnalyzingTransferGroupDetailedStatus");
            }
        }

        public static string SUF_FirstName {
            get {
                return Helpers.Translation.TranslationManager.GetString("SUF_FirstName");
            }
        }

        public static string TT_ToggleButton_DefaultCheckedArgs {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_ToggleButton_DefaultCheckedArgs");
            }
        }

        public static string RangeFrom1To1000ExceededError {
            get {
                return Helpers.Translation.TranslationManager.GetString("RangeFrom1To1000ExceededError");
            }
        }

        public static string SharedOutsideExpirationDate {
            get {
                return Helpers.Translation.TranslationManager.GetString("SharedOutsideExpirationDate");
            }
        }

        public static string SAF_RestoreSyncToFolderText {
            get {
                return Helpers.Translation.TranslationManager.GetString("SAF_RestoreSyncToFolderText");
            }
        }

        public static string UW_FileName {
            get {
                return Helpers.Translation.TranslationManager.GetString("UW_FileName");
            }
        }

        public static string BackupVersionNotCompatibleInfo {
            get {
                return Helpers.Translation.TranslationManager.GetString("BackupVersionNotCompatibleInfo");
            }
        }

        public static string FW_UnknownStatus1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("FW_UnknownStatus1");
            }
        }

        public static string KGENF_Title {
            get {
                return Helpers.Translation.TranslationManager.GetString("KGENF_Title");
            }
        }

        public static string BackupTaskType {
            get {
                return Helpers.Translation.TranslationManager.GetString("BackupTaskType");
            }
        }

        public static string MSSQLServers {
            get {
                return Helpers.Translation.TranslationManager.GetString("MSSQLServers");
            }
        }

        public static string RSSIE_RSyncServerInternalError1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("RSSIE_RSyncServerInternalError1");
            }
        }

        public static string AOF_ToolTip_Drive {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_ToolTip_Drive");
            }
        }

        public static string UIF_CurrentIsNewest {
            get {
                return Helpers.Translation.TranslationManager.GetString("UIF_CurrentIsNewest");
            }
        }

        public static string SettingsNetworkParameters {
            get {
                return Helpers.Translation.TranslationManager.GetString("SettingsNetworkParameters");
            }
        }

        public static string SQLRestoreTool {
            get {
                return Helpers.Translation.TranslationManager.GetString("SQLRestoreTool");
            }
        }

        public static string BackupHistoryTitle {
            get {
                return Helpers.Translation.TranslationManager.GetString("BackupHistoryTitle");
            }
        }

        public static string NotificationBackupTitle {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotificationBackupTitle");
            }
        }

        public static string AOF_MyFilesPanelTitle {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_MyFilesPanelTitle");
            }
        }

        public static string CompressUsingZIP {
            get {
                return Helpers.Translation.TranslationManager.GetString("CompressUsingZIP");
            }
        }

        public static string ShowAll {
            get {
                return Helpers.Translation.TranslationManager.GetString("ShowAll");
            }
        }

        public static string EveryWeek {
            get {
                return Helpers.Translation.TranslationManager.GetString("EveryWeek");
            }
        }

        public static string FSE_OverflowException1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSE_OverflowException1");
            }
        }

        public static string SomethingWentWrong {
            get {
                return Helpers.Translation.TranslationManager.GetString("SomethingWentWrong");
            }
        }

        public static string SCM_UserDecidedNotToDoShadowCopies {
            get {
                return Helpers.Translation.TranslationManager.GetString("SCM_UserDecidedNotToDoShadowCopies");
            }
        }

        public static string CTP_AreYouSure {
            get {
                return Helpers.Translation.TranslationManager.GetString("CTP_AreYouSure");
            }
        }

        public static string CPB_ValueArgumentNotInRange {
            get {
                return Helpers.Translation.TranslationManager.GetString("CPB_ValueArgumentNotInRange");
            }
        }

        public static string SyncFolderShortcutProfiled {
            get {
                return Helpers.Translation.TranslationManager.GetString("SyncFolderShortcutProfiled");
            }
        }

        public static string YourVersion {
            get {
                return Helpers.Translation.TranslationManager.GetString("YourVersion");
            }
        }

        public static string UAF_AttemptToAddToSynchronizedDir {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_AttemptToAddToSynchronizedDir");
            }
        }

        public static string EC_ClientLangVersionNotExists1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("EC_ClientLangVersionNotExists1");
            }
        }

        public static string TaskType {
            get {
                return Helpers.Translation.TranslationManager.GetString("TaskType");
            }
        }

        public static string URL_DownloadCymeVel {
            get {
                return Helpers.Translation.TranslationManager.GetString("URL_DownloadCymeVel");
            }
        }

        public static string Group {
            get {
                return Helpers.Translation.TranslationManager.GetString("Group");
            }
        }

        public static string RemoveAll {
            get {
                return Helpers.Translation.TranslationManager.GetString("RemoveAll");
            }
        }

        public static string VD_StatusException {
            get {
                return Helpers.Translation.TranslationManager.GetString("VD_StatusException");
            }
        }

        public static string AOF_Generate {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_Generate");
            }
        }

        public static string LOE_IncorrectSid1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("LOE_IncorrectSid1");
            }
        }

        public static string Owner {
            get {
                return Helpers.Translation.TranslationManager.GetString("Owner");
            }
        }

        public static string MP_CantOverwriteNotYoursFiles {
            get {
                return Helpers.Translation.TranslationManager.GetString("MP_CantOverwriteNotYoursFiles");
            }
        }

        public static string LF_RetrievePasswordButtonText {
            get {
                return Helpers.Translation.TranslationManager.GetString("LF_RetrievePasswordButtonText");
            }
        }

        public static string RemotingErrorInfo {
            get {
                return Helpers.Translation.TranslationManager.GetString("RemotingErrorInfo");
            }
        }

        public static string SSF_StartingService {
            get {
                return Helpers.Translation.TranslationManager.GetString("SSF_StartingService");
            }
        }

        public static string AOF_ToolTip_Scheduler {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_ToolTip_Scheduler");
            }
        }

        public static string EncryptionNotAvailable {
            get {
                return Helpers.Translation.TranslationManager.GetString("EncryptionNotAvailable");
            }
        }

        public static string LMFC_CopyToCymeVelToolTip {
            get {
                return Helpers.Translation.TranslationManager.GetString("LMFC_CopyToCymeVelToolTip");
            }
        }

        public static string L_Notes {
            get {
                return Helpers.Translation.TranslationManager.GetString("L_Notes");
            }
        }
    }
}
