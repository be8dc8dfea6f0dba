namespace Languages {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class ResourceEn {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceEn() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Languages.ResourceEn", typeof(ResourceEn).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        public static string AccountBlockedHeader {
            get {
                return ResourceManager.GetString("AccountBlockedHeader", resourceCulture);
            }
        }
        
        public static string AccountCreated {
            get {
                return ResourceManager.GetString("AccountCreated", resourceCulture);
            }
        }
        
        public static string AccountExpiredException {
            get {
                return ResourceManager.GetString("AccountExpiredException", resourceCulture);
            }
        }
        
        public static string AccountInfo {
            get {
                return ResourceManager.GetString("AccountInfo", resourceCulture);
            }
        }
        
        public static string AccountNotActivatedException {
            get {
                return ResourceManager.GetString("AccountNotActivatedException", resourceCulture);
            }
        }
        
        public static string AccountNotCreated {
            get {
                return ResourceManager.GetString("AccountNotCreated", resourceCulture);
            }
        }
        
        public static string AccountSettings {
            get {
                return ResourceManager.GetString("AccountSettings", resourceCulture);
            }
        }
        
        public static string AccountSuspendedHeader {
            get {
                return ResourceManager.GetString("AccountSuspendedHeader", resourceCulture);
            }
        }
        
        public static string AccountType {
            get {
                return ResourceManager.GetString("AccountType", resourceCulture);
            }
        }
        
        public static string AccountValidTo {
            get {
                return ResourceManager.GetString("AccountValidTo", resourceCulture);
            }
        }
        
        public static string ACT_Archivization {
            get {
                return ResourceManager.GetString("ACT_Archivization", resourceCulture);
            }
        }
        
        public static string ACT_Copy {
            get {
                return ResourceManager.GetString("ACT_Copy", resourceCulture);
            }
        }
        
        public static string ACT_Restore {
            get {
                return ResourceManager.GetString("ACT_Restore", resourceCulture);
            }
        }
        
        public static string ACT_Synchronization {
            get {
                return ResourceManager.GetString("ACT_Synchronization", resourceCulture);
            }
        }
        
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        public static string AddDatabasesConfiguration {
            get {
                return ResourceManager.GetString("AddDatabasesConfiguration", resourceCulture);
            }
        }
        
        public static string AddFiles {
            get {
                return ResourceManager.GetString("AddFiles", resourceCulture);
            }
        }
        
        public static string AddFilter {
            get {
                return ResourceManager.GetString("AddFilter", resourceCulture);
            }
        }
        
        public static string AddFolder {
            get {
                return ResourceManager.GetString("AddFolder", resourceCulture);
            }
        }
        
        public static string Adding {
            get {
                return ResourceManager.GetString("Adding", resourceCulture);
            }
        }
        
        public static string AddressData {
            get {
                return ResourceManager.GetString("AddressData", resourceCulture);
            }
        }
        
        public static string AddSchedule {
            get {
                return ResourceManager.GetString("AddSchedule", resourceCulture);
            }
        }
        
        public static string AddTask {
            get {
                return ResourceManager.GetString("AddTask", resourceCulture);
            }
        }
        
        public static string AddTrigger {
            get {
                return ResourceManager.GetString("AddTrigger", resourceCulture);
            }
        }
        
        public static string Admin {
            get {
                return ResourceManager.GetString("Admin", resourceCulture);
            }
        }
        
        public static string ADP_AutoDecisionNotEnoughSpace {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionNotEnoughSpace", resourceCulture);
            }
        }
        
        public static string ADP_AutoDecisionOverwrite {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionOverwrite", resourceCulture);
            }
        }
        
        public static string ADP_AutoDecisionQuery {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionQuery", resourceCulture);
            }
        }
        
        public static string ADP_AutoDecisionSharingFiles {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionSharingFiles", resourceCulture);
            }
        }
        
        public static string AEE_AccountExpired {
            get {
                return ResourceManager.GetString("AEE_AccountExpired", resourceCulture);
            }
        }
        
        public static string AEE_AccountExpired1 {
            get {
                return ResourceManager.GetString("AEE_AccountExpired1", resourceCulture);
            }
        }
        
        public static string AF_SynchronizationDatabaseNotFound {
            get {
                return ResourceManager.GetString("AF_SynchronizationDatabaseNotFound", resourceCulture);
            }
        }
        
        public static string AfterIdleTime {
            get {
                return ResourceManager.GetString("AfterIdleTime", resourceCulture);
            }
        }
        
        public static string AllowRemoteLogout {
            get {
                return ResourceManager.GetString("AllowRemoteLogout", resourceCulture);
            }
        }
        
        public static string AlreadyWithBackupStatus {
            get {
                return ResourceManager.GetString("AlreadyWithBackupStatus", resourceCulture);
            }
        }
        
        public static string Alternate {
            get {
                return ResourceManager.GetString("Alternate", resourceCulture);
            }
        }
        
        public static string AnalyzingTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("AnalyzingTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }
        
        public static string AnotherProcessUseAPIAllowAlways {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIAllowAlways", resourceCulture);
            }
        }
        
        public static string AnotherProcessUseAPIAllowDeny {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIAllowDeny", resourceCulture);
            }
        }
        
        public static string AnotherProcessUseAPIAllowOnce {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIAllowOnce", resourceCulture);
            }
        }
        
        public static string AnotherProcessUseAPIQuestion {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIQuestion", resourceCulture);
            }
        }
        
        public static string AnotherProcessUseAPITitle {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPITitle", resourceCulture);
            }
        }
        
        public static string AOF_AccountSize {
            get {
                return ResourceManager.GetString("AOF_AccountSize", resourceCulture);
            }
        }
        
        public static string AOF_AccountValidTo {
            get {
                return ResourceManager.GetString("AOF_AccountValidTo", resourceCulture);
            }
        }
        
        public static string AOF_Action {
            get {
                return ResourceManager.GetString("AOF_Action", resourceCulture);
            }
        }
        
        public static string AOF_AddDate {
            get {
                return ResourceManager.GetString("AOF_AddDate", resourceCulture);
            }
        }
        
        public static string AOF_AdvancedOptions {
            get {
                return ResourceManager.GetString("AOF_AdvancedOptions", resourceCulture);
            }
        }
        
        public static string AOF_AutoOverwrite {
            get {
                return ResourceManager.GetString("AOF_AutoOverwrite", resourceCulture);
            }
        }
        
        public static string AOF_AutoRemove {
            get {
                return ResourceManager.GetString("AOF_AutoRemove", resourceCulture);
            }
        }
        
        public static string AOF_AutoStartBackups {
            get {
                return ResourceManager.GetString("AOF_AutoStartBackups", resourceCulture);
            }
        }
        
        public static string AOF_AutoSynchronizationRemoval {
            get {
                return ResourceManager.GetString("AOF_AutoSynchronizationRemoval", resourceCulture);
            }
        }
        
        public static string AOF_Change {
            get {
                return ResourceManager.GetString("AOF_Change", resourceCulture);
            }
        }
        
        public static string AOF_CheckForUpdatesButton {
            get {
                return ResourceManager.GetString("AOF_CheckForUpdatesButton", resourceCulture);
            }
        }
        
        public static string AOF_CompletionDate {
            get {
                return ResourceManager.GetString("AOF_CompletionDate", resourceCulture);
            }
        }
        
        public static string AOF_DaysLabel {
            get {
                return ResourceManager.GetString("AOF_DaysLabel", resourceCulture);
            }
        }
        
        public static string AOF_DbBackupFeatureNotEnabled {
            get {
                return ResourceManager.GetString("AOF_DbBackupFeatureNotEnabled", resourceCulture);
            }
        }
        
        public static string AOF_EditScheduleGroupBoxText {
            get {
                return ResourceManager.GetString("AOF_EditScheduleGroupBoxText", resourceCulture);
            }
        }
        
        public static string AOF_FileName {
            get {
                return ResourceManager.GetString("AOF_FileName", resourceCulture);
            }
        }
        
        public static string AOF_Forget {
            get {
                return ResourceManager.GetString("AOF_Forget", resourceCulture);
            }
        }
        
        public static string AOF_Forget1 {
            get {
                return ResourceManager.GetString("AOF_Forget1", resourceCulture);
            }
        }
        
        public static string AOF_FreeAccount {
            get {
                return ResourceManager.GetString("AOF_FreeAccount", resourceCulture);
            }
        }
        
        public static string AOF_Friday {
            get {
                return ResourceManager.GetString("AOF_Friday", resourceCulture);
            }
        }
        
        public static string AOF_From {
            get {
                return ResourceManager.GetString("AOF_From", resourceCulture);
            }
        }
        
        public static string AOF_Generate {
            get {
                return ResourceManager.GetString("AOF_Generate", resourceCulture);
            }
        }
        
        public static string AOF_Generate1 {
            get {
                return ResourceManager.GetString("AOF_Generate1", resourceCulture);
            }
        }
        
        public static string AOF_GenerateKeyGroupBox {
            get {
                return ResourceManager.GetString("AOF_GenerateKeyGroupBox", resourceCulture);
            }
        }
        
        public static string AOF_GenerateKeyGroupBox1 {
            get {
                return ResourceManager.GetString("AOF_GenerateKeyGroupBox1", resourceCulture);
            }
        }
        
        public static string AOF_HelpLabel1 {
            get {
                return ResourceManager.GetString("AOF_HelpLabel1", resourceCulture);
            }
        }
        
        public static string AOF_HelpLabel2 {
            get {
                return ResourceManager.GetString("AOF_HelpLabel2", resourceCulture);
            }
        }
        
        public static string AOF_Import {
            get {
                return ResourceManager.GetString("AOF_Import", resourceCulture);
            }
        }
        
        public static string AOF_Import1 {
            get {
                return ResourceManager.GetString("AOF_Import1", resourceCulture);
            }
        }
        
        public static string AOF_IsKeySetFalse {
            get {
                return ResourceManager.GetString("AOF_IsKeySetFalse", resourceCulture);
            }
        }
        
        public static string AOF_IsKeySetTrue {
            get {
                return ResourceManager.GetString("AOF_IsKeySetTrue", resourceCulture);
            }
        }
        
        public static string AOF_IsPathToKeyRememberedFalse {
            get {
                return ResourceManager.GetString("AOF_IsPathToKeyRememberedFalse", resourceCulture);
            }
        }
        
        public static string AOF_IsPathToKeyRememberedTrue {
            get {
                return ResourceManager.GetString("AOF_IsPathToKeyRememberedTrue", resourceCulture);
            }
        }
        
        public static string AOF_MaxDownloadSpeedLabel {
            get {
                return ResourceManager.GetString("AOF_MaxDownloadSpeedLabel", resourceCulture);
            }
        }
        
        public static string AOF_MaxUploadSpeedLabel {
            get {
                return ResourceManager.GetString("AOF_MaxUploadSpeedLabel", resourceCulture);
            }
        }
        
        public static string AOF_Monday {
            get {
                return ResourceManager.GetString("AOF_Monday", resourceCulture);
            }
        }
        
        public static string AOF_MyFilesPanelTitle {
            get {
                return ResourceManager.GetString("AOF_MyFilesPanelTitle", resourceCulture);
            }
        }
        
        public static string AOF_NeedHelp {
            get {
                return ResourceManager.GetString("AOF_NeedHelp", resourceCulture);
            }
        }
        
        public static string AOF_NeedHelpButtonToolTip {
            get {
                return ResourceManager.GetString("AOF_NeedHelpButtonToolTip", resourceCulture);
            }
        }
        
        public static string AOF_RunAtStartupLabel {
            get {
                return ResourceManager.GetString("AOF_RunAtStartupLabel", resourceCulture);
            }
        }
        
        public static string AOF_Saturday {
            get {
                return ResourceManager.GetString("AOF_Saturday", resourceCulture);
            }
        }
        
        public static string AOF_ScheduleGroupBox1 {
            get {
                return ResourceManager.GetString("AOF_ScheduleGroupBox1", resourceCulture);
            }
        }
        
        public static string AOF_ScheduleGroupBox2 {
            get {
                return ResourceManager.GetString("AOF_ScheduleGroupBox2", resourceCulture);
            }
        }
        
        public static string AOF_SchedulerPanelTitle {
            get {
                return ResourceManager.GetString("AOF_SchedulerPanelTitle", resourceCulture);
            }
        }
        
        public static string AOF_Security {
            get {
                return ResourceManager.GetString("AOF_Security", resourceCulture);
            }
        }
        
        public static string AOF_Service {
            get {
                return ResourceManager.GetString("AOF_Service", resourceCulture);
            }
        }
        
        public static string AOF_SetDefaultGuiProfile {
            get {
                return ResourceManager.GetString("AOF_SetDefaultGuiProfile", resourceCulture);
            }
        }
        
        public static string AOF_SetDefaultProfile {
            get {
                return ResourceManager.GetString("AOF_SetDefaultProfile", resourceCulture);
            }
        }
        
        public static string AOF_SettingsGroupBox1 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox1", resourceCulture);
            }
        }
        
        public static string AOF_SettingsGroupBox2 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox2", resourceCulture);
            }
        }
        
        public static string AOF_SettingsGroupBox3 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox3", resourceCulture);
            }
        }
        
        public static string AOF_SettingsGroupBox4 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox4", resourceCulture);
            }
        }
        
        public static string AOF_Speed {
            get {
                return ResourceManager.GetString("AOF_Speed", resourceCulture);
            }
        }
        
        public static string AOF_Status {
            get {
                return ResourceManager.GetString("AOF_Status", resourceCulture);
            }
        }
        
        public static string AOF_StatusPanelTitle {
            get {
                return ResourceManager.GetString("AOF_StatusPanelTitle", resourceCulture);
            }
        }
        
        public static string AOF_StoreHistoryLabel {
            get {
                return ResourceManager.GetString("AOF_StoreHistoryLabel", resourceCulture);
            }
        }
        
        public static string AOF_Sunday {
            get {
                return ResourceManager.GetString("AOF_Sunday", resourceCulture);
            }
        }
        
        public static string AOF_Text {
            get {
                return ResourceManager.GetString("AOF_Text", resourceCulture);
            }
        }
        
        public static string AOF_Thursday {
            get {
                return ResourceManager.GetString("AOF_Thursday", resourceCulture);
            }
        }
        
        public static string AOF_To {
            get {
                return ResourceManager.GetString("AOF_To", resourceCulture);
            }
        }
        
        public static string AOF_ToolTip_Drive {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Drive", resourceCulture);
            }
        }
        
        public static string AOF_ToolTip_Help {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Help", resourceCulture);
            }
        }
        
        public static string AOF_ToolTip_MyFiles {
            get {
                return ResourceManager.GetString("AOF_ToolTip_MyFiles", resourceCulture);
            }
        }
        
        public static string AOF_ToolTip_Scheduler {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Scheduler", resourceCulture);
            }
        }
        
        public static string AOF_ToolTip_Settings {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Settings", resourceCulture);
            }
        }
        
        public static string AOF_ToolTip_Status {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Status", resourceCulture);
            }
        }
        
        public static string AOF_ToolTip_Synchro {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Synchro", resourceCulture);
            }
        }
        
        public static string AOF_Tuesday {
            get {
                return ResourceManager.GetString("AOF_Tuesday", resourceCulture);
            }
        }
        
        public static string AOF_Wednesday {
            get {
                return ResourceManager.GetString("AOF_Wednesday", resourceCulture);
            }
        }
        
        public static string Appearance {
            get {
                return ResourceManager.GetString("Appearance", resourceCulture);
            }
        }
        
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        public static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }
        
        public static string AppUpdatedNeedRestart {
            get {
                return ResourceManager.GetString("AppUpdatedNeedRestart", resourceCulture);
            }
        }
        
        public static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        public static string ATEF_Backup {
            get {
                return ResourceManager.GetString("ATEF_Backup", resourceCulture);
            }
        }
        
        public static string ATEF_CreationDate {
            get {
                return ResourceManager.GetString("ATEF_CreationDate", resourceCulture);
            }
        }
        
        public static string ATEF_Directory {
            get {
                return ResourceManager.GetString("ATEF_Directory", resourceCulture);
            }
        }
        
        public static string ATEF_Encrypted {
            get {
                return ResourceManager.GetString("ATEF_Encrypted", resourceCulture);
            }
        }
        
        public static string ATEF_Encrypted1 {
            get {
                return ResourceManager.GetString("ATEF_Encrypted1", resourceCulture);
            }
        }
        
        public static string ATEF_File {
            get {
                return ResourceManager.GetString("ATEF_File", resourceCulture);
            }
        }
        
        public static string ATEF_FileAttributes {
            get {
                return ResourceManager.GetString("ATEF_FileAttributes", resourceCulture);
            }
        }
        
        public static string ATEF_FileAttributes1 {
            get {
                return ResourceManager.GetString("ATEF_FileAttributes1", resourceCulture);
            }
        }
        
        public static string ATEF_Filter {
            get {
                return ResourceManager.GetString("ATEF_Filter", resourceCulture);
            }
        }
        
        public static string ATEF_Filter1 {
            get {
                return ResourceManager.GetString("ATEF_Filter1", resourceCulture);
            }
        }
        
        public static string ATEF_HiddenCheckBox {
            get {
                return ResourceManager.GetString("ATEF_HiddenCheckBox", resourceCulture);
            }
        }
        
        public static string ATEF_HiddenCheckBox1 {
            get {
                return ResourceManager.GetString("ATEF_HiddenCheckBox1", resourceCulture);
            }
        }
        
        public static string ATEF_ModificationDate {
            get {
                return ResourceManager.GetString("ATEF_ModificationDate", resourceCulture);
            }
        }
        
        public static string ATEF_ModificationDate1 {
            get {
                return ResourceManager.GetString("ATEF_ModificationDate1", resourceCulture);
            }
        }
        
        public static string ATEF_MultiValues {
            get {
                return ResourceManager.GetString("ATEF_MultiValues", resourceCulture);
            }
        }
        
        public static string ATEF_NotEncrypted {
            get {
                return ResourceManager.GetString("ATEF_NotEncrypted", resourceCulture);
            }
        }
        
        public static string ATEF_ReadOnlyCheckBox {
            get {
                return ResourceManager.GetString("ATEF_ReadOnlyCheckBox", resourceCulture);
            }
        }
        
        public static string ATEF_ReadOnlyCheckBox1 {
            get {
                return ResourceManager.GetString("ATEF_ReadOnlyCheckBox1", resourceCulture);
            }
        }
        
        public static string ATEF_Schedule {
            get {
                return ResourceManager.GetString("ATEF_Schedule", resourceCulture);
            }
        }
        
        public static string ATEF_Schedule1 {
            get {
                return ResourceManager.GetString("ATEF_Schedule1", resourceCulture);
            }
        }
        
        public static string ATEF_ScheduleOrFilterNameError {
            get {
                return ResourceManager.GetString("ATEF_ScheduleOrFilterNameError", resourceCulture);
            }
        }
        
        public static string ATEF_Size {
            get {
                return ResourceManager.GetString("ATEF_Size", resourceCulture);
            }
        }
        
        public static string ATEF_Size1 {
            get {
                return ResourceManager.GetString("ATEF_Size1", resourceCulture);
            }
        }
        
        public static string ATEF_Type {
            get {
                return ResourceManager.GetString("ATEF_Type", resourceCulture);
            }
        }
        
        public static string ATEF_Type1 {
            get {
                return ResourceManager.GetString("ATEF_Type1", resourceCulture);
            }
        }
        
        public static string AtTime {
            get {
                return ResourceManager.GetString("AtTime", resourceCulture);
            }
        }
        
        public static string AuthorizationExceptionMessage {
            get {
                return ResourceManager.GetString("AuthorizationExceptionMessage", resourceCulture);
            }
        }
        
        public static string AutoAddDatabases {
            get {
                return ResourceManager.GetString("AutoAddDatabases", resourceCulture);
            }
        }
        
        public static string AutoDownloadRecentVersionCheckText {
            get {
                return ResourceManager.GetString("AutoDownloadRecentVersionCheckText", resourceCulture);
            }
        }
        
        public static string Available {
            get {
                return ResourceManager.GetString("Available", resourceCulture);
            }
        }
        
        public static string AvatarSizeExceeded {
            get {
                return ResourceManager.GetString("AvatarSizeExceeded", resourceCulture);
            }
        }
        
        public static string BackedUpDatabases {
            get {
                return ResourceManager.GetString("BackedUpDatabases", resourceCulture);
            }
        }
        
        public static string BackupedFiles {
            get {
                return ResourceManager.GetString("BackupedFiles", resourceCulture);
            }
        }
        
        public static string BackupedFilesLocalList {
            get {
                return ResourceManager.GetString("BackupedFilesLocalList", resourceCulture);
            }
        }
        
        public static string BackupedFilesRemoteList {
            get {
                return ResourceManager.GetString("BackupedFilesRemoteList", resourceCulture);
            }
        }
        
        public static string BackupFeatureNotSupported {
            get {
                return ResourceManager.GetString("BackupFeatureNotSupported", resourceCulture);
            }
        }
        
        public static string BackupFilesValidationInProgress {
            get {
                return ResourceManager.GetString("BackupFilesValidationInProgress", resourceCulture);
            }
        }
        
        public static string BackupFileVerificationFailedInfo {
            get {
                return ResourceManager.GetString("BackupFileVerificationFailedInfo", resourceCulture);
            }
        }
        
        public static string BackupHistoryMenuText {
            get {
                return ResourceManager.GetString("BackupHistoryMenuText", resourceCulture);
            }
        }
        
        public static string BackupHistoryStatusError {
            get {
                return ResourceManager.GetString("BackupHistoryStatusError", resourceCulture);
            }
        }
        
        public static string BackupHistoryStatusSuccess {
            get {
                return ResourceManager.GetString("BackupHistoryStatusSuccess", resourceCulture);
            }
        }
        
        public static string BackupHistoryStatusWarning {
            get {
                return ResourceManager.GetString("BackupHistoryStatusWarning", resourceCulture);
            }
        }
        
        public static string BackupHistoryTableLastBackup {
            get {
                return ResourceManager.GetString("BackupHistoryTableLastBackup", resourceCulture);
            }
        }
        
        public static string BackupHistoryTableStatus {
            get {
                return ResourceManager.GetString("BackupHistoryTableStatus", resourceCulture);
            }
        }
        
        public static string BackupHistoryTitle {
            get {
                return ResourceManager.GetString("BackupHistoryTitle", resourceCulture);
            }
        }
        
        public static string BackupNow {
            get {
                return ResourceManager.GetString("BackupNow", resourceCulture);
            }
        }
        
        public static string BackupNowTooltip {
            get {
                return ResourceManager.GetString("BackupNowTooltip", resourceCulture);
            }
        }
        
        public static string BackupTasksWorkspaceHeader {
            get {
                return ResourceManager.GetString("BackupTasksWorkspaceHeader", resourceCulture);
            }
        }
        
        public static string BackupTasksWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("BackupTasksWorkspaceSubHeader", resourceCulture);
            }
        }
        
        public static string BackupTaskType {
            get {
                return ResourceManager.GetString("BackupTaskType", resourceCulture);
            }
        }
        
        public static string BackupType {
            get {
                return ResourceManager.GetString("BackupType", resourceCulture);
            }
        }
        
        public static string BackupVersionNotCompatibleInfo {
            get {
                return ResourceManager.GetString("BackupVersionNotCompatibleInfo", resourceCulture);
            }
        }
        
        public static string BeginAt {
            get {
                return ResourceManager.GetString("BeginAt", resourceCulture);
            }
        }
        
        public static string BirthDate {
            get {
                return ResourceManager.GetString("BirthDate", resourceCulture);
            }
        }
        
        public static string Blocked {
            get {
                return ResourceManager.GetString("Blocked", resourceCulture);
            }
        }
        
        public static string BS_Interval {
            get {
                return ResourceManager.GetString("BS_Interval", resourceCulture);
            }
        }
        
        public static string ByModyficationDate {
            get {
                return ResourceManager.GetString("ByModyficationDate", resourceCulture);
            }
        }
        
        public static string ByName {
            get {
                return ResourceManager.GetString("ByName", resourceCulture);
            }
        }
        
        public static string BySize {
            get {
                return ResourceManager.GetString("BySize", resourceCulture);
            }
        }
        
        public static string BytesAbbrev {
            get {
                return ResourceManager.GetString("BytesAbbrev", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CancelChanges {
            get {
                return ResourceManager.GetString("CancelChanges", resourceCulture);
            }
        }
        
        public static string CannotRestoreToNetworkLocation {
            get {
                return ResourceManager.GetString("CannotRestoreToNetworkLocation", resourceCulture);
            }
        }
        
        public static string CE_ConnectionError {
            get {
                return ResourceManager.GetString("CE_ConnectionError", resourceCulture);
            }
        }
        
        public static string CE_ErrorCode {
            get {
                return ResourceManager.GetString("CE_ErrorCode", resourceCulture);
            }
        }
        
        public static string CE_NotConnected {
            get {
                return ResourceManager.GetString("CE_NotConnected", resourceCulture);
            }
        }
        
        public static string CE_NotConnected1 {
            get {
                return ResourceManager.GetString("CE_NotConnected1", resourceCulture);
            }
        }
        
        public static string CE_ServiceStartingException {
            get {
                return ResourceManager.GetString("CE_ServiceStartingException", resourceCulture);
            }
        }
        
        public static string CEF_Error {
            get {
                return ResourceManager.GetString("CEF_Error", resourceCulture);
            }
        }
        
        public static string CEF_ErrorsDuringTransfers {
            get {
                return ResourceManager.GetString("CEF_ErrorsDuringTransfers", resourceCulture);
            }
        }
        
        public static string CEF_Information {
            get {
                return ResourceManager.GetString("CEF_Information", resourceCulture);
            }
        }
        
        public static string CEF_MessageHeader {
            get {
                return ResourceManager.GetString("CEF_MessageHeader", resourceCulture);
            }
        }
        
        public static string CEF_TimeHeader {
            get {
                return ResourceManager.GetString("CEF_TimeHeader", resourceCulture);
            }
        }
        
        public static string CEF_Title {
            get {
                return ResourceManager.GetString("CEF_Title", resourceCulture);
            }
        }
        
        public static string CEF_TypeHeader {
            get {
                return ResourceManager.GetString("CEF_TypeHeader", resourceCulture);
            }
        }
        
        public static string CFS_CannotRetrieveFolderDataException {
            get {
                return ResourceManager.GetString("CFS_CannotRetrieveFolderDataException", resourceCulture);
            }
        }
        
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        public static string ChangeAccount {
            get {
                return ResourceManager.GetString("ChangeAccount", resourceCulture);
            }
        }
        
        public static string ChangeAvatar {
            get {
                return ResourceManager.GetString("ChangeAvatar", resourceCulture);
            }
        }
        
        public static string ChangeEMail {
            get {
                return ResourceManager.GetString("ChangeEMail", resourceCulture);
            }
        }
        
        public static string ChangeExtend {
            get {
                return ResourceManager.GetString("ChangeExtend", resourceCulture);
            }
        }
        
        public static string ChangeParametersMessage {
            get {
                return ResourceManager.GetString("ChangeParametersMessage", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string ChooseAccount {
            get {
                return ResourceManager.GetString("ChooseAccount", resourceCulture);
            }
        }
        
        public static string ChooseDaysOfMonth {
            get {
                return ResourceManager.GetString("ChooseDaysOfMonth", resourceCulture);
            }
        }
        
        public static string ChooseFilesBackupSchedule {
            get {
                return ResourceManager.GetString("ChooseFilesBackupSchedule", resourceCulture);
            }
        }
        
        public static string ChooseFilter {
            get {
                return ResourceManager.GetString("ChooseFilter", resourceCulture);
            }
        }
        
        public static string ChooseRemoteLocation {
            get {
                return ResourceManager.GetString("ChooseRemoteLocation", resourceCulture);
            }
        }
        
        public static string ChooseRemoteLocationSynchronization {
            get {
                return ResourceManager.GetString("ChooseRemoteLocationSynchronization", resourceCulture);
            }
        }
        
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        public static string CLE_ConnectionLost {
            get {
                return ResourceManager.GetString("CLE_ConnectionLost", resourceCulture);
            }
        }
        
        public static string CLE_ConnectionLost1 {
            get {
                return ResourceManager.GetString("CLE_ConnectionLost1", resourceCulture);
            }
        }
        
        public static string CLF_NewSyncPlace {
            get {
                return ResourceManager.GetString("CLF_NewSyncPlace", resourceCulture);
            }
        }
        
        public static string CLF_OldSyncPlace {
            get {
                return ResourceManager.GetString("CLF_OldSyncPlace", resourceCulture);
            }
        }
        
        public static string CLI_NoDBAdded {
            get {
                return ResourceManager.GetString("CLI_NoDBAdded", resourceCulture);
            }
        }
        
        public static string ClientBootstraperNameExe {
            get {
                return ResourceManager.GetString("ClientBootstraperNameExe", resourceCulture);
            }
        }
        
        public static string ClientExpiredDetailedException {
            get {
                return ResourceManager.GetString("ClientExpiredDetailedException", resourceCulture);
            }
        }
        
        public static string ClientVersionNotSupported {
            get {
                return ResourceManager.GetString("ClientVersionNotSupported", resourceCulture);
            }
        }
        
        public static string CME_ConfigurationMissing {
            get {
                return ResourceManager.GetString("CME_ConfigurationMissing", resourceCulture);
            }
        }
        
        public static string CMIP_PathArrayEmpty {
            get {
                return ResourceManager.GetString("CMIP_PathArrayEmpty", resourceCulture);
            }
        }
    }
}
