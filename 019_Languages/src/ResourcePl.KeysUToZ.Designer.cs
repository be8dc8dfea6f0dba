#pragma warning disable 1591

namespace Languages {
    
    
    public partial class ResourcePl {
        
        public static string UIF_ClientExpiredLinkMessage {
            get {
                return ResourceManager.GetString("UIF_ClientExpiredLinkMessage", resourceCulture);
            }
        }
        
        public static string UIF_ClientExpiredQuit {
            get {
                return ResourceManager.GetString("UIF_ClientExpiredQuit", resourceCulture);
            }
        }
        
        public static string UIF_CurrentIsNewest {
            get {
                return ResourceManager.GetString("UIF_CurrentIsNewest", resourceCulture);
            }
        }
        
        public static string UIF_CurrentIsNewestDetails {
            get {
                return ResourceManager.GetString("UIF_CurrentIsNewestDetails", resourceCulture);
            }
        }
        
        public static string UIF_DownloadNewVersion {
            get {
                return ResourceManager.GetString("UIF_DownloadNewVersion", resourceCulture);
            }
        }
        
        public static string UIF_NewVersion {
            get {
                return ResourceManager.GetString("UIF_NewVersion", resourceCulture);
            }
        }
        
        public static string UIF_Title {
            get {
                return ResourceManager.GetString("UIF_Title", resourceCulture);
            }
        }
        
        public static string UIF_TitleHeader {
            get {
                return ResourceManager.GetString("UIF_TitleHeader", resourceCulture);
            }
        }
        
        public static string UITT_IsFolderException {
            get {
                return ResourceManager.GetString("UITT_IsFolderException", resourceCulture);
            }
        }
        
        public static string UITT_RemotePathException {
            get {
                return ResourceManager.GetString("UITT_RemotePathException", resourceCulture);
            }
        }
        
        public static string UITT_TasksException {
            get {
                return ResourceManager.GetString("UITT_TasksException", resourceCulture);
            }
        }
        
        public static string UntilTime {
            get {
                return ResourceManager.GetString("UntilTime", resourceCulture);
            }
        }
        
        public static string UploadSpeedLimit {
            get {
                return ResourceManager.GetString("UploadSpeedLimit", resourceCulture);
            }
        }
        
        public static string URL_AutoLogin {
            get {
                return ResourceManager.GetString("URL_AutoLogin", resourceCulture);
            }
        }
        
        public static string URL_AutoLogin1 {
            get {
                return ResourceManager.GetString("URL_AutoLogin1", resourceCulture);
            }
        }
        
        public static string URL_ChangeEmail {
            get {
                return ResourceManager.GetString("URL_ChangeEmail", resourceCulture);
            }
        }
        
        public static string URL_ChangePassword {
            get {
                return ResourceManager.GetString("URL_ChangePassword", resourceCulture);
            }
        }
        
        public static string URL_CreateAccount {
            get {
                return ResourceManager.GetString("URL_CreateAccount", resourceCulture);
            }
        }
        
        public static string URL_DBScheduleNotEfficient {
            get {
                return ResourceManager.GetString("URL_DBScheduleNotEfficient", resourceCulture);
            }
        }
        
        public static string URL_DownloadCymeVel {
            get {
                return ResourceManager.GetString("URL_DownloadCymeVel", resourceCulture);
            }
        }
        
        public static string URL_EditProfileInfo {
            get {
                return ResourceManager.GetString("URL_EditProfileInfo", resourceCulture);
            }
        }
        
        public static string URL_EmptySQLServerDatabasesList {
            get {
                return ResourceManager.GetString("URL_EmptySQLServerDatabasesList", resourceCulture);
            }
        }
        
        public static string URL_FaqWebPage {
            get {
                return ResourceManager.GetString("URL_FaqWebPage", resourceCulture);
            }
        }
        
        public static string URL_HELP_MAIL {
            get {
                return ResourceManager.GetString("URL_HELP_MAIL", resourceCulture);
            }
        }
        
