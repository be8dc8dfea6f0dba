#pragma warning disable 1591

namespace Languages {
    #region Using Directives

    
    #endregion
    
    
    public partial class ResourcePl {
        
        /// <summary>
        /// Properties with a shared stem, such as SharedWithMeSubMenuTitle and the ShareInside pair
        /// below, are still fully separate keys. The lookup matches the whole name and does no
        /// prefix or stem matching, so each entry needs its own resource value.
        /// </summary>
        public static string SharedWithMeSubMenuTitle {
            get {
                // In this getter and in each one below, the literal passed to GetString is the
                // same as the property's own name. The compiler does not compare the literal with
                // the resource data. A mismatch therefore stays hidden until the property is read
                // at run time, so a rename has to change the property, the literal and the
                // resource entry together.
                return ResourceManager.GetString("SharedWithMeSubMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// ShareInsideCommand and ShareInsideEmail differ only in their last word. A caller that
        /// reads the wrong one gets the other entry's text, and no error is raised.
        /// </summary>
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
        
        /// <summary>
        /// ShareList and Sharing are next to each other but have no link in code. Editing one
        /// resource value does not affect the other.
        /// </summary>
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
        
        /// <summary>
        /// The Show group that starts here (ShowAll through ShowSize) is a set of independent
        /// lookups. The common prefix has no meaning to the code.
        /// </summary>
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
        
        /// <summary>
        /// The key keeps exactly this spelling in both the property name and the literal. Changing
        /// the spelling in only one of them, or only in the resource entry, makes GetString look
        /// for a name that is no longer present.
        /// </summary>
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
        
        /// <summary>
        /// The part before the underscore, SIDTT here, belongs to the key string itself. The code
        /// only groups keys by it through naming; it is never parsed or used for anything.
        /// </summary>
        public static string SIDTT_ConnectionLost {
            get {
                return ResourceManager.GetString("SIDTT_ConnectionLost", resourceCulture);
            }
        }
        
        /// <summary>
        /// Two keys share this base, SIP_ClientDisconnected and SIP_ClientDisconnected1. The
        /// trailing digit makes a separate resource name, so the two can hold different text, and
        /// callers choose between them only by which property they read.
        /// </summary>
        public static string SIP_ClientDisconnected {
            get {
                return ResourceManager.GetString("SIP_ClientDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the numbered counterpart of SIP_ClientDisconnected. Removing either entry from
        /// the resources affects only the property that names it.
        /// </summary>
        public static string SIP_ClientDisconnected1 {
            get {
                return ResourceManager.GetString("SIP_ClientDisconnected1", resourceCulture);
            }
        }
        
        /// <summary>
        /// SIP_RequestProcessingFailed uses the same plain-plus-numbered pattern as the
        /// SIP_ClientDisconnected pair above. The plain name and the name ending in 1 are looked up
        /// on their own.
        /// </summary>
        public static string SIP_RequestProcessingFailed {
            get {
                return ResourceManager.GetString("SIP_RequestProcessingFailed", resourceCulture);
            }
        }
        
        public static string SIP_RequestProcessingFailed1 {
            get {
                return ResourceManager.GetString("SIP_RequestProcessingFailed1", resourceCulture);
            }
        }
        
        /// <summary>
        /// SkipDifferentialBackup has no group prefix, although related keys appear later under
        /// SQL_. It is resolved purely by its own name and has no tie to
        /// SQL_DifferentialBackupsNumberLabel.
        /// </summary>
        public static string SkipDifferentialBackup {
            get {
                return ResourceManager.GetString("SkipDifferentialBackup", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SMB_ block runs from here to SMB_WizardTitle. Every property in it follows the same
        /// getter pattern, so a new SMB_ key is added the same way: a static property whose literal
        /// matches the new resource name.
        /// </summary>
        public static string SMB_AccessDenied {
            get {
                return ResourceManager.GetString("SMB_AccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal must keep the full compound name SMB_AnotherConnectionsConflict. No
        /// shortened form or alias is checked if this entry is missing.
        /// </summary>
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
        
        /// <summary>
        /// SMB_ChooseSmbPath spells "Smb" in mixed case within an SMB_ key. The literal copies that
        /// casing exactly as written.
        /// </summary>
        public static string SMB_ChooseSmbPath {
            get {
                return ResourceManager.GetString("SMB_ChooseSmbPath", resourceCulture);
            }
        }
        
        /// <summary>
        /// Several SMB_Connection keys follow one another (Error, OK, Problem, TestFailed,
        /// Testing). Each is a separate lookup, and nothing in this class chooses among them. That
        /// choice belongs to whatever code reads the properties.
        /// </summary>
        public static string SMB_ConnectionError {
            get {
                return ResourceManager.GetString("SMB_ConnectionError", resourceCulture);
            }
        }
        
        public static string SMB_ConnectionOK {
            get {
                return ResourceManager.GetString("SMB_ConnectionOK", resourceCulture);
            }
        }
        
        public static string SMB_ConnectionProblem {
            get {
                return ResourceManager.GetString("SMB_ConnectionProblem", resourceCulture);
            }
        }
        
        public static string SMB_ConnectionTestFailed {
            get {
                return ResourceManager.GetString("SMB_ConnectionTestFailed", resourceCulture);
            }
        }
        
        public static string SMB_ConnectionTesting {
            get {
                return ResourceManager.GetString("SMB_ConnectionTesting", resourceCulture);
            }
        }
        
        /// <summary>
        /// SMB_Credentials is a different key from SMB_LocalCredentials and SMB_UseCredentials
        /// further down. The lookup does not treat the shared word as related.
        /// </summary>
        public static string SMB_Credentials {
            get {
                return ResourceManager.GetString("SMB_Credentials", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three SMB_ImpersonationError keys form a base entry plus two longer variants. Each
        /// one resolves by its full name, so a missing variant does not fall back to the base text.
        /// </summary>
        public static string SMB_ImpersonationError {
            get {
                return ResourceManager.GetString("SMB_ImpersonationError", resourceCulture);
            }
        }
        
        public static string SMB_ImpersonationErrorEmptyPassword {
            get {
                return ResourceManager.GetString("SMB_ImpersonationErrorEmptyPassword", resourceCulture);
            }
        }
        
        public static string SMB_ImpersonationErrorNoCredentials {
            get {
                return ResourceManager.GetString("SMB_ImpersonationErrorNoCredentials", resourceCulture);
            }
        }
        
        public static string SMB_InvalidPath {
            get {
                return ResourceManager.GetString("SMB_InvalidPath", resourceCulture);
            }
        }
        
        public static string SMB_LocalCredentials {
            get {
                return ResourceManager.GetString("SMB_LocalCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        /// SMB_LocalCredentialsNotSetMessage starts a run of four keys. The first has no digit and
        /// the others end in 1, 2 and 3. No indexed access is given, so a caller wanting the second
        /// message reads SMB_LocalCredentialsNotSetMessage1, not a property numbered 2.
        /// </summary>
        public static string SMB_LocalCredentialsNotSetMessage {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the first numbered variant of SMB_LocalCredentialsNotSetMessage. Its number is
        /// just part of the name and is not computed from anything.
        /// </summary>
        public static string SMB_LocalCredentialsNotSetMessage1 {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage1", resourceCulture);
            }
        }
        
        public static string SMB_LocalCredentialsNotSetMessage2 {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last of the four SMB_LocalCredentialsNotSetMessage keys. Adding a fifth
        /// requires both a new resource entry and a new property, because nothing here enumerates
        /// keys by their suffix.
        /// </summary>
        public static string SMB_LocalCredentialsNotSetMessage3 {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage3", resourceCulture);
            }
        }
        
        /// <summary>
        /// SMB_Location and SMB_LocationPath are separate entries. SMB_LocationPath is not built by
        /// adding a suffix to SMB_Location.
        /// </summary>
        public static string SMB_Location {
            get {
                return ResourceManager.GetString("SMB_Location", resourceCulture);
            }
        }
        
        public static string SMB_LocationPath {
            get {
                return ResourceManager.GetString("SMB_LocationPath", resourceCulture);
            }
        }
        
        public static string SMB_NotFoundPath {
            get {
                return ResourceManager.GetString("SMB_NotFoundPath", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter returns only the resource text stored under SMB_Password. It reads no
        /// credential or user state.
        /// </summary>
        public static string SMB_Password {
            get {
                return ResourceManager.GetString("SMB_Password", resourceCulture);
            }
        }
        
        public static string SMB_Protocol {
            get {
                return ResourceManager.GetString("SMB_Protocol", resourceCulture);
            }
        }
        
        public static string SMB_SaveCredentials {
            get {
                return ResourceManager.GetString("SMB_SaveCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        /// SMB_TaskType is a separate key from the unprefixed TaskType further down. Changing the
        /// text of one leaves the other unchanged.
        /// </summary>
        public static string SMB_TaskType {
            get {
                return ResourceManager.GetString("SMB_TaskType", resourceCulture);
            }
        }
        
        public static string SMB_TestConnection {
            get {
                return ResourceManager.GetString("SMB_TestConnection", resourceCulture);
            }
        }
        
        /// <summary>
        /// SMB_TooManyConnections and SMB_UnknownProblem are read exactly as written. Any selection
        /// between error texts happens in the calling code, not here.
        /// </summary>
        public static string SMB_TooManyConnections {
            get {
                return ResourceManager.GetString("SMB_TooManyConnections", resourceCulture);
            }
        }
        
        public static string SMB_UnknownProblem {
            get {
                return ResourceManager.GetString("SMB_UnknownProblem", resourceCulture);
            }
        }
        
        public static string SMB_UseCredentials {
            get {
                return ResourceManager.GetString("SMB_UseCredentials", resourceCulture);
            }
        }
        
        public static string SMB_User {
            get {
                return ResourceManager.GetString("SMB_User", resourceCulture);
            }
        }
        
        public static string SMB_WizardTitle {
            get {
                return ResourceManager.GetString("SMB_WizardTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// SomethingWentWrong is a general key with no prefix. It resolves on its own and is not
        /// used as a fallback when another lookup finds nothing.
        /// </summary>
        public static string SomethingWentWrong {
            get {
                return ResourceManager.GetString("SomethingWentWrong", resourceCulture);
            }
        }
        
        public static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling SourceLocationNotExisiting in both the property name and the
        /// literal. The resource entry has to use the same spelling for the lookup to match.
        /// </summary>
        public static string SourceLocationNotExisiting {
            get {
                return ResourceManager.GetString("SourceLocationNotExisiting", resourceCulture);
            }
        }
        
        public static string SpeedLimit {
            get {
                return ResourceManager.GetString("SpeedLimit", resourceCulture);
            }
        }
        
        /// <summary>
        /// SpeedUnitkbitOnSec and SpeedUnitkBOnSec are two separate keys whose names differ only in
        /// the unit part. Reading one when the other was intended returns the wrong unit text
        /// without any error.
        /// </summary>
        public static string SpeedUnitkbitOnSec {
            get {
                return ResourceManager.GetString("SpeedUnitkbitOnSec", resourceCulture);
            }
        }
        
        public static string SpeedUnitkBOnSec {
            get {
                return ResourceManager.GetString("SpeedUnitkBOnSec", resourceCulture);
            }
        }
        
        public static string SplashTitle {
            get {
                return ResourceManager.GetString("SplashTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SQL_ group runs through SQL_TaskNotFound. The SQL-prefixed keys without an
        /// underscore that follow are a different naming run, because the underscore is part of
        /// each key.
        /// </summary>
        public static string SQL_BackupFiles {
            get {
                return ResourceManager.GetString("SQL_BackupFiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal for SQL_BackupGetDatabasesListButtonText is long but compared as a whole. It
        /// must match the resource name in full.
        /// </summary>
        public static string SQL_BackupGetDatabasesListButtonText {
            get {
                return ResourceManager.GetString("SQL_BackupGetDatabasesListButtonText", resourceCulture);
            }
        }
        
        public static string SQL_DBConnectionExceptionMessage {
            get {
                return ResourceManager.GetString("SQL_DBConnectionExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// SQL_DifferentialBackupsNumberLabel is resolved independently of the TT_ tooltip keys
        /// with similar names later in the file.
        /// </summary>
        public static string SQL_DifferentialBackupsNumberLabel {
            get {
                return ResourceManager.GetString("SQL_DifferentialBackupsNumberLabel", resourceCulture);
            }
        }
        
        public static string SQL_MissingFullBackupMessage {
            get {
                return ResourceManager.GetString("SQL_MissingFullBackupMessage", resourceCulture);
            }
        }
        
        public static string SQL_OutOfTempSpaceMessage {
            get {
                return ResourceManager.GetString("SQL_OutOfTempSpaceMessage", resourceCulture);
            }
        }
        
        public static string SQL_SMONotInstalledExceptionMessage {
            get {
                return ResourceManager.GetString("SQL_SMONotInstalledExceptionMessage", resourceCulture);
            }
        }
        
        public static string SQL_TaskNotFound {
            get {
                return ResourceManager.GetString("SQL_TaskNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        /// SQLListEmptyErrorMsg has no underscore after SQL. It is not part of the SQL_ group in
        /// any way the code can see, and the literal must be written without the underscore.
        /// </summary>
        public static string SQLListEmptyErrorMsg {
            get {
                return ResourceManager.GetString("SQLListEmptyErrorMsg", resourceCulture);
            }
        }
        
        public static string SQLRestoreTool {
            get {
                return ResourceManager.GetString("SQLRestoreTool", resourceCulture);
            }
        }
        
        public static string SQLServerAdditionsNotAvailable {
            get {
                return ResourceManager.GetString("SQLServerAdditionsNotAvailable", resourceCulture);
            }
        }
        
        public static string SQLServerConfig {
            get {
                return ResourceManager.GetString("SQLServerConfig", resourceCulture);
            }
        }
        
        /// <summary>
        /// SQLServerInheritedScheduleName is one of four SQLServer keys next to each other. Each
        /// getter is independent, so reordering or removing one does not affect the others.
        /// </summary>
        public static string SQLServerInheritedScheduleName {
            get {
                return ResourceManager.GetString("SQLServerInheritedScheduleName", resourceCulture);
            }
        }
        
        public static string SQLServersListingInProgress {
            get {
                return ResourceManager.GetString("SQLServersListingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SSF_ keys run from here to SSF_Title. Like every group in this file, they share only
        /// a prefix and a getter pattern.
        /// </summary>
        public static string SSF_ServiceNotFound {
            get {
                return ResourceManager.GetString("SSF_ServiceNotFound", resourceCulture);
            }
        }
        
        public static string SSF_StartingService {
            get {
                return ResourceManager.GetString("SSF_StartingService", resourceCulture);
            }
        }
        
        public static string SSF_StartServiceButton {
            get {
                return ResourceManager.GetString("SSF_StartServiceButton", resourceCulture);
            }
        }
        
        public static string SSF_Status {
            get {
                return ResourceManager.GetString("SSF_Status", resourceCulture);
            }
        }
        
        public static string SSF_Title {
            get {
                return ResourceManager.GetString("SSF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// SSILE_SynchronizationSubtreeIsLockedExceptionMessage differs from the SSNLE key below in
        /// both its prefix and the IsLocked/NotLocked wording. Both must be spelled out in full.
        /// </summary>
        public static string SSILE_SynchronizationSubtreeIsLockedExceptionMessage {
            get {
                return ResourceManager.GetString("SSILE_SynchronizationSubtreeIsLockedExceptionMessage", resourceCulture);
            }
        }
        
        public static string SSNLE_SynchronizationSubtreeNotLockedExceptionMessage {
            get {
                return ResourceManager.GetString("SSNLE_SynchronizationSubtreeNotLockedExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// SSOAccountLocked and SSOFailed have no underscore, unlike the SSF_ and SSILE_ keys
        /// around them. The literals match that form exactly.
        /// </summary>
        public static string SSOAccountLocked {
            get {
                return ResourceManager.GetString("SSOAccountLocked", resourceCulture);
            }
        }
        
        public static string SSOFailed {
            get {
                return ResourceManager.GetString("SSOFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ST_ keys run from here to ST_ServiceUnavabileError. ST_EmptyIconList is looked up
        /// like the others, with no special handling for "empty".
        /// </summary>
        public static string ST_EmptyIconList {
            get {
                return ResourceManager.GetString("ST_EmptyIconList", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal keeps the spelling Unavabile. The same spelling appears in
        /// ST_ServiceUnavabileError, and both resource entries have to use it for the lookups to
        /// match.
        /// </summary>
        public static string ST_IServiceAdministratorUnavabileError {
            get {
                return ResourceManager.GetString("ST_IServiceAdministratorUnavabileError", resourceCulture);
            }
        }
        
        public static string ST_ServiceUnavabileError {
            get {
                return ResourceManager.GetString("ST_ServiceUnavabileError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start and StartNow are separate keys. A missing StartNow entry is not covered by the
        /// text of Start.
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        public static string StartNow {
            get {
                return ResourceManager.GetString("StartNow", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Status_ group (Files, Left, Saved) uses an underscore-separated prefix and is
        /// resolved like all other keys, by full literal name.
        /// </summary>
        public static string Status_Files {
            get {
                return ResourceManager.GetString("Status_Files", resourceCulture);
            }
        }
        
        public static string Status_Left {
            get {
                return ResourceManager.GetString("Status_Left", resourceCulture);
            }
        }
        
        public static string Status_Saved {
            get {
                return ResourceManager.GetString("Status_Saved", resourceCulture);
            }
        }
        
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SUF_ group runs from here to SUF_UsersNotFoundMessage. Its keys are separate from
        /// the plain Street key just above, even though both cover address-style fields.
        /// </summary>
        public static string SUF_City {
            get {
                return ResourceManager.GetString("SUF_City", resourceCulture);
            }
        }
        
        public static string SUF_FirstName {
            get {
                return ResourceManager.GetString("SUF_FirstName", resourceCulture);
            }
        }
        
        public static string SUF_LastName {
            get {
                return ResourceManager.GetString("SUF_LastName", resourceCulture);
            }
        }
        
        public static string SUF_SearchButton {
            get {
                return ResourceManager.GetString("SUF_SearchButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// SUF_SearchCriteriaInvalidMessage only supplies text. This class performs no validation
        /// of search criteria.
        /// </summary>
        public static string SUF_SearchCriteriaInvalidMessage {
            get {
                return ResourceManager.GetString("SUF_SearchCriteriaInvalidMessage", resourceCulture);
            }
        }
        
        public static string SUF_ShareButton {
            get {
                return ResourceManager.GetString("SUF_ShareButton", resourceCulture);
            }
        }
        
        public static string SUF_Text {
            get {
                return ResourceManager.GetString("SUF_Text", resourceCulture);
            }
        }
        
        public static string SUF_UserNotSelectedMessage {
            get {
                return ResourceManager.GetString("SUF_UserNotSelectedMessage", resourceCulture);
            }
        }
        
        public static string SUF_UsersNotFoundMessage {
            get {
                return ResourceManager.GetString("SUF_UsersNotFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Suggestions keys (Description, Message and three SendingXxx states) are five
        /// independent lookups. Any choice of which state text to show happens in the calling code.
        /// </summary>
        public static string SuggestionsDescription {
            get {
                return ResourceManager.GetString("SuggestionsDescription", resourceCulture);
            }
        }
        
        public static string SuggestionsMessage {
            get {
                return ResourceManager.GetString("SuggestionsMessage", resourceCulture);
            }
        }
        
        public static string SuggestionsSendingFailed {
            get {
                return ResourceManager.GetString("SuggestionsSendingFailed", resourceCulture);
            }
        }
        
        public static string SuggestionsSendingFinish {
            get {
                return ResourceManager.GetString("SuggestionsSendingFinish", resourceCulture);
            }
        }
        
        public static string SuggestionsSendingInProgress {
            get {
                return ResourceManager.GetString("SuggestionsSendingInProgress", resourceCulture);
            }
        }
        
        public static string Suspended {
            get {
                return ResourceManager.GetString("Suspended", resourceCulture);
            }
        }
        
        /// <summary>
        /// SyncFolderShortcut and SyncFolderShortcutDescription form a name-plus-description pair,
        /// and the Profiled keys repeat that pattern. The pairing exists only in the names; each
        /// entry is fetched on its own.
        /// </summary>
        public static string SyncFolderShortcut {
            get {
                return ResourceManager.GetString("SyncFolderShortcut", resourceCulture);
            }
        }
        
        public static string SyncFolderShortcutDescription {
            get {
                return ResourceManager.GetString("SyncFolderShortcutDescription", resourceCulture);
            }
        }
        
        public static string SyncFolderShortcutProfiled {
            get {
                return ResourceManager.GetString("SyncFolderShortcutProfiled", resourceCulture);
            }
        }
        
        public static string SyncFolderShortcutProfiledDescription {
            get {
                return ResourceManager.GetString("SyncFolderShortcutProfiledDescription", resourceCulture);
            }
        }

        /// <summary>
        /// The four Synchroniz* keys starting here are unrelated to the Sync* keys above as far as
        /// the code is concerned. Their literals differ, so they point to different resource
        /// entries.
        /// </summary>
        public static string SynchronizationPath {
            get {
                return ResourceManager.GetString("SynchronizationPath", resourceCulture);
            }
        }
        
        public static string SynchronizationProperties {
            get {
                return ResourceManager.GetString("SynchronizationProperties", resourceCulture);
            }
        }
        
        public static string SynchronizationRoot {
            get {
                return ResourceManager.GetString("SynchronizationRoot", resourceCulture);
            }
        }
        
        public static string SynchronizeContent {
            get {
                return ResourceManager.GetString("SynchronizeContent", resourceCulture);
            }
        }
        
        public static string SystemFilesDeny {
            get {
                return ResourceManager.GetString("SystemFilesDeny", resourceCulture);
            }
        }
        
        public static string SystemNotSupportedInstallatorText {
            get {
                return ResourceManager.GetString("SystemNotSupportedInstallatorText", resourceCulture);
            }
        }
        
        /// <summary>
        /// TaskCount, TaskName, TasksInProgress, TasksParameters and TaskType are separate keys.
        /// Only their names suggest that they belong together.
        /// </summary>
        public static string TaskCount {
            get {
                return ResourceManager.GetString("TaskCount", resourceCulture);
            }
        }
        
        public static string TaskName {
            get {
                return ResourceManager.GetString("TaskName", resourceCulture);
            }
        }
        
        public static string TasksInProgress {
            get {
                return ResourceManager.GetString("TasksInProgress", resourceCulture);
            }
        }

        public static string TasksParameters {
            get {
                return ResourceManager.GetString("TasksParameters", resourceCulture);
            }
        }
        
        public static string TaskType {
            get {
                return ResourceManager.GetString("TaskType", resourceCulture);
            }
        }
        
        /// <summary>
        /// TE_ and TEF_ are different prefixes. TE_NewProfileNameFiller has no link to TEF_Next or
        /// TEF_Prev.
        /// </summary>
        public static string TE_NewProfileNameFiller {
            get {
                return ResourceManager.GetString("TE_NewProfileNameFiller", resourceCulture);
            }
        }
        
        public static string TechnicalProblem {
            get {
                return ResourceManager.GetString("TechnicalProblem", resourceCulture);
            }
        }
        
        public static string TEF_Next {
            get {
                return ResourceManager.GetString("TEF_Next", resourceCulture);
            }
        }
        
        public static string TEF_Prev {
            get {
                return ResourceManager.GetString("TEF_Prev", resourceCulture);
            }
        }
        
        public static string TempFolder {
            get {
                return ResourceManager.GetString("TempFolder", resourceCulture);
            }
        }
        
        public static string TemporaryDownloadFolder {
            get {
                return ResourceManager.GetString("TemporaryDownloadFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// TerabytesAbbrev returns only the abbreviation text. This class does no unit conversion
        /// or size formatting.
        /// </summary>
        public static string TerabytesAbbrev {
            get {
                return ResourceManager.GetString("TerabytesAbbrev", resourceCulture);
            }
        }
        
        public static string ThanksForContact {
            get {
                return ResourceManager.GetString("ThanksForContact", resourceCulture);
            }
        }
        
        public static string ThanksForSendingReport {
            get {
                return ResourceManager.GetString("ThanksForSendingReport", resourceCulture);
            }
        }
        
        public static string TheSameUserInterfacesInfo {
            get {
                return ResourceManager.GetString("TheSameUserInterfacesInfo", resourceCulture);
            }
        }
        
        public static string Tiles {
            get {
                return ResourceManager.GetString("Tiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// The whole phrase TimeIntervalMustBeLongerThenTimePeriodError is the key, including its
        /// exact wording. This class does not compare any time values.
        /// </summary>
        public static string TimeIntervalMustBeLongerThenTimePeriodError {
            get {
                return ResourceManager.GetString("TimeIntervalMustBeLongerThenTimePeriodError", resourceCulture);
            }
        }
        
        /// <summary>
        /// To is a one-word key. Short names are looked up the same way as long ones, so this
        /// literal must also match the resource entry exactly.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        public static string TooManyCommandsExecuted {
            get {
                return ResourceManager.GetString("TooManyCommandsExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        /// TQTS_InvalidStatus and TQTS_InvalidStatus1 are a plain-plus-numbered pair like the SIP_
        /// keys above. The two are resolved separately.
        /// </summary>
        public static string TQTS_InvalidStatus {
            get {
                return ResourceManager.GetString("TQTS_InvalidStatus", resourceCulture);
            }
        }
        
        public static string TQTS_InvalidStatus1 {
            get {
                return ResourceManager.GetString("TQTS_InvalidStatus1", resourceCulture);
            }
        }
        
        public static string TransferringTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("TransferringTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        public static string TransferStoppedInfo {
            get {
                return ResourceManager.GetString("TransferStoppedInfo", resourceCulture);
            }
        }
        
        public static string TranslationChangeHint {
            get {
                return ResourceManager.GetString("TranslationChangeHint", resourceCulture);
            }
        }
        
        public static string TriggerNotFound {
            get {
                return ResourceManager.GetString("TriggerNotFound", resourceCulture);
            }
        }
        
        public static string Triggers {
            get {
                return ResourceManager.GetString("Triggers", resourceCulture);
            }
        }
        
        public static string TriggersList {
            get {
                return ResourceManager.GetString("TriggersList", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TT_ group runs from here to TT_ZIPCompressionCheckBox_FS. Several of its keys end in
        /// _FS or _OnDisabled; those suffixes are just characters in the key and have no meaning to
        /// the code.
        /// </summary>
        public static string TT_AddFilterButton {
            get {
                return ResourceManager.GetString("TT_AddFilterButton", resourceCulture);
            }
        }
        
        public static string TT_AddingNormalElementToSynchronizedFolder {
            get {
                return ResourceManager.GetString("TT_AddingNormalElementToSynchronizedFolder", resourceCulture);
            }
        }
        
        public static string TT_AddScheduleButton {
            get {
                return ResourceManager.GetString("TT_AddScheduleButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// TT_AutoLoginCheckBox_FS and TT_AutoLoginGuiCheckBox_FS differ only by the word Gui. Each
        /// returns the text of its own entry.
        /// </summary>
        public static string TT_AutoLoginCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_AutoLoginCheckBox_FS", resourceCulture);
            }
        }
        
        public static string TT_AutoLoginGuiCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_AutoLoginGuiCheckBox_FS", resourceCulture);
            }
        }
        
        public static string TT_AutoStartBackupsCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_AutoStartBackupsCheckBox_FS", resourceCulture);
            }
        }
        
        public static string TT_BackupToCymeVel {
            get {
                return ResourceManager.GetString("TT_BackupToCymeVel", resourceCulture);
            }
        }
        
        public static string TT_CantShareSynchronizedFileToWrite {
            get {
                return ResourceManager.GetString("TT_CantShareSynchronizedFileToWrite", resourceCulture);
            }
        }
        
        public static string TT_ConfirmNewPasswordBox {
            get {
                return ResourceManager.GetString("TT_ConfirmNewPasswordBox", resourceCulture);
            }
        }
        
        public static string TT_CopyToCymeVel {
            get {
                return ResourceManager.GetString("TT_CopyToCymeVel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling Cryptograhic. The resource entry has to match it exactly, or
        /// the lookup misses.
        /// </summary>
        public static string TT_CryptograhicKeyTextBlock {
            get {
                return ResourceManager.GetString("TT_CryptograhicKeyTextBlock", resourceCulture);
            }
        }
        
        public static string TT_CurrentPasswordBox {
            get {
                return ResourceManager.GetString("TT_CurrentPasswordBox", resourceCulture);
            }
        }
        
        public static string TT_DatabaseBackupMenuItemOnDisabled {
            get {
                return ResourceManager.GetString("TT_DatabaseBackupMenuItemOnDisabled", resourceCulture);
            }
        }
        
        public static string TT_EditScheduleButton {
            get {
                return ResourceManager.GetString("TT_EditScheduleButton", resourceCulture);
            }
        }
        
        public static string TT_EnableTransparency {
            get {
                return ResourceManager.GetString("TT_EnableTransparency", resourceCulture);
            }
        }
        
        /// <summary>
        /// TT_EncryptCheckBox_FS and TT_EncryptCheckBox_OnDisabled share a base but are independent
        /// keys. Nothing here chooses between them based on any control state.
        /// </summary>
        public static string TT_EncryptCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_EncryptCheckBox_FS", resourceCulture);
            }
        }
        
        public static string TT_EncryptCheckBox_OnDisabled {
            get {
                return ResourceManager.GetString("TT_EncryptCheckBox_OnDisabled", resourceCulture);
            }
        }
        
        public static string TT_FiltersComboBox {
            get {
                return ResourceManager.GetString("TT_FiltersComboBox", resourceCulture);
            }
        }
        
        public static string TT_CymeVelDriveProgressBar {
            get {
                return ResourceManager.GetString("TT_CymeVelDriveProgressBar", resourceCulture);
            }
        }
        
        public static string TT_CymeVelDriveReverseProgressBar {
            get {
                return ResourceManager.GetString("TT_CymeVelDriveReverseProgressBar", resourceCulture);
            }
        }
        
        public static string TT_CymeVelPathTextBox {
            get {
                return ResourceManager.GetString("TT_CymeVelPathTextBox", resourceCulture);
            }
        }
        
        public static string TT_MaximumDBBackupsNumericUpDown {
            get {
                return ResourceManager.GetString("TT_MaximumDBBackupsNumericUpDown", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal keeps Bcakups exactly as in the property name. This key is unrelated to
        /// TT_MaximumDBBackupsNumericUpDown just above, even though their names are alike.
        /// </summary>
        public static string TT_MaximumDifferentialDBBcakupsNumericUpDown {
            get {
                return ResourceManager.GetString("TT_MaximumDifferentialDBBcakupsNumericUpDown", resourceCulture);
            }
        }
        
        public static string TT_NewPasswordBox {
            get {
                return ResourceManager.GetString("TT_NewPasswordBox", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling Privilage in both places. This getter checks no privileges;
        /// it only returns resource text.
        /// </summary>
        public static string TT_NoWritePrivilage {
            get {
                return ResourceManager.GetString("TT_NoWritePrivilage", resourceCulture);
            }
        }
        
        /// <summary>
        /// TT_PlayPauseButton_CheckedArgs and TT_PlayPauseButton_UncheckedArgs are two keys. A
        /// caller switching between states reads the matching property each time, and nothing here
        /// links the pair.
        /// </summary>
        public static string TT_PlayPauseButton_CheckedArgs {
            get {
                return ResourceManager.GetString("TT_PlayPauseButton_CheckedArgs", resourceCulture);
            }
        }
        
        public static string TT_PlayPauseButton_UncheckedArgs {
            get {
                return ResourceManager.GetString("TT_PlayPauseButton_UncheckedArgs", resourceCulture);
            }
        }
        
        /// <summary>
        /// TT_PlayPauseDownloadButton_FS and TT_PlayPauseUploadButton_FS are separate from the
        /// general PlayPause pair above. Each needs its own resource entry.
        /// </summary>
        public static string TT_PlayPauseDownloadButton_FS {
            get {
                return ResourceManager.GetString("TT_PlayPauseDownloadButton_FS", resourceCulture);
            }
        }
        
        public static string TT_PlayPauseUploadButton_FS {
            get {
                return ResourceManager.GetString("TT_PlayPauseUploadButton_FS", resourceCulture);
            }
        }
        
        public static string TT_RefreshAccountDetails {
            get {
                return ResourceManager.GetString("TT_RefreshAccountDetails", resourceCulture);
            }
        }
        
        public static string TT_RefreshDatabasesList {
            get {
                return ResourceManager.GetString("TT_RefreshDatabasesList", resourceCulture);
            }
        }
        
        public static string TT_RefreshOwnersAndGroups {
            get {
                return ResourceManager.GetString("TT_RefreshOwnersAndGroups", resourceCulture);
            }
        }
        
        public static string TT_RefreshUserProfile {
            get {
                return ResourceManager.GetString("TT_RefreshUserProfile", resourceCulture);
            }
        }
        
        public static string TT_SchedulesComboBox {
            get {
                return ResourceManager.GetString("TT_SchedulesComboBox", resourceCulture);
            }
        }
        
        public static string TT_ServersListComboBox {
            get {
                return ResourceManager.GetString("TT_ServersListComboBox", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal keeps Transfered exactly. Changing the spelling in only one place leaves
        /// this property pointing at a name that no longer matches.
        /// </summary>
        public static string TT_ShowHideTransferedFilesToggleButton_FS {
            get {
                return ResourceManager.GetString("TT_ShowHideTransferedFilesToggleButton_FS", resourceCulture);
            }
        }
        
        public static string TT_StopDownloadButton {
            get {
                return ResourceManager.GetString("TT_StopDownloadButton", resourceCulture);
            }
        }
        
        public static string TT_StopUploadButton {
            get {
                return ResourceManager.GetString("TT_StopUploadButton", resourceCulture);
            }
        }
        
        public static string TT_SynchronizeToCymeVel {
            get {
                return ResourceManager.GetString("TT_SynchronizeToCymeVel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four TT_ToggleButton_ keys (DefaultChecked, DefaultUnchecked, HideChecked,
        /// ShowChecked) are not a complete grid: there is no HideUnchecked or ShowUnchecked
        /// property here. Each of the four exists only as written.
        /// </summary>
        public static string TT_ToggleButton_DefaultCheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_DefaultCheckedArgs", resourceCulture);
            }
        }
        
        public static string TT_ToggleButton_DefaultUncheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_DefaultUncheckedArgs", resourceCulture);
            }
        }
        
        public static string TT_ToggleButton_HideCheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_HideCheckedArgs", resourceCulture);
            }
        }
        
        public static string TT_ToggleButton_ShowCheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_ShowCheckedArgs", resourceCulture);
            }
        }
        
        public static string TT_UseVSSCheckBox {
            get {
                return ResourceManager.GetString("TT_UseVSSCheckBox", resourceCulture);
            }
        }
        
        public static string TT_ZIPCompressionCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_ZIPCompressionCheckBox_FS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The UAF_ group runs from here to UAF_WrongCopyTarget. Many of its names describe rule
        /// failures, but this class only supplies their text and enforces no rule.
        /// </summary>
        public static string UAF_AlreadyMoveInThisPlace {
            get {
                return ResourceManager.GetString("UAF_AlreadyMoveInThisPlace", resourceCulture);
            }
        }
        
        public static string UAF_AttemptToAddToSynchronizedDir {
            get {
                return ResourceManager.GetString("UAF_AttemptToAddToSynchronizedDir", resourceCulture);
            }
        }
        
        /// <summary>
        /// UAF_Cancel and UAF_OK further down are separate from any other Cancel or OK text.
        /// Editing them changes only what readers of these two properties get.
        /// </summary>
        public static string UAF_Cancel {
            get {
                return ResourceManager.GetString("UAF_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        /// UAF_CantBackupTargetFolderContainsBackupedElements and
        /// UAF_CantBackupToTargetFolderException are different keys despite their shared start.
        /// Their literals must stay distinct.
        /// </summary>
        public static string UAF_CantBackupTargetFolderContainsBackupedElements {
            get {
                return ResourceManager.GetString("UAF_CantBackupTargetFolderContainsBackupedElements", resourceCulture);
            }
        }
        
        public static string UAF_CantBackupToTargetFolderException {
            get {
                return ResourceManager.GetString("UAF_CantBackupToTargetFolderException", resourceCulture);
            }
        }
        
        public static string UAF_CantOverwriteBackupedElementsException {
            get {
                return ResourceManager.GetString("UAF_CantOverwriteBackupedElementsException", resourceCulture);
            }
        }
        
        public static string UAF_ChooseTargetRestorePlace {
            get {
                return ResourceManager.GetString("UAF_ChooseTargetRestorePlace", resourceCulture);
            }
        }
        
        public static string UAF_ConfirmLocalElementRename {
            get {
                return ResourceManager.GetString("UAF_ConfirmLocalElementRename", resourceCulture);
            }
        }
        
        public static string UAF_ConfirmRemoveAllPreviousVersions {
            get {
                return ResourceManager.GetString("UAF_ConfirmRemoveAllPreviousVersions", resourceCulture);
            }
        }
        
        public static string UAF_CopyAttemptToSynchronizedDir {
            get {
                return ResourceManager.GetString("UAF_CopyAttemptToSynchronizedDir", resourceCulture);
            }
        }
        
        public static string UAF_DefaultProfile {
            get {
                return ResourceManager.GetString("UAF_DefaultProfile", resourceCulture);
            }
        }
        
        public static string UAF_ElementBackupForbiddenByFilter {
            get {
                return ResourceManager.GetString("UAF_ElementBackupForbiddenByFilter", resourceCulture);
            }
        }
        
        public static string UAF_ElementDoesntExist {
            get {
                return ResourceManager.GetString("UAF_ElementDoesntExist", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling Acessed. The resource entry has to use that same spelling for
        /// GetString to find it.
        /// </summary>
        public static string UAF_FileAcessedByOtherProcess {
            get {
                return ResourceManager.GetString("UAF_FileAcessedByOtherProcess", resourceCulture);
            }
        }
        
        public static string UAF_FolderContainsSynchronizedChildren {
            get {
                return ResourceManager.GetString("UAF_FolderContainsSynchronizedChildren", resourceCulture);
            }
        }
        
        public static string UAF_MoveFile {
            get {
                return ResourceManager.GetString("UAF_MoveFile", resourceCulture);
            }
        }
        
        public static string UAF_OK {
            get {
                return ResourceManager.GetString("UAF_OK", resourceCulture);
            }
        }
        
        public static string UAF_SourceAndDestinationAreTheSame {
            get {
                return ResourceManager.GetString("UAF_SourceAndDestinationAreTheSame", resourceCulture);
            }
        }
        
        public static string UAF_SynchronizationLost {
            get {
                return ResourceManager.GetString("UAF_SynchronizationLost", resourceCulture);
            }
        }
        
        /// <summary>
        /// UAF_Text, UAF_Title and UAF_WindowTitle are three separate keys. A missing UAF_Title
        /// entry is not covered by UAF_WindowTitle.
        /// </summary>
        public static string UAF_Text {
            get {
                return ResourceManager.GetString("UAF_Text", resourceCulture);
            }
        }

        public static string UAF_Title {
            get {
                return ResourceManager.GetString("UAF_Title", resourceCulture);
            }
        }
        
        public static string UAF_UserProfile {
            get {
                return ResourceManager.GetString("UAF_UserProfile", resourceCulture);
            }
        }
        
        public static string UAF_WindowTitle {
            get {
                return ResourceManager.GetString("UAF_WindowTitle", resourceCulture);
            }
        }
        
        public static string UAF_WrongCopyTarget {
            get {
                return ResourceManager.GetString("UAF_WrongCopyTarget", resourceCulture);
            }
        }
        
        /// <summary>
        /// UECE_UnknownErrorCodeException only returns text. No error code is read or mapped here.
        /// </summary>
        public static string UECE_UnknownErrorCodeException {
            get {
                return ResourceManager.GetString("UECE_UnknownErrorCodeException", resourceCulture);
            }
        }
        
        /// <summary>
        /// UIF_ClientExpired is the last key in this part of ResourcePl. A property added to any
        /// part of the partial class cannot reuse a name already declared in another part, because
        /// all parts compile into one type.
        /// </summary>
        public static string UIF_ClientExpired {
            get {
                return ResourceManager.GetString("UIF_ClientExpired", resourceCulture);
            }
        }
    }
}
