namespace Languages {
    public partial class ResourcePl {
        
        public static string CompressUsingZIP {
            get {
                return ResourceManager.GetString("CompressUsingZIP", resourceCulture);
            }
        }
        
        public static string ComputerName {
            get {
                return ResourceManager.GetString("ComputerName", resourceCulture);
            }
        }
        
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteProfile {
            get {
                return ResourceManager.GetString("ConfirmDeleteProfile", resourceCulture);
            }
        }
        
        public static string ConnectingToServerInProgress {
            get {
                return ResourceManager.GetString("ConnectingToServerInProgress", resourceCulture);
            }
        }
        
        public static string ConnectingToSQLServerTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("ConnectingToSQLServerTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        public static string ConnectionLostInfo {
            get {
                return ResourceManager.GetString("ConnectionLostInfo", resourceCulture);
            }
        }
        
        public static string ConnectionSettings {
            get {
                return ResourceManager.GetString("ConnectionSettings", resourceCulture);
            }
        }
        
        public static string ConsultantsWillContactYou {
            get {
                return ResourceManager.GetString("ConsultantsWillContactYou", resourceCulture);
            }
        }
        
        public static string ConsultantsWorkingOnTask {
            get {
                return ResourceManager.GetString("ConsultantsWorkingOnTask", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyEmailToClipboard {
            get {
                return ResourceManager.GetString("CopyEmailToClipboard", resourceCulture);
            }
        }
        
        public static string CopyInBackgroundEnqueuedPopupInfo {
            get {
                return ResourceManager.GetString("CopyInBackgroundEnqueuedPopupInfo", resourceCulture);
            }
        }
        
        public static string CorporateAccountLabel {
            get {
                return ResourceManager.GetString("CorporateAccountLabel", resourceCulture);
            }
        }
        
        public static string CorporateInvitationType {
            get {
                return ResourceManager.GetString("CorporateInvitationType", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string CPB_ValueArgumentNotInRange {
            get {
                return ResourceManager.GetString("CPB_ValueArgumentNotInRange", resourceCulture);
            }
        }
        
        public static string CPF_MaxDownloadLabel {
            get {
                return ResourceManager.GetString("CPF_MaxDownloadLabel", resourceCulture);
            }
        }
        
        public static string CPF_MaxUploadLabel {
            get {
                return ResourceManager.GetString("CPF_MaxUploadLabel", resourceCulture);
            }
        }
        
        public static string CPF_Restore {
            get {
                return ResourceManager.GetString("CPF_Restore", resourceCulture);
            }
        }
        
        public static string CPF_RestoreDefaults {
            get {
                return ResourceManager.GetString("CPF_RestoreDefaults", resourceCulture);
            }
        }
        
        public static string CPF_Text {
            get {
                return ResourceManager.GetString("CPF_Text", resourceCulture);
            }
        }
        
        public static string CPF_Title {
            get {
                return ResourceManager.GetString("CPF_Title", resourceCulture);
            }
        }
        
        public static string CR_DeleteOperationRecovery {
            get {
                return ResourceManager.GetString("CR_DeleteOperationRecovery", resourceCulture);
            }
        }
        
        public static string CR_RenameOperationRecovery {
            get {
                return ResourceManager.GetString("CR_RenameOperationRecovery", resourceCulture);
            }
        }
        
        public static string CRE_EncryptionFileError {
            get {
                return ResourceManager.GetString("CRE_EncryptionFileError", resourceCulture);
            }
        }
        
        public static string CRE_EncryptionKeyNotFound {
            get {
                return ResourceManager.GetString("CRE_EncryptionKeyNotFound", resourceCulture);
            }
        }
        
        public static string CRYPT_Encrypt {
            get {
                return ResourceManager.GetString("CRYPT_Encrypt", resourceCulture);
            }
        }
        
        public static string CryptKeyWarning1 {
            get {
                return ResourceManager.GetString("CryptKeyWarning1", resourceCulture);
            }
        }
        
        public static string CryptKeyWarning2 {
            get {
                return ResourceManager.GetString("CryptKeyWarning2", resourceCulture);
            }
        }
        
        public static string CryptKeyWarning3 {
            get {
                return ResourceManager.GetString("CryptKeyWarning3", resourceCulture);
            }
        }
        
        public static string CS_NotLoggedIn {
            get {
                return ResourceManager.GetString("CS_NotLoggedIn", resourceCulture);
            }
        }
        
        public static string CS_NotLoggedIn1 {
            get {
                return ResourceManager.GetString("CS_NotLoggedIn1", resourceCulture);
            }
        }
        
        public static string CSTSE_CannotShareToSelfExceptionMessage {
            get {
                return ResourceManager.GetString("CSTSE_CannotShareToSelfExceptionMessage", resourceCulture);
            }
        }
        
        public static string CTP_AreYouSure {
            get {
                return ResourceManager.GetString("CTP_AreYouSure", resourceCulture);
            }
        }
        
        public static string CTP_OperationNotAllowed {
            get {
                return ResourceManager.GetString("CTP_OperationNotAllowed", resourceCulture);
            }
        }
        
        public static string CTP_TaskCreationDateColumnText {
            get {
                return ResourceManager.GetString("CTP_TaskCreationDateColumnText", resourceCulture);
            }
        }
        
        public static string CTP_TaskTypeDatabase {
            get {
                return ResourceManager.GetString("CTP_TaskTypeDatabase", resourceCulture);
            }
        }
        
        public static string CTP_TaskTypeFiles {
            get {
                return ResourceManager.GetString("CTP_TaskTypeFiles", resourceCulture);
            }
        }
        
        public static string CurrentTransfers {
            get {
                return ResourceManager.GetString("CurrentTransfers", resourceCulture);
            }
        }
        
        public static string CurrentVersion {
            get {
                return ResourceManager.GetString("CurrentVersion", resourceCulture);
            }
        }
        
        public static string CypherKeyLoadingTitle {
            get {
                return ResourceManager.GetString("CypherKeyLoadingTitle", resourceCulture);
            }
        }
        
        public static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        public static string DailyNotificationsSubHeader {
            get {
                return ResourceManager.GetString("DailyNotificationsSubHeader", resourceCulture);
            }
        }
        
        public static string DailyRepeat {
            get {
                return ResourceManager.GetString("DailyRepeat", resourceCulture);
            }
        }
        
        public static string DataBackup {
            get {
                return ResourceManager.GetString("DataBackup", resourceCulture);
            }
        }
        
        public static string DatabaseAlreadyExistsInfo {
            get {
                return ResourceManager.GetString("DatabaseAlreadyExistsInfo", resourceCulture);
            }
        }
        
        public static string DatabaseBackupOptions {
            get {
                return ResourceManager.GetString("DatabaseBackupOptions", resourceCulture);
            }
        }
        
        public static string DatabaseBackups {
            get {
                return ResourceManager.GetString("DatabaseBackups", resourceCulture);
            }
        }
        
        public static string DatabaseBackupTooltip {
            get {
                return ResourceManager.GetString("DatabaseBackupTooltip", resourceCulture);
            }
        }
        
        public static string DatabaseProperties {
            get {
                return ResourceManager.GetString("DatabaseProperties", resourceCulture);
            }
        }
        
        public static string Databases {
            get {
                return ResourceManager.GetString("Databases", resourceCulture);
            }
        }
        
        public static string DatabaseServer {
            get {
                return ResourceManager.GetString("DatabaseServer", resourceCulture);
            }
        }
        
        public static string DatabasesFirstUppercase {
            get {
                return ResourceManager.GetString("DatabasesFirstUppercase", resourceCulture);
            }
        }
        
        public static string DatabasesListingInProgress {
            get {
                return ResourceManager.GetString("DatabasesListingInProgress", resourceCulture);
            }
        }
        
        public static string DatabasesMask {
            get {
                return ResourceManager.GetString("DatabasesMask", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        public static string DB_ConnectionFailedException {
            get {
                return ResourceManager.GetString("DB_ConnectionFailedException", resourceCulture);
            }
        }
        
        public static string DB_DatabaseNotFoundException {
            get {
                return ResourceManager.GetString("DB_DatabaseNotFoundException", resourceCulture);
            }
        }
        
        public static string DB_MaxNumberExceededException {
            get {
                return ResourceManager.GetString("DB_MaxNumberExceededException", resourceCulture);
            }
        }
        
        public static string DbBackup {
            get {
                return ResourceManager.GetString("DbBackup", resourceCulture);
            }
        }
        
        public static string DBScheduleNotEfficient {
            get {
                return ResourceManager.GetString("DBScheduleNotEfficient", resourceCulture);
            }
        }
        
        public static string DE_CannotAddElement {
            get {
                return ResourceManager.GetString("DE_CannotAddElement", resourceCulture);
            }
        }
        
        public static string DE_DirectoryFromFile {
            get {
                return ResourceManager.GetString("DE_DirectoryFromFile", resourceCulture);
            }
        }
        
        public static string DE_LocalPathEmpty {
            get {
                return ResourceManager.GetString("DE_LocalPathEmpty", resourceCulture);
            }
        }
        
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        public static string DefaultBackupFolder {
            get {
                return ResourceManager.GetString("DefaultBackupFolder", resourceCulture);
            }
        }
        
        public static string DefaultDBScheduleName {
            get {
                return ResourceManager.GetString("DefaultDBScheduleName", resourceCulture);
            }
        }
        
        public static string DefaultFemale {
            get {
                return ResourceManager.GetString("DefaultFemale", resourceCulture);
            }
        }
        
        public static string DefaultFileScheduleName {
            get {
                return ResourceManager.GetString("DefaultFileScheduleName", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteFilterConfirmationText {
            get {
                return ResourceManager.GetString("DeleteFilterConfirmationText", resourceCulture);
            }
        }
        
        public static string DeleteMultipleTasksConfirmationText {
            get {
                return ResourceManager.GetString("DeleteMultipleTasksConfirmationText", resourceCulture);
            }
        }
        
        public static string DeleteScheduleConfirmationText {
            get {
                return ResourceManager.GetString("DeleteScheduleConfirmationText", resourceCulture);
            }
        }
        
        public static string DeleteServerTasksConfirmationText {
            get {
                return ResourceManager.GetString("DeleteServerTasksConfirmationText", resourceCulture);
            }
        }
        
        public static string DeleteTaskConfirmationText {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmationText", resourceCulture);
            }
        }
        
        public static string DeleteVersionConfirmationText {
            get {
                return ResourceManager.GetString("DeleteVersionConfirmationText", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DetailedInformations {
            get {
                return ResourceManager.GetString("DetailedInformations", resourceCulture);
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string DiffDBBackupPath {
            get {
                return ResourceManager.GetString("DiffDBBackupPath", resourceCulture);
            }
        }
        
        public static string DiffentialBackup {
            get {
                return ResourceManager.GetString("DiffentialBackup", resourceCulture);
            }
        }
        
        public static string Differential {
            get {
                return ResourceManager.GetString("Differential", resourceCulture);
            }
        }
        
        public static string DiffFileNotApplicableInfo {
            get {
                return ResourceManager.GetString("DiffFileNotApplicableInfo", resourceCulture);
            }
        }
        
        public static string DiffRestoreInProgress {
            get {
                return ResourceManager.GetString("DiffRestoreInProgress", resourceCulture);
            }
        }
        
        public static string DirectoryCreateInProgress {
            get {
                return ResourceManager.GetString("DirectoryCreateInProgress", resourceCulture);
            }
        }
        
        public static string DirectoryWithFileOverwriteAttempt {
            get {
                return ResourceManager.GetString("DirectoryWithFileOverwriteAttempt", resourceCulture);
            }
        }
        
        public static string DisableBackup {
            get {
                return ResourceManager.GetString("DisableBackup", resourceCulture);
            }
        }
        
        public static string DisableSynchronizationConfirm {
            get {
                return ResourceManager.GetString("DisableSynchronizationConfirm", resourceCulture);
            }
        }
        
        public static string DisplayOptions {
            get {
                return ResourceManager.GetString("DisplayOptions", resourceCulture);
            }
        }
        
        public static string DoAlternateDatabaseBackup {
            get {
                return ResourceManager.GetString("DoAlternateDatabaseBackup", resourceCulture);
            }
        }
        
        public static string DoDuringEvery {
            get {
                return ResourceManager.GetString("DoDuringEvery", resourceCulture);
            }
        }
        
        public static string DoFromDuringEvery {
            get {
                return ResourceManager.GetString("DoFromDuringEvery", resourceCulture);
            }
        }
        
        public static string DoFullBackup {
            get {
                return ResourceManager.GetString("DoFullBackup", resourceCulture);
            }
        }
        
        public static string DontShowInFuture {
            get {
                return ResourceManager.GetString("DontShowInFuture", resourceCulture);
            }
        }
        
        public static string DoOneFullBackup {
            get {
                return ResourceManager.GetString("DoOneFullBackup", resourceCulture);
            }
        }
        
        public static string DoOnlyDifferentialDBBackup {
            get {
                return ResourceManager.GetString("DoOnlyDifferentialDBBackup", resourceCulture);
            }
        }
        
        public static string DoOnlyFullDBBackup {
            get {
                return ResourceManager.GetString("DoOnlyFullDBBackup", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string DownloadData {
            get {
                return ResourceManager.GetString("DownloadData", resourceCulture);
            }
        }
        
        public static string DownloadDiffInfo {
            get {
                return ResourceManager.GetString("DownloadDiffInfo", resourceCulture);
            }
        }
        
        public static string DownloadFullInfo {
            get {
                return ResourceManager.GetString("DownloadFullInfo", resourceCulture);
            }
        }
        
        public static string DownloadSpeedLimit {
            get {
                return ResourceManager.GetString("DownloadSpeedLimit", resourceCulture);
            }
        }
        
        public static string DRBF_CancelAll {
            get {
                return ResourceManager.GetString("DRBF_CancelAll", resourceCulture);
            }
        }
        
        public static string DRBF_CancelAndDelete {
            get {
                return ResourceManager.GetString("DRBF_CancelAndDelete", resourceCulture);
            }
        }
        
        public static string DRBF_DoNothing {
            get {
                return ResourceManager.GetString("DRBF_DoNothing", resourceCulture);
            }
        }
        
        public static string DRBF_RecoverAll {
            get {
                return ResourceManager.GetString("DRBF_RecoverAll", resourceCulture);
            }
        }
        
        public static string DRBF_RecoverWithOverwrite {
            get {
                return ResourceManager.GetString("DRBF_RecoverWithOverwrite", resourceCulture);
            }
        }
        
        public static string DRBF_RecoveryPrompt {
            get {
                return ResourceManager.GetString("DRBF_RecoveryPrompt", resourceCulture);
            }
        }
        
        public static string DRBF_UncompletedOperationDescription {
            get {
                return ResourceManager.GetString("DRBF_UncompletedOperationDescription", resourceCulture);
            }
        }
        
        public static string Drive {
            get {
                return ResourceManager.GetString("Drive", resourceCulture);
            }
        }
        
        public static string DuringOnIdleTime {
            get {
                return ResourceManager.GetString("DuringOnIdleTime", resourceCulture);
            }
        }
        
        public static string DuringTransfer {
            get {
                return ResourceManager.GetString("DuringTransfer", resourceCulture);
            }
        }
        
        public static string E_Error {
            get {
                return ResourceManager.GetString("E_Error", resourceCulture);
            }
        }
        
        public static string EC_ClientLangVersionExpired {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionExpired", resourceCulture);
            }
        }
        
        public static string EC_ClientLangVersionExpired1 {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionExpired1", resourceCulture);
            }
        }
        
        public static string EC_ClientLangVersionNotExists {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionNotExists", resourceCulture);
            }
        }
        
        public static string EC_ClientLangVersionNotExists1 {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionNotExists1", resourceCulture);
            }
        }
        
        public static string EC_ClientVersionNotExists {
            get {
                return ResourceManager.GetString("EC_ClientVersionNotExists", resourceCulture);
            }
        }
        
        public static string EC_ClientVersionNotExists1 {
            get {
                return ResourceManager.GetString("EC_ClientVersionNotExists1", resourceCulture);
            }
        }
        
        public static string EC_LackOfTranslation {
            get {
                return ResourceManager.GetString("EC_LackOfTranslation", resourceCulture);
            }
        }
        
        public static string EC_LackOfTranslation1 {
            get {
                return ResourceManager.GetString("EC_LackOfTranslation1", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditDataButtonText {
            get {
                return ResourceManager.GetString("EditDataButtonText", resourceCulture);
            }
        }
        
        public static string EditInvitation {
            get {
                return ResourceManager.GetString("EditInvitation", resourceCulture);
            }
        }
        
        public static string EditSchedule {
            get {
                return ResourceManager.GetString("EditSchedule", resourceCulture);
            }
        }
        
        public static string ElementIsSynchronizedWarning {
            get {
                return ResourceManager.GetString("ElementIsSynchronizedWarning", resourceCulture);
            }
        }
        
        public static string ElementRemovalConfirm {
            get {
                return ResourceManager.GetString("ElementRemovalConfirm", resourceCulture);
            }
        }
        
        public static string EmailSended {
            get {
                return ResourceManager.GetString("EmailSended", resourceCulture);
            }
        }
        
        public static string EmptyPassword {
            get {
                return ResourceManager.GetString("EmptyPassword", resourceCulture);
            }
        }
        
        public static string EnableAnimations {
            get {
                return ResourceManager.GetString("EnableAnimations", resourceCulture);
            }
        }
        
        public static string EnableOverlays {
            get {
                return ResourceManager.GetString("EnableOverlays", resourceCulture);
            }
        }
        
        public static string EnableProxyCheckbox {
            get {
                return ResourceManager.GetString("EnableProxyCheckbox", resourceCulture);
            }
        }
        
        public static string EnableShadows {
            get {
                return ResourceManager.GetString("EnableShadows", resourceCulture);
            }
        }
        
        public static string EnableTransparency {
            get {
                return ResourceManager.GetString("EnableTransparency", resourceCulture);
            }
        }
        
        public static string EnableVirtualDrive {
            get {
                return ResourceManager.GetString("EnableVirtualDrive", resourceCulture);
            }
        }
        
        public static string EncryptionGenerateKeyButtonDetailsPanel {
            get {
                return ResourceManager.GetString("EncryptionGenerateKeyButtonDetailsPanel", resourceCulture);
            }
        }
        
        public static string EncryptionKeyNotSetDetailsPanel {
            get {
                return ResourceManager.GetString("EncryptionKeyNotSetDetailsPanel", resourceCulture);
            }
        }
        
        public static string EncryptionNotAvailable {
            get {
                return ResourceManager.GetString("EncryptionNotAvailable", resourceCulture);
            }
        }
        
        public static string EncryptionTipMessage {
            get {
                return ResourceManager.GetString("EncryptionTipMessage", resourceCulture);
            }
        }
        
        public static string EnterEMail {
            get {
                return ResourceManager.GetString("EnterEMail", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorFtpAncestorConflict {
            get {
                return ResourceManager.GetString("ErrorFtpAncestorConflict", resourceCulture);
            }
        }
        
        public static string ErrorFtpBackupAncestorConflict {
            get {
                return ResourceManager.GetString("ErrorFtpBackupAncestorConflict", resourceCulture);
            }
        }
        
        public static string ErrorFtpBackupDescendantConflict {
            get {
                return ResourceManager.GetString("ErrorFtpBackupDescendantConflict", resourceCulture);
            }
        }
        
        public static string ErrorFtpDescendantConflict {
            get {
                return ResourceManager.GetString("ErrorFtpDescendantConflict", resourceCulture);
            }
        }
        
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        public static string ErrorOccurred {
            get {
                return ResourceManager.GetString("ErrorOccurred", resourceCulture);
            }
        }
        
        public static string ErrorReport {
            get {
                return ResourceManager.GetString("ErrorReport", resourceCulture);
            }
        }
        
        public static string ErrorReportMessage {
            get {
                return ResourceManager.GetString("ErrorReportMessage", resourceCulture);
            }
        }
        
        public static string ErrorsOccured {
            get {
                return ResourceManager.GetString("ErrorsOccured", resourceCulture);
            }
        }
        
        public static string ET_SystemMessageWrapper {
            get {
                return ResourceManager.GetString("ET_SystemMessageWrapper", resourceCulture);
            }
        }
        
        public static string Every {
            get {
                return ResourceManager.GetString("Every", resourceCulture);
            }
        }
        
        public static string EveryDay {
            get {
                return ResourceManager.GetString("EveryDay", resourceCulture);
            }
        }
        
        public static string EveryMonth {
            get {
                return ResourceManager.GetString("EveryMonth", resourceCulture);
            }
        }
        
        public static string EveryWeek {
            get {
                return ResourceManager.GetString("EveryWeek", resourceCulture);
            }
        }
        
        public static string EX_CachedFileSystemExceptionMessage {
            get {
                return ResourceManager.GetString("EX_CachedFileSystemExceptionMessage", resourceCulture);
            }
        }
        
        public static string EX_CannotShareTwoFilesWithEqualNameToOneUserException {
            get {
                return ResourceManager.GetString("EX_CannotShareTwoFilesWithEqualNameToOneUserException", resourceCulture);
            }
        }
        
        public static string EX_IncorrectInputParameters {
            get {
                return ResourceManager.GetString("EX_IncorrectInputParameters", resourceCulture);
            }
        }
        
        public static string EX_SessionForciblyClosed {
            get {
                return ResourceManager.GetString("EX_SessionForciblyClosed", resourceCulture);
            }
        }
        
        public static string EX_SessionLimitExceeded {
            get {
                return ResourceManager.GetString("EX_SessionLimitExceeded", resourceCulture);
            }
        }
        
        public static string EX_UnknownErrorMessage {
            get {
                return ResourceManager.GetString("EX_UnknownErrorMessage", resourceCulture);
            }
        }
        
        public static string EX_UnknownInternalPriorityExceptionMessage {
            get {
                return ResourceManager.GetString("EX_UnknownInternalPriorityExceptionMessage", resourceCulture);
            }
        }
        
        public static string EX_UnknownPriorityExceptionMessage {
            get {
                return ResourceManager.GetString("EX_UnknownPriorityExceptionMessage", resourceCulture);
            }
        }
        
        public static string Example {
            get {
                return ResourceManager.GetString("Example", resourceCulture);
            }
        }
        
        public static string ExceptionDuringReadText {
            get {
                return ResourceManager.GetString("ExceptionDuringReadText", resourceCulture);
            }
        }
        
        public static string ExitApplication {
            get {
                return ResourceManager.GetString("ExitApplication", resourceCulture);
            }
        }
        
        public static string Expand {
            get {
                return ResourceManager.GetString("Expand", resourceCulture);
            }
        }
        
        public static string ExpandNow {
            get {
                return ResourceManager.GetString("ExpandNow", resourceCulture);
            }
        }
        
        public static string Extend {
            get {
                return ResourceManager.GetString("Extend", resourceCulture);
            }
        }
        
        public static string Extensions {
            get {
                return ResourceManager.GetString("Extensions", resourceCulture);
            }
        }
        
        public static string ExtTTState_Completed {
            get {
                return ResourceManager.GetString("ExtTTState_Completed", resourceCulture);
            }
        }
        
        public static string ExtTTState_Connecting {
            get {
                return ResourceManager.GetString("ExtTTState_Connecting", resourceCulture);
            }
        }
        
        public static string ExtTTState_EvaluatingStreamSize {
            get {
                return ResourceManager.GetString("ExtTTState_EvaluatingStreamSize", resourceCulture);
            }
        }
        
        public static string ExtTTState_Stopped {
            get {
                return ResourceManager.GetString("ExtTTState_Stopped", resourceCulture);
            }
        }
        
        public static string ExtTTState_Transferring {
            get {
                return ResourceManager.GetString("ExtTTState_Transferring", resourceCulture);
            }
        }
        
        public static string ExtTTState_Waiting {
            get {
                return ResourceManager.GetString("ExtTTState_Waiting", resourceCulture);
            }
        }
        
        public static string ExtTTState_WaitingForStream {
            get {
                return ResourceManager.GetString("ExtTTState_WaitingForStream", resourceCulture);
            }
        }
        
        public static string FacadeNotLoggedIn {
            get {
                return ResourceManager.GetString("FacadeNotLoggedIn", resourceCulture);
            }
        }
        
        public static string Facebook {
            get {
                return ResourceManager.GetString("Facebook", resourceCulture);
            }
        }
        
        public static string FADE_FileAccessDenied {
            get {
                return ResourceManager.GetString("FADE_FileAccessDenied", resourceCulture);
            }
        }
        
        public static string FADE_FileAccessDenied1 {
            get {
                return ResourceManager.GetString("FADE_FileAccessDenied1", resourceCulture);
            }
        }
        
        public static string FADE_FunctionAccessDenied {
            get {
                return ResourceManager.GetString("FADE_FunctionAccessDenied", resourceCulture);
            }
        }
        
        public static string FADE_FunctionAccessDenied1 {
            get {
                return ResourceManager.GetString("FADE_FunctionAccessDenied1", resourceCulture);
            }
        }
        
        public static string FAEE_FileAlreadyExists {
            get {
                return ResourceManager.GetString("FAEE_FileAlreadyExists", resourceCulture);
            }
        }
        
        public static string FAEE_FileAlreadyExists1 {
            get {
                return ResourceManager.GetString("FAEE_FileAlreadyExists1", resourceCulture);
            }
        }
        
        public static string FAQHeader {
            get {
                return ResourceManager.GetString("FAQHeader", resourceCulture);
            }
        }
        
        public static string FAQMessage {
            get {
                return ResourceManager.GetString("FAQMessage", resourceCulture);
            }
        }
        
        public static string FAW_FidNotSpecified {
            get {
                return ResourceManager.GetString("FAW_FidNotSpecified", resourceCulture);
            }
        }
        
        public static string FAW_RaNotSpecified {
            get {
                return ResourceManager.GetString("FAW_RaNotSpecified", resourceCulture);
            }
        }
        
        public static string FAW_WaNotSpecified {
            get {
                return ResourceManager.GetString("FAW_WaNotSpecified", resourceCulture);
            }
        }
        
        public static string FE_AccessDenied {
            get {
                return ResourceManager.GetString("FE_AccessDenied", resourceCulture);
            }
        }
        
        public static string FE_AccountQuotaExceeded {
            get {
                return ResourceManager.GetString("FE_AccountQuotaExceeded", resourceCulture);
            }
        }
        
        public static string FE_AccountQuotaExceeded1 {
            get {
                return ResourceManager.GetString("FE_AccountQuotaExceeded1", resourceCulture);
            }
        }
        
        public static string FE_Default {
            get {
                return ResourceManager.GetString("FE_Default", resourceCulture);
            }
        }
        
        public static string FE_Error {
            get {
                return ResourceManager.GetString("FE_Error", resourceCulture);
            }
        }
        
        public static string FE_FileNotFound {
            get {
                return ResourceManager.GetString("FE_FileNotFound", resourceCulture);
            }
        }
        
        public static string FE_FileNotFound1 {
            get {
                return ResourceManager.GetString("FE_FileNotFound1", resourceCulture);
            }
        }
        
        public static string FE_InvalidFileName {
            get {
                return ResourceManager.GetString("FE_InvalidFileName", resourceCulture);
            }
        }
        
        public static string FE_InvalidPath {
            get {
                return ResourceManager.GetString("FE_InvalidPath", resourceCulture);
            }
        }
        
        public static string FE_InvalidPath1 {
            get {
                return ResourceManager.GetString("FE_InvalidPath1", resourceCulture);
            }
        }
        
        public static string FE_ParentNotFound {
            get {
                return ResourceManager.GetString("FE_ParentNotFound", resourceCulture);
            }
        }
        
        public static string FE_PathTooLong {
            get {
                return ResourceManager.GetString("FE_PathTooLong", resourceCulture);
            }
        }
        
        public static string FE_PathTooLong1 {
            get {
                return ResourceManager.GetString("FE_PathTooLong1", resourceCulture);
            }
        }
        
        public static string FE_UserNotFound {
            get {
                return ResourceManager.GetString("FE_UserNotFound", resourceCulture);
            }
        }
        
        public static string FEM_TaskDownload {
            get {
                return ResourceManager.GetString("FEM_TaskDownload", resourceCulture);
            }
        }
        
        public static string FEM_TaskDownload1 {
            get {
                return ResourceManager.GetString("FEM_TaskDownload1", resourceCulture);
            }
        }
        
        public static string FEM_TaskExecuteLocally {
            get {
                return ResourceManager.GetString("FEM_TaskExecuteLocally", resourceCulture);
            }
        }
        
        public static string FEM_TaskExecuteLocally1 {
            get {
                return ResourceManager.GetString("FEM_TaskExecuteLocally1", resourceCulture);
            }
        }
        
        public static string FileAlreadyExistWWW1 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW1", resourceCulture);
            }
        }
        
        public static string FileAlreadyExistWWW2 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW2", resourceCulture);
            }
        }
        
        public static string FileBackup {
            get {
                return ResourceManager.GetString("FileBackup", resourceCulture);
            }
        }
        
        public static string FileBackupDisable {
            get {
                return ResourceManager.GetString("FileBackupDisable", resourceCulture);
            }
        }
        
        public static string FileBackupTooltip {
            get {
                return ResourceManager.GetString("FileBackupTooltip", resourceCulture);
            }
        }
        
        public static string FileGroupPermissions {
            get {
                return ResourceManager.GetString("FileGroupPermissions", resourceCulture);
            }
        }
        
        public static string FileIsUncompleted {
            get {
                return ResourceManager.GetString("FileIsUncompleted", resourceCulture);
            }
        }
        
        public static string FileMask {
            get {
                return ResourceManager.GetString("FileMask", resourceCulture);
            }
        }
        
        public static string FileOrDirectoryAlreadyExists {
            get {
                return ResourceManager.GetString("FileOrDirectoryAlreadyExists", resourceCulture);
            }
        }
        
        public static string FileOthersPermissions {
            get {
                return ResourceManager.GetString("FileOthersPermissions", resourceCulture);
            }
        }
        
        public static string FileRemovalWarning {
            get {
                return ResourceManager.GetString("FileRemovalWarning", resourceCulture);
            }
        }
        
        public static string FILES_CREATE_FOLDER_BUTTON {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_BUTTON", resourceCulture);
            }
        }
        
        public static string FILES_CREATE_FOLDER_WARNING {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_WARNING", resourceCulture);
            }
        }
    }
}