        public static string URL_InsideSharingLinkFormat {
            get {
                return ResourceManager.GetString("URL_InsideSharingLinkFormat", resourceCulture);
            }
        }
        
        public static string URL_MyDysk_autoLogin {
            get {
                return ResourceManager.GetString("URL_MyDysk_autoLogin", resourceCulture);
            }
        }
        
        public static string URL_MyDysk_downloadApp {
            get {
                return ResourceManager.GetString("URL_MyDysk_downloadApp", resourceCulture);
            }
        }
        
        public static string URL_MyDysk_faq {
            get {
                return ResourceManager.GetString("URL_MyDysk_faq", resourceCulture);
            }
        }
        
        public static string URL_MyDysk_insideSharingLinkFormat {
            get {
                return ResourceManager.GetString("URL_MyDysk_insideSharingLinkFormat", resourceCulture);
            }
        }
        
        public static string URL_MyDysk_sharingLinkFormat {
            get {
                return ResourceManager.GetString("URL_MyDysk_sharingLinkFormat", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_autoLogin {
            get {
                return ResourceManager.GetString("URL_ProDysk_autoLogin", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_downloadApp {
            get {
                return ResourceManager.GetString("URL_ProDysk_downloadApp", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_faq {
            get {
                return ResourceManager.GetString("URL_ProDysk_faq", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_help {
            get {
                return ResourceManager.GetString("URL_ProDysk_help", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_insideSharingLinkFormat {
            get {
                return ResourceManager.GetString("URL_ProDysk_insideSharingLinkFormat", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_market {
            get {
                return ResourceManager.GetString("URL_ProDysk_market", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_password {
            get {
                return ResourceManager.GetString("URL_ProDysk_password", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_registration {
            get {
                return ResourceManager.GetString("URL_ProDysk_registration", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_sharingLinkFormat {
            get {
                return ResourceManager.GetString("URL_ProDysk_sharingLinkFormat", resourceCulture);
            }
        }
        
        public static string URL_ProDysk_upgradeAccountType {
            get {
                return ResourceManager.GetString("URL_ProDysk_upgradeAccountType", resourceCulture);
            }
        }
        
        public static string URL_QuickRegister {
            get {
                return ResourceManager.GetString("URL_QuickRegister", resourceCulture);
            }
        }
        
        public static string URL_RecoverCymeVelPassword {
            get {
                return ResourceManager.GetString("URL_RecoverCymeVelPassword", resourceCulture);
            }
        }
        
        public static string URL_SharingLinkFormat {
            get {
                return ResourceManager.GetString("URL_SharingLinkFormat", resourceCulture);
            }
        }
        
        public static string URL_SQLListEmptyFaqURL {
            get {
                return ResourceManager.GetString("URL_SQLListEmptyFaqURL", resourceCulture);
            }
        }
        
        public static string URL_UpgradeAccountType {
            get {
                return ResourceManager.GetString("URL_UpgradeAccountType", resourceCulture);
            }
        }
        
        public static string UrlMarket {
            get {
                return ResourceManager.GetString("UrlMarket", resourceCulture);
            }
        }
        
        public static string UrlPricing {
            get {
                return ResourceManager.GetString("UrlPricing", resourceCulture);
            }
        }
        
        public static string UseCreator {
            get {
                return ResourceManager.GetString("UseCreator", resourceCulture);
            }
        }
        
        public static string Used {
            get {
                return ResourceManager.GetString("Used", resourceCulture);
            }
        }
        
        public static string UserGuide {
            get {
                return ResourceManager.GetString("UserGuide", resourceCulture);
            }
        }
        
        public static string UseRMB {
            get {
                return ResourceManager.GetString("UseRMB", resourceCulture);
            }
        }
        
        public static string UserMenuProfile {
            get {
                return ResourceManager.GetString("UserMenuProfile", resourceCulture);
            }
        }
        
        public static string UsersDeleteHint {
            get {
                return ResourceManager.GetString("UsersDeleteHint", resourceCulture);
            }
        }
        
        public static string UsersFormUsername {
            get {
                return ResourceManager.GetString("UsersFormUsername", resourceCulture);
            }
        }
        
        public static string UseVSSCheckboxText {
            get {
                return ResourceManager.GetString("UseVSSCheckboxText", resourceCulture);
            }
        }
        
        public static string UseVSSGroupText {
            get {
                return ResourceManager.GetString("UseVSSGroupText", resourceCulture);
            }
        }
        
        public static string UTT_ParentPathNotExists {
            get {
                return ResourceManager.GetString("UTT_ParentPathNotExists", resourceCulture);
            }
        }
        
        public static string UW_Apply {
            get {
                return ResourceManager.GetString("UW_Apply", resourceCulture);
            }
        }
        
        public static string UW_Cancel {
            get {
                return ResourceManager.GetString("UW_Cancel", resourceCulture);
            }
        }
        
        public static string UW_Close {
            get {
                return ResourceManager.GetString("UW_Close", resourceCulture);
            }
        }
        
        public static string UW_Error {
            get {
                return ResourceManager.GetString("UW_Error", resourceCulture);
            }
        }
        
        public static string UW_FileName {
            get {
                return ResourceManager.GetString("UW_FileName", resourceCulture);
            }
        }
        
        public static string UW_Information {
            get {
                return ResourceManager.GetString("UW_Information", resourceCulture);
            }
        }
        
        public static string UW_Login {
            get {
                return ResourceManager.GetString("UW_Login", resourceCulture);
            }
        }
        
        public static string UW_NewElementName {
            get {
                return ResourceManager.GetString("UW_NewElementName", resourceCulture);
            }
        }
        
        public static string UW_No {
            get {
                return ResourceManager.GetString("UW_No", resourceCulture);
            }
        }
        
        public static string UW_NoLimits {
            get {
                return ResourceManager.GetString("UW_NoLimits", resourceCulture);
            }
        }
        
        public static string UW_OK {
            get {
                return ResourceManager.GetString("UW_OK", resourceCulture);
            }
        }
        
        public static string UW_Omit {
            get {
                return ResourceManager.GetString("UW_Omit", resourceCulture);
            }
        }
        
        public static string UW_Retry {
            get {
                return ResourceManager.GetString("UW_Retry", resourceCulture);
            }
        }
        
        public static string UW_Warning {
            get {
                return ResourceManager.GetString("UW_Warning", resourceCulture);
            }
        }
        
        public static string UW_Yes {
            get {
                return ResourceManager.GetString("UW_Yes", resourceCulture);
            }
        }
        
        public static string ValidatesOnExceptionMessage {
            get {
                return ResourceManager.GetString("ValidatesOnExceptionMessage", resourceCulture);
            }
        }
        
        public static string ValidUntilMessage {
            get {
                return ResourceManager.GetString("ValidUntilMessage", resourceCulture);
            }
        }
        
        public static string VD_MySharedFilesDirName {
            get {
                return ResourceManager.GetString("VD_MySharedFilesDirName", resourceCulture);
            }
        }
        
        public static string VD_MySharedFilesDirName1 {
            get {
                return ResourceManager.GetString("VD_MySharedFilesDirName1", resourceCulture);
            }
        }
        
        public static string VD_OthersSharedFilesDirName {
            get {
                return ResourceManager.GetString("VD_OthersSharedFilesDirName", resourceCulture);
            }
        }
        
        public static string VD_OthersSharedFilesDirName1 {
            get {
                return ResourceManager.GetString("VD_OthersSharedFilesDirName1", resourceCulture);
            }
        }
        
        public static string VD_Root {
            get {
                return ResourceManager.GetString("VD_Root", resourceCulture);
            }
        }
        
        public static string VD_Root1 {
            get {
                return ResourceManager.GetString("VD_Root1", resourceCulture);
            }
        }
        
        public static string VD_StatusException {
            get {
                return ResourceManager.GetString("VD_StatusException", resourceCulture);
            }
        }
        
        public static string VD_WriteOperationDenied {
            get {
                return ResourceManager.GetString("VD_WriteOperationDenied", resourceCulture);
            }
        }
        public static string VerbalStatusAnalyzing {
            get {
                return ResourceManager.GetString("VerbalStatusAnalyzing", resourceCulture);
            }
        }
        public static string VerbalStatusIdle {
            get {
                return ResourceManager.GetString("VerbalStatusIdle", resourceCulture);
            }
        }
        public static string VerbalStatusTransferring {
            get {
                return ResourceManager.GetString("VerbalStatusTransferring", resourceCulture);
            }
        }
        public static string VersionDisabledMessage {
            get {
                return ResourceManager.GetString("VersionDisabledMessage", resourceCulture);
            }
        }
        
        public static string VersionInfoWindowTitle {
            get {
                return ResourceManager.GetString("VersionInfoWindowTitle", resourceCulture);
            }
        }
        
        public static string Versioning_Title {
            get {
                return ResourceManager.GetString("Versioning_Title", resourceCulture);
            }
        }
        
        public static string VersionIsExpired {
            get {
                return ResourceManager.GetString("VersionIsExpired", resourceCulture);
            }
        }
        
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        public static string VirtualDrive {
            get {
                return ResourceManager.GetString("VirtualDrive", resourceCulture);
            }
        }
        
        public static string VirtualDriveInformation {
            get {
                return ResourceManager.GetString("VirtualDriveInformation", resourceCulture);
            }
        }
        
        public static string VssErrorMessage {
            get {
                return ResourceManager.GetString("VssErrorMessage", resourceCulture);
            }
        }
        
        public static string Waiting {
            get {
                return ResourceManager.GetString("Waiting", resourceCulture);
            }
        }
        
        public static string WaitingForTransferTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("WaitingForTransferTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        public static string Weekly {
            get {
                return ResourceManager.GetString("Weekly", resourceCulture);
            }
        }
        
        public static string WeeklyRepeat {
            get {
                return ResourceManager.GetString("WeeklyRepeat", resourceCulture);
            }
        }
        
        public static string WeeklySchedule {
            get {
                return ResourceManager.GetString("WeeklySchedule", resourceCulture);
            }
        }
        
        public static string WeeksInDays {
            get {
                return ResourceManager.GetString("WeeksInDays", resourceCulture);
            }
        }
        
        public static string WelcomeInfoMessage {
            get {
                return ResourceManager.GetString("WelcomeInfoMessage", resourceCulture);
            }
        }
        
        public static string WelcomeMessage {
            get {
                return ResourceManager.GetString("WelcomeMessage", resourceCulture);
            }
        }
        
        public static string WelcomeWindowTitle {
            get {
                return ResourceManager.GetString("WelcomeWindowTitle", resourceCulture);
            }
        }
        
        public static string WeUndertakeActions {
            get {
                return ResourceManager.GetString("WeUndertakeActions", resourceCulture);
            }
        }
        
        public static string WF_Text {
            get {
                return ResourceManager.GetString("WF_Text", resourceCulture);
            }
        }
        
        public static string WFGP_AttentionMessage {
            get {
                return ResourceManager.GetString("WFGP_AttentionMessage", resourceCulture);
            }
        }
        
        public static string WFGP_CloseOpenedLaterConfirmDeleteWindow {
            get {
                return ResourceManager.GetString("WFGP_CloseOpenedLaterConfirmDeleteWindow", resourceCulture);
            }
        }
        
        public static string WFGP_CloseOpenedLaterConfirmRenameWindow {
            get {
                return ResourceManager.GetString("WFGP_CloseOpenedLaterConfirmRenameWindow", resourceCulture);
            }
        }
        
        public static string WFGP_CloseOpenedLaterSelectAddWindow {
            get {
                return ResourceManager.GetString("WFGP_CloseOpenedLaterSelectAddWindow", resourceCulture);
            }
        }
        
        public static string WFGP_ConfirmDeleteFiles {
            get {
                return ResourceManager.GetString("WFGP_ConfirmDeleteFiles", resourceCulture);
            }
        }
        
        public static string WFGP_ConfirmDownloadCrashRecovery {
            get {
                return ResourceManager.GetString("WFGP_ConfirmDownloadCrashRecovery", resourceCulture);
            }
        }
        
        public static string WFGP_ConfirmDownloadWithOverwrite {
            get {
                return ResourceManager.GetString("WFGP_ConfirmDownloadWithOverwrite", resourceCulture);
            }
        }
        
        public static string WFGP_CrashRecoveryTitle {
            get {
                return ResourceManager.GetString("WFGP_CrashRecoveryTitle", resourceCulture);
            }
        }
        
        public static string WFGP_DownloadQueryTitle {
            get {
                return ResourceManager.GetString("WFGP_DownloadQueryTitle", resourceCulture);
            }
        }
        
        public static string WFGP_RestoreDescription {
            get {
                return ResourceManager.GetString("WFGP_RestoreDescription", resourceCulture);
            }
        }
        
        public static string WFGP_UnableToDeleteFile {
            get {
                return ResourceManager.GetString("WFGP_UnableToDeleteFile", resourceCulture);
            }
        }
        
        public static string WFGP_UnableToModifyFile {
            get {
                return ResourceManager.GetString("WFGP_UnableToModifyFile", resourceCulture);
            }
        }
        
        public static string WhenComputerIsIdleFor {
            get {
                return ResourceManager.GetString("WhenComputerIsIdleFor", resourceCulture);
            }
        }
        
        public static string WhenDifferentialBackupNotPossible {
            get {
                return ResourceManager.GetString("WhenDifferentialBackupNotPossible", resourceCulture);
            }
        }
        
        public static string WhichBackupWizardQuestion {
            get {
                return ResourceManager.GetString("WhichBackupWizardQuestion", resourceCulture);
            }
        }
        
        public static string WpfInitializationSplashText {
            get {
                return ResourceManager.GetString("WpfInitializationSplashText", resourceCulture);
            }
        }
        
        public static string Write {
            get {
                return ResourceManager.GetString("Write", resourceCulture);
            }
        }
        
        public static string WrongBackupFileTypeInfo {
            get {
                return ResourceManager.GetString("WrongBackupFileTypeInfo", resourceCulture);
            }
        }
        
        public static string WrongCredentialsInfo {
            get {
                return ResourceManager.GetString("WrongCredentialsInfo", resourceCulture);
            }
        }
        
        public static string WrongEmail {
            get {
                return ResourceManager.GetString("WrongEmail", resourceCulture);
            }
        }
        
        public static string WrongGUIPrincipalError {
            get {
                return ResourceManager.GetString("WrongGUIPrincipalError", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YourAccount {
            get {
                return ResourceManager.GetString("YourAccount", resourceCulture);
            }
        }
        
        public static string YourEmail {
            get {
                return ResourceManager.GetString("YourEmail", resourceCulture);
            }
        }
        
        public static string YourFilesAreNotSafe {
            get {
                return ResourceManager.GetString("YourFilesAreNotSafe", resourceCulture);
            }
        }
        
        public static string YourFilesAreSafe {
            get {
                return ResourceManager.GetString("YourFilesAreSafe", resourceCulture);
            }
        }
        
        public static string YourMessage {
            get {
                return ResourceManager.GetString("YourMessage", resourceCulture);
            }
        }
        
        public static string YourPlanMessage {
            get {
                return ResourceManager.GetString("YourPlanMessage", resourceCulture);
            }
        }
        
        public static string YourVersion {
            get {
                return ResourceManager.GetString("YourVersion", resourceCulture);
            }
        }
        
        public static string ZipFileDecompressErrorInfo {
            get {
                return ResourceManager.GetString("ZipFileDecompressErrorInfo", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
