namespace Languages {
    public partial class ResourcePl {
        
        public static string FilesBackup {
            get {
                return ResourceManager.GetString("FilesBackup", resourceCulture);
            }
        }
        
        public static string FilesBackupWizardTitle {
            get {
                return ResourceManager.GetString("FilesBackupWizardTitle", resourceCulture);
            }
        }
        
        public static string FilesFoldersGroup {
            get {
                return ResourceManager.GetString("FilesFoldersGroup", resourceCulture);
            }
        }
        
        public static string FileSharingLinkTooltip {
            get {
                return ResourceManager.GetString("FileSharingLinkTooltip", resourceCulture);
            }
        }
        
        public static string FileSizeExceededExcepton {
            get {
                return ResourceManager.GetString("FileSizeExceededExcepton", resourceCulture);
            }
        }
        
        public static string FilesSynchronizationWizardTitle {
            get {
                return ResourceManager.GetString("FilesSynchronizationWizardTitle", resourceCulture);
            }
        }
        
        public static string FileTransfers {
            get {
                return ResourceManager.GetString("FileTransfers", resourceCulture);
            }
        }
        
        public static string FileWithDirectoryOverwriteAttempt {
            get {
                return ResourceManager.GetString("FileWithDirectoryOverwriteAttempt", resourceCulture);
            }
        }
        
        public static string FillInTheField {
            get {
                return ResourceManager.GetString("FillInTheField", resourceCulture);
            }
        }
        
        public static string FilterLabelDetailsPanel {
            get {
                return ResourceManager.GetString("FilterLabelDetailsPanel", resourceCulture);
            }
        }
        
        public static string FilterNameAlreadyExists {
            get {
                return ResourceManager.GetString("FilterNameAlreadyExists", resourceCulture);
            }
        }
        
        public static string FilterNameCannotBeNull {
            get {
                return ResourceManager.GetString("FilterNameCannotBeNull", resourceCulture);
            }
        }
        
