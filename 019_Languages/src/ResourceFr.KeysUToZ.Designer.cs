namespace Languages;

/// <summary>
///   Klasa wyszukiwania sformatowanych ciągów.
/// </summary>
///<remarks>
///  Ta klasa została utworzona automatycznie przez klasę StronglyTypedResourceBuilder
///  narzędzia, takiego jak ResGen oraz Visual Studio.
///  Aby dodać lub usunąć członka, należy edytować plik .ResX, a następnie ponownie uruchomić narzędzie ResGen
///  z opcją /str, lub ponownie utworzyć projekt VS.
///</remarks>
public partial class ResourceFr
{
    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do .
    ///</summary>
    public static string URL_EmptySQLServerDatabasesList => ResourceManager.GetString("URL_EmptySQLServerDatabasesList", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_FaqWebPage => ResourceManager.GetString("URL_FaqWebPage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_HELP_MAIL => ResourceManager.GetString("URL_HELP_MAIL", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_InsideSharingLinkFormat => ResourceManager.GetString("URL_InsideSharingLinkFormat", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_MyDysk_autoLogin => ResourceManager.GetString("URL_MyDysk_autoLogin", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_MyDysk_downloadApp => ResourceManager.GetString("URL_MyDysk_downloadApp", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_MyDysk_faq => ResourceManager.GetString("URL_MyDysk_faq", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_MyDysk_insideSharingLinkFormat => ResourceManager.GetString("URL_MyDysk_insideSharingLinkFormat", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_MyDysk_sharingLinkFormat => ResourceManager.GetString("URL_MyDysk_sharingLinkFormat", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_autoLogin => ResourceManager.GetString("URL_ProDysk_autoLogin", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_downloadApp => ResourceManager.GetString("URL_ProDysk_downloadApp", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_faq => ResourceManager.GetString("URL_ProDysk_faq", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_help => ResourceManager.GetString("URL_ProDysk_help", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_insideSharingLinkFormat => ResourceManager.GetString("URL_ProDysk_insideSharingLinkFormat", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_market => ResourceManager.GetString("URL_ProDysk_market", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_password => ResourceManager.GetString("URL_ProDysk_password", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_registration => ResourceManager.GetString("URL_ProDysk_registration", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_sharingLinkFormat => ResourceManager.GetString("URL_ProDysk_sharingLinkFormat", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_ProDysk_upgradeAccountType => ResourceManager.GetString("URL_ProDysk_upgradeAccountType", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_QuickRegister => ResourceManager.GetString("URL_QuickRegister", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_RecoverCymeVelPassword => ResourceManager.GetString("URL_RecoverCymeVelPassword", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_SharingLinkFormat => ResourceManager.GetString("URL_SharingLinkFormat", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string URL_SQLListEmptyFaqURL => ResourceManager.GetString("URL_SQLListEmptyFaqURL", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string UrlMarket => ResourceManager.GetString("UrlMarket", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg.
    ///</summary>
    public static string UrlPricing => ResourceManager.GetString("UrlPricing", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do I use password to create backup.
    ///</summary>
    public static string UseCreator => ResourceManager.GetString("UseCreator", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Used.
    ///</summary>
    public static string Used => ResourceManager.GetString("Used", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do User guide.
    ///</summary>
    public static string UserGuide => ResourceManager.GetString("UserGuide", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do I Use RMB.
    ///</summary>
    public static string UseRMB => ResourceManager.GetString("UseRMB", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Profile.
    ///</summary>
    public static string UserMenuProfile => ResourceManager.GetString("UserMenuProfile", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do To delete users, please contact our customer service..
    ///</summary>
    public static string UsersDeleteHint => ResourceManager.GetString("UsersDeleteHint", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do User name:.
    ///</summary>
    public static string UsersFormUsername => ResourceManager.GetString("UsersFormUsername", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Use VSS (Volume Shadow Copy Service).
    ///</summary>
    public static string UseVSSCheckboxText => ResourceManager.GetString("UseVSSCheckboxText", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do VSS settings.
    ///</summary>
    public static string UseVSSGroupText => ResourceManager.GetString("UseVSSGroupText", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Parent path does not exist.
    ///</summary>
    public static string UTT_ParentPathNotExists => ResourceManager.GetString("UTT_ParentPathNotExists", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Application.
    ///</summary>
    public static string UW_Apply => ResourceManager.GetString("UW_Apply", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Cancel.
    ///</summary>
    public static string UW_Cancel => ResourceManager.GetString("UW_Cancel", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Close.
    ///</summary>
    public static string UW_Close => ResourceManager.GetString("UW_Close", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Error!.
    ///</summary>
    public static string UW_Error => ResourceManager.GetString("UW_Error", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do File name:.
    ///</summary>
    public static string UW_FileName => ResourceManager.GetString("UW_FileName", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Information.
    ///</summary>
    public static string UW_Information => ResourceManager.GetString("UW_Information", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Login.
    ///</summary>
    public static string UW_Login => ResourceManager.GetString("UW_Login", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do New name:.
    ///</summary>
    public static string UW_NewElementName => ResourceManager.GetString("UW_NewElementName", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do No.
    ///</summary>
    public static string UW_No => ResourceManager.GetString("UW_No", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do No limits.
    ///</summary>
    public static string UW_NoLimits => ResourceManager.GetString("UW_NoLimits", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do OK.
    ///</summary>
    public static string UW_OK => ResourceManager.GetString("UW_OK", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Ignore.
    ///</summary>
    public static string UW_Omit => ResourceManager.GetString("UW_Omit", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Retry.
    ///</summary>
    public static string UW_Retry => ResourceManager.GetString("UW_Retry", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Warning!.
    ///</summary>
    public static string UW_Warning => ResourceManager.GetString("UW_Warning", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do &amp;Yes.
    ///</summary>
    public static string UW_Yes => ResourceManager.GetString("UW_Yes", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do An error occurred when saving the target file..
    ///</summary>
    public static string ValidatesOnExceptionMessage => ResourceManager.GetString("ValidatesOnExceptionMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Expiry Date:.
    ///</summary>
    public static string ValidUntilMessage => ResourceManager.GetString("ValidUntilMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do My Shared Files.
    ///</summary>
    public static string VD_MySharedFilesDirName => ResourceManager.GetString("VD_MySharedFilesDirName", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do My Shared Files.
    ///</summary>
    public static string VD_MySharedFilesDirName1 => ResourceManager.GetString("VD_MySharedFilesDirName1", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Others&apos; Shared Files.
    ///</summary>
    public static string VD_OthersSharedFilesDirName => ResourceManager.GetString("VD_OthersSharedFilesDirName", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Others&apos; Shared Files.
    ///</summary>
    public static string VD_OthersSharedFilesDirName1 => ResourceManager.GetString("VD_OthersSharedFilesDirName1", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Root.
    ///</summary>
    public static string VD_Root => ResourceManager.GetString("VD_Root", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Directory..
    ///</summary>
    public static string VD_Root1 => ResourceManager.GetString("VD_Root1", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Write operation denied.
    ///</summary>
    public static string VD_WriteOperationDenied => ResourceManager.GetString("VD_WriteOperationDenied", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Analyzing....
    ///</summary>
    public static string VerbalStatusAnalyzing => ResourceManager.GetString("VerbalStatusAnalyzing", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Idle....
    ///</summary>
    public static string VerbalStatusIdle => ResourceManager.GetString("VerbalStatusIdle", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Transferring....
    ///</summary>
    public static string VerbalStatusTransferring => ResourceManager.GetString("VerbalStatusTransferring", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do You have disabled version.
    ///</summary>
    public static string VersionDisabledMessage => ResourceManager.GetString("VersionDisabledMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do software. Version.
    ///</summary>
    public static string VersionInfoWindowTitle => ResourceManager.GetString("VersionInfoWindowTitle", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do software. Version.
    ///</summary>
    public static string VersionInfoWindowTitle1 => ResourceManager.GetString("VersionInfoWindowTitle1", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Versioning.
    ///</summary>
    public static string Versioning_Title => ResourceManager.GetString("Versioning_Title", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Version expired.
    ///</summary>
    public static string VersionIsExpired => ResourceManager.GetString("VersionIsExpired", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do View.
    ///</summary>
    public static string View => ResourceManager.GetString("View", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Virtual drive.
    ///</summary>
    public static string VirtualDrive => ResourceManager.GetString("VirtualDrive", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Virtual Drive Information.
    ///</summary>
    public static string VirtualDriveInformation => ResourceManager.GetString("VirtualDriveInformation", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny to Saving source file snapshot failed ({0}). Backup transfer has been stopped..
    ///</summary>
    public static string VssErrorMessage => ResourceManager.GetString("VssErrorMessage", resourceCulture);

    /// <summary>
    /// Returns the text stored under the key "Waiting" for the culture held in resourceCulture,
    /// looked up again on every read rather than cached in this class. The key must match the
    /// resource table exactly, because ResourceManager.GetString matches names case-sensitively by
    /// default, so renaming the property is harmless but renaming the key string is not. If neither
    /// the culture-specific table nor its fallback holds the entry, GetString returns null rather
    /// than throwing, so any caller that formats or measures this text should expect null.
    /// </summary>
    public static string Waiting => ResourceManager.GetString("Waiting", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Waiting for transfer....
    ///</summary>
    public static string WaitingForTransferTransferGroupDetailedStatus => ResourceManager.GetString("WaitingForTransferTransferGroupDetailedStatus", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Skip weeks.
    ///</summary>
    public static string Weekly => ResourceManager.GetString("Weekly", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Repeat every {0} weeks on:.
    ///</summary>
    public static string WeeklyRepeat => ResourceManager.GetString("WeeklyRepeat", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Weekly.
    ///</summary>
    public static string WeeklySchedule => ResourceManager.GetString("WeeklySchedule", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do week(s) and between.
    ///</summary>
    public static string WeeksInDays => ResourceManager.GetString("WeeksInDays", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Your DataAgent PRO is installed on your computer. We recomend you create your first backup job..
    ///</summary>
    public static string WelcomeInfoMessage => ResourceManager.GetString("WelcomeInfoMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Welcom to DataAgent PRO.
    ///</summary>
    public static string WelcomeMessage => ResourceManager.GetString("WelcomeMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Getting Started.
    ///</summary>
    public static string WelcomeWindowTitle => ResourceManager.GetString("WelcomeWindowTitle", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do We undertake actions to grant the realization of data conservation and security:.
    ///</summary>
    public static string WeUndertakeActions => ResourceManager.GetString("WeUndertakeActions", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Setting up a WF File ....
    ///</summary>
    public static string WF_Text => ResourceManager.GetString("WF_Text", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Attention!.
    ///</summary>
    public static string WFGP_AttentionMessage => ResourceManager.GetString("WFGP_AttentionMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Please close windows in which you have opened Maximo Information file(-s) previously selected to delete..
    ///</summary>
    public static string WFGP_CloseOpenedLaterConfirmDeleteWindow => ResourceManager.GetString("WFGP_CloseOpenedLaterConfirmDeleteWindow", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Please close windows in which you have opened Maximo Information file(-s) previously selected to rename..
    ///</summary>
    public static string WFGP_CloseOpenedLaterConfirmRenameWindow => ResourceManager.GetString("WFGP_CloseOpenedLaterConfirmRenameWindow", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Please close windows in which you have opened selected to download Maximo Information files to protect..
    ///</summary>
    public static string WFGP_CloseOpenedLaterSelectAddWindow => ResourceManager.GetString("WFGP_CloseOpenedLaterSelectAddWindow", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Confirm Delete Selected Maximo Information Files.
    ///</summary>
    public static string WFGP_ConfirmDeleteFiles => ResourceManager.GetString("WFGP_ConfirmDeleteFiles", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do The following Maximo Information file(-s) from previous downloading reservation were not found.
    ///Following download action may result with creating new file(-s, as reservation does not exist.
    ///All not found Maximo Information file(-s) are listed below:.
    ///</summary>
    public static string WFGP_ConfirmDownloadCrashRecovery => ResourceManager.GetString("WFGP_ConfirmDownloadCrashRecovery", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Confirm overwrite Maximo Information file(-s).
    ///</summary>
    public static string WFGP_ConfirmDownloadWithOverwrite => ResourceManager.GetString("WFGP_ConfirmDownloadWithOverwrite", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Maximo Information Crash Recovery.
    ///</summary>
    public static string WFGP_CrashRecoveryTitle => ResourceManager.GetString("WFGP_CrashRecoveryTitle", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Download Query.
    ///</summary>
    public static string WFGP_DownloadQueryTitle => ResourceManager.GetString("WFGP_DownloadQueryTitle", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do The following Maximo Information file(-s) already exist. In case of continuing to download this file(-s) it will be saved with changed.
    ///name(-s), consists of file name and GUID combination..
    ///</summary>
    public static string WFGP_RestoreDescription => ResourceManager.GetString("WFGP_RestoreDescription", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Unable to delete Maximo Information file {0}, as it is used by another process (probably a script on the machine where it was created).
    ///</summary>
    public static string WFGP_UnableToDeleteFile => ResourceManager.GetString("WFGP_UnableToDeleteFile", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Unable to modify Maximo Information file {0}, as it is used by another process (probably a script on the machine where it was created).
    ///</summary>
    public static string WFGP_UnableToModifyFile => ResourceManager.GetString("WFGP_UnableToModifyFile", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do When the computer idles for.
    ///</summary>
    public static string WhenComputerIsIdleFor => ResourceManager.GetString("WhenComputerIsIdleFor", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do If differential backup not possible.
    ///</summary>
    public static string WhenDifferentialBackupNotPossible => ResourceManager.GetString("WhenDifferentialBackupNotPossible", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do After clicking Next, the wizard is going to verify if differential backup is needed and if so, would DataAgent make a full backup automatically if the differential backup is not possible..
    ///</summary>
    public static string WhichBackupWizardQuestion => ResourceManager.GetString("WhichBackupWizardQuestion", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Please wait until the user interface is initialized....
    ///</summary>
    public static string WpfInitializationSplashText => ResourceManager.GetString("WpfInitializationSplashText", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Write.
    ///</summary>
    public static string Write => ResourceManager.GetString("Write", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Incorrest backup file type.
    ///</summary>
    public static string WrongBackupFileTypeInfo => ResourceManager.GetString("WrongBackupFileTypeInfo", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Incorrect login or password... Please try once more..
    ///</summary>
    public static string WrongCredentialsInfo => ResourceManager.GetString("WrongCredentialsInfo", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Incorrect e-mail format. Please try once more..
    ///</summary>
    public static string WrongEmail => ResourceManager.GetString("WrongEmail", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do GUI could not be run. Only users assign to administrators group can run the program.
    ///</summary>
    public static string WrongGUIPrincipalError => ResourceManager.GetString("WrongGUIPrincipalError", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Yes.
    ///</summary>
    public static string Yes => ResourceManager.GetString("Yes", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Your User Account:.
    ///</summary>
    public static string YourAccount => ResourceManager.GetString("YourAccount", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny to Your e-mail: {0}..
    ///</summary>
    public static string YourEmail => ResourceManager.GetString("YourEmail", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Your files are not safe..
    ///</summary>
    public static string YourFilesAreNotSafe => ResourceManager.GetString("YourFilesAreNotSafe", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny do Your files are safe..
    ///</summary>
    public static string YourFilesAreSafe => ResourceManager.GetString("YourFilesAreSafe", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny to Your version expires on {0}.
    ///
    ///Please inform us if you’re not able to upgrade your version and wish to extend the trial version:
    ///{1}
    ///
    ///Please visit our website in order to buy full version:
    ///{2}.
    ///</summary>
    public static string YourMessage => ResourceManager.GetString("YourMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny to Your plan:
    ///
    ///{0}
    ///
    ///Valid Until: {1}.
    ///</summary>
    public static string YourPlanMessage => ResourceManager.GetString("YourPlanMessage", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny to   Your version: {0}.
    ///</summary>
    public static string YourVersion => ResourceManager.GetString("YourVersion", resourceCulture);

    /// <summary>
    ///   Wyszukuje zlokalizowany ciąg podobny to Error occured while decompressing zip archive {0}.
    ///</summary>
    public static string ZipFileDecompressErrorInfo => ResourceManager.GetString("ZipFileDecompressErrorInfo", resourceCulture);
}
