namespace Languages {
    
    
    public partial class ResourcePl {

        public static string LOE_LicenceNotAccepted {
            get {
                return ResourceManager.GetString("LOE_LicenceNotAccepted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Licencja na urządzeniu nie jest wystarczająca. Aby zakończyć, wyloguj się i ponownie zaloguj w programie Online Backup.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Osiągnięto już limit maksymalnej ilości licencji.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Przekroczono dostępną liczbę miejsc do logowania.
        /// </summary>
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

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do (domyślny).
        /// </summary>
        public static string LOF_ListDefaultProfilePostfix {
            get {
                return ResourceManager.GetString("LOF_ListDefaultProfilePostfix", resourceCulture);
            }
        }

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Logowanie....
        /// </summary>
        public static string LoggingSplashText {
            get {
                return ResourceManager.GetString("LoggingSplashText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zaloguj.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie udało się wysłać plików logów..
        /// </summary>
        public static string LogsSendingFailedMessage {
            get {
                return ResourceManager.GetString("LogsSendingFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wysyłanie pliku logów zakończone..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zarządzaj podkontami....
        /// </summary>
        public static string ManageSubaccounts {
            get {
                return ResourceManager.GetString("ManageSubaccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zarządzaj serwerem proxy....
        /// </summary>
        public static string MangeProxy {
            get {
                return ResourceManager.GetString("MangeProxy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zaznaczyłeś wiele plików. Czy chcesz zacząć przywracać wszystkie pliki&quot; wg. innych nazw i lokalizacji?.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wybrany plik jest ważnym plikiem systemowym, w związku z czym nie można go przeciągnąć ani usunąć. Czy mimo to chcesz kontynuować?.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Opcje zaawansowane.
        /// </summary>
        public static string MF_AdvancedOptions {
            get {
                return ResourceManager.GetString("MF_AdvancedOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zamknij aplikację.
        /// </summary>
        public static string MF_CloseApplication {
            get {
                return ResourceManager.GetString("MF_CloseApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Czy chcesz zaknąć aplikację?.
        /// </summary>
        public static string MF_ConfirmQuittingQuestion {
            get {
                return ResourceManager.GetString("MF_ConfirmQuittingQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Błąd!.
        /// </summary>
        public static string MF_Error {
            get {
                return ResourceManager.GetString("MF_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wiadomości..
        /// </summary>
        public static string MF_IBardMessages {
            get {
                return ResourceManager.GetString("MF_IBardMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wyloguj.
        /// </summary>
        public static string MF_LogOffText {
            get {
                return ResourceManager.GetString("MF_LogOffText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zaloguj.
        /// </summary>
        public static string MF_LogOnText {
            get {
                return ResourceManager.GetString("MF_LogOnText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak połączenia z serwerem.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pokaż.
        /// </summary>
        public static string MF_Show {
            get {
                return ResourceManager.GetString("MF_Show", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Obecnie realizowane są transfery plików.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wiele plików z wybranych komputerów zostanie permanentnie usunięte. Czy chcesz kontynuować?.
        /// </summary>
        public static string MoreFilesRemovalWarning {
            get {
                return ResourceManager.GetString("MoreFilesRemovalWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ostatnie uruchomienia.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Niestety nie możesz przenieść nie swoich plików.
        /// </summary>
        public static string MP_CantMoveFilesNotMyFiles {
            get {
                return ResourceManager.GetString("MP_CantMoveFilesNotMyFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Niestety nie możesz nadpisywać nie swoich plików.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pliki o rozszerzeniu &quot;{0}&quot; lub katalogi obsługiwane przez standardowe punkty backupu, mogą zostać przeniesione lub usunięte wyłącznie w &quot;mapowanych lokalizacjach&quot; w zakładce &quot;Backup&quot;. Tego typu plików nie można przenosić za pomocą narzędzia &quot;Oryginalne lokalizacje&quot;. Te operacje mogą zostać wykonane zdalnie poprzez aplikację webową. Czy chcesz kontynuować?.
        /// </summary>
        public static string MP_CantMoveTransferedElement {
            get {
                return ResourceManager.GetString("MP_CantMoveTransferedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Niestety nie możesz nadpisywać nie swoich plików.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Mój komputer.
        /// </summary>
        public static string MyComputer {
            get {
                return ResourceManager.GetString("MyComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Moje dane.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Narzędzie służące do zabezpieczania wrażliwych danych poprzez okresowe automatyczne tworzenie kopii..
        /// </summary>
        public static string MyDataWorkspaceHeader {
            get {
                return ResourceManager.GetString("MyDataWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Postępuj zgodnie z instrukcjami, aby chronić swoje najcenniejsze pliki..
        /// </summary>
        public static string MyDataWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("MyDataWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nazwa.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Używasz wymaganej przestrzeni. Aby uzyskać więcej wolnego miejsca, skontaktuj się z administratorem usługi Online Backup..
        /// </summary>
        public static string NeedMoreSpace {
            get {
                return ResourceManager.GetString("NeedMoreSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Kopia zdalna.
        /// </summary>
        public static string NetworkBackup {
            get {
                return ResourceManager.GetString("NetworkBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Kopia zdalna ma dedykowany kreator. Możesz do niego przejść z ekranu głównego programu..
        /// </summary>
        public static string NetworkBackupHasDedicatedWizard {
            get {
                return ResourceManager.GetString("NetworkBackupHasDedicatedWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wymagane informacje o serwerze dla tego typu lokalizacji.
        /// </summary>
        public static string NetworkLocationBackupTooltip {
            get {
                return ResourceManager.GetString("NetworkLocationBackupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nazwa nowej bazy danych.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Dostępna jest nowsza wersja aplikacji. Co chcesz zrobić?.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Obserwacja systemu plików w złej wersji. Natychmiastowe powiadomienie o wprowadzeniu zmian w systemie plików może być niedostępne. W takim wypadku tworzenie kopii zapasowej będzie odbywało się na podstawie zleceń crona..
        /// </summary>
        public static string NFSM_StartMessage {
            get {
                return ResourceManager.GetString("NFSM_StartMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Synchronizacja przy rocie nieoczekiwanie straciła pozycję w katalogu, w którym operowała. To oznacza, że została usunięta, wyciszona, lub w inny sposób istotnie zmieniła swoją lokalizację. Czy chcesz natychmiast zaimportować znalezione w niej pliki do Bazy Online Backup?.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie wybrano do kopiowania żadnego pliku..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak trwających aktywności.
        /// </summary>
        public static string NoCurrentTransfers {
            get {
                return ResourceManager.GetString("NoCurrentTransfers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Proszę wybrać dzień miesiąca aktywacji zlecenia.
        /// </summary>
        public static string NoDayOfTheMonthSelectedInTrigger {
            get {
                return ResourceManager.GetString("NoDayOfTheMonthSelectedInTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Proszę wybrać dzień tygodnia aktywacji zlecenia.
        /// </summary>
        public static string NoDayOfTheWeekSelectedInTrigger {
            get {
                return ResourceManager.GetString("NoDayOfTheWeekSelectedInTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie wybrano folderu docelowego dla pobieranych plików.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Bez filtra.
        /// </summary>
        public static string NoFilter {
            get {
                return ResourceManager.GetString("NoFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie wybraliście żadnych kopii.
        /// </summary>
        public static string NoHistoryLabelDetailsPanel {
            get {
                return ResourceManager.GetString("NoHistoryLabelDetailsPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie wybraliście żadnych elementów.
        ///
        ///Wybierzcie element z listy by zobaczyć jego szczegóły..
        /// </summary>
        public static string NoItemsDetailsPanel {
            get {
                return ResourceManager.GetString("NoItemsDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak poprzednich wersji pliku.
        /// </summary>
        public static string NoPreviousVersions {
            get {
                return ResourceManager.GetString("NoPreviousVersions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do W tym momencie system nie jest zdolny do otwarcia pliku celem podglądu z powodu problemów z uprawnieniami. Spróbuj ponownie później..
        /// </summary>
        public static string NoPrivilagesToOpenFileInfo {
            get {
                return ResourceManager.GetString("NoPrivilagesToOpenFileInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak wyników.
        /// </summary>
        public static string NoResults {
            get {
                return ResourceManager.GetString("NoResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak odpowiednich wyników.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Podane dane do logowania są nieprawidłowe. Upewnij się, że wszystkie dane są poprawne i spróbuj ponownie..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Raport tworzenia kopii zapasowej.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Kopia zapasowa danych zakończona. .
        /// </summary>
        public static string NotificationBackupFinishedOkLabel {
            get {
                return ResourceManager.GetString("NotificationBackupFinishedOkLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Kopia zapasowa danych zakończona ostrzeżeniami .
        /// </summary>
        public static string NotificationBackupFinishedWarningLabel {
            get {
                return ResourceManager.GetString("NotificationBackupFinishedWarningLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Raport tworzenia kopii zapasowej - informacja.
        /// </summary>
        public static string NotificationBackupInformHeader {
            get {
                return ResourceManager.GetString("NotificationBackupInformHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do OP: Raport tworzenia kopii zapasowej.
        /// </summary>
        public static string NotificationBackupSmsHeader {
            get {
                return ResourceManager.GetString("NotificationBackupSmsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Kopia zapasowa danych rozpoczęła się o .
        /// </summary>
        public static string NotificationBackupStartDelayedLabel {
            get {
                return ResourceManager.GetString("NotificationBackupStartDelayedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Kopia zapasowa rozpoczęła się o .
        /// </summary>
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

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pokaż wszystkie.
        /// </summary>
        public static string NotificationsButtonDetailsPanel {
            get {
                return ResourceManager.GetString("NotificationsButtonDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Komunikaty powstałe w związku z transferem plików..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pełna.
        /// </summary>
        public static string OBCKP_BackupFull {
            get {
                return ResourceManager.GetString("OBCKP_BackupFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Typ kopii.
        /// </summary>
        public static string OBCKP_BackupTypeGroupBoxLabel {
            get {
                return ResourceManager.GetString("OBCKP_BackupTypeGroupBoxLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Komentarz.
        /// </summary>
        public static string OBCKP_Comment {
            get {
                return ResourceManager.GetString("OBCKP_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Połączenie.
        /// </summary>
        public static string OBCKP_ConnectionViewTabLabel {
            get {
                return ResourceManager.GetString("OBCKP_ConnectionViewTabLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wymagania dotyczące zasobów sprzętowych.
        /// </summary>
        public static string OBCKP_CopyLimit {
            get {
                return ResourceManager.GetString("OBCKP_CopyLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wymagania dotyczące zasobów sprzętowych&quot; nieprawidłowe. Przywróć domyślne wartości domyślne w zakładce &quot;Zaawansowane..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wybór baz danych.
        /// </summary>
        public static string OBCKP_DatabasesSelectionViewTabLabel {
            get {
                return ResourceManager.GetString("OBCKP_DatabasesSelectionViewTabLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak narzędzia IBard na wybranym serwerze. Ewentualnie do serwera n+nie można połączyć się przy uwierzytelnianiu systemowym usługi..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Błędnie określone opóźnienie tworzenia kopii DIFF.
        /// </summary>
        public static string OBCKP_LagErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_LagErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Godziny.
        /// </summary>
        public static string OBCKP_LagHoursLabel {
            get {
                return ResourceManager.GetString("OBCKP_LagHoursLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Opóźnienie tworzenia kopii DIFF.
        /// </summary>
        public static string OBCKP_LagLabel {
            get {
                return ResourceManager.GetString("OBCKP_LagLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Minuty.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Lokalizacja.
        /// </summary>
        public static string OBCKP_PathsGroupBoxLabel {
            get {
                return ResourceManager.GetString("OBCKP_PathsGroupBoxLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Właściwości.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ustawienia cykliczne.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Lista kopiowanych baz danych jest pusta..
        /// </summary>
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

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Aby uniknąć konfliktów, upewnij się, że w wybranej lokalizacji nie znajdują się żadne inne dane..
        /// </summary>
        public static string OBCKP_SelectLocalDatabaseFolderInfo {
            get {
                return ResourceManager.GetString("OBCKP_SelectLocalDatabaseFolderInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wybierz...
        /// </summary>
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

        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Proszę podać prawidłowy serwer MSSQL..
        /// </summary>
        public static string OBCKP_SelectServer {
            get {
                return ResourceManager.GetString("OBCKP_SelectServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Serwer SQL nieprawidłowy lub nie wybrano żadnego serwera. Przywróć wartośc w właściwościach zlecenia lub popraw ustawienia MSSQL..
        /// </summary>
        public static string OBCKP_ServerErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_ServerErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pole login jest wymagane.
        /// </summary>
        public static string OBCKP_ServerLoginErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_ServerLoginErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Pole hasło jest wymagane.
        /// </summary>
        public static string OBCKP_ServerPasswordErrorMessage {
            get {
                return ResourceManager.GetString("OBCKP_ServerPasswordErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Serwer SQL.
        /// </summary>
        public static string OBCKP_SQLServerLabel {
            get {
                return ResourceManager.GetString("OBCKP_SQLServerLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Opcje tworzenia kopii bazy danych.
        /// </summary>
        public static string OBCKP_Title {
            get {
                return ResourceManager.GetString("OBCKP_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Uwierzytelnianie użytkownika.
        /// </summary>
        public static string OBCKP_UserAuthentication {
            get {
                return ResourceManager.GetString("OBCKP_UserAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Uwierzytelnianie systemowe.
        /// </summary>
        public static string OBCKP_WindowsAuthentication {
            get {
                return ResourceManager.GetString("OBCKP_WindowsAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Informacja.
        /// </summary>
        public static string OBEIF_InformationLabel {
            get {
                return ResourceManager.GetString("OBEIF_InformationLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do {0} tego nadpisanego podczas wykonywania operacji można odtworzyć wyłącznie z historii.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Plik &quot;{0}&quot; już istnieje. Czy chcesz go nadpisać?.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Sieć Windows.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Twoje ostatnie zadanie nie może zostać wykonane, ponieważ niestety nie posiadasz do tego odpowiednich uprawnień. Spróbuj zalogować się ponownie, a jeśli problem będzie się powtarzał to skontaktuj się z naszą infolinią..
        /// </summary>
        public static string ONAE_OperationNotAllowedException1 {
            get {
                return ResourceManager.GetString("ONAE_OperationNotAllowedException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Bezczynność.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Podane pliki są otwarte przez inne procesy lub zalogowanych użytkowników.
        /// </summary>
        public static string OpenFilesLocalization {
            get {
                return ResourceManager.GetString("OpenFilesLocalization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Operacja nie została wykonana z powodu nieoczekiwanego błędu asystenta.
        /// </summary>
        public static string OperationFailedCriticalExceptionMessage {
            get {
                return ResourceManager.GetString("OperationFailedCriticalExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Utracono połączenie z serwerem online backup. Spróbuj ponownie później. Możesz skorzystać ze wsparcia technicznego {0}..
        /// </summary>
        public static string OperationFailedExceptionBecauseOfConnectionLostMessage {
            get {
                return ResourceManager.GetString("OperationFailedExceptionBecauseOfConnectionLostMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do W wyniku działania asystenta system odnotował nieoczekiwany problem. Spróbuj ponownie, a w przypadku wystąpienia kolejnych błędów skontaktuj się z administratorem online backup..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Opcje.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nadpisz, jeśli istnieje.
        /// </summary>
        public static string OverwriteDatabaseIfExists {
            get {
                return ResourceManager.GetString("OverwriteDatabaseIfExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Nie można zastąpić kopii pliku, który postanowiłeś zaszyfrować inną metodą.
        ///Zmień metodę szyforwania przypisanego do wybranego za pomocą prawym przyciskiem myszy folderu, a następnie spróbuj innowu..
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zaproszenie partnera.
        /// </summary>
        public static string Partner {
            get {
                return ResourceManager.GetString("Partner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Zaproszenie dla:.
        /// </summary>
        public static string PartnerInvitationType {
            get {
                return ResourceManager.GetString("PartnerInvitationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ścieżka.
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Ścieżka dostępu do pliku.
        /// </summary>
        public static string PathToFile {
            get {
                return ResourceManager.GetString("PathToFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Wystąpił podczas przetwarzania operacji nieoczekiwany wyjątek {0}.
        /// </summary>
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
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do mniej niż 1 dzień.
        /// </summary>
        public static string PermamentRemovalAfterXDaysPart2LessThanOneDay {
            get {
                return ResourceManager.GetString("PermamentRemovalAfterXDaysPart2LessThanOneDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dni.
        /// </summary>
        public static string PermamentRemovalAfterXDaysPart2ManyDays {
            get {
                return ResourceManager.GetString("PermamentRemovalAfterXDaysPart2ManyDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do dzień.
        /// </summary>
        public static string PermamentRemovalAfterXDaysPart2OneDay {
            get {
                return ResourceManager.GetString("PermamentRemovalAfterXDaysPart2OneDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Uprawnienia.
        /// </summary>
        public static string Permissions {
            get {
                return ResourceManager.GetString("Permissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Tylko odczyt.
        /// </summary>
        public static string PermissionsCheckRead {
            get {
                return ResourceManager.GetString("PermissionsCheckRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Odczyt i zapis.
        /// </summary>
        public static string PermissionsCheckWrite {
            get {
                return ResourceManager.GetString("PermissionsCheckWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do Brak.
        /// </summary>
        public static string PermissionsNone {
            get {
                return ResourceManager.GetString("PermissionsNone", resourceCulture);
            }
        }
    }
}
