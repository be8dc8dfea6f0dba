namespace Languages {
    
    
    public partial class ResourceFr {
        
        public static string PGF_UploadingPaused {
            get {
                return ResourceManager.GetString("PGF_UploadingPaused", resourceCulture);
            }
        }
        
        public static string PGF_UploadingText {
            get {
                return ResourceManager.GetString("PGF_UploadingText", resourceCulture);
            }
        }
        
        public static string PGF_VersionLabel {
            get {
                return ResourceManager.GetString("PGF_VersionLabel", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        public static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }
        
        public static string PrivateInvitationType {
            get {
                return ResourceManager.GetString("PrivateInvitationType", resourceCulture);
            }
        }
        
        public static string ProblemDescription {
            get {
                return ResourceManager.GetString("ProblemDescription", resourceCulture);
            }
        }
        
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        public static string ProfilesMigrationProblem {
            get {
                return ResourceManager.GetString("ProfilesMigrationProblem", resourceCulture);
            }
        }
        
        public static string ProlongNow {
            get {
                return ResourceManager.GetString("ProlongNow", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string Proxy {
            get {
                return ResourceManager.GetString("Proxy", resourceCulture);
            }
        }
        
        public static string PROXY_Authenticate {
            get {
                return ResourceManager.GetString("PROXY_Authenticate", resourceCulture);
            }
        }
        
        public static string PROXY_Authenticate1 {
            get {
                return ResourceManager.GetString("PROXY_Authenticate1", resourceCulture);
            }
        }
        
        public static string PROXY_AuthFailure {
            get {
                return ResourceManager.GetString("PROXY_AuthFailure", resourceCulture);
            }
        }
        
        public static string PROXY_Exception {
            get {
                return ResourceManager.GetString("PROXY_Exception", resourceCulture);
            }
        }
        
        public static string PROXY_GroupSettingsComment {
            get {
                return ResourceManager.GetString("PROXY_GroupSettingsComment", resourceCulture);
            }
        }
        
        public static string PROXY_GroupSettingsComment1 {
            get {
                return ResourceManager.GetString("PROXY_GroupSettingsComment1", resourceCulture);
            }
        }
        
        public static string Proxy_HostIsInvalid {
            get {
                return ResourceManager.GetString("Proxy_HostIsInvalid", resourceCulture);
            }
        }
        
        public static string PROXY_NoProxy {
            get {
                return ResourceManager.GetString("PROXY_NoProxy", resourceCulture);
            }
        }
        
        public static string PROXY_NoProxy1 {
            get {
                return ResourceManager.GetString("PROXY_NoProxy1", resourceCulture);
            }
        }
        
        public static string PROXY_Settings {
            get {
                return ResourceManager.GetString("PROXY_Settings", resourceCulture);
            }
        }
        
        public static string PROXY_Settings1 {
            get {
                return ResourceManager.GetString("PROXY_Settings1", resourceCulture);
            }
        }
        
        public static string ProxyChangeWarning {
            get {
                return ResourceManager.GetString("ProxyChangeWarning", resourceCulture);
            }
        }
        
        public static string ProxyGlobalWarning {
            get {
                return ResourceManager.GetString("ProxyGlobalWarning", resourceCulture);
            }
        }
        
        public static string ProxyPortIsInvalid {
            get {
                return ResourceManager.GetString("ProxyPortIsInvalid", resourceCulture);
            }
        }
        
        public static string ProxyTypeLabel {
            get {
                return ResourceManager.GetString("ProxyTypeLabel", resourceCulture);
            }
        }
        
        public static string PSF_CurrentPasswordIncorrect {
            get {
                return ResourceManager.GetString("PSF_CurrentPasswordIncorrect", resourceCulture);
            }
        }
        
        public static string PSF_CurrentPasswordLabel {
            get {
                return ResourceManager.GetString("PSF_CurrentPasswordLabel", resourceCulture);
            }
        }
        
        public static string PSF_IncorrectPasswordFormat {
            get {
                return ResourceManager.GetString("PSF_IncorrectPasswordFormat", resourceCulture);
            }
        }
        
        public static string PSF_NewPasswordLabel {
            get {
                return ResourceManager.GetString("PSF_NewPasswordLabel", resourceCulture);
            }
        }
        
        public static string PSF_PasswordChangedSuccessufully {
            get {
                return ResourceManager.GetString("PSF_PasswordChangedSuccessufully", resourceCulture);
            }
        }
        
        public static string PSF_PasswordsDoNotMatch {
            get {
                return ResourceManager.GetString("PSF_PasswordsDoNotMatch", resourceCulture);
            }
        }
        
        public static string PSF_RepeatNewPassword {
            get {
                return ResourceManager.GetString("PSF_RepeatNewPassword", resourceCulture);
            }
        }
        
        public static string PSF_RepeatNewPasswordLabel {
            get {
                return ResourceManager.GetString("PSF_RepeatNewPasswordLabel", resourceCulture);
            }
        }
        
        public static string PSF_Text {
            get {
                return ResourceManager.GetString("PSF_Text", resourceCulture);
            }
        }
        
        public static string PSF_Title {
            get {
                return ResourceManager.GetString("PSF_Title", resourceCulture);
            }
        }
        
        public static string PTC_LogonFailed {
            get {
                return ResourceManager.GetString("PTC_LogonFailed", resourceCulture);
            }
        }
        
        public static string PTC_LogonFailedFormatHint {
            get {
                return ResourceManager.GetString("PTC_LogonFailedFormatHint", resourceCulture);
            }
        }
        
        public static string PTC_LogonFailedIncorrectProduct {
            get {
                return ResourceManager.GetString("PTC_LogonFailedIncorrectProduct", resourceCulture);
            }
        }
        
        public static string PW_Synchronized {
            get {
                return ResourceManager.GetString("PW_Synchronized", resourceCulture);
            }
        }
        
        public static string PW_SyncOFF {
            get {
                return ResourceManager.GetString("PW_SyncOFF", resourceCulture);
            }
        }
        
        public static string PW_SyncON {
            get {
                return ResourceManager.GetString("PW_SyncON", resourceCulture);
            }
        }
        
        public static string Q_ShareSynchronizedForWrite {
            get {
                return ResourceManager.GetString("Q_ShareSynchronizedForWrite", resourceCulture);
            }
        }
        
        public static string QEF_Message {
            get {
                return ResourceManager.GetString("QEF_Message", resourceCulture);
            }
        }
        
        public static string QEF_Text {
            get {
                return ResourceManager.GetString("QEF_Text", resourceCulture);
            }
        }
        
        public static string QPFD_Retry {
            get {
                return ResourceManager.GetString("QPFD_Retry", resourceCulture);
            }
        }
        
        public static string QPFD_Transfer {
            get {
                return ResourceManager.GetString("QPFD_Transfer", resourceCulture);
            }
        }
        
        public static string RAE_AuthenticationException {
            get {
                return ResourceManager.GetString("RAE_AuthenticationException", resourceCulture);
            }
        }
        
        public static string RAE_AuthenticationException1 {
            get {
                return ResourceManager.GetString("RAE_AuthenticationException1", resourceCulture);
            }
        }
        
        public static string RAE_AuthorizationException {
            get {
                return ResourceManager.GetString("RAE_AuthorizationException", resourceCulture);
            }
        }
        
        public static string RAE_AuthorizationException1 {
            get {
                return ResourceManager.GetString("RAE_AuthorizationException1", resourceCulture);
            }
        }
        
        public static string RangeFrom1To1000ExceededError {
            get {
                return ResourceManager.GetString("RangeFrom1To1000ExceededError", resourceCulture);
            }
        }
        
        public static string RangeFrom1To100ExceededError {
            get {
                return ResourceManager.GetString("RangeFrom1To100ExceededError", resourceCulture);
            }
        }
        
        public static string RCSSE_ConcurrentSharingAndSynchronizationException {
            get {
                return ResourceManager.GetString("RCSSE_ConcurrentSharingAndSynchronizationException", resourceCulture);
            }
        }
        
        public static string RCSSE_ConcurrentSharingAndSynchronizationException1 {
            get {
                return ResourceManager.GetString("RCSSE_ConcurrentSharingAndSynchronizationException1", resourceCulture);
            }
        }
        
        public static string Read {
            get {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }
        
        public static string RecentVersionUpdateInProgress {
            get {
                return ResourceManager.GetString("RecentVersionUpdateInProgress", resourceCulture);
            }
        }
        
        public static string Recommend {
            get {
                return ResourceManager.GetString("Recommend", resourceCulture);
            }
        }
        
        public static string RecommendViaFaceBook {
            get {
                return ResourceManager.GetString("RecommendViaFaceBook", resourceCulture);
            }
        }
        
        public static string RecoveryDatabaseSettings {
            get {
                return ResourceManager.GetString("RecoveryDatabaseSettings", resourceCulture);
            }
        }
        
        public static string RecoverySucesfullyCompleted {
            get {
                return ResourceManager.GetString("RecoverySucesfullyCompleted", resourceCulture);
            }
        }
        
        public static string RecycleBin {
            get {
                return ResourceManager.GetString("RecycleBin", resourceCulture);
            }
        }
        
        public static string RecycleBinSubMenuTitle {
            get {
                return ResourceManager.GetString("RecycleBinSubMenuTitle", resourceCulture);
            }
        }
        
        public static string RecycleBinWorkspaceHeader {
            get {
                return ResourceManager.GetString("RecycleBinWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string RecycleBinWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("RecycleBinWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RefreshSheduleAndFilter {
            get {
                return ResourceManager.GetString("RefreshSheduleAndFilter", resourceCulture);
            }
        }
        
        public static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        public static string RegisterWindowTitle {
            get {
                return ResourceManager.GetString("RegisterWindowTitle", resourceCulture);
            }
        }
        
        public static string RegistrationFailedMessage {
            get {
                return ResourceManager.GetString("RegistrationFailedMessage", resourceCulture);
            }
        }
        
        public static string RelayCommandFailedInformation {
            get {
                return ResourceManager.GetString("RelayCommandFailedInformation", resourceCulture);
            }
        }
        
        public static string RemarksHeader {
            get {
                return ResourceManager.GetString("RemarksHeader", resourceCulture);
            }
        }
        
        public static string RemarksMessage {
            get {
                return ResourceManager.GetString("RemarksMessage", resourceCulture);
            }
        }
        
        public static string RememberFilePath {
            get {
                return ResourceManager.GetString("RememberFilePath", resourceCulture);
            }
        }
        
        public static string RemoteAccess {
            get {
                return ResourceManager.GetString("RemoteAccess", resourceCulture);
            }
        }
        
        public static string RemoteAccessAdministratorCheck {
            get {
                return ResourceManager.GetString("RemoteAccessAdministratorCheck", resourceCulture);
            }
        }
        
        public static string RemoteAccessAdministratorTooltip {
            get {
                return ResourceManager.GetString("RemoteAccessAdministratorTooltip", resourceCulture);
            }
        }
        
        public static string RemoteAccessPartnerCheck {
            get {
                return ResourceManager.GetString("RemoteAccessPartnerCheck", resourceCulture);
            }
        }
        
        public static string RemoteAccessPartnerTooltip {
            get {
                return ResourceManager.GetString("RemoteAccessPartnerTooltip", resourceCulture);
            }
        }
        
        public static string RemoteLocalization {
            get {
                return ResourceManager.GetString("RemoteLocalization", resourceCulture);
            }
        }
        
        public static string RemoteLogout {
            get {
                return ResourceManager.GetString("RemoteLogout", resourceCulture);
            }
        }
        
        public static string RemoteProperties {
            get {
                return ResourceManager.GetString("RemoteProperties", resourceCulture);
            }
        }
        
        public static string RemotingErrorInfo {
            get {
                return ResourceManager.GetString("RemotingErrorInfo", resourceCulture);
            }
        }
        
        public static string RemoveAfterSuccess {
            get {
                return ResourceManager.GetString("RemoveAfterSuccess", resourceCulture);
            }
        }
        
        public static string RemoveAll {
            get {
                return ResourceManager.GetString("RemoveAll", resourceCulture);
            }
        }
        
        public static string RemoveFiles {
            get {
                return ResourceManager.GetString("RemoveFiles", resourceCulture);
            }
        }
        
        public static string RemoveFilter {
            get {
                return ResourceManager.GetString("RemoveFilter", resourceCulture);
            }
        }
        
        public static string RemoveSchedule {
            get {
                return ResourceManager.GetString("RemoveSchedule", resourceCulture);
            }
        }
        
        public static string RemoveTask {
            get {
                return ResourceManager.GetString("RemoveTask", resourceCulture);
            }
        }
        
        public static string RemoveTrigger {
            get {
                return ResourceManager.GetString("RemoveTrigger", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string RenameFailed {
            get {
                return ResourceManager.GetString("RenameFailed", resourceCulture);
            }
        }
        
        public static string RepeatDuring {
            get {
                return ResourceManager.GetString("RepeatDuring", resourceCulture);
            }
        }
        
        public static string RepeatEvery {
            get {
                return ResourceManager.GetString("RepeatEvery", resourceCulture);
            }
        }
        
        public static string ReportMessageHint {
            get {
                return ResourceManager.GetString("ReportMessageHint", resourceCulture);
            }
        }
        
        public static string ReportSendingProblem {
            get {
                return ResourceManager.GetString("ReportSendingProblem", resourceCulture);
            }
        }
        
        public static string ReportSendingPrompt {
            get {
                return ResourceManager.GetString("ReportSendingPrompt", resourceCulture);
            }
        }
        
        public static string Resource_ {
            get {
                return ResourceManager.GetString("Resource_", resourceCulture);
            }
        }
        
        public static string RestartAppNow {
            get {
                return ResourceManager.GetString("RestartAppNow", resourceCulture);
            }
        }
        
        public static string RestartNeeded {
            get {
                return ResourceManager.GetString("RestartNeeded", resourceCulture);
            }
        }
        
        public static string RestartToApplyChanges {
            get {
                return ResourceManager.GetString("RestartToApplyChanges", resourceCulture);
            }
        }
        
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        public static string Restore1 {
            get {
                return ResourceManager.GetString("Restore1", resourceCulture);
            }
        }
        
        public static string RestoreFromIBard {
            get {
                return ResourceManager.GetString("RestoreFromIBard", resourceCulture);
            }
        }
        
        public static string RestoreFromLocalFiles {
            get {
                return ResourceManager.GetString("RestoreFromLocalFiles", resourceCulture);
            }
        }
        
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        public static string RHF_UnknownId {
            get {
                return ResourceManager.GetString("RHF_UnknownId", resourceCulture);
            }
        }
        
        public static string RHF_UnknownId1 {
            get {
                return ResourceManager.GetString("RHF_UnknownId1", resourceCulture);
            }
        }
        
        public static string RSPIVRE_NonnegativeValueExpected {
            get {
                return ResourceManager.GetString("RSPIVRE_NonnegativeValueExpected", resourceCulture);
            }
        }
        
        public static string RSPIVRE_NonnegativeValueExpected1 {
            get {
                return ResourceManager.GetString("RSPIVRE_NonnegativeValueExpected1", resourceCulture);
            }
        }
        
        public static string RSPIVRE_RSyncProtocolInvalidValueReceived {
            get {
                return ResourceManager.GetString("RSPIVRE_RSyncProtocolInvalidValueReceived", resourceCulture);
            }
        }
        
        public static string RSPIVRE_RSyncProtocolInvalidValueReceived1 {
            get {
                return ResourceManager.GetString("RSPIVRE_RSyncProtocolInvalidValueReceived1", resourceCulture);
            }
        }
        
        public static string RSSIE_RSyncServerInternalError {
            get {
                return ResourceManager.GetString("RSSIE_RSyncServerInternalError", resourceCulture);
            }
        }
        
        public static string RSSIE_RSyncServerInternalError1 {
            get {
                return ResourceManager.GetString("RSSIE_RSyncServerInternalError1", resourceCulture);
            }
        }
        
        public static string SAF_Add {
            get {
                return ResourceManager.GetString("SAF_Add", resourceCulture);
            }
        }
        
        public static string SAF_AddFolder {
            get {
                return ResourceManager.GetString("SAF_AddFolder", resourceCulture);
            }
        }
        
        public static string SAF_AddToFolderText {
            get {
                return ResourceManager.GetString("SAF_AddToFolderText", resourceCulture);
            }
        }
        
        public static string SAF_ChooseButton {
            get {
                return ResourceManager.GetString("SAF_ChooseButton", resourceCulture);
            }
        }
        
        public static string SAF_ChooseNode {
            get {
                return ResourceManager.GetString("SAF_ChooseNode", resourceCulture);
            }
        }
        
        public static string SAF_ImportKeyToEncrypt {
            get {
                return ResourceManager.GetString("SAF_ImportKeyToEncrypt", resourceCulture);
            }
        }
        
        public static string SAF_InvalidFolderName {
            get {
                return ResourceManager.GetString("SAF_InvalidFolderName", resourceCulture);
            }
        }
        
        public static string SAF_MoveToFolderText {
            get {
                return ResourceManager.GetString("SAF_MoveToFolderText", resourceCulture);
            }
        }
        
        public static string SAF_NewFolderName {
            get {
                return ResourceManager.GetString("SAF_NewFolderName", resourceCulture);
            }
        }
        
        public static string SAF_PathTooLong {
            get {
                return ResourceManager.GetString("SAF_PathTooLong", resourceCulture);
            }
        }
        
        public static string SAF_RestoreSyncToFolderText {
            get {
                return ResourceManager.GetString("SAF_RestoreSyncToFolderText", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SavePassword {
            get {
                return ResourceManager.GetString("SavePassword", resourceCulture);
            }
        }
        
        public static string SaveProxySettings {
            get {
                return ResourceManager.GetString("SaveProxySettings", resourceCulture);
            }
        }
        
        public static string SavingInProgress {
            get {
                return ResourceManager.GetString("SavingInProgress", resourceCulture);
            }
        }
        
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        public static string Schedule_MinimumValue {
            get {
                return ResourceManager.GetString("Schedule_MinimumValue", resourceCulture);
            }
        }
        
        public static string Schedule_TimeError {
            get {
                return ResourceManager.GetString("Schedule_TimeError", resourceCulture);
            }
        }
        
        public static string ScheduleLabelDetailsPanel {
            get {
                return ResourceManager.GetString("ScheduleLabelDetailsPanel", resourceCulture);
            }
        }
        
        public static string ScheduleNameAlreadyExists {
            get {
                return ResourceManager.GetString("ScheduleNameAlreadyExists", resourceCulture);
            }
        }
        
        public static string ScheduleNameCannotBeNull {
            get {
                return ResourceManager.GetString("ScheduleNameCannotBeNull", resourceCulture);
            }
        }
        
        public static string ScheduleNameLenghtLimitExceededError {
            get {
                return ResourceManager.GetString("ScheduleNameLenghtLimitExceededError", resourceCulture);
            }
        }
        
        public static string ScheduleNotFound {
            get {
                return ResourceManager.GetString("ScheduleNotFound", resourceCulture);
            }
        }
        
        public static string Scheduler_alert {
            get {
                return ResourceManager.GetString("Scheduler_alert", resourceCulture);
            }
        }
        
        public static string SchedulesWorkspaceHeader {
            get {
                return ResourceManager.GetString("SchedulesWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string SchedulesWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SchedulesWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string SCM_NotEnoughDiskSpaceToCreateSnapshot {
            get {
                return ResourceManager.GetString("SCM_NotEnoughDiskSpaceToCreateSnapshot", resourceCulture);
            }
        }
        
        public static string SCM_ShadowCopyManipulation {
            get {
                return ResourceManager.GetString("SCM_ShadowCopyManipulation", resourceCulture);
            }
        }
        
        public static string SCM_SnapshotDoesntContainFile {
            get {
                return ResourceManager.GetString("SCM_SnapshotDoesntContainFile", resourceCulture);
            }
        }
        
        public static string SCM_UnableToAccessShadowCopy {
            get {
                return ResourceManager.GetString("SCM_UnableToAccessShadowCopy", resourceCulture);
            }
        }
        
        public static string SCM_UnableToCreateWorkingCopy {
            get {
                return ResourceManager.GetString("SCM_UnableToCreateWorkingCopy", resourceCulture);
            }
        }
        
        public static string SCM_UserDecidedNotToDoShadowCopies {
            get {
                return ResourceManager.GetString("SCM_UserDecidedNotToDoShadowCopies", resourceCulture);
            }
        }
        
        public static string SCM_VSSNotRecognized {
            get {
                return ResourceManager.GetString("SCM_VSSNotRecognized", resourceCulture);
            }
        }
        
        public static string SCM_VSSOutOfResource {
            get {
                return ResourceManager.GetString("SCM_VSSOutOfResource", resourceCulture);
            }
        }
        
        public static string SCM_WaitingForResources {
            get {
                return ResourceManager.GetString("SCM_WaitingForResources", resourceCulture);
            }
        }
        
        public static string SCM_WorkingCopyAborted {
            get {
                return ResourceManager.GetString("SCM_WorkingCopyAborted", resourceCulture);
            }
        }
        
        public static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }
        
        public static string SearchResult {
            get {
                return ResourceManager.GetString("SearchResult", resourceCulture);
            }
        }
        
        public static string SearchStringTooShort {
            get {
                return ResourceManager.GetString("SearchStringTooShort", resourceCulture);
            }
        }
        
        public static string SeeMoreHistoryButtonDetailsPanel {
            get {
                return ResourceManager.GetString("SeeMoreHistoryButtonDetailsPanel", resourceCulture);
            }
        }
        
        public static string SelectComputersToLogout {
            get {
                return ResourceManager.GetString("SelectComputersToLogout", resourceCulture);
            }
        }
        
        public static string SelectDirectoryToSynchronize {
            get {
                return ResourceManager.GetString("SelectDirectoryToSynchronize", resourceCulture);
            }
        }
        
        public static string SelectedAccountBlocked {
            get {
                return ResourceManager.GetString("SelectedAccountBlocked", resourceCulture);
            }
        }
        
        public static string SelectedAccountSuspended {
            get {
                return ResourceManager.GetString("SelectedAccountSuspended", resourceCulture);
            }
        }
        
        public static string SelectedElementsDetailsPanel {
            get {
                return ResourceManager.GetString("SelectedElementsDetailsPanel", resourceCulture);
            }
        }
        
        public static string SelectFilesToBackup {
            get {
                return ResourceManager.GetString("SelectFilesToBackup", resourceCulture);
            }
        }
        
        public static string SelectFolder {
            get {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }
        
        public static string SelectTempFolderLocation {
            get {
                return ResourceManager.GetString("SelectTempFolderLocation", resourceCulture);
            }
        }
        
        public static string SelectToStart {
            get {
                return ResourceManager.GetString("SelectToStart", resourceCulture);
            }
        }
        
        public static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        public static string SendInvitationFailedMessage {
            get {
                return ResourceManager.GetString("SendInvitationFailedMessage", resourceCulture);
            }
        }
        
        public static string SendReport {
            get {
                return ResourceManager.GetString("SendReport", resourceCulture);
            }
        }
        
        public static string SER_AdminError {
            get {
                return ResourceManager.GetString("SER_AdminError", resourceCulture);
            }
        }
        
        public static string ServerConnectionFailedInfo {
            get {
                return ResourceManager.GetString("ServerConnectionFailedInfo", resourceCulture);
            }
        }
        
        public static string ServerSettings {
            get {
                return ResourceManager.GetString("ServerSettings", resourceCulture);
            }
        }
        
        public static string ServiceInitializationSplashText {
            get {
                return ResourceManager.GetString("ServiceInitializationSplashText", resourceCulture);
            }
        }
        
        public static string ServiceNotStartedTip1 {
            get {
                return ResourceManager.GetString("ServiceNotStartedTip1", resourceCulture);
            }
        }
        
        public static string ServiceNotStartedTip2 {
            get {
                return ResourceManager.GetString("ServiceNotStartedTip2", resourceCulture);
            }
        }
        
        public static string SessionExpired {
            get {
                return ResourceManager.GetString("SessionExpired", resourceCulture);
            }
        }
        
        public static string SessionLoggedOutException {
            get {
                return ResourceManager.GetString("SessionLoggedOutException", resourceCulture);
            }
        }
        
        public static string SetLogin {
            get {
                return ResourceManager.GetString("SetLogin", resourceCulture);
            }
        }
        
        public static string SettingsGroupText {
            get {
                return ResourceManager.GetString("SettingsGroupText", resourceCulture);
            }
        }
        
        public static string SettingsNetworkParameters {
            get {
                return ResourceManager.GetString("SettingsNetworkParameters", resourceCulture);
            }
        }
        
        public static string SettingsRunningOption {
            get {
                return ResourceManager.GetString("SettingsRunningOption", resourceCulture);
            }
        }
        
        public static string SettingsSyncHistoryOptions {
            get {
                return ResourceManager.GetString("SettingsSyncHistoryOptions", resourceCulture);
            }
        }
        
        public static string SettingsWorkspaceHeader {
            get {
                return ResourceManager.GetString("SettingsWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string SettingsWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SettingsWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string SFF_AddButton {
            get {
                return ResourceManager.GetString("SFF_AddButton", resourceCulture);
            }
        }
        
        public static string SFF_CannotShareFileToMyself {
            get {
                return ResourceManager.GetString("SFF_CannotShareFileToMyself", resourceCulture);
            }
        }
        
        public static string SFF_CannotShareSynchornizedFileWithWriteAccessMessage {
            get {
                return ResourceManager.GetString("SFF_CannotShareSynchornizedFileWithWriteAccessMessage", resourceCulture);
            }
        }
        
        public static string SFF_CloseButton {
            get {
                return ResourceManager.GetString("SFF_CloseButton", resourceCulture);
            }
        }
        
        public static string SFF_RemoveAllButton {
            get {
                return ResourceManager.GetString("SFF_RemoveAllButton", resourceCulture);
            }
        }
        
        public static string SFF_RemoveButton {
            get {
                return ResourceManager.GetString("SFF_RemoveButton", resourceCulture);
            }
        }
        
        public static string SFF_Text {
            get {
                return ResourceManager.GetString("SFF_Text", resourceCulture);
            }
        }
        
        public static string SFF_UserAlreadyAddedMessage {
            get {
                return ResourceManager.GetString("SFF_UserAlreadyAddedMessage", resourceCulture);
            }
        }
        
        public static string SharedByMeDataWorkspaceHeader {
            get {
                return ResourceManager.GetString("SharedByMeDataWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string SharedByMeDataWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SharedByMeDataWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string SharedByMeSubMenuTitle {
            get {
                return ResourceManager.GetString("SharedByMeSubMenuTitle", resourceCulture);
            }
        }
        
        public static string SharedInsideTitle {
            get {
                return ResourceManager.GetString("SharedInsideTitle", resourceCulture);
            }
        }
        
        public static string SharedMenuTitle {
            get {
                return ResourceManager.GetString("SharedMenuTitle", resourceCulture);
            }
        }
        
        public static string SharedOutsideCopyLink {
            get {
                return ResourceManager.GetString("SharedOutsideCopyLink", resourceCulture);
            }
        }
        
        public static string SharedOutsideExpirationDate {
            get {
                return ResourceManager.GetString("SharedOutsideExpirationDate", resourceCulture);
            }
        }
        
        public static string SharedOutsideLink {
            get {
                return ResourceManager.GetString("SharedOutsideLink", resourceCulture);
            }
        }
        
        public static string SharedOutsideLinkLabel {
            get {
                return ResourceManager.GetString("SharedOutsideLinkLabel", resourceCulture);
            }
        }
        
        public static string SharedOutsideLinkPassword {
            get {
                return ResourceManager.GetString("SharedOutsideLinkPassword", resourceCulture);
            }
        }
        
        public static string SharedWithMeDataWorkspaceHeader {
            get {
                return ResourceManager.GetString("SharedWithMeDataWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string SharedWithMeDataWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SharedWithMeDataWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string SharedWithMeSubMenuTitle {
            get {
                return ResourceManager.GetString("SharedWithMeSubMenuTitle", resourceCulture);
            }
        }
        
        public static string ShareInsideCommand {
            get {
                return ResourceManager.GetString("ShareInsideCommand", resourceCulture);
            }
        }
        
        public static string ShareInsideEmail {
            get {
                return ResourceManager.GetString("ShareInsideEmail", resourceCulture);
            }
        }
        
        public static string ShareList {
            get {
                return ResourceManager.GetString("ShareList", resourceCulture);
            }
        }
        
        public static string Sharing {
            get {
                return ResourceManager.GetString("Sharing", resourceCulture);
            }
        }
        
        public static string ShowAll {
            get {
                return ResourceManager.GetString("ShowAll", resourceCulture);
            }
        }
        
        public static string ShowInvitation {
            get {
                return ResourceManager.GetString("ShowInvitation", resourceCulture);
            }
        }
        
        public static string ShowModyficationDate {
            get {
                return ResourceManager.GetString("ShowModyficationDate", resourceCulture);
            }
        }
        
        public static string ShowOnMyComputer {
            get {
                return ResourceManager.GetString("ShowOnMyComputer", resourceCulture);
            }
        }
        
        public static string ShowPreviousVersions {
            get {
                return ResourceManager.GetString("ShowPreviousVersions", resourceCulture);
            }
        }
        
        public static string ShowSize {
            get {
                return ResourceManager.GetString("ShowSize", resourceCulture);
            }
        }
        
        public static string SIDTT_ConnectionLost {
            get {
                return ResourceManager.GetString("SIDTT_ConnectionLost", resourceCulture);
            }
        }
        
        public static string SkipDifferentialBackup {
            get {
                return ResourceManager.GetString("SkipDifferentialBackup", resourceCulture);
            }
        }
        
        public static string SMB_AccessDenied {
            get {
                return ResourceManager.GetString("SMB_AccessDenied", resourceCulture);
            }
        }
        
        public static string SMB_AnotherConnectionsConflict {
            get {
                return ResourceManager.GetString("SMB_AnotherConnectionsConflict", resourceCulture);
            }
        }
        
        public static string SMB_Authentication {
            get {
                return ResourceManager.GetString("SMB_Authentication", resourceCulture);
            }
        }
        
        public static string SMB_ChooseSmbPath {
            get {
                return ResourceManager.GetString("SMB_ChooseSmbPath", resourceCulture);
            }
        }
    }
}
