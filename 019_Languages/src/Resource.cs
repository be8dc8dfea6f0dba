/*
 * Exposes interface strings as static read-only properties. Each property looks up its own key
 * through TranslationManager.GetString every time it is read. The static constructor runs before
 * the first access to any member of Resource and registers one ResourceManager per language value
 * (Pl, En, Fr, De, Es) with the provider held by the TranslationManager singleton, so that
 * registration is in place before any property lookup runs. The properties share no state of their
 * own and differ only in the key literal they pass. Callers read a property and get whatever
 * GetString returns for that key at that moment.
 */
using Helpers.Translation;
using System.Resources;
using System.Text;
namespace Languages
{
  public partial class Resource
  {
    /// <summary>
    /// The runtime runs this once per application domain, before the first read of any property
    /// below. Code that calls TranslationManager.GetString directly, without touching Resource,
    /// does not trigger it. If any AddManager call throws, the exception surfaces as a
    /// TypeInitializationException on that first access. Every later access to Resource fails the
    /// same way, so a registration problem breaks all these strings at once rather than one
    /// language.
    /// </summary>
    static Resource()
    {
      // The provider is read from the singleton once and reused for all five registrations, so
      // every manager is added to the same provider instance this reference holds at this moment.
      ITranslationProvider translationProvider = TranslationManager.Instance.TranslationProvider;
      // The ResourceManager(Type) constructor uses the type's full name as the base name of the
      // resources and that type's assembly as the place to find them. ResourcePl therefore has to
      // keep matching its embedded resources, and renaming or moving the class changes where this
      // manager looks.
      translationProvider.AddManager(
        TranslationProviderLanguage.Pl, new ResourceManager(typeof(ResourcePl)));
      // The enum value and the Type passed here must refer to the same language, because nothing
      // in this method checks that they agree; swapping ResourceEn with another type would
      // register the wrong strings under En.
      translationProvider.AddManager(
        TranslationProviderLanguage.En, new ResourceManager(typeof(ResourceEn)));
      // Same pairing rule for Fr: the language value and the resource type are matched only by
      // being written side by side in this call.
      translationProvider.AddManager(
        TranslationProviderLanguage.Fr, new ResourceManager(typeof(ResourceFr)));
      // De is registered the same way, with a manager built from ResourceDe's full name and
      // assembly.
      translationProvider.AddManager(
        TranslationProviderLanguage.De, new ResourceManager(typeof(ResourceDe)));
      // Es is the fifth and last registration; each language value here gets exactly one
      // AddManager call in this constructor.
      translationProvider.AddManager(
        TranslationProviderLanguage.Es, new ResourceManager(typeof(ResourceEs)));
    }
    /// <summary>
    /// Every property has this shape. The getter passes a literal key to
    /// TranslationManager.GetString on each read and returns the result with no caching, formatting
    /// or null handling of its own. The lookup uses the literal, not the property name, so a
    /// property can be renamed only if the literal stays as it is and the resource entries still
    /// contain that key.
    /// </summary>
    public static string MF_Show { get { return TranslationManager.GetString("MF_Show"); } }
    public static string CS_NotLoggedIn { get { return TranslationManager.GetString("CS_NotLoggedIn"); } }
    public static string PROXY_ConnectionError { get { return TranslationManager.GetString("PROXY_ConnectionError"); } }
    /// <summary>
    /// Because nothing is cached, two reads of this property make two GetString calls. A caller
    /// that keeps the returned string in a field holds that value even if a later lookup for the
    /// same key would return different text.
    /// </summary>
    public static string TT_BackupToIBard { get { return TranslationManager.GetString("TT_BackupToIBard"); } }
    public static string EmptyPassword { get { return TranslationManager.GetString("EmptyPassword"); } }
    public static string FileMask { get { return TranslationManager.GetString("FileMask"); } }
    public static string SIDTT_ConnectionLost { get { return TranslationManager.GetString("SIDTT_ConnectionLost"); } }
    /// <summary>
    /// Very short keys such as this one go through the same lookup as long message keys. The getter
    /// adds no spacing or punctuation, so any joining of fragments into a sentence is up to the
    /// caller.
    /// </summary>
    public static string And { get { return TranslationManager.GetString("And"); } }
    public static string PROXY_AuthFailure { get { return TranslationManager.GetString("PROXY_AuthFailure"); } }
    public static string PSF_Title { get { return TranslationManager.GetString("PSF_Title"); } }
    public static string TT_AutoLoginCheckBox_FS { get { return TranslationManager.GetString("TT_AutoLoginCheckBox_FS"); } }
    public static string OBCKP_IBardPathErrorMessage { get { return TranslationManager.GetString("OBCKP_IBardPathErrorMessage"); } }
    public static string EditInvitation { get { return TranslationManager.GetString("EditInvitation"); } }
    public static string AOF_AccountSize { get { return TranslationManager.GetString("AOF_AccountSize"); } }
    /// <summary>
    /// Long keys are passed in full; GetString receives exactly this literal, so shortening the
    /// property name would not shorten the key.
    /// </summary>
    public static string MP_CantMoveBackupedFolderToNotRelatedBackupedFolder { get { return TranslationManager.GetString("MP_CantMoveBackupedFolderToNotRelatedBackupedFolder"); } }
    public static string CEF_TimeHeader { get { return TranslationManager.GetString("CEF_TimeHeader"); } }
    public static string OBCKP_AddDatabaseNameLabel { get { return TranslationManager.GetString("OBCKP_AddDatabaseNameLabel"); } }
    public static string TT_IBardDriveProgressBar { get { return TranslationManager.GetString("TT_IBardDriveProgressBar"); } }
    public static string VerbalStatusTransferring { get { return TranslationManager.GetString("VerbalStatusTransferring"); } }
    public static string SavingInProgress { get { return TranslationManager.GetString("SavingInProgress"); } }
    public static string BackupFileVerificationFailedInfo { get { return TranslationManager.GetString("BackupFileVerificationFailedInfo"); } }
    public static string EncryptionGenerateKeyButtonDetailsPanel { get { return TranslationManager.GetString("EncryptionGenerateKeyButtonDetailsPanel"); } }
    public static string LFS_ElementAlreadyExist { get { return TranslationManager.GetString("LFS_ElementAlreadyExist"); } }
    public static string OfSmb { get { return TranslationManager.GetString("OfSmb"); } }
    public static string YourAccount { get { return TranslationManager.GetString("YourAccount"); } }
    public static string CR_RenameOperationRecovery { get { return TranslationManager.GetString("CR_RenameOperationRecovery"); } }
    public static string YourFilesAreSafe { get { return TranslationManager.GetString("YourFilesAreSafe"); } }
    public static string UAF_SynchronizationLost { get { return TranslationManager.GetString("UAF_SynchronizationLost"); } }
    public static string OBCKP_SelectLocalPath { get { return TranslationManager.GetString("OBCKP_SelectLocalPath"); } }
    public static string SUF_LastName { get { return TranslationManager.GetString("SUF_LastName"); } }
    public static string UAF_Title { get { return TranslationManager.GetString("UAF_Title"); } }
    public static string TT_CurrentPasswordBox { get { return TranslationManager.GetString("TT_CurrentPasswordBox"); } }
    /// <summary>
    /// The trailing digit is part of the key itself, so this property and any entry without the
    /// digit are separate lookups with no fallback between them.
    /// </summary>
    public static string AEE_AccountExpired1 { get { return TranslationManager.GetString("AEE_AccountExpired1"); } }
    public static string CopyEmailToClipboard { get { return TranslationManager.GetString("CopyEmailToClipboard"); } }
    public static string AOF_Wednesday { get { return TranslationManager.GetString("AOF_Wednesday"); } }
    public static string Edit { get { return TranslationManager.GetString("Edit"); } }
    public static string PSF_RepeatNewPasswordLabel { get { return TranslationManager.GetString("PSF_RepeatNewPasswordLabel"); } }
    public static string EditDataButtonText { get { return TranslationManager.GetString("EditDataButtonText"); } }
    public static string DoAlternateDatabaseBackup { get { return TranslationManager.GetString("DoAlternateDatabaseBackup"); } }
    public static string SortBy { get { return TranslationManager.GetString("SortBy"); } }
    public static string PROXY_Authenticate { get { return TranslationManager.GetString("PROXY_Authenticate"); } }
    public static string CEF_MessageHeader { get { return TranslationManager.GetString("CEF_MessageHeader"); } }
    public static string NextBackupRunTime { get { return TranslationManager.GetString("NextBackupRunTime"); } }
    public static string LF_LoginFailedMessage { get { return TranslationManager.GetString("LF_LoginFailedMessage"); } }
    public static string NoDayOfTheWeekSelectedInTrigger { get { return TranslationManager.GetString("NoDayOfTheWeekSelectedInTrigger"); } }
    public static string PSF_Text { get { return TranslationManager.GetString("PSF_Text"); } }
    public static string SharedMenuTitle { get { return TranslationManager.GetString("SharedMenuTitle"); } }
    public static string FW_UnknownStatus { get { return TranslationManager.GetString("FW_UnknownStatus"); } }
    public static string SIP_RequestProcessingFailed1 { get { return TranslationManager.GetString("SIP_RequestProcessingFailed1"); } }
    public static string CurrentVersion { get { return TranslationManager.GetString("CurrentVersion"); } }
    public static string DatabaseProperties { get { return TranslationManager.GetString("DatabaseProperties"); } }
    public static string SCM_UnableToAccessShadowCopy { get { return TranslationManager.GetString("SCM_UnableToAccessShadowCopy"); } }
    public static string BackupType { get { return TranslationManager.GetString("BackupType"); } }
    public static string ADP_AutoDecisionQuery { get { return TranslationManager.GetString("ADP_AutoDecisionQuery"); } }
    public static string CLI_NoDBAdded { get { return TranslationManager.GetString("CLI_NoDBAdded"); } }
    public static string ATEF_Type { get { return TranslationManager.GetString("ATEF_Type"); } }
    /// <summary>
    /// Unit abbreviations come back as plain text. The getter does no size arithmetic, so choosing
    /// which unit to show is the caller's job; this getter only returns the label for its key.
    /// </summary>
    public static string PetabytesAbbrev { get { return TranslationManager.GetString("PetabytesAbbrev"); } }
    public static string SettingsWorkspaceHeader { get { return TranslationManager.GetString("SettingsWorkspaceHeader"); } }
    /// <summary>
    /// Account, AOF_AccountSize and YourAccount are separate keys; similar names share no text
    /// unless the resource entries themselves do.
    /// </summary>
    public static string Account { get { return TranslationManager.GetString("Account"); } }
    public static string SCM_VSSOutOfResource { get { return TranslationManager.GetString("SCM_VSSOutOfResource"); } }
    public static string ATEF_Encrypted { get { return TranslationManager.GetString("ATEF_Encrypted"); } }
    public static string Permissions { get { return TranslationManager.GetString("Permissions"); } }
    public static string CPF_Title { get { return TranslationManager.GetString("CPF_Title"); } }
    public static string NoUploads { get { return TranslationManager.GetString("NoUploads"); } }
    public static string SCM_SnapshotDoesntContainFile { get { return TranslationManager.GetString("SCM_SnapshotDoesntContainFile"); } }
    /// <summary>
    /// Status texts read on every refresh call GetString each time, since the property has no
    /// backing field to hold an earlier result.
    /// </summary>
    public static string TransferringTransferGroupDetailedStatus { get { return TranslationManager.GetString("TransferringTransferGroupDetailedStatus"); } }
    public static string LMFC_BackupToIBardLabel { get { return TranslationManager.GetString("LMFC_BackupToIBardLabel"); } }
    public static string ACT_Copy { get { return TranslationManager.GetString("ACT_Copy"); } }
    public static string AccountCreated { get { return TranslationManager.GetString("AccountCreated"); } }
    public static string UAF_WrongCopyTarget { get { return TranslationManager.GetString("UAF_WrongCopyTarget"); } }
    public static string TT_RefreshDatabasesList { get { return TranslationManager.GetString("TT_RefreshDatabasesList"); } }
    public static string AOF_SetDefaultProfile { get { return TranslationManager.GetString("AOF_SetDefaultProfile"); } }
    public static string LF_CantRemoveLoggedUser { get { return TranslationManager.GetString("LF_CantRemoveLoggedUser"); } }
    /// <summary>
    /// Link values are fetched like display text. Nothing here parses or checks the returned string
    /// as an address, so a caller that opens it relies on the resource entry holding a usable
    /// value.
    /// </summary>
    public static string URL_MyDysk_downloadApp { get { return TranslationManager.GetString("URL_MyDysk_downloadApp"); } }
    public static string LMFC_NameColumnHeader { get { return TranslationManager.GetString("LMFC_NameColumnHeader"); } }
    public static string Blocked { get { return TranslationManager.GetString("Blocked"); } }
    public static string RHF_UnknownId1 { get { return TranslationManager.GetString("RHF_UnknownId1"); } }
    public static string URL_MyDysk_faq { get { return TranslationManager.GetString("URL_MyDysk_faq"); } }
    public static string Write { get { return TranslationManager.GetString("Write"); } }
    public static string OF_YesToAllButtonText { get { return TranslationManager.GetString("OF_YesToAllButtonText"); } }
    public static string SMB_ImpersonationErrorNoCredentials { get { return TranslationManager.GetString("SMB_ImpersonationErrorNoCredentials"); } }
    public static string UW_Omit { get { return TranslationManager.GetString("UW_Omit"); } }
    public static string WFGP_UnableToDeleteFile { get { return TranslationManager.GetString("WFGP_UnableToDeleteFile"); } }
    public static string DE_CannotAddElement { get { return TranslationManager.GetString("DE_CannotAddElement"); } }
    public static string RecycleBinWorkspaceHeader { get { return TranslationManager.GetString("RecycleBinWorkspaceHeader"); } }
    public static string IBardPathNotExist { get { return TranslationManager.GetString("IBardPathNotExist"); } }
    public static string PCL_Exception { get { return TranslationManager.GetString("PCL_Exception"); } }
    public static string SFF_AddButton { get { return TranslationManager.GetString("SFF_AddButton"); } }
    public static string SharedInsideTitle { get { return TranslationManager.GetString("SharedInsideTitle"); } }
    public static string MSG_ConnectionFailed { get { return TranslationManager.GetString("MSG_ConnectionFailed"); } }
    public static string Rename { get { return TranslationManager.GetString("Rename"); } }
    public static string MP_CantMoveFilesNotMyFiles { get { return TranslationManager.GetString("MP_CantMoveFilesNotMyFiles"); } }
    public static string SchedulesWorkspaceHeader { get { return TranslationManager.GetString("SchedulesWorkspaceHeader"); } }
    /// <summary>
    /// The key literal matches the property name letter for letter. Resource entries must use this
    /// exact spelling for the lookup to find them, and correcting only one side would break the
    /// pairing.
    /// </summary>
    public static string DiffentialBackup { get { return TranslationManager.GetString("DiffentialBackup"); } }
    public static string SUF_UsersNotFoundMessage { get { return TranslationManager.GetString("SUF_UsersNotFoundMessage"); } }
    public static string AOF_AccountValidTo { get { return TranslationManager.GetString("AOF_AccountValidTo"); } }
    public static string SAF_PathTooLong { get { return TranslationManager.GetString("SAF_PathTooLong"); } }
    public static string RecycleBin { get { return TranslationManager.GetString("RecycleBin"); } }
    /// <summary>
    /// CompanyName1 and CompanyName further down are two independent keys. Reading one never falls
    /// back to the other in this code.
    /// </summary>
    public static string CompanyName1 { get { return TranslationManager.GetString("CompanyName1"); } }
    public static string EditSchedule { get { return TranslationManager.GetString("EditSchedule"); } }
    public static string FtpFtpsLabel { get { return TranslationManager.GetString("FtpFtpsLabel"); } }
    /// <summary>
    /// HelpInfo2 is declared before HelpInfo1, but declaration order has no effect, because each
    /// getter resolves only its own key when it is read.
    /// </summary>
    public static string HelpInfo2 { get { return TranslationManager.GetString("HelpInfo2"); } }
    public static string HelpInfo1 { get { return TranslationManager.GetString("HelpInfo1"); } }
    public static string GeneratePassword { get { return TranslationManager.GetString("GeneratePassword"); } }
    public static string YourFilesAreNotSafe { get { return TranslationManager.GetString("YourFilesAreNotSafe"); } }
    public static string UAF_CantBackupToTargetFolderException { get { return TranslationManager.GetString("UAF_CantBackupToTargetFolderException"); } }
    public static string DatabasesFirstUppercase { get { return TranslationManager.GetString("DatabasesFirstUppercase"); } }
    public static string Yes { get { return TranslationManager.GetString("Yes"); } }
    public static string AOF_ToolTip_Settings { get { return TranslationManager.GetString("AOF_ToolTip_Settings"); } }
    public static string ATEF_Size { get { return TranslationManager.GetString("ATEF_Size"); } }
    public static string OfFiles { get { return TranslationManager.GetString("OfFiles"); } }
    public static string WhenComputerIsIdleFor { get { return TranslationManager.GetString("WhenComputerIsIdleFor"); } }
    public static string FileSharingLinkTooltip { get { return TranslationManager.GetString("FileSharingLinkTooltip"); } }
    public static string SUF_Text { get { return TranslationManager.GetString("SUF_Text"); } }
    public static string UIF_ClientExpiredLinkMessage { get { return TranslationManager.GetString("UIF_ClientExpiredLinkMessage"); } }
    public static string FSM_MovingToItself { get { return TranslationManager.GetString("FSM_MovingToItself"); } }
    /// <summary>
    /// Each numbered key of this kind is fetched on its own; the getter does not assemble a message
    /// from several parts.
    /// </summary>
    public static string SMB_LocalCredentialsNotSetMessage3 { get { return TranslationManager.GetString("SMB_LocalCredentialsNotSetMessage3"); } }
    public static string AnotherProcessUseAPITitle { get { return TranslationManager.GetString("AnotherProcessUseAPITitle"); } }
    public static string TT_PlayPauseDownloadButton_FS { get { return TranslationManager.GetString("TT_PlayPauseDownloadButton_FS"); } }
    public static string ET_SystemMessageWrapper { get { return TranslationManager.GetString("ET_SystemMessageWrapper"); } }
    public static string UIF_TitleHeader { get { return TranslationManager.GetString("UIF_TitleHeader"); } }
    public static string MajorVersionAvaliable { get { return TranslationManager.GetString("MajorVersionAvaliable"); } }
    public static string EC_ClientLangVersionNotExists { get { return TranslationManager.GetString("EC_ClientLangVersionNotExists"); } }
    public static string FtpFtpsInfo { get { return TranslationManager.GetString("FtpFtpsInfo"); } }
    /// <summary>
    /// PartnerInvitationType and InvitaionType below are distinct literals, so the two lookups can
    /// return different text even though the names look alike.
    /// </summary>
    public static string PartnerInvitationType { get { return TranslationManager.GetString("PartnerInvitationType"); } }
    public static string FPF_NameLabel { get { return TranslationManager.GetString("FPF_NameLabel"); } }
    public static string ScheduleLabelDetailsPanel { get { return TranslationManager.GetString("ScheduleLabelDetailsPanel"); } }
    public static string UsersFormUsername { get { return TranslationManager.GetString("UsersFormUsername"); } }
    public static string SettingsRunningOption { get { return TranslationManager.GetString("SettingsRunningOption"); } }
    /// <summary>
    /// Names ending in Args are still plain lookups. The getter supplies no arguments and calls no
    /// formatting method, so the caller fills any placeholders in the returned text.
    /// </summary>
    public static string TT_PlayPauseButton_UncheckedArgs { get { return TranslationManager.GetString("TT_PlayPauseButton_UncheckedArgs"); } }
    public static string ZipFileDecompressErrorInfo { get { return TranslationManager.GetString("ZipFileDecompressErrorInfo"); } }
    public static string SCM_ShadowCopyManipulation { get { return TranslationManager.GetString("SCM_ShadowCopyManipulation"); } }
    public static string CryptKeyWarning3 { get { return TranslationManager.GetString("CryptKeyWarning3"); } }
    public static string AOF_StatusPanelTitle { get { return TranslationManager.GetString("AOF_StatusPanelTitle"); } }
    public static string UrlMarket { get { return TranslationManager.GetString("UrlMarket"); } }
    public static string FtpSharingHeader { get { return TranslationManager.GetString("FtpSharingHeader"); } }
    public static string TT_ZIPCompressionCheckBox_FS { get { return TranslationManager.GetString("TT_ZIPCompressionCheckBox_FS"); } }
    public static string IE_InternalError { get { return TranslationManager.GetString("IE_InternalError"); } }
    public static string NotificationsLabelDetailsPanel { get { return TranslationManager.GetString("NotificationsLabelDetailsPanel"); } }
    public static string AOF_CompletionDate { get { return TranslationManager.GetString("AOF_CompletionDate"); } }
    public static string FVNFOSE_VersionNotFound { get { return TranslationManager.GetString("FVNFOSE_VersionNotFound"); } }
    public static string ConfirmDeleteProfile { get { return TranslationManager.GetString("ConfirmDeleteProfile"); } }
    public static string OtherOptions { get { return TranslationManager.GetString("OtherOptions"); } }
    public static string MAF_NewSyncPlace { get { return TranslationManager.GetString("MAF_NewSyncPlace"); } }
    public static string Q_ShareSynchronizedForWrite { get { return TranslationManager.GetString("Q_ShareSynchronizedForWrite"); } }
    public static string FSM_CannotOverwriteFolder { get { return TranslationManager.GetString("FSM_CannotOverwriteFolder"); } }
    public static string DiffRestoreInProgress { get { return TranslationManager.GetString("DiffRestoreInProgress"); } }
    public static string ShareInsideCommand { get { return TranslationManager.GetString("ShareInsideCommand"); } }
    public static string AOF_ToolTip_Synchro { get { return TranslationManager.GetString("AOF_ToolTip_Synchro"); } }
    public static string OBCKP_AddAllDatabases { get { return TranslationManager.GetString("OBCKP_AddAllDatabases"); } }
    public static string FW_UnknownRecoveryState { get { return TranslationManager.GetString("FW_UnknownRecoveryState"); } }
    public static string SettingsWorkspaceSubHeader { get { return TranslationManager.GetString("SettingsWorkspaceSubHeader"); } }
    public static string TriggersList { get { return TranslationManager.GetString("TriggersList"); } }
    public static string ErrorFtpDescendantConflict { get { return TranslationManager.GetString("ErrorFtpDescendantConflict"); } }
    public static string NoDestinationFolderSelected { get { return TranslationManager.GetString("NoDestinationFolderSelected"); } }
    public static string OBCKP_SelectLocalDatabaseFolderInfo { get { return TranslationManager.GetString("OBCKP_SelectLocalDatabaseFolderInfo"); } }
    public static string Add { get { return TranslationManager.GetString("Add"); } }
    public static string CPF_RestoreDefaults { get { return TranslationManager.GetString("CPF_RestoreDefaults"); } }
    public static string TheSameUserInterfacesInfo { get { return TranslationManager.GetString("TheSameUserInterfacesInfo"); } }
    public static string TechnicalProblem { get { return TranslationManager.GetString("TechnicalProblem"); } }
    public static string ATEF_FileAttributes { get { return TranslationManager.GetString("ATEF_FileAttributes"); } }
    public static string CompanyName { get { return TranslationManager.GetString("CompanyName"); } }
    public static string ATEF_Backup { get { return TranslationManager.GetString("ATEF_Backup"); } }
    public static string EX_UnknownErrorMessage { get { return TranslationManager.GetString("EX_UnknownErrorMessage"); } }
    public static string OBCKP_ServerErrorMessage { get { return TranslationManager.GetString("OBCKP_ServerErrorMessage"); } }
    /// <summary>
    /// Like the other URL_ keys, the value is returned unchanged from the lookup, with no base
    /// address or query added here.
    /// </summary>
    public static string URL_ChangePassword { get { return TranslationManager.GetString("URL_ChangePassword"); } }
    public static string View { get { return TranslationManager.GetString("View"); } }
    /// <summary>
    /// Error-message keys are returned the same way as labels. The getter throws nothing itself, so
    /// an exception seen while reading it comes from GetString or from the static constructor on
    /// first access.
    /// </summary>
    public static string CRE_EncryptionKeyNotFound { get { return TranslationManager.GetString("CRE_EncryptionKeyNotFound"); } }
    public static string ADP_AutoDecisionSharingFiles { get { return TranslationManager.GetString("ADP_AutoDecisionSharingFiles"); } }
    public static string DE_DirectoryFromFile { get { return TranslationManager.GetString("DE_DirectoryFromFile"); } }
    public static string IETempBackupDeny { get { return TranslationManager.GetString("IETempBackupDeny"); } }
    public static string ChooseDaysOfMonth { get { return TranslationManager.GetString("ChooseDaysOfMonth"); } }
    public static string CompressionZIP { get { return TranslationManager.GetString("CompressionZIP"); } }
    public static string OBCKP_LocalPathErrorMessage { get { return TranslationManager.GetString("OBCKP_LocalPathErrorMessage"); } }
    public static string PW_Synchronized { get { return TranslationManager.GetString("PW_Synchronized"); } }
    public static string SFF_Text { get { return TranslationManager.GetString("SFF_Text"); } }
    public static string Ignore { get { return TranslationManager.GetString("Ignore"); } }
    public static string UAF_ConfirmLocalElementRename { get { return TranslationManager.GetString("UAF_ConfirmLocalElementRename"); } }
    public static string FileBackupDisable { get { return TranslationManager.GetString("FileBackupDisable"); } }
    public static string TempFolder { get { return TranslationManager.GetString("TempFolder"); } }
    public static string SQL_DifferentialBackupsNumberLabel { get { return TranslationManager.GetString("SQL_DifferentialBackupsNumberLabel"); } }
    /// <summary>
    /// This property checks no value despite its name. It only returns the text for its key, and
    /// any check that leads to showing the message is done by the caller.
    /// </summary>
    public static string RSPIVRE_NonnegativeValueExpected1 { get { return TranslationManager.GetString("RSPIVRE_NonnegativeValueExpected1"); } }
    public static string IfDifferentialDBBackupNotPossibleSkip { get { return TranslationManager.GetString("IfDifferentialDBBackupNotPossibleSkip"); } }
    public static string FileSizeExceededExcepton { get { return TranslationManager.GetString("FileSizeExceededExcepton"); } }
    public static string ExtTTState_EvaluatingStreamSize { get { return TranslationManager.GetString("ExtTTState_EvaluatingStreamSize"); } }
    public static string EnableTransparency { get { return TranslationManager.GetString("EnableTransparency"); } }
    public static string CompanyLogoText { get { return TranslationManager.GetString("CompanyLogoText"); } }
    public static string OBCKP_RemoveSelectedDatabase { get { return TranslationManager.GetString("OBCKP_RemoveSelectedDatabase"); } }
    public static string RSSIE_RSyncServerInternalError { get { return TranslationManager.GetString("RSSIE_RSyncServerInternalError"); } }
    /// <summary>
    /// GetString receives the exact casing and underscores written in the literal; nothing in this
    /// class changes a key before the lookup.
    /// </summary>
    public static string Scheduler_alert { get { return TranslationManager.GetString("Scheduler_alert"); } }
    public static string DuringOnIdleTime { get { return TranslationManager.GetString("DuringOnIdleTime"); } }
    public static string SQL_OutOfTempSpaceMessage { get { return TranslationManager.GetString("SQL_OutOfTempSpaceMessage"); } }
    /// <summary>
    /// Reading this, like any property, first runs the static constructor if Resource has not yet
    /// been touched, so even an early read during startup happens after the five managers are
    /// registered.
    /// </summary>
    public static string GuiInitializationSplashText { get { return TranslationManager.GetString("GuiInitializationSplashText"); } }
    public static string CEF_Title { get { return TranslationManager.GetString("CEF_Title"); } }
    public static string FilesFoldersGroup { get { return TranslationManager.GetString("FilesFoldersGroup"); } }
    public static string WrongCredentialsInfo { get { return TranslationManager.GetString("WrongCredentialsInfo"); } }
    public static string City { get { return TranslationManager.GetString("City"); } }
    public static string EnableOverlays { get { return TranslationManager.GetString("EnableOverlays"); } }
    public static string InvitaionType { get { return TranslationManager.GetString("InvitaionType"); } }
    public static string ErrorFtpBackupAncestorConflict { get { return TranslationManager.GetString("ErrorFtpBackupAncestorConflict"); } }
    public static string DoDuringEvery { get { return TranslationManager.GetString("DoDuringEvery"); } }
    public static string PROXY_NoProxy { get { return TranslationManager.GetString("PROXY_NoProxy"); } }
    public static string UseCreator { get { return TranslationManager.GetString("UseCreator"); } }
    public static string LOE_IncorrectPassword { get { return TranslationManager.GetString("LOE_IncorrectPassword"); } }
    public static string AOF_Monday { get { return TranslationManager.GetString("AOF_Monday"); } }
    public static string LF_RememberPasswordCheckBox { get { return TranslationManager.GetString("LF_RememberPasswordCheckBox"); } }
    public static string DBScheduleNotEfficient { get { return TranslationManager.GetString("DBScheduleNotEfficient"); } }
    /// <summary>
    /// The last property follows the same pattern. Adding a string means adding a getter of this
    /// shape with its own key literal. The getter names no language, so which registered manager
    /// answers depends only on what TranslationManager.GetString does with the key.
    /// </summary>
    public static string UAF_ElementBackupForbiddenByFilter { get { return TranslationManager.GetString("UAF_ElementBackupForbiddenByFilter"); } }


  }
}
