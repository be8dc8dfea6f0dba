namespace Languages {
    public partial class ResourceEs {

        public static string LOE_InvalidSession {
            get {
                return ResourceManager.GetString("LOE_InvalidSession", resourceCulture);
            }
        }

        public static string LOE_LicenceNotAccepted {
            get {
                return ResourceManager.GetString("LOE_LicenceNotAccepted", resourceCulture);
            }
        }

        public static string LOE_LicenceNotAccepted1 {
            get {
                return ResourceManager.GetString("LOE_LicenceNotAccepted1", resourceCulture);
            }
        }

        public static string LOE_LogOnError {
            get {
                return ResourceManager.GetString("LOE_LogOnError", resourceCulture);
            }
        }

        public static string LOE_SidAlreadyRegistered {
            get {
                return ResourceManager.GetString("LOE_SidAlreadyRegistered", resourceCulture);
            }
        }

        public static string LOE_SidAlreadyRegistered1 {
            get {
                return ResourceManager.GetString("LOE_SidAlreadyRegistered1", resourceCulture);
            }
        }

        public static string LOE_SidNumberExceed {
            get {
                return ResourceManager.GetString("LOE_SidNumberExceed", resourceCulture);
            }
        }

        public static string LOE_SidNumberExceed1 {
            get {
                return ResourceManager.GetString("LOE_SidNumberExceed1", resourceCulture);
            }
        }

        public static string LOF_ErrorOpeningBrowser {
            get {
                return ResourceManager.GetString("LOF_ErrorOpeningBrowser", resourceCulture);
            }
        }

        public static string LOF_ListDefaultProfilePostfix {
            get {
                return ResourceManager.GetString("LOF_ListDefaultProfilePostfix", resourceCulture);
            }
        }

        public static string LoggingSplashText {
            get {
                return ResourceManager.GetString("LoggingSplashText", resourceCulture);
            }
        }

        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }

        public static string LoginOrEmail {
            get {
                return ResourceManager.GetString("LoginOrEmail", resourceCulture);
            }
        }

        public static string LogoutConfirmationText {
            get {
                return ResourceManager.GetString("LogoutConfirmationText", resourceCulture);
            }
        }

        public static string LogoutConfirmationYesLabel {
            get {
                return ResourceManager.GetString("LogoutConfirmationYesLabel", resourceCulture);
            }
        }

        public static string LogsSendingFailedMessage {
            get {
                return ResourceManager.GetString("LogsSendingFailedMessage", resourceCulture);
            }
        }

        public static string LogsSendingFinish {
            get {
                return ResourceManager.GetString("LogsSendingFinish", resourceCulture);
            }
        }

        public static string LogsSendingInProgress {
            get {
                return ResourceManager.GetString("LogsSendingInProgress", resourceCulture);
            }
        }

        public static string MAF_Move {
            get {
                return ResourceManager.GetString("MAF_Move", resourceCulture);
            }
        }

        public static string MAF_NewSyncPlace {
            get {
                return ResourceManager.GetString("MAF_NewSyncPlace", resourceCulture);
            }
        }

        public static string MAF_OldSyncPlace {
            get {
                return ResourceManager.GetString("MAF_OldSyncPlace", resourceCulture);
            }
        }

        public static string MAF_SelectDistInfo {
            get {
                return ResourceManager.GetString("MAF_SelectDistInfo", resourceCulture);
            }
        }

        public static string MAF_Text {
            get {
                return ResourceManager.GetString("MAF_Text", resourceCulture);
            }
        }

        public static string MAF_Title {
            get {
                return ResourceManager.GetString("MAF_Title", resourceCulture);
            }
        }

        public static string MajorVersionAvaliable {
            get {
                return ResourceManager.GetString("MajorVersionAvaliable", resourceCulture);
            }
        }

        public static string MakingDumpTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("MakingDumpTransferGroupDetailedStatus", resourceCulture);
            }
        }

        public static string ManageSubaccounts {
            get {
                return ResourceManager.GetString("ManageSubaccounts", resourceCulture);
            }
        }

        public static string MangeProxy {
            get {
                return ResourceManager.GetString("MangeProxy", resourceCulture);
            }
        }

        public static string ManyFilesSelected {
            get {
                return ResourceManager.GetString("ManyFilesSelected", resourceCulture);
            }
        }

        public static string MaxSize {
            get {
                return ResourceManager.GetString("MaxSize", resourceCulture);
            }
        }

        public static string MC_DisableSynchronizationRootRequiredQuestion {
            get {
                return ResourceManager.GetString("MC_DisableSynchronizationRootRequiredQuestion", resourceCulture);
            }
        }

        public static string MegabytesAbbrev {
            get {
                return ResourceManager.GetString("MegabytesAbbrev", resourceCulture);
            }
        }

        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }

        public static string Messages {
            get {
                return ResourceManager.GetString("Messages", resourceCulture);
            }
        }

        public static string MF_AdvancedOptions {
            get {
                return ResourceManager.GetString("MF_AdvancedOptions", resourceCulture);
            }
        }

        public static string MF_CloseApplication {
            get {
                return ResourceManager.GetString("MF_CloseApplication", resourceCulture);
            }
        }

        public static string MF_ConfirmQuittingQuestion {
            get {
                return ResourceManager.GetString("MF_ConfirmQuittingQuestion", resourceCulture);
            }
        }

        public static string MF_Error {
            get {
                return ResourceManager.GetString("MF_Error", resourceCulture);
            }
        }

        public static string MF_IBardMessages {
            get {
                return ResourceManager.GetString("MF_IBardMessages", resourceCulture);
            }
        }

        public static string MF_LogOffText {
            get {
                return ResourceManager.GetString("MF_LogOffText", resourceCulture);
            }
        }

        public static string MF_LogOnText {
            get {
                return ResourceManager.GetString("MF_LogOnText", resourceCulture);
            }
        }

        public static string MF_NoConnection {
            get {
                return ResourceManager.GetString("MF_NoConnection", resourceCulture);
            }
        }

        public static string MF_Progress {
            get {
                return ResourceManager.GetString("MF_Progress", resourceCulture);
            }
        }

        public static string MF_Show {
            get {
                return ResourceManager.GetString("MF_Show", resourceCulture);
            }
        }

        public static string MF_TransferInProgressQuestion {
            get {
                return ResourceManager.GetString("MF_TransferInProgressQuestion", resourceCulture);
            }
        }

        public static string Minutes {
            get {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }

        public static string MissingArsRegulations {
            get {
                return ResourceManager.GetString("MissingArsRegulations", resourceCulture);
            }
        }

        public static string MonthlyOnSelectedDays {
            get {
                return ResourceManager.GetString("MonthlyOnSelectedDays", resourceCulture);
            }
        }

        public static string MonthlyRepeat {
            get {
                return ResourceManager.GetString("MonthlyRepeat", resourceCulture);
            }
        }

        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }

        public static string MoreFilesRemovalWarning {
            get {
                return ResourceManager.GetString("MoreFilesRemovalWarning", resourceCulture);
            }
        }

        public static string MostRecentRunTime {
            get {
                return ResourceManager.GetString("MostRecentRunTime", resourceCulture);
            }
        }

        public static string MP_CantMoveBackupedFolderToNotRelatedBackupedFolder {
            get {
                return ResourceManager.GetString("MP_CantMoveBackupedFolderToNotRelatedBackupedFolder", resourceCulture);
            }
        }

        public static string MP_CantMoveFilesNotMyFiles {
            get {
                return ResourceManager.GetString("MP_CantMoveFilesNotMyFiles", resourceCulture);
            }
        }

        public static string MP_CantMoveFilesOverIntoNotOwnedLocation {
            get {
                return ResourceManager.GetString("MP_CantMoveFilesOverIntoNotOwnedLocation", resourceCulture);
            }
        }

        public static string MP_CantMoveNonbackupedFolderToBackuped {
            get {
                return ResourceManager.GetString("MP_CantMoveNonbackupedFolderToBackuped", resourceCulture);
            }
        }

        public static string MP_CantMoveTransferedElement {
            get {
                return ResourceManager.GetString("MP_CantMoveTransferedElement", resourceCulture);
            }
        }

        public static string MP_CantOverwriteNotYoursFiles {
            get {
                return ResourceManager.GetString("MP_CantOverwriteNotYoursFiles", resourceCulture);
            }
        }

        public static string MP_Error_TryRewriteBackupedChildOfNonbackupedElement {
            get {
                return ResourceManager.GetString("MP_Error_TryRewriteBackupedChildOfNonbackupedElement", resourceCulture);
            }
        }

        public static string MSG_ApplicationAlreadyRunning {
            get {
                return ResourceManager.GetString("MSG_ApplicationAlreadyRunning", resourceCulture);
            }
        }

        public static string MSG_ConnectionFailed {
            get {
                return ResourceManager.GetString("MSG_ConnectionFailed", resourceCulture);
            }
        }

        public static string MSSQLServers {
            get {
                return ResourceManager.GetString("MSSQLServers", resourceCulture);
            }
        }

        public static string MY_FILES_DESCRIPTION {
            get {
                return ResourceManager.GetString("MY_FILES_DESCRIPTION", resourceCulture);
            }
        }

        public static string MyComputer {
            get {
                return ResourceManager.GetString("MyComputer", resourceCulture);
            }
        }

        public static string MyData {
            get {
                return ResourceManager.GetString("MyData", resourceCulture);
            }
        }

        public static string MyDataItemsList {
            get {
                return ResourceManager.GetString("MyDataItemsList", resourceCulture);
            }
        }

        public static string MyDataWorkspaceHeader {
            get {
                return ResourceManager.GetString("MyDataWorkspaceHeader", resourceCulture);
            }
        }

        public static string MyDataWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("MyDataWorkspaceSubHeader", resourceCulture);
            }
        }

        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string NameAndSurname {
            get {
                return ResourceManager.GetString("NameAndSurname", resourceCulture);
            }
        }

        public static string NeedMoreSpace {
            get {
                return ResourceManager.GetString("NeedMoreSpace", resourceCulture);
            }
        }

        public static string NetworkBackup {
            get {
                return ResourceManager.GetString("NetworkBackup", resourceCulture);
            }
        }

        public static string NetworkBackupHasDedicatedWizard {
            get {
                return ResourceManager.GetString("NetworkBackupHasDedicatedWizard", resourceCulture);
            }
        }

        public static string NetworkLocationBackupTooltip {
            get {
                return ResourceManager.GetString("NetworkLocationBackupTooltip", resourceCulture);
            }
        }

        public static string NewDatabaseName {
            get {
                return ResourceManager.GetString("NewDatabaseName", resourceCulture);
            }
        }

        public static string NewerVersionAvailableMessage {
            get {
                return ResourceManager.GetString("NewerVersionAvailableMessage", resourceCulture);
            }
        }

        public static string NewestVersion {
            get {
                return ResourceManager.GetString("NewestVersion", resourceCulture);
            }
        }

        public static string NewVersionNeedInstallInfo {
            get {
                return ResourceManager.GetString("NewVersionNeedInstallInfo", resourceCulture);
            }
        }

        public static string NextBackupRunTime {
            get {
                return ResourceManager.GetString("NextBackupRunTime", resourceCulture);
            }
        }

        public static string NFSM_StartMessage {
            get {
                return ResourceManager.GetString("NFSM_StartMessage", resourceCulture);
            }
        }

        public static string NFSM_SynchImportQuestion {
            get {
                return ResourceManager.GetString("NFSM_SynchImportQuestion", resourceCulture);
            }
        }

        public static string NI_LoggingInProgress {
            get {
                return ResourceManager.GetString("NI_LoggingInProgress", resourceCulture);
            }
        }

        public static string NIP {
            get {
                return ResourceManager.GetString("NIP", resourceCulture);
            }
        }

        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        public static string NoBackupFilesSelected {
            get {
                return ResourceManager.GetString("NoBackupFilesSelected", resourceCulture);
            }
        }

        public static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", resourceCulture);
            }
        }

        public static string NoCurrentTransfers {
            get {
                return ResourceManager.GetString("NoCurrentTransfers", resourceCulture);
            }
        }

        public static string NoDayOfTheMonthSelectedInTrigger {
            get {
                return ResourceManager.GetString("NoDayOfTheMonthSelectedInTrigger", resourceCulture);
            }
        }

        public static string NoDayOfTheWeekSelectedInTrigger {
            get {
                return ResourceManager.GetString("NoDayOfTheWeekSelectedInTrigger", resourceCulture);
            }
        }

        public static string NoDestinationFolderSelected {
            get {
                return ResourceManager.GetString("NoDestinationFolderSelected", resourceCulture);
            }
        }

        public static string NoDownloads {
            get {
                return ResourceManager.GetString("NoDownloads", resourceCulture);
            }
        }

        public static string NoFilter {
            get {
                return ResourceManager.GetString("NoFilter", resourceCulture);
            }
        }

        public static string NoHistoryLabelDetailsPanel {
            get {
                return ResourceManager.GetString("NoHistoryLabelDetailsPanel", resourceCulture);
            }
        }

        public static string NoItemsDetailsPanel {
            get {
                return ResourceManager.GetString("NoItemsDetailsPanel", resourceCulture);
            }
        }

        public static string NoPreviousVersions {
            get {
                return ResourceManager.GetString("NoPreviousVersions", resourceCulture);
            }
        }

        public static string NoPrivilagesToOpenFileInfo {
            get {
                return ResourceManager.GetString("NoPrivilagesToOpenFileInfo", resourceCulture);
            }
        }

        public static string NoResults {
            get {
                return ResourceManager.GetString("NoResults", resourceCulture);
            }
        }

        public static string NoServiceFound {
            get {
                return ResourceManager.GetString("NoServiceFound", resourceCulture);
            }
        }

        public static string NotAcceptablePath {
            get {
                return ResourceManager.GetString("NotAcceptablePath", resourceCulture);
            }
        }

        public static string NoTasksDefined {
            get {
                return ResourceManager.GetString("NoTasksDefined", resourceCulture);
            }
        }

        public static string NotCompressed {
            get {
                return ResourceManager.GetString("NotCompressed", resourceCulture);
            }
        }

        public static string NotCorrectLoginData {
            get {
                return ResourceManager.GetString("NotCorrectLoginData", resourceCulture);
            }
        }

        public static string NotCorrectMSISDN {
            get {
                return ResourceManager.GetString("NotCorrectMSISDN", resourceCulture);
            }
        }

        public static string NotEmptyFolderRemovalConfirm {
            get {
                return ResourceManager.GetString("NotEmptyFolderRemovalConfirm", resourceCulture);
            }
        }

        public static string NotificationBackupEmailHeader {
            get {
                return ResourceManager.GetString("NotificationBackupEmailHeader", resourceCulture);
            }
        }

        public static string NotificationBackupFinishedDelayed1Label {
            get {
                return ResourceManager.GetString("NotificationBackupFinishedDelayed1Label", resourceCulture);
            }
        }

        public static string NotificationBackupFinishedDelayed2Label {
            get {
                return ResourceManager.GetString("NotificationBackupFinishedDelayed2Label", resourceCulture);
            }
        }

        public static string NotificationBackupFinishedErrorLabel {
            get {
                return ResourceManager.GetString("NotificationBackupFinishedErrorLabel", resourceCulture);
            }
        }

        public static string NotificationBackupFinishedOkLabel {
            get {
                return ResourceManager.GetString("NotificationBackupFinishedOkLabel", resourceCulture);
            }
        }

        public static string NotificationBackupFinishedWarningLabel {
            get {
                return ResourceManager.GetString("NotificationBackupFinishedWarningLabel", resourceCulture);
            }
        }

        public static string NotificationBackupInformHeader {
            get {
                return ResourceManager.GetString("NotificationBackupInformHeader", resourceCulture);
            }
        }

        public static string NotificationBackupSmsHeader {
            get {
                return ResourceManager.GetString("NotificationBackupSmsHeader", resourceCulture);
            }
        }

        public static string NotificationBackupStartDelayedLabel {
            get {
                return ResourceManager.GetString("NotificationBackupStartDelayedLabel", resourceCulture);
            }
        }

        public static string NotificationBackupStartLabel {
            get {
                return ResourceManager.GetString("NotificationBackupStartLabel", resourceCulture);
            }
        }

        public static string NotificationBackupTitle {
            get {
                return ResourceManager.GetString("NotificationBackupTitle", resourceCulture);
            }
        }

        public static string Notifications {
            get {
                return ResourceManager.GetString("Notifications", resourceCulture);
            }
        }

        public static string NotificationsButtonDetailsPanel {
            get {
                return ResourceManager.GetString("NotificationsButtonDetailsPanel", resourceCulture);
            }
        }

        public static string NotificationsHeaderTooltip {
            get {
                return ResourceManager.GetString("NotificationsHeaderTooltip", resourceCulture);
            }
        }

        public static string NotificationsLabelDetailsPanel {
            get {
                return ResourceManager.GetString("NotificationsLabelDetailsPanel", resourceCulture);
            }
        }

        public static string NotifyPartnerOption {
            get {
                return ResourceManager.GetString("NotifyPartnerOption", resourceCulture);
            }
        }

        public static string NotifyPartnerSubHeader {
            get {
                return ResourceManager.GetString("NotifyPartnerSubHeader", resourceCulture);
            }
        }

        public static string NotifyPartnerTooltip {
            get {
                return ResourceManager.GetString("NotifyPartnerTooltip", resourceCulture);
            }
        }

        public static string NoTimeLimitAccount {
            get {
                return ResourceManager.GetString("NoTimeLimitAccount", resourceCulture);
            }
        }

        public static string NotSet {
            get {
                return ResourceManager.GetString("NotSet", resourceCulture);
            }
        }

        public static string NoUploads {
            get {
                return ResourceManager.GetString("NoUploads", resourceCulture);
            }
        }

        public static string OBCKP_AddAllDatabases {
            get {
                return ResourceManager.GetString("OBCKP_AddAllDatabases", resourceCulture);
            }
        }

        public static string OBCKP_AddDatabaseNameButton {
            get {
                return ResourceManager.GetString("OBCKP_AddDatabaseNameButton", resourceCulture);
            }
        }

        public static string OBCKP_AddDatabaseNameLabel {
            get {
                return ResourceManager.GetString("OBCKP_AddDatabaseNameLabel", resourceCulture);
            }
        }

        public static string OBCKP_AddSelectedDatabase {
            get {
                return ResourceManager.GetString("OBCKP_AddSelectedDatabase", resourceCulture);
            }
        }

        public static string OBCKP_AdvancedTabName {
            get {
                return ResourceManager.GetString("OBCKP_AdvancedTabName", resourceCulture);
            }
        }

        public static string OBCKP_AuthenticationGroupBoxLabel {
            get {
                return ResourceManager.GetString("OBCKP_AuthenticationGroupBoxLabel", resourceCulture);
            }
        }

        public static string OBCKP_AvailableDatabases {
            get {
                return ResourceManager.GetString("OBCKP_AvailableDatabases", resourceCulture);
            }
        }

        public static string OBCKP_BackupDifferential {
            get {
                return ResourceManager.GetString("OBCKP_BackupDifferential", resourceCulture);
            }
        }

        public static string OBCKP_BackupFull {
            get {
                return ResourceManager.GetString("OBCKP_BackupFull", resourceCulture);
            }
        }

        public static string OBCKP_BackupTypeGroupBoxLabel {
            get {
                return ResourceManager.GetString("OBCKP_BackupTypeGroupBoxLabel", resourceCulture);
            }
        }

        public static string OBCKP_Comment {
            get {
                return ResourceManager.GetString("OBCKP_Comment", resourceCulture);
            }
        }

        public static string OBCKP_ConnectionViewTabLabel {
            get {
                return ResourceManager.GetString("OBCKP_ConnectionViewTabLabel", resourceCulture);
            }
        }

        public static string OBCKP_CopyLimit {
            get {
                return ResourceManager.GetString("OBCKP_CopyLimit", resourceCulture);
            }
        }

        public static string OBCKP_CopyLimitErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_CopyLimitErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_DatabaseNameLabel {
            get {
                return ResourceManager.GetString("OBCKP_DatabaseNameLabel", resourceCulture);
            }
        }

        public static string OBCKP_DatabasesSelectionViewTabLabel {
            get {
                return ResourceManager.GetString("OBCKP_DatabasesSelectionViewTabLabel", resourceCulture);
            }
        }

        public static string OBCKP_IBardPathErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_IBardPathErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_LagDaysLabel {
            get {
                return ResourceManager.GetString("OBCKP_LagDaysLabel", resourceCulture);
            }
        }

        public static string OBCKP_LagErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_LagErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_LagHoursLabel {
            get {
                return ResourceManager.GetString("OBCKP_LagHoursLabel", resourceCulture);
            }
        }

        public static string OBCKP_LagLabel {
            get {
                return ResourceManager.GetString("OBCKP_LagLabel", resourceCulture);
            }
        }

        public static string OBCKP_LagMinutesLabel {
            get {
                return ResourceManager.GetString("OBCKP_LagMinutesLabel", resourceCulture);
            }
        }

        public static string OBCKP_LocalPathErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_LocalPathErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_PathsGroupBoxLabel {
            get {
                return ResourceManager.GetString("OBCKP_PathsGroupBoxLabel", resourceCulture);
            }
        }

        public static string OBCKP_PropertiesTabName {
            get {
                return ResourceManager.GetString("OBCKP_PropertiesTabName", resourceCulture);
            }
        }

        public static string OBCKP_RemoveAllDatabases {
            get {
                return ResourceManager.GetString("OBCKP_RemoveAllDatabases", resourceCulture);
            }
        }

        public static string OBCKP_RemoveSelectedDatabase {
            get {
                return ResourceManager.GetString("OBCKP_RemoveSelectedDatabase", resourceCulture);
            }
        }

        public static string OBCKP_ScheduleViewTabLabel {
            get {
                return ResourceManager.GetString("OBCKP_ScheduleViewTabLabel", resourceCulture);
            }
        }

        public static string OBCKP_SelectButton {
            get {
                return ResourceManager.GetString("OBCKP_SelectButton", resourceCulture);
            }
        }

        public static string OBCKP_SelectedDatabases {
            get {
                return ResourceManager.GetString("OBCKP_SelectedDatabases", resourceCulture);
            }
        }

        public static string OBCKP_SelectedDatabasesErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_SelectedDatabasesErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_SelectIBardPath {
            get {
                return ResourceManager.GetString("OBCKP_SelectIBardPath", resourceCulture);
            }
        }

        public static string OBCKP_SelectLocalDatabaseFolderInfo {
            get {
                return ResourceManager.GetString("OBCKP_SelectLocalDatabaseFolderInfo", resourceCulture);
            }
        }

        public static string OBCKP_SelectLocalPath {
            get {
                return ResourceManager.GetString("OBCKP_SelectLocalPath", resourceCulture);
            }
        }

        public static string OBCKP_SelectLogin {
            get {
                return ResourceManager.GetString("OBCKP_SelectLogin", resourceCulture);
            }
        }

        public static string OBCKP_SelectPassword {
            get {
                return ResourceManager.GetString("OBCKP_SelectPassword", resourceCulture);
            }
        }

        public static string OBCKP_SelectServer {
            get {
                return ResourceManager.GetString("OBCKP_SelectServer", resourceCulture);
            }
        }

        public static string OBCKP_ServerErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_ServerErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_ServerLoginErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_ServerLoginErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_ServerPasswordErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_ServerPasswordErrorMessage", resourceCulture);
            }
        }

        public static string OBCKP_SQLServerLabel {
            get {
                return ResourceManager.GetString("OBCKP_SQLServerLabel", resourceCulture);
            }
        }

        public static string OBCKP_Title {
            get {
                return ResourceManager.GetString("OBCKP_Title", resourceCulture);
            }
        }

        public static string OBCKP_UserAuthentication {
            get {
                return ResourceManager.GetString("OBCKP_UserAuthentication", resourceCulture);
            }
        }

        public static string OBCKP_WindowsAuthentication {
            get {
                return ResourceManager.GetString("OBCKP_WindowsAuthentication", resourceCulture);
            }
        }

        public static string OBEIF_InformationLabel {
            get {
                return ResourceManager.GetString("OBEIF_InformationLabel", resourceCulture);
            }
        }

        public static string OBEIF_Text {
            get {
                return ResourceManager.GetString("OBEIF_Text", resourceCulture);
            }
        }

        public static string OCLF_MigrationProgress {
            get {
                return ResourceManager.GetString("OCLF_MigrationProgress", resourceCulture);
            }
        }

        public static string OF_NoToAllButtonText {
            get {
                return ResourceManager.GetString("OF_NoToAllButtonText", resourceCulture);
            }
        }

        public static string OF_Question {
            get {
                return ResourceManager.GetString("OF_Question", resourceCulture);
            }
        }

        public static string OF_Text {
            get {
                return ResourceManager.GetString("OF_Text", resourceCulture);
            }
        }

        public static string OF_YesToAllButtonText {
            get {
                return ResourceManager.GetString("OF_YesToAllButtonText", resourceCulture);
            }
        }

        public static string OfDatabases {
            get {
                return ResourceManager.GetString("OfDatabases", resourceCulture);
            }
        }

        public static string OfDatabasesBackup {
            get {
                return ResourceManager.GetString("OfDatabasesBackup", resourceCulture);
            }
        }

        public static string OfDirectorySynchronization {
            get {
                return ResourceManager.GetString("OfDirectorySynchronization", resourceCulture);
            }
        }

        public static string OfFiles {
            get {
                return ResourceManager.GetString("OfFiles", resourceCulture);
            }
        }

        public static string OfFilesBackup {
            get {
                return ResourceManager.GetString("OfFilesBackup", resourceCulture);
            }
        }

        public static string OfSmb {
            get {
                return ResourceManager.GetString("OfSmb", resourceCulture);
            }
        }

        public static string Often {
            get {
                return ResourceManager.GetString("Often", resourceCulture);
            }
        }

        public static string OfWindowsNetwork {
            get {
                return ResourceManager.GetString("OfWindowsNetwork", resourceCulture);
            }
        }

        public static string OfWindowsNetworkBackup {
            get {
                return ResourceManager.GetString("OfWindowsNetworkBackup", resourceCulture);
            }
        }

        public static string OldCompanyName {
            get {
                return ResourceManager.GetString("OldCompanyName", resourceCulture);
            }
        }

        public static string ONAE_OperationNotAllowedException {
            get {
                return ResourceManager.GetString("ONAE_OperationNotAllowedException", resourceCulture);
            }
        }

        public static string ONAE_OperationNotAllowedException1 {
            get {
                return ResourceManager.GetString("ONAE_OperationNotAllowedException1", resourceCulture);
            }
        }

        public static string OnIdle {
            get {
                return ResourceManager.GetString("OnIdle", resourceCulture);
            }
        }

        public static string Only {
            get {
                return ResourceManager.GetString("Only", resourceCulture);
            }
        }

        public static string OpenFilesLocalization {
            get {
                return ResourceManager.GetString("OpenFilesLocalization", resourceCulture);
            }
        }

        public static string OperationFailedCriticalExceptionMessage {
            get {
                return ResourceManager.GetString("OperationFailedCriticalExceptionMessage", resourceCulture);
            }
        }

        public static string OperationFailedExceptionBecauseOfConnectionLostMessage {
            get {
                return ResourceManager.GetString("OperationFailedExceptionBecauseOfConnectionLostMessage", resourceCulture);
            }
        }

        public static string OperationFailedExceptionMessage {
            get {
                return ResourceManager.GetString("OperationFailedExceptionMessage", resourceCulture);
            }
        }

        public static string Optimal {
            get {
                return ResourceManager.GetString("Optimal", resourceCulture);
            }
        }

        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        public static string OrIn {
            get {
                return ResourceManager.GetString("OrIn", resourceCulture);
            }
        }

        public static string OtherOptions {
            get {
                return ResourceManager.GetString("OtherOptions", resourceCulture);
            }
        }

        public static string Others {
            get {
                return ResourceManager.GetString("Others", resourceCulture);
            }
        }

        public static string OutOf {
            get {
                return ResourceManager.GetString("OutOf", resourceCulture);
            }
        }

        public static string OverwriteDatabaseIfExists {
            get {
                return ResourceManager.GetString("OverwriteDatabaseIfExists", resourceCulture);
            }
        }

        public static string OverwriteVersionedFileWithDifferentEncryptionMessage {
            get {
                return ResourceManager.GetString("OverwriteVersionedFileWithDifferentEncryptionMessage", resourceCulture);
            }
        }

        public static string Owner {
            get {
                return ResourceManager.GetString("Owner", resourceCulture);
            }
        }

        public static string Partner {
            get {
                return ResourceManager.GetString("Partner", resourceCulture);
            }
        }

        public static string PartnerInvitationType {
            get {
                return ResourceManager.GetString("PartnerInvitationType", resourceCulture);
            }
        }

        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }

        public static string PathToFile {
            get {
                return ResourceManager.GetString("PathToFile", resourceCulture);
            }
        }

        public static string PCL_Exception {
            get {
                return ResourceManager.GetString("PCL_Exception", resourceCulture);
            }
        }

        public static string PermamentRemovalAfterXDaysPart1 {
            get {
                return ResourceManager.GetString("PermamentRemovalAfterXDaysPart1", resourceCulture);
            }
        }

        public static string PermamentRemovalAfterXDaysPart2LessThanOneDay {
            get {
                return ResourceManager.GetString("PermamentRemovalAfterXDaysPart2LessThanOneDay", resourceCulture);
            }
        }

        public static string PermamentRemovalAfterXDaysPart2ManyDays {
            get {
                return ResourceManager.GetString("PermamentRemovalAfterXDaysPart2ManyDays", resourceCulture);
            }
        }

        public static string PermamentRemovalAfterXDaysPart2OneDay {
            get {
                return ResourceManager.GetString("PermamentRemovalAfterXDaysPart2OneDay", resourceCulture);
            }
        }

        public static string Permissions {
            get {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }

        public static string PermissionsCheckRead {
            get {
                return ResourceManager.GetString("PermissionsCheckRead", resourceCulture);
            }
        }
    }
}
