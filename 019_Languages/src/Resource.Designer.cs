namespace Languages {
    
    public partial class Resource {
        
        public static string RecoveryDatabaseSettings {
            get {
                return Helpers.Translation.TranslationManager.GetString("RecoveryDatabaseSettings");
            }
        }
        
        public static string FtpPassiveModeFtpsInfo {
            get {
                return Helpers.Translation.TranslationManager.GetString("FtpPassiveModeFtpsInfo");
            }
        }
        
        public static string TimeIntervalMustBeLongerThenTimePeriodError {
            get {
                return Helpers.Translation.TranslationManager.GetString("TimeIntervalMustBeLongerThenTimePeriodError");
            }
        }
        
        public static string SMB_ConnectionProblem {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_ConnectionProblem");
            }
        }
        
        public static string AOF_MaxUploadSpeedLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_MaxUploadSpeedLabel");
            }
        }
        
        public static string DoOnlyFullDBBackup {
            get {
                return Helpers.Translation.TranslationManager.GetString("DoOnlyFullDBBackup");
            }
        }
        
        public static string GenerateCypherKeyText {
            get {
                return Helpers.Translation.TranslationManager.GetString("GenerateCypherKeyText");
            }
        }
        
        public static string DeleteServerTasksConfirmationText {
            get {
                return Helpers.Translation.TranslationManager.GetString("DeleteServerTasksConfirmationText");
            }
        }
        
        public static string MF_CloseApplication {
            get {
                return Helpers.Translation.TranslationManager.GetString("MF_CloseApplication");
            }
        }
        
        public static string SystemNotSupportedInstallatorText {
            get {
                return Helpers.Translation.TranslationManager.GetString("SystemNotSupportedInstallatorText");
            }
        }
        
        public static string UseRMB {
            get {
                return Helpers.Translation.TranslationManager.GetString("UseRMB");
            }
        }
        
        public static string AOF_From {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_From");
            }
        }
        
        public static string SER_AdminError {
            get {
                return Helpers.Translation.TranslationManager.GetString("SER_AdminError");
            }
        }
        
        public static string ServerSettings {
            get {
                return Helpers.Translation.TranslationManager.GetString("ServerSettings");
            }
        }
        
        public static string SynchronizationProperties {
            get {
                return Helpers.Translation.TranslationManager.GetString("SynchronizationProperties");
            }
        }
        
        public static string Daily {
            get {
                return Helpers.Translation.TranslationManager.GetString("Daily");
            }
        }
        
        public static string SMB_WizardTitle {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_WizardTitle");
            }
        }
        
        public static string TT_ConfirmNewPasswordBox {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_ConfirmNewPasswordBox");
            }
        }
        
        public static string QEF_Message {
            get {
                return Helpers.Translation.TranslationManager.GetString("QEF_Message");
            }
        }
        
        public static string CorporateInvitationType {
            get {
                return Helpers.Translation.TranslationManager.GetString("CorporateInvitationType");
            }
        }
        
        public static string NewVersionNeedInstallInfo {
            get {
                return Helpers.Translation.TranslationManager.GetString("NewVersionNeedInstallInfo");
            }
        }
        
        public static string MostRecentRunTime {
            get {
                return Helpers.Translation.TranslationManager.GetString("MostRecentRunTime");
            }
        }
        
        public static string BackupHistoryStatusError {
            get {
                return Helpers.Translation.TranslationManager.GetString("BackupHistoryStatusError");
            }
        }
        
        public static string SFF_RemoveButton {
            get {
                return Helpers.Translation.TranslationManager.GetString("SFF_RemoveButton");
            }
        }
        
        public static string DRBF_RecoverWithOverwrite {
            get {
                return Helpers.Translation.TranslationManager.GetString("DRBF_RecoverWithOverwrite");
            }
        }
        
        public static string AOF_To {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_To");
            }
        }
        
        public static string SelectFolder {
            get {
                return Helpers.Translation.TranslationManager.GetString("SelectFolder");
            }
        }
        
        public static string DB_ConnectionFailedException {
            get {
                return Helpers.Translation.TranslationManager.GetString("DB_ConnectionFailedException");
            }
        }
        
        public static string DatabaseBackupOptions {
            get {
                return Helpers.Translation.TranslationManager.GetString("DatabaseBackupOptions");
            }
        }
        
        public static string SMB_LocalCredentialsNotSetMessage2 {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_LocalCredentialsNotSetMessage2");
            }
        }
        
        public static string HistoryEntityDateCouplerDetailsPanel {
            get {
                return Helpers.Translation.TranslationManager.GetString("HistoryEntityDateCouplerDetailsPanel");
            }
        }
        
        public static string ChooseFilter {
            get {
                return Helpers.Translation.TranslationManager.GetString("ChooseFilter");
            }
        }
        
        public static string Register {
            get {
                return Helpers.Translation.TranslationManager.GetString("Register");
            }
        }
        
        public static string Copy {
            get {
                return Helpers.Translation.TranslationManager.GetString("Copy");
            }
        }
        
        public static string FtpDeleteUserExplanation {
            get {
                return Helpers.Translation.TranslationManager.GetString("FtpDeleteUserExplanation");
            }
        }
        
        public static string OperationFailedExceptionBecauseOfConnectionLostMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("OperationFailedExceptionBecauseOfConnectionLostMessage");
            }
        }
        
        public static string IBLogin {
            get {
                return Helpers.Translation.TranslationManager.GetString("IBLogin");
            }
        }
        
        public static string FTP_Credentials {
            get {
                return Helpers.Translation.TranslationManager.GetString("FTP_Credentials");
            }
        }
        
        public static string LFS_ForbidenForBackuped {
            get {
                return Helpers.Translation.TranslationManager.GetString("LFS_ForbidenForBackuped");
            }
        }
        
        public static string Extensions {
            get {
                return Helpers.Translation.TranslationManager.GetString("Extensions");
            }
        }
        
        public static string BackupNow {
            get {
                return Helpers.Translation.TranslationManager.GetString("BackupNow");
            }
        }
        
        public static string NotCompressed {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotCompressed");
            }
        }
        
        public static string TT_ToggleButton_DefaultUncheckedArgs {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_ToggleButton_DefaultUncheckedArgs");
            }
        }
        
        public static string AnotherProcessUseAPIQuestion {
            get {
                return Helpers.Translation.TranslationManager.GetString("AnotherProcessUseAPIQuestion");
            }
        }
        
        public static string LOE_IncorrectSid {
            get {
                return Helpers.Translation.TranslationManager.GetString("LOE_IncorrectSid");
            }
        }
        
        public static string ReportMessageHint {
            get {
                return Helpers.Translation.TranslationManager.GetString("ReportMessageHint");
            }
        }
        
        public static string Change {
            get {
                return Helpers.Translation.TranslationManager.GetString("Change");
            }
        }
        
        public static string EveryDay {
            get {
                return Helpers.Translation.TranslationManager.GetString("EveryDay");
            }
        }
        
        public static string SMB_UnknownProblem {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_UnknownProblem");
            }
        }
        
        public static string RegistrationFailedMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("RegistrationFailedMessage");
            }
        }
        
        public static string Cancel {
            get {
                return Helpers.Translation.TranslationManager.GetString("Cancel");
            }
        }
        
        public static string CE_ConnectionError {
            get {
                return Helpers.Translation.TranslationManager.GetString("CE_ConnectionError");
            }
        }
        
        public static string TT_NoWritePrivilage {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_NoWritePrivilage");
            }
        }
        
        public static string SMB_Authentication {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_Authentication");
            }
        }
        
        public static string InvitationRecipientNotSetOrIncorrectInfo {
            get {
                return Helpers.Translation.TranslationManager.GetString("InvitationRecipientNotSetOrIncorrectInfo");
            }
        }
        
        public static string OF_Question {
            get {
                return Helpers.Translation.TranslationManager.GetString("OF_Question");
            }
        }
        
        public static string EX_CannotShareTwoFilesWithEqualNameToOneUserException {
            get {
                return Helpers.Translation.TranslationManager.GetString("EX_CannotShareTwoFilesWithEqualNameToOneUserException");
            }
        }
        
        public static string AOF_SetDefaultGuiProfile {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_SetDefaultGuiProfile");
            }
        }
        
        public static string SessionExpired {
            get {
                return Helpers.Translation.TranslationManager.GetString("SessionExpired");
            }
        }
        
        public static string EveryMonth {
            get {
                return Helpers.Translation.TranslationManager.GetString("EveryMonth");
            }
        }
        
        public static string UW_Retry {
            get {
                return Helpers.Translation.TranslationManager.GetString("UW_Retry");
            }
        }
        
        public static string EC_ClientVersionNotExists {
            get {
                return Helpers.Translation.TranslationManager.GetString("EC_ClientVersionNotExists");
            }
        }
        
        public static string LMFC_ProcessingStatusText {
            get {
                return Helpers.Translation.TranslationManager.GetString("LMFC_ProcessingStatusText");
            }
        }
        
        public static string RAE_AuthorizationException {
            get {
                return Helpers.Translation.TranslationManager.GetString("RAE_AuthorizationException");
            }
        }
        
        public static string AccountType {
            get {
                return Helpers.Translation.TranslationManager.GetString("AccountType");
            }
        }
        
        public static string CLF_OldSyncPlace {
            get {
                return Helpers.Translation.TranslationManager.GetString("CLF_OldSyncPlace");
            }
        }
        
        public static string Others {
            get {
                return Helpers.Translation.TranslationManager.GetString("Others");
            }
        }
        
        public static string SMB_AnotherConnectionsConflict {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_AnotherConnectionsConflict");
            }
        }
        
        public static string UW_Yes {
            get {
                return Helpers.Translation.TranslationManager.GetString("UW_Yes");
            }
        }
        
        public static string PermissionsCheckRead {
            get {
                return Helpers.Translation.TranslationManager.GetString("PermissionsCheckRead");
            }
        }
        
        public static string URL_MelleVan_downloadApp {
            get {
                return Helpers.Translation.TranslationManager.GetString("URL_MelleVan_downloadApp");
            }
        }
        
        public static string URL_MelleVan_password {
            get {
                return Helpers.Translation.TranslationManager.GetString("URL_MelleVan_password");
            }
        }
        
        public static string Restore {
            get {
                return Helpers.Translation.TranslationManager.GetString("Restore");
            }
        }
        
        public static string RCSSE_ConcurrentSharingAndSynchronizationException1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("RCSSE_ConcurrentSharingAndSynchronizationException1");
            }
        }
        
        public static string KeyStatusPhrase {
            get {
                return Helpers.Translation.TranslationManager.GetString("KeyStatusPhrase");
            }
        }
        
        public static string FILES_CREATE_FOLDER_WARNING {
            get {
                return Helpers.Translation.TranslationManager.GetString("FILES_CREATE_FOLDER_WARNING");
            }
        }
        
        public static string Properties {
            get {
                return Helpers.Translation.TranslationManager.GetString("Properties");
            }
        }
        
        public static string Days {
            get {
                return Helpers.Translation.TranslationManager.GetString("Days");
            }
        }
        
        public static string BS_Interval {
            get {
                return Helpers.Translation.TranslationManager.GetString("BS_Interval");
            }
        }
        
        public static string AOF_AutoStartBackups {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_AutoStartBackups");
            }
        }
        
        public static string QEF_Text {
            get {
                return Helpers.Translation.TranslationManager.GetString("QEF_Text");
            }
        }
        
        public static string SuggestionsDescription {
            get {
                return Helpers.Translation.TranslationManager.GetString("SuggestionsDescription");
            }
        }
        
        public static string UAF_Text {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_Text");
            }
        }
        
        public static string PTC_LogonFailedIncorrectProduct {
            get {
                return Helpers.Translation.TranslationManager.GetString("PTC_LogonFailedIncorrectProduct");
            }
        }
        
        public static string CE_NotConnected1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("CE_NotConnected1");
            }
        }
        
        public static string FunctionUnavailableError {
            get {
                return Helpers.Translation.TranslationManager.GetString("FunctionUnavailableError");
            }
        }
        
        public static string NotificationBackupInformHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotificationBackupInformHeader");
            }
        }
        
        public static string SuggestionsSendingInProgress {
            get {
                return Helpers.Translation.TranslationManager.GetString("SuggestionsSendingInProgress");
            }
        }
        
        public static string OBCKP_LagDaysLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_LagDaysLabel");
            }
        }
        
        public static string HideWindow {
            get {
                return Helpers.Translation.TranslationManager.GetString("HideWindow");
            }
        }
        
        public static string Triggers {
            get {
                return Helpers.Translation.TranslationManager.GetString("Triggers");
            }
        }
        
        public static string FtpFtpsWarning {
            get {
                return Helpers.Translation.TranslationManager.GetString("FtpFtpsWarning");
            }
        }
        
        public static string NotificationBackupSmsHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotificationBackupSmsHeader");
            }
        }
        
        public static string FE_PathTooLong1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("FE_PathTooLong1");
            }
        }
        
        public static string Every {
            get {
                return Helpers.Translation.TranslationManager.GetString("Every");
            }
        }
        
        public static string CPF_Restore {
            get {
                return Helpers.Translation.TranslationManager.GetString("CPF_Restore");
            }
        }
        
        public static string ErrorFtpBackupDescendantConflict {
            get {
                return Helpers.Translation.TranslationManager.GetString("ErrorFtpBackupDescendantConflict");
            }
        }
        
        public static string NotificationBackupFinishedOkLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotificationBackupFinishedOkLabel");
            }
        }
        
        public static string UAF_ElementDoesntExist {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_ElementDoesntExist");
            }
        }
        
        public static string UAF_ChooseTargetRestorePlace {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_ChooseTargetRestorePlace");
            }
        }
        
        public static string NoTasksDefined {
            get {
                return Helpers.Translation.TranslationManager.GetString("NoTasksDefined");
            }
        }
        
        public static string SQL_TaskNotFound {
            get {
                return Helpers.Translation.TranslationManager.GetString("SQL_TaskNotFound");
            }
        }
        
        public static string PathToFile {
            get {
                return Helpers.Translation.TranslationManager.GetString("PathToFile");
            }
        }
        
        public static string LOE_SidAlreadyRegistered {
            get {
                return Helpers.Translation.TranslationManager.GetString("LOE_SidAlreadyRegistered");
            }
        }
        
        public static string SettingsSyncHistoryOptions {
            get {
                return Helpers.Translation.TranslationManager.GetString("SettingsSyncHistoryOptions");
            }
        }
        
        public static string PW_SyncON {
            get {
                return Helpers.Translation.TranslationManager.GetString("PW_SyncON");
            }
        }
        
        public static string UW_Cancel {
            get {
                return Helpers.Translation.TranslationManager.GetString("UW_Cancel");
            }
        }
        
        public static string PW_SyncOFF {
            get {
                return Helpers.Translation.TranslationManager.GetString("PW_SyncOFF");
            }
        }
        
        public static string LOE_LicenceNotAccepted {
            get {
                return Helpers.Translation.TranslationManager.GetString("LOE_LicenceNotAccepted");
            }
        }
        
        public static string MF_Progress {
            get {
                return Helpers.Translation.TranslationManager.GetString("MF_Progress");
            }
        }
        
        public static string MP_CantMoveNonbackupedFolderToBackuped {
            get {
                return Helpers.Translation.TranslationManager.GetString("MP_CantMoveNonbackupedFolderToBackuped");
            }
        }
        
        public static string DB_MaxNumberExceededException {
            get {
                return Helpers.Translation.TranslationManager.GetString("DB_MaxNumberExceededException");
            }
        }
        
        public static string RemoteLogout {
            get {
                return Helpers.Translation.TranslationManager.GetString("RemoteLogout");
            }
        }
        
        public static string SkipDifferentialBackup {
            get {
                return Helpers.Translation.TranslationManager.GetString("SkipDifferentialBackup");
            }
        }
        
        public static string AccountNotActivatedException {
            get {
                return Helpers.Translation.TranslationManager.GetString("AccountNotActivatedException");
            }
        }
        
        public static string Only {
            get {
                return Helpers.Translation.TranslationManager.GetString("Only");
            }
        }
        
        public static string LMFC_SynchronizeToCymeVelToolTip {
            get {
                return Helpers.Translation.TranslationManager.GetString("LMFC_SynchronizeToCymeVelToolTip");
            }
        }
        
        public static string SavePassword {
            get {
                return Helpers.Translation.TranslationManager.GetString("SavePassword");
            }
        }
        
        public static string FtpServerOn {
            get {
                return Helpers.Translation.TranslationManager.GetString("FtpServerOn");
            }
        }
        
        public static string HelpWorkspaceHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("HelpWorkspaceHeader");
            }
        }
        
        public static string NIP {
            get {
                return Helpers.Translation.TranslationManager.GetString("NIP");
            }
        }
        
        public static string TT_RefreshAccountDetails {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_RefreshAccountDetails");
            }
        }
        
        public static string RenameFailed {
            get {
                return Helpers.Translation.TranslationManager.GetString("RenameFailed");
            }
        }
        
        public static string QPFD_Transfer {
            get {
                return Helpers.Translation.TranslationManager.GetString("QPFD_Transfer");
            }
        }
        
        public static string WrongEmail {
            get {
                return Helpers.Translation.TranslationManager.GetString("WrongEmail");
            }
        }
        
        public static string WelcomeInfoMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("WelcomeInfoMessage");
            }
        }
        
        public static string SelectedAccountSuspended {
            get {
                return Helpers.Translation.TranslationManager.GetString("SelectedAccountSuspended");
            }
        }
        
        public static string DeleteMultipleTasksConfirmationText {
            get {
                return Helpers.Translation.TranslationManager.GetString("DeleteMultipleTasksConfirmationText");
            }
        }
        
        public static string EX_SessionForciblyClosed {
            get {
                return Helpers.Translation.TranslationManager.GetString("EX_SessionForciblyClosed");
            }
        }
        
        public static string Load {
            get {
                return Helpers.Translation.TranslationManager.GetString("Load");
            }
        }
        
        public static string BackupedFiles {
            get {
                return Helpers.Translation.TranslationManager.GetString("BackupedFiles");
            }
        }
        
        public static string AOF_IsPathToKeyRememberedTrue {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_IsPathToKeyRememberedTrue");
            }
        }
        
        public static string FiltersWorkspaceSubHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("FiltersWorkspaceSubHeader");
            }
        }
        
        public static string SQL_DBConnectionExceptionMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("SQL_DBConnectionExceptionMessage");
            }
        }
        
        public static string FunctionLimitReached {
            get {
                return Helpers.Translation.TranslationManager.GetString("FunctionLimitReached");
            }
        }
        
        public static string BySize {
            get {
                return Helpers.Translation.TranslationManager.GetString("BySize");
            }
        }
        
        public static string CEF_Error {
            get {
                return Helpers.Translation.TranslationManager.GetString("CEF_Error");
            }
        }
        
        public static string WelcomeWindowTitle {
            get {
                return Helpers.Translation.TranslationManager.GetString("WelcomeWindowTitle");
            }
        }
        
        public static string ShowInvitation {
            get {
                return Helpers.Translation.TranslationManager.GetString("ShowInvitation");
            }
        }
        
        public static string FullDBBackupPath {
            get {
                return Helpers.Translation.TranslationManager.GetString("FullDBBackupPath");
            }
        }
        
        public static string CMIP_PathArrayEmpty {
            get {
                return Helpers.Translation.TranslationManager.GetString("CMIP_PathArrayEmpty");
            }
        }
        
        public static string URL_LantaTor_insideSharingLinkFormat {
            get {
                return Helpers.Translation.TranslationManager.GetString("URL_LantaTor_insideSharingLinkFormat");
            }
        }
        
        public static string OBCKP_SelectServer {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_SelectServer");
            }
        }
        
        public static string LMFC_RemoveFromCymeVelLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("LMFC_RemoveFromCymeVelLabel");
            }
        }
        
        public static string CE_ErrorCode {
            get {
                return Helpers.Translation.TranslationManager.GetString("CE_ErrorCode");
            }
        }
        
        public static string RegisterWindowTitle {
            get {
                return Helpers.Translation.TranslationManager.GetString("RegisterWindowTitle");
            }
        }
        
        public static string TT_EncryptCheckBox_OnDisabled {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_EncryptCheckBox_OnDisabled");
            }
        }
        
        public static string ErrorOccurred {
            get {
                return Helpers.Translation.TranslationManager.GetString("ErrorOccurred");
            }
        }
        
        public static string OBCKP_AuthenticationGroupBoxLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_AuthenticationGroupBoxLabel");
            }
        }
        
        public static string AOF_AdvancedOptions {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_AdvancedOptions");
            }
        }
        
        public static string RSPIVRE_RSyncProtocolInvalidValueReceived1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("RSPIVRE_RSyncProtocolInvalidValueReceived1");
            }
        }
        
        public static string TT_AutoLoginGuiCheckBox_FS {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_AutoLoginGuiCheckBox_FS");
            }
        }
        
        public static string VerbalStatusAnalyzing {
            get {
                return Helpers.Translation.TranslationManager.GetString("VerbalStatusAnalyzing");
            }
        }
        
        public static string Notifications {
            get {
                return Helpers.Translation.TranslationManager.GetString("Notifications");
            }
        }
        
        public static string Default {
            get {
                return Helpers.Translation.TranslationManager.GetString("Default");
            }
        }
        
        public static string PrivateInvitationType {
            get {
                return Helpers.Translation.TranslationManager.GetString("PrivateInvitationType");
            }
        }
        
        public static string WFGP_CloseOpenedLaterConfirmDeleteWindow {
            get {
                return Helpers.Translation.TranslationManager.GetString("WFGP_CloseOpenedLaterConfirmDeleteWindow");
            }
        }
        
        public static string GeneralOptions {
            get {
                return Helpers.Translation.TranslationManager.GetString("GeneralOptions");
            }
        }
        
        public static string SharedOutsideLinkLabel {
            get {
                return Helpers.Translation.TranslationManager.GetString("SharedOutsideLinkLabel");
            }
        }
        
        public static string SharedOutsideLinkPassword {
            get {
                return Helpers.Translation.TranslationManager.GetString("SharedOutsideLinkPassword");
            }
        }
        
        public static string SMB_Credentials {
            get {
                return Helpers.Translation.TranslationManager.GetString("SMB_Credentials");
            }
        }
        
        public static string UAF_UserProfile {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_UserProfile");
            }
        }
        
        public static string ManyFilesSelected {
            get {
                return Helpers.Translation.TranslationManager.GetString("ManyFilesSelected");
            }
        }
        
        public static string PersonalData {
            get {
                return Helpers.Translation.TranslationManager.GetString("PersonalData");
            }
        }
        
        public static string DownloadSpeedLimit {
            get {
                return Helpers.Translation.TranslationManager.GetString("DownloadSpeedLimit");
            }
        }
        
        public static string VD_OthersSharedFilesDirName1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("VD_OthersSharedFilesDirName1");
            }
        }
        
        public static string OrIn {
            get {
                return Helpers.Translation.TranslationManager.GetString("OrIn");
            }
        }
        
        public static string SetLogin {
            get {
                return Helpers.Translation.TranslationManager.GetString("SetLogin");
            }
        }
        
        public static string AnotherProcessUseAPIAllowAlways {
            get {
                return Helpers.Translation.TranslationManager.GetString("AnotherProcessUseAPIAllowAlways");
            }
        }
        
        public static string Compressed {
            get {
                return Helpers.Translation.TranslationManager.GetString("Compressed");
            }
        }
        
        public static string TT_ServersListComboBox {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_ServersListComboBox");
            }
        }
        
        public static string TT_AddScheduleButton {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_AddScheduleButton");
            }
        }
        
        public static string VirtualDrive {
            get {
                return Helpers.Translation.TranslationManager.GetString("VirtualDrive");
            }
        }
        
        public static string RHF_UnknownId {
            get {
                return Helpers.Translation.TranslationManager.GetString("RHF_UnknownId");
            }
        }
        
        public static string NewerVersionAvailableMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("NewerVersionAvailableMessage");
            }
        }
        
        public static string AOF_DbBackupFeatureNotEnabled {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_DbBackupFeatureNotEnabled");
            }
        }
        
        public static string InviteFriend {
            get {
                return Helpers.Translation.TranslationManager.GetString("InviteFriend");
            }
        }
        
        public static string ExtTTState_Stopped {
            get {
                return Helpers.Translation.TranslationManager.GetString("ExtTTState_Stopped");
            }
        }
        
        public static string EC_LackOfTranslation1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("EC_LackOfTranslation1");
            }
        }
        
        public static string UsersDeleteHint {
            get {
                return Helpers.Translation.TranslationManager.GetString("UsersDeleteHint");
            }
        }
        
        public static string OperationFailedExceptionMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("OperationFailedExceptionMessage");
            }
        }
        
        public static string OBCKP_BackupFull {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_BackupFull");
            }
        }
        
        public static string TEF_Next {
            get {
                return Helpers.Translation.TranslationManager.GetString("TEF_Next");
            }
        }
        
        public static string VerbalStatusIdle {
            get {
                return Helpers.Translation.TranslationManager.GetString("VerbalStatusIdle");
            }
        }
        
        public static string VersionIsExpired {
            get {
                return Helpers.Translation.TranslationManager.GetString("VersionIsExpired");
            }
        }
        
        public static string MAF_Title {
            get {
                return Helpers.Translation.TranslationManager.GetString("MAF_Title");
            }
        }
        
        public static string FSM_SourceParentNotFound {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSM_SourceParentNotFound");
            }
        }
        
        public static string MAF_Text {
            get {
                return Helpers.Translation.TranslationManager.GetString("MAF_Text");
            }
        }
        
        public static string Alternate {
            get {
                return Helpers.Translation.TranslationManager.GetString("Alternate");
            }
        }
        
        public static string DatabaseServer {
            get {
                return Helpers.Translation.TranslationManager.GetString("DatabaseServer");
            }
        }
        
        public static string FSC_RootNotFound {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSC_RootNotFound");
            }
        }
        
        public static string Refresh {
            get {
                return Helpers.Translation.TranslationManager.GetString("Refresh");
            }
        }
        
        public static string UAF_CopyAttemptToSynchronizedDir {
            get {
                return Helpers.Translation.TranslationManager.GetString("UAF_CopyAttemptToSynchronizedDir");
            }
        }
        
        public static string TT_AutoStartBackupsCheckBox_FS {
            get {
                return Helpers.Translation.TranslationManager.GetString("TT_AutoStartBackupsCheckBox_FS");
            }
        }
        
        public static string OF_NoToAllButtonText {
            get {
                return Helpers.Translation.TranslationManager.GetString("OF_NoToAllButtonText");
            }
        }
        
        public static string OBCKP_CopyLimitErrorMessage {
            get {
                return Helpers.Translation.TranslationManager.GetString("OBCKP_CopyLimitErrorMessage");
            }
        }
        
        public static string AOF_Import {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_Import");
            }
        }
        
        public static string VD_Root1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("VD_Root1");
            }
        }
        
        public static string SharedWithMeDataWorkspaceHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("SharedWithMeDataWorkspaceHeader");
            }
        }
        
        public static string CME_ConfigurationMissing {
            get {
                return Helpers.Translation.TranslationManager.GetString("CME_ConfigurationMissing");
            }
        }
        
        public static string CymeVelDrive {
            get {
                return Helpers.Translation.TranslationManager.GetString("CymeVelDrive");
            }
        }
        
        public static string PermamentRemovalAfterXDaysPart2LessThanOneDay {
            get {
                return Helpers.Translation.TranslationManager.GetString("PermamentRemovalAfterXDaysPart2LessThanOneDay");
            }
        }
        
        public static string FacadeNotLoggedIn {
            get {
                return Helpers.Translation.TranslationManager.GetString("FacadeNotLoggedIn");
            }
        }
        
        public static string QPFD_Retry {
            get {
                return Helpers.Translation.TranslationManager.GetString("QPFD_Retry");
            }
        }
        
        public static string NotifyPartnerOption {
            get {
                return Helpers.Translation.TranslationManager.GetString("NotifyPartnerOption");
            }
        }
        
        public static string CopyInBackgroundEnqueuedPopupInfo {
            get {
                return Helpers.Translation.TranslationManager.GetString("CopyInBackgroundEnqueuedPopupInfo");
            }
        }
        
        public static string FSENFE_Error {
            get {
                return Helpers.Translation.TranslationManager.GetString("FSENFE_Error");
            }
        }
        
        public static string AnotherProcessUseAPIAllowOnce {
            get {
                return Helpers.Translation.TranslationManager.GetString("AnotherProcessUseAPIAllowOnce");
            }
        }
        
        public static string General {
            get {
                return Helpers.Translation.TranslationManager.GetString("General");
            }
        }
        
        public static string ErrorsOccured {
            get {
                return Helpers.Translation.TranslationManager.GetString("ErrorsOccured");
            }
        }
        
        public static string AOF_SchedulerPanelTitle {
            get {
                return Helpers.Translation.TranslationManager.GetString("AOF_SchedulerPanelTitle");
            }
        }
        
        public static string FE_AccountQuotaExceeded {
            get {
                return Helpers.Translation.TranslationManager.GetString("FE_AccountQuotaExceeded");
            }
        }
        
        public static string EC_ClientVersionNotExists1 {
            get {
                return Helpers.Translation.TranslationManager.GetString("EC_ClientVersionNotExists1");
            }
        }
        
        public static string SharedWithMeDataWorkspaceSubHeader {
            get {
                return Helpers.Translation.TranslationManager.GetString("SharedWithMeDataWorkspaceSubHeader");
            }
        }
        
        public static string EC_LackOfTranslation {
            get {
                return Helpers.Translation.TranslationManager.GetString("EC_LackOfTranslation");
            }
        }
    }
}