        public static string FiltersWorkspaceHeader {
            get {
                return ResourceManager.GetString("FiltersWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string FiltersWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("FiltersWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        public static string FNFOSE_FileNotFound {
            get {
                return ResourceManager.GetString("FNFOSE_FileNotFound", resourceCulture);
            }
        }
        
        public static string FNFOSE_FileNotFound1 {
            get {
                return ResourceManager.GetString("FNFOSE_FileNotFound1", resourceCulture);
            }
        }
        
        public static string FolderActionFtpShare {
            get {
                return ResourceManager.GetString("FolderActionFtpShare", resourceCulture);
            }
        }
        
        public static string FolderName {
            get {
                return ResourceManager.GetString("FolderName", resourceCulture);
            }
        }
        
        public static string FolderPathIsInvalid {
            get {
                return ResourceManager.GetString("FolderPathIsInvalid", resourceCulture);
            }
        }
        
        public static string FolderSharingLinkTooltip {
            get {
                return ResourceManager.GetString("FolderSharingLinkTooltip", resourceCulture);
            }
        }
        
        public static string ForceHashsumCheckboxText {
            get {
                return ResourceManager.GetString("ForceHashsumCheckboxText", resourceCulture);
            }
        }
        
        public static string ForceVSS {
            get {
                return ResourceManager.GetString("ForceVSS", resourceCulture);
            }
        }
        
        public static string ForceVSSCheckboxText {
            get {
                return ResourceManager.GetString("ForceVSSCheckboxText", resourceCulture);
            }
        }
        
        public static string ForgetCypherKeyWarnInfo {
            get {
                return ResourceManager.GetString("ForgetCypherKeyWarnInfo", resourceCulture);
            }
        }
        
        public static string FPF_Added {
            get {
                return ResourceManager.GetString("FPF_Added", resourceCulture);
            }
        }
        
        public static string FPF_LocalPathLabel {
            get {
                return ResourceManager.GetString("FPF_LocalPathLabel", resourceCulture);
            }
        }
        
        public static string FPF_NameLabel {
            get {
                return ResourceManager.GetString("FPF_NameLabel", resourceCulture);
            }
        }
        
        public static string FPF_RemotePathLabel {
            get {
                return ResourceManager.GetString("FPF_RemotePathLabel", resourceCulture);
            }
        }
        
        public static string FPF_VersionNumberColumnName {
            get {
                return ResourceManager.GetString("FPF_VersionNumberColumnName", resourceCulture);
            }
        }
        
        public static string FromTime {
            get {
                return ResourceManager.GetString("FromTime", resourceCulture);
            }
        }
        
        public static string FSC_FilesEmpty {
            get {
                return ResourceManager.GetString("FSC_FilesEmpty", resourceCulture);
            }
        }
        
        public static string FSC_RootNotFound {
            get {
                return ResourceManager.GetString("FSC_RootNotFound", resourceCulture);
            }
        }
        
        public static string FSE_FileFromFolder {
            get {
                return ResourceManager.GetString("FSE_FileFromFolder", resourceCulture);
            }
        }
        
        public static string FSE_OverflowException {
            get {
                return ResourceManager.GetString("FSE_OverflowException", resourceCulture);
            }
        }
        
        public static string FSE_OverflowException1 {
            get {
                return ResourceManager.GetString("FSE_OverflowException1", resourceCulture);
            }
        }
        
        public static string FSEIND_Error {
            get {
                return ResourceManager.GetString("FSEIND_Error", resourceCulture);
            }
        }
        
        public static string FSENFE_Error {
            get {
                return ResourceManager.GetString("FSENFE_Error", resourceCulture);
            }
        }
        
        public static string FSM_ActionNotSupported {
            get {
                return ResourceManager.GetString("FSM_ActionNotSupported", resourceCulture);
            }
        }
        
        public static string FSM_CannotAddFile {
            get {
                return ResourceManager.GetString("FSM_CannotAddFile", resourceCulture);
            }
        }
        
        public static string FSM_CannotOverwriteFolder {
            get {
                return ResourceManager.GetString("FSM_CannotOverwriteFolder", resourceCulture);
            }
        }
        
        public static string FSM_CannotRestartTransfer {
            get {
                return ResourceManager.GetString("FSM_CannotRestartTransfer", resourceCulture);
            }
        }
        
        public static string FSM_CannotSynchronize {
            get {
                return ResourceManager.GetString("FSM_CannotSynchronize", resourceCulture);
            }
        }
        
        public static string FSM_CurrentFileNameEmpty {
            get {
                return ResourceManager.GetString("FSM_CurrentFileNameEmpty", resourceCulture);
            }
        }
        
        public static string FSM_FileExistsOnLocalFS {
            get {
                return ResourceManager.GetString("FSM_FileExistsOnLocalFS", resourceCulture);
            }
        }
        
        public static string FSM_FileNotFound {
            get {
                return ResourceManager.GetString("FSM_FileNotFound", resourceCulture);
            }
        }
        
        public static string FSM_MovingToItself {
            get {
                return ResourceManager.GetString("FSM_MovingToItself", resourceCulture);
            }
        }
        
        public static string FSM_MovingToOthersSharedDirectory {
            get {
                return ResourceManager.GetString("FSM_MovingToOthersSharedDirectory", resourceCulture);
            }
        }
        
        public static string FSM_MovingToSubdirectory {
            get {
                return ResourceManager.GetString("FSM_MovingToSubdirectory", resourceCulture);
            }
        }
        
        public static string FSM_MovingToSubdirectory1 {
            get {
                return ResourceManager.GetString("FSM_MovingToSubdirectory1", resourceCulture);
            }
        }
        
        public static string FSM_OverwritngIncompatibleElement {
            get {
                return ResourceManager.GetString("FSM_OverwritngIncompatibleElement", resourceCulture);
            }
        }
        
        public static string FSM_ParentNotFound {
            get {
                return ResourceManager.GetString("FSM_ParentNotFound", resourceCulture);
            }
        }
        
        public static string FSM_ParentNotFoundException {
            get {
                return ResourceManager.GetString("FSM_ParentNotFoundException", resourceCulture);
            }
        }
        
        public static string FSM_ParentNotFoundException2 {
            get {
                return ResourceManager.GetString("FSM_ParentNotFoundException2", resourceCulture);
            }
        }
        
        public static string FSM_RemotePath {
            get {
                return ResourceManager.GetString("FSM_RemotePath", resourceCulture);
            }
        }
        
        public static string FSM_SourceParentNotFound {
            get {
                return ResourceManager.GetString("FSM_SourceParentNotFound", resourceCulture);
            }
        }
        
        public static string FSM_UnsupportedTransferAction {
            get {
                return ResourceManager.GetString("FSM_UnsupportedTransferAction", resourceCulture);
            }
        }
        
        public static string FTP_Credentials {
            get {
                return ResourceManager.GetString("FTP_Credentials", resourceCulture);
            }
        }
        
        public static string FTP_InvalidCredentials {
            get {
                return ResourceManager.GetString("FTP_InvalidCredentials", resourceCulture);
            }
        }
        
        public static string FTP_InvalidPath {
            get {
                return ResourceManager.GetString("FTP_InvalidPath", resourceCulture);
            }
        }
        
        public static string FTP_PathNotFound {
            get {
                return ResourceManager.GetString("FTP_PathNotFound", resourceCulture);
            }
        }
        
        public static string FTP_TaskType {
            get {
                return ResourceManager.GetString("FTP_TaskType", resourceCulture);
            }
        }
        
        public static string FtpDeleteUserConfirmation {
            get {
                return ResourceManager.GetString("FtpDeleteUserConfirmation", resourceCulture);
            }
        }
        
        public static string FtpDeleteUserExplanation {
            get {
                return ResourceManager.GetString("FtpDeleteUserExplanation", resourceCulture);
            }
        }
        
        public static string FtpFtpsInfo {
            get {
                return ResourceManager.GetString("FtpFtpsInfo", resourceCulture);
            }
        }
        
        public static string FtpFtpsLabel {
            get {
                return ResourceManager.GetString("FtpFtpsLabel", resourceCulture);
            }
        }
        
        public static string FtpFtpsWarning {
            get {
                return ResourceManager.GetString("FtpFtpsWarning", resourceCulture);
            }
        }
        
        public static string FtpLinkText {
            get {
                return ResourceManager.GetString("FtpLinkText", resourceCulture);
            }
        }
        
        public static string FtpOffWarning {
            get {
                return ResourceManager.GetString("FtpOffWarning", resourceCulture);
            }
        }
        
        public static string FtpPassiveModeFtpsInfo {
            get {
                return ResourceManager.GetString("FtpPassiveModeFtpsInfo", resourceCulture);
            }
        }
        
        public static string FtpPasswordError {
            get {
                return ResourceManager.GetString("FtpPasswordError", resourceCulture);
            }
        }
        
        public static string FtpServerOff {
            get {
                return ResourceManager.GetString("FtpServerOff", resourceCulture);
            }
        }
        
        public static string FtpServerOn {
            get {
                return ResourceManager.GetString("FtpServerOn", resourceCulture);
            }
        }
        
        public static string FtpSharingHeader {
            get {
                return ResourceManager.GetString("FtpSharingHeader", resourceCulture);
            }
        }
        
        public static string FtpUserAdd {
            get {
                return ResourceManager.GetString("FtpUserAdd", resourceCulture);
            }
        }
        
        public static string FtpUserEditHeader {
            get {
                return ResourceManager.GetString("FtpUserEditHeader", resourceCulture);
            }
        }
        
        public static string FtpUsernameCharError {
            get {
                return ResourceManager.GetString("FtpUsernameCharError", resourceCulture);
            }
        }
        
        public static string FtpUsers {
            get {
                return ResourceManager.GetString("FtpUsers", resourceCulture);
            }
        }
        
        public static string FtpUsersAddedError {
            get {
                return ResourceManager.GetString("FtpUsersAddedError", resourceCulture);
            }
        }
        
        public static string FtpUsersEmpty {
            get {
                return ResourceManager.GetString("FtpUsersEmpty", resourceCulture);
            }
        }
        
        public static string FtpUsersNoMatch {
            get {
                return ResourceManager.GetString("FtpUsersNoMatch", resourceCulture);
            }
        }
        
        public static string Full {
            get {
                return ResourceManager.GetString("Full", resourceCulture);
            }
        }
        
        public static string FullDBBackupPath {
            get {
                return ResourceManager.GetString("FullDBBackupPath", resourceCulture);
            }
        }
        
        public static string FullRestoreInProgress {
            get {
                return ResourceManager.GetString("FullRestoreInProgress", resourceCulture);
            }
        }
        
        public static string FunctionLimitReached {
            get {
                return ResourceManager.GetString("FunctionLimitReached", resourceCulture);
            }
        }
        
        public static string FunctionUnavailableChangePlan {
            get {
                return ResourceManager.GetString("FunctionUnavailableChangePlan", resourceCulture);
            }
        }
        
        public static string FunctionUnavailableError {
            get {
                return ResourceManager.GetString("FunctionUnavailableError", resourceCulture);
            }
        }
        
        public static string FUVC_FileUnderVersionControlException {
            get {
                return ResourceManager.GetString("FUVC_FileUnderVersionControlException", resourceCulture);
            }
        }
        
        public static string FVNFOSE_VersionNotFound {
            get {
                return ResourceManager.GetString("FVNFOSE_VersionNotFound", resourceCulture);
            }
        }
        
        public static string FW_CannotReassignId {
            get {
                return ResourceManager.GetString("FW_CannotReassignId", resourceCulture);
            }
        }
        
        public static string FW_FileNotFound {
            get {
                return ResourceManager.GetString("FW_FileNotFound", resourceCulture);
            }
        }
        
        public static string FW_IdNotSpecified {
            get {
                return ResourceManager.GetString("FW_IdNotSpecified", resourceCulture);
            }
        }
        
        public static string FW_IncompatibileType {
            get {
                return ResourceManager.GetString("FW_IncompatibileType", resourceCulture);
            }
        }
        
        public static string FW_ParentNotSpecified {
            get {
                return ResourceManager.GetString("FW_ParentNotSpecified", resourceCulture);
            }
        }
        
        public static string FW_ParentNotSpecified1 {
            get {
                return ResourceManager.GetString("FW_ParentNotSpecified1", resourceCulture);
            }
        }
        
        public static string FW_UnknownRecoveryState {
            get {
                return ResourceManager.GetString("FW_UnknownRecoveryState", resourceCulture);
            }
        }
        
        public static string FW_UnknownRecoveryState1 {
            get {
                return ResourceManager.GetString("FW_UnknownRecoveryState1", resourceCulture);
            }
        }
        
        public static string FW_UnknownStatus {
            get {
                return ResourceManager.GetString("FW_UnknownStatus", resourceCulture);
            }
        }
        
        public static string FW_UnknownStatus1 {
            get {
                return ResourceManager.GetString("FW_UnknownStatus1", resourceCulture);
            }
        }
        
        public static string GADRW_ResponsePartsMissing {
            get {
                return ResourceManager.GetString("GADRW_ResponsePartsMissing", resourceCulture);
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string GeneralOptions {
            get {
                return ResourceManager.GetString("GeneralOptions", resourceCulture);
            }
        }
        
        public static string GenerateCypherKeyText {
            get {
                return ResourceManager.GetString("GenerateCypherKeyText", resourceCulture);
            }
        }
        
        public static string GenerateLink {
            get {
                return ResourceManager.GetString("GenerateLink", resourceCulture);
            }
        }
        
        public static string GeneratePassword {
            get {
                return ResourceManager.GetString("GeneratePassword", resourceCulture);
            }
        }
        
        public static string GigabytesAbbrev {
            get {
                return ResourceManager.GetString("GigabytesAbbrev", resourceCulture);
            }
        }
        
        public static string GoToPreviousFolder {
            get {
                return ResourceManager.GetString("GoToPreviousFolder", resourceCulture);
            }
        }
        
        public static string GotoWWW {
            get {
                return ResourceManager.GetString("GotoWWW", resourceCulture);
            }
        }
        
        public static string GraphicFiles {
            get {
                return ResourceManager.GetString("GraphicFiles", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        public static string GuiInitializationSplashText {
            get {
                return ResourceManager.GetString("GuiInitializationSplashText", resourceCulture);
            }
        }
        
        public static string HelloInvocation {
            get {
                return ResourceManager.GetString("HelloInvocation", resourceCulture);
            }
        }
        
        public static string HelpInfo1 {
            get {
                return ResourceManager.GetString("HelpInfo1", resourceCulture);
            }
        }
        
        public static string HelpInfo2 {
            get {
                return ResourceManager.GetString("HelpInfo2", resourceCulture);
            }
        }
        
        public static string HelpWorkspaceHeader {
            get {
                return ResourceManager.GetString("HelpWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string HelpWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("HelpWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string HiddenFilesDeny {
            get {
                return ResourceManager.GetString("HiddenFilesDeny", resourceCulture);
            }
        }
        
        public static string HideWindow {
            get {
                return ResourceManager.GetString("HideWindow", resourceCulture);
            }
        }
        
        public static string HistoryEntityDateCouplerDetailsPanel {
            get {
                return ResourceManager.GetString("HistoryEntityDateCouplerDetailsPanel", resourceCulture);
            }
        }
        
        public static string HistoryLabelDetailsPanel {
            get {
                return ResourceManager.GetString("HistoryLabelDetailsPanel", resourceCulture);
            }
        }
        
        public static string Host {
            get {
                return ResourceManager.GetString("Host", resourceCulture);
            }
        }
        
        public static string GalraRixDrive {
            get {
                return ResourceManager.GetString("GalraRixDrive", resourceCulture);
            }
        }
        
        public static string CymeVelDrive {
            get {
                return ResourceManager.GetString("CymeVelDrive", resourceCulture);
            }
        }
        
        public static string CymeVelPathNotExist {
            get {
                return ResourceManager.GetString("CymeVelPathNotExist", resourceCulture);
            }
        }
        
        public static string IBLogin {
            get {
                return ResourceManager.GetString("IBLogin", resourceCulture);
            }
        }
        
        public static string IBPassword {
            get {
                return ResourceManager.GetString("IBPassword", resourceCulture);
            }
        }
        
        public static string ICRM_Termination {
            get {
                return ResourceManager.GetString("ICRM_Termination", resourceCulture);
            }
        }
        
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        public static string IE_BasicMessage {
            get {
                return ResourceManager.GetString("IE_BasicMessage", resourceCulture);
            }
        }
        
        public static string IE_InternalError {
            get {
                return ResourceManager.GetString("IE_InternalError", resourceCulture);
            }
        }
        
        public static string IETempBackupDeny {
            get {
                return ResourceManager.GetString("IETempBackupDeny", resourceCulture);
            }
        }
        
        public static string IfDifferentialDBBackupNotPossibleDoFull {
            get {
                return ResourceManager.GetString("IfDifferentialDBBackupNotPossibleDoFull", resourceCulture);
            }
        }
        
        public static string IfDifferentialDBBackupNotPossibleSkip {
            get {
                return ResourceManager.GetString("IfDifferentialDBBackupNotPossibleSkip", resourceCulture);
            }
        }
        
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        public static string ILM_FileNotExist {
            get {
                return ResourceManager.GetString("ILM_FileNotExist", resourceCulture);
            }
        }
        
        public static string Including {
            get {
                return ResourceManager.GetString("Including", resourceCulture);
            }
        }
        
        public static string IncompatibleFamilyInfo {
            get {
                return ResourceManager.GetString("IncompatibleFamilyInfo", resourceCulture);
            }
        }
        
        public static string IncompleteFile {
            get {
                return ResourceManager.GetString("IncompleteFile", resourceCulture);
            }
        }
        
        public static string IncompleteFileOwnedByUserInProperties {
            get {
                return ResourceManager.GetString("IncompleteFileOwnedByUserInProperties", resourceCulture);
            }
        }
        
        public static string IncompleteFileSharedToUserInProperties {
            get {
                return ResourceManager.GetString("IncompleteFileSharedToUserInProperties", resourceCulture);
            }
        }
        
        public static string IncompleteMultipleFilesInformation {
            get {
                return ResourceManager.GetString("IncompleteMultipleFilesInformation", resourceCulture);
            }
        }
        
        public static string IncompleteSingleFileInformation {
            get {
                return ResourceManager.GetString("IncompleteSingleFileInformation", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string InstallMajorVersion {
            get {
                return ResourceManager.GetString("InstallMajorVersion", resourceCulture);
            }
        }
        
        public static string InvalidComputerName {
            get {
                return ResourceManager.GetString("InvalidComputerName", resourceCulture);
            }
        }
        
        public static string InvitaionType {
            get {
                return ResourceManager.GetString("InvitaionType", resourceCulture);
            }
        }
        
        public static string InvitationPreview {
            get {
                return ResourceManager.GetString("InvitationPreview", resourceCulture);
            }
        }
        
        public static string InvitationRecipientNotSetOrIncorrectInfo {
            get {
                return ResourceManager.GetString("InvitationRecipientNotSetOrIncorrectInfo", resourceCulture);
            }
        }
        
        public static string InviteFriend {
            get {
                return ResourceManager.GetString("InviteFriend", resourceCulture);
            }
        }
        
        public static string IsVersioning {
            get {
                return ResourceManager.GetString("IsVersioning", resourceCulture);
            }
        }
        
        public static string KeyStatusPhrase {
            get {
                return ResourceManager.GetString("KeyStatusPhrase", resourceCulture);
            }
        }
        
        public static string KGENF_Title {
            get {
                return ResourceManager.GetString("KGENF_Title", resourceCulture);
            }
        }
        
        public static string KGENF_Warning {
            get {
                return ResourceManager.GetString("KGENF_Warning", resourceCulture);
            }
        }
        
        public static string KilobytesAbbrev {
            get {
                return ResourceManager.GetString("KilobytesAbbrev", resourceCulture);
            }
        }
        
        public static string L_ErrorMsg {
            get {
                return ResourceManager.GetString("L_ErrorMsg", resourceCulture);
            }
        }
        
        public static string L_Notes {
            get {
                return ResourceManager.GetString("L_Notes", resourceCulture);
            }
        }
        
        public static string L_ThreadException {
            get {
                return ResourceManager.GetString("L_ThreadException", resourceCulture);
            }
        }
        
        public static string L_Type {
            get {
                return ResourceManager.GetString("L_Type", resourceCulture);
            }
        }
        
        public static string L_TypeToString {
            get {
                return ResourceManager.GetString("L_TypeToString", resourceCulture);
            }
        }
        
        public static string L_UnhandledException {
            get {
                return ResourceManager.GetString("L_UnhandledException", resourceCulture);
            }
        }
        
        public static string L_UnhandledException2 {
            get {
                return ResourceManager.GetString("L_UnhandledException2", resourceCulture);
            }
        }
        
        public static string LackOfPermissionsInfo {
            get {
                return ResourceManager.GetString("LackOfPermissionsInfo", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static string LastBackup {
            get {
                return ResourceManager.GetString("LastBackup", resourceCulture);
            }
        }
        
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        public static string LF_CantRemoveLoggedUser {
            get {
                return ResourceManager.GetString("LF_CantRemoveLoggedUser", resourceCulture);
            }
        }
        
        public static string LF_CreateAccountButtonText {
            get {
                return ResourceManager.GetString("LF_CreateAccountButtonText", resourceCulture);
            }
        }
        
        public static string LF_DefaultProfileCheckBox {
            get {
                return ResourceManager.GetString("LF_DefaultProfileCheckBox", resourceCulture);
            }
        }
        
        public static string LF_DefaultText {
            get {
                return ResourceManager.GetString("LF_DefaultText", resourceCulture);
            }
        }
        
        public static string LF_DeleteProfile {
            get {
                return ResourceManager.GetString("LF_DeleteProfile", resourceCulture);
            }
        }
        
        public static string LF_LoginFailedMessage {
            get {
                return ResourceManager.GetString("LF_LoginFailedMessage", resourceCulture);
            }
        }
        
        public static string LF_LogOnButtonText {
            get {
                return ResourceManager.GetString("LF_LogOnButtonText", resourceCulture);
            }
        }
        
        public static string LF_PasswordLabelText {
            get {
                return ResourceManager.GetString("LF_PasswordLabelText", resourceCulture);
            }
        }
        
        public static string LF_RegisterIntro {
            get {
                return ResourceManager.GetString("LF_RegisterIntro", resourceCulture);
            }
        }
        
        public static string LF_RememberPasswordCheckBox {
            get {
                return ResourceManager.GetString("LF_RememberPasswordCheckBox", resourceCulture);
            }
        }
        
        public static string LF_RetrievePasswordButtonText {
            get {
                return ResourceManager.GetString("LF_RetrievePasswordButtonText", resourceCulture);
            }
        }
        
        public static string LF_RunAtStartupCheckBox {
            get {
                return ResourceManager.GetString("LF_RunAtStartupCheckBox", resourceCulture);
            }
        }
        
        public static string LF_SettingsText {
            get {
                return ResourceManager.GetString("LF_SettingsText", resourceCulture);
            }
        }
        
        public static string LF_Text {
            get {
                return ResourceManager.GetString("LF_Text", resourceCulture);
            }
        }
        
        public static string LF_Title {
            get {
                return ResourceManager.GetString("LF_Title", resourceCulture);
            }
        }
        
        public static string LF_UserNameLabelText {
            get {
                return ResourceManager.GetString("LF_UserNameLabelText", resourceCulture);
            }
        }
        
        public static string LFMC_Address {
            get {
                return ResourceManager.GetString("LFMC_Address", resourceCulture);
            }
        }
        
        public static string LFS_ElementAlreadyExist {
            get {
                return ResourceManager.GetString("LFS_ElementAlreadyExist", resourceCulture);
            }
        }
        
        public static string LFS_ForbidenForBackuped {
            get {
                return ResourceManager.GetString("LFS_ForbidenForBackuped", resourceCulture);
            }
        }
        
        public static string LFS_IncompatibleElement {
            get {
                return ResourceManager.GetString("LFS_IncompatibleElement", resourceCulture);
            }
        }
        
        public static string LINK_HelpEMail {
            get {
                return ResourceManager.GetString("LINK_HelpEMail", resourceCulture);
            }
        }
        
        public static string ListingServerDatabasesInProgress {
            get {
                return ResourceManager.GetString("ListingServerDatabasesInProgress", resourceCulture);
            }
        }
        
        public static string LMFC_AutoStatusText {
            get {
                return ResourceManager.GetString("LMFC_AutoStatusText", resourceCulture);
            }
        }
        
        public static string LMFC_BackupColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_BackupColumnHeader", resourceCulture);
            }
        }
        
        public static string LMFC_BackupToCymeVelLabel {
            get {
                return ResourceManager.GetString("LMFC_BackupToCymeVelLabel", resourceCulture);
            }
        }
        
        public static string LMFC_BackupToCymeVelToolTip {
            get {
                return ResourceManager.GetString("LMFC_BackupToCymeVelToolTip", resourceCulture);
            }
        }
        
        public static string LMFC_CannotOpenPath {
            get {
                return ResourceManager.GetString("LMFC_CannotOpenPath", resourceCulture);
            }
        }
        
        public static string LMFC_CopyStatusText {
            get {
                return ResourceManager.GetString("LMFC_CopyStatusText", resourceCulture);
            }
        }
        
        public static string LMFC_CopyToCymeVelLabel {
            get {
                return ResourceManager.GetString("LMFC_CopyToCymeVelLabel", resourceCulture);
            }
        }
        
        public static string LMFC_CopyToCymeVelToolTip {
            get {
                return ResourceManager.GetString("LMFC_CopyToCymeVelToolTip", resourceCulture);
            }
        }
        
        public static string LMFC_GoToParentDirectory {
            get {
                return ResourceManager.GetString("LMFC_GoToParentDirectory", resourceCulture);
            }
        }
        
        public static string LMFC_NameColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_NameColumnHeader", resourceCulture);
            }
        }
        
        public static string LMFC_ProcessingStatusText {
            get {
                return ResourceManager.GetString("LMFC_ProcessingStatusText", resourceCulture);
            }
        }
        
        public static string LMFC_RemoveFromCymeVelLabel {
            get {
                return ResourceManager.GetString("LMFC_RemoveFromCymeVelLabel", resourceCulture);
            }
        }
        
        public static string LMFC_RemoveFromCymeVelToolTip {
            get {
                return ResourceManager.GetString("LMFC_RemoveFromCymeVelToolTip", resourceCulture);
            }
        }
        
        public static string LMFC_SizeColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_SizeColumnHeader", resourceCulture);
            }
        }
        
        public static string LMFC_SynchronizeToCymeVelLabel {
            get {
                return ResourceManager.GetString("LMFC_SynchronizeToCymeVelLabel", resourceCulture);
            }
        }
        
        public static string LMFC_SynchronizeToCymeVelToolTip {
            get {
                return ResourceManager.GetString("LMFC_SynchronizeToCymeVelToolTip", resourceCulture);
            }
        }
        
        public static string LMFC_TypeColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_TypeColumnHeader", resourceCulture);
            }
        }
        
        public static string LMFC_UnknownStatusText {
            get {
                return ResourceManager.GetString("LMFC_UnknownStatusText", resourceCulture);
            }
        }
        
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        public static string LocalFileNotFoundUnderPathException {
            get {
                return ResourceManager.GetString("LocalFileNotFoundUnderPathException", resourceCulture);
            }
        }
        
        public static string Localization {
            get {
                return ResourceManager.GetString("Localization", resourceCulture);
            }
        }
        
        public static string LockingDatabaseInProgress {
            get {
                return ResourceManager.GetString("LockingDatabaseInProgress", resourceCulture);
            }
        }
        
        public static string LOE_AccountExpired {
            get {
                return ResourceManager.GetString("LOE_AccountExpired", resourceCulture);
            }
        }
        
        public static string LOE_AccountNotActivated {
            get {
                return ResourceManager.GetString("LOE_AccountNotActivated", resourceCulture);
            }
        }
        
        public static string LOE_AccountNotActivated1 {
            get {
                return ResourceManager.GetString("LOE_AccountNotActivated1", resourceCulture);
            }
        }
        
        public static string LOE_AccountNotFound {
            get {
                return ResourceManager.GetString("LOE_AccountNotFound", resourceCulture);
            }
        }
        
        public static string LOE_AccountNotFound1 {
            get {
                return ResourceManager.GetString("LOE_AccountNotFound1", resourceCulture);
            }
        }
        
        public static string LOE_Default {
            get {
                return ResourceManager.GetString("LOE_Default", resourceCulture);
            }
        }
        
        public static string LOE_IncorectLoginOrPassword {
            get {
                return ResourceManager.GetString("LOE_IncorectLoginOrPassword", resourceCulture);
            }
        }
        
        public static string LOE_IncorrectLogin {
            get {
                return ResourceManager.GetString("LOE_IncorrectLogin", resourceCulture);
            }
        }
        
        public static string LOE_IncorrectPassword {
            get {
                return ResourceManager.GetString("LOE_IncorrectPassword", resourceCulture);
            }
        }
        
        public static string LOE_IncorrectSid {
            get {
                return ResourceManager.GetString("LOE_IncorrectSid", resourceCulture);
            }
        }
        
        public static string LOE_IncorrectSid1 {
            get {
                return ResourceManager.GetString("LOE_IncorrectSid1", resourceCulture);
            }
        }
        
        public static string LOE_InvalidSession {
            get {
                return ResourceManager.GetString("LOE_InvalidSession", resourceCulture);
            }
        }
    }
}
