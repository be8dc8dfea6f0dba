namespace Languages {


    public partial class ResourceDe {
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Uruchom lokalnie”.
        /// </summary>
        public static string FEM_TaskExecuteLocally {
            get {
                return ResourceManager.GetString("FEM_TaskExecuteLocally", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonaj lokalnie”.
        /// </summary>
        public static string FEM_TaskExecuteLocally1 {
            get {
                return ResourceManager.GetString("FEM_TaskExecuteLocally1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „W serwisie internetowym istnieją już pliki o nazwie {0}”:
        ///{1}.
        ///Czy zastąpić je nowymi plikami?.
        /// </summary>
        public static string FileAlreadyExistWWW1 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „{0} plików już istnieje w witrynie WWW. Czy je zastąpić?”.
        /// </summary> 
        public static string FileAlreadyExistWWW2 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Backup”.
        /// </summary>
        public static string FileBackup {
            get {
                return ResourceManager.GetString("FileBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Backup jest wyłączony”.
        /// </summary>
        public static string FileBackupDisable {
            get {
                return ResourceManager.GetString("FileBackupDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kliknij aby usunąć filtr”.
        /// </summary>
        public static string FileBackupTooltip {
            get {
                return ResourceManager.GetString("FileBackupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Grupa”.
        /// </summary>
        public static string FileGroupPermissions {
            get {
                return ResourceManager.GetString("FileGroupPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Plik jest w trakcie wysyłania”.
        /// </summary>
        public static string FileIsUncompleted {
            get {
                return ResourceManager.GetString("FileIsUncompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Maska pliku”.
        /// </summary>
        public static string FileMask {
            get {
                return ResourceManager.GetString("FileMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Plik lub folder o nazwie „{0}” już istnieją w miejscu docelowym”.
        /// </summary>
        public static string FileOrDirectoryAlreadyExists {
            get {
                return ResourceManager.GetString("FileOrDirectoryAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Inni”.
        /// </summary>
        public static string FileOthersPermissions {
            get {
                return ResourceManager.GetString("FileOthersPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Potwierdź usunięcie plików.”.
        /// </summary>
        public static string FileRemovalWarning {
            get {
                return ResourceManager.GetString("FileRemovalWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Utwórz”.
        /// </summary>
        public static string FILES_CREATE_FOLDER_BUTTON {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_BUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wpisz nazwę nowego folderu i wcisnij przycisk Utwórz”.
        /// </summary>
        public static string FILES_CREATE_FOLDER_WARNING {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kopii zapasowej”.
        /// </summary>
        public static string FilesBackup {
            get {
                return ResourceManager.GetString("FilesBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kreator tworzenia kopii zapasowej plików i folderów”.
        /// </summary>
        public static string FilesBackupWizardTitle {
            get {
                return ResourceManager.GetString("FilesBackupWizardTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Pliki i foldery”.
        /// </summary>
        public static string FilesFoldersGroup {
            get {
                return ResourceManager.GetString("FilesFoldersGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kliknij, aby skopiować link do schowka”.
        /// </summary>
        public static string FileSharingLinkTooltip {
            get {
                return ResourceManager.GetString("FileSharingLinkTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Rozmiar pliku przekroczył podany limit”.
        /// </summary>
        public static string FileSizeExceededExcepton {
            get {
                return ResourceManager.GetString("FileSizeExceededExcepton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kreator tworzenia synchronizacji plików i folderów”.
        /// </summary>
        public static string FilesSynchronizationWizardTitle {
            get {
                return ResourceManager.GetString("FilesSynchronizationWizardTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Transfery plików”.
        /// </summary>
        public static string FileTransfers {
            get {
                return ResourceManager.GetString("FileTransfers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nie można skopiować pliku „{0}”. Folder docelowy zawiera folder o nazwie „{1}”.”.
        /// </summary>
        public static string FileWithDirectoryOverwriteAttempt {
            get {
                return ResourceManager.GetString("FileWithDirectoryOverwriteAttempt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Uzupełnij pole nazwy”.
        /// </summary>
        public static string FillInTheField {
            get {
                return ResourceManager.GetString("FillInTheField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Filtr”.
        /// </summary>
        public static string FilterLabelDetailsPanel {
            get {
                return ResourceManager.GetString("FilterLabelDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Filtr o nazwie „{0}” już istnieje. Użyj innej nazwy lub edytuj istniejący filtr.”.
        /// </summary>
        public static string FilterNameAlreadyExists {
            get {
                return ResourceManager.GetString("FilterNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Filtr musi mieć nazwę”.
        /// </summary>
        public static string FilterNameCannotBeNull {
            get {
                return ResourceManager.GetString("FilterNameCannotBeNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Filtry backupu”.
        /// </summary>
        public static string FiltersWorkspaceHeader {
            get {
                return ResourceManager.GetString("FiltersWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zarządzaj filtrami wykorzystywanymi w procesie tworzenia kopii.”.
        /// </summary>
        public static string FiltersWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("FiltersWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zakończ”.
        /// </summary>
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Plik {0} nie istnieje w galraRix”.
        /// </summary>
        public static string FNFOSE_FileNotFound {
            get {
                return ResourceManager.GetString("FNFOSE_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Plik {0} nie istnieje nigdzie indziej”.
        /// </summary>
        public static string FNFOSE_FileNotFound1 {
            get {
                return ResourceManager.GetString("FNFOSE_FileNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kliknij aby zobaczyć w FTP”.
        /// </summary>
        public static string FolderActionFtpShare {
            get {
                return ResourceManager.GetString("FolderActionFtpShare", resourceCulture);
            }
        }


        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nazwa”.
        /// </summary>
        public static string FolderName {
            get {
                return ResourceManager.GetString("FolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Podaj prawidłową ścieżkę”.
        /// </summary>
        public static string FolderPathIsInvalid {
            get {
                return ResourceManager.GetString("FolderPathIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kliknij, aby skopiować link do schowka”.
        /// </summary>
        public static string FolderSharingLinkTooltip {
            get {
                return ResourceManager.GetString("FolderSharingLinkTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nie używaj weryfikacji wersji”.
        /// </summary>
        public static string ForceHashsumCheckboxText {
            get {
                return ResourceManager.GetString("ForceHashsumCheckboxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Forsuj wykorzystanie VSS do tworzenia kopii”.
        /// </summary>
        public static string ForceVSS {
            get {
                return ResourceManager.GetString("ForceVSS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Forsuj użycie VSS”.
        /// </summary>
        public static string ForceVSSCheckboxText {
            get {
                return ResourceManager.GetString("ForceVSSCheckboxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „W przypadku zmiany metody szyfrowania plików lub w przypadku zapomnienia hasła do szyfrowania, dostęp do plików w chmurze będzie niemożliwy. 
        ///Syst...
        /// </summary>
        public static string ForgetCypherKeyWarnInfo {
            get {
                return ResourceManager.GetString("ForgetCypherKeyWarnInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Plik został dodany”.
        /// </summary>
        public static string FPF_Added {
            get {
                return ResourceManager.GetString("FPF_Added", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Lokalna ścieżka”.
        /// </summary>
        public static string FPF_LocalPathLabel {
            get {
                return ResourceManager.GetString("FPF_LocalPathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nazwa”.
        /// </summary>
        public static string FPF_NameLabel {
            get {
                return ResourceManager.GetString("FPF_NameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ścieżka”.
        /// </summary>
        public static string FPF_RemotePathLabel {
            get {
                return ResourceManager.GetString("FPF_RemotePathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Numer”.
        /// </summary>
        public static string FPF_VersionNumberColumnName {
            get {
                return ResourceManager.GetString("FPF_VersionNumberColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Z”.
        /// </summary>
        public static string FromTime {
            get {
                return ResourceManager.GetString("FromTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nie znaleziono plików u właściciela {0}”.
        /// </summary>
        public static string FSC_FilesEmpty {
            get {
                return ResourceManager.GetString("FSC_FilesEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nie znaleziono katalogu głównego dla {0}”.
        /// </summary>
        public static string FSC_RootNotFound {
            get {
                return ResourceManager.GetString("FSC_RootNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Element „{0}” należy do folderu i nie może być przywrócony”.
        /// </summary>
        public static string FSE_FileFromFolder {
            get {
                return ResourceManager.GetString("FSE_FileFromFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Dodanie folderu o nazwie lub ścieżce „{0}” spowoduje przekroczenie maksymalnej długości ścieżki”.
        /// </summary>
        public static string FSE_OverflowException {
            get {
                return ResourceManager.GetString("FSE_OverflowException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Dodanie pliku o nazwie lub ścieżce „{0}” spowoduje przekroczenie maksymalnej długości ścieżki”.
        /// </summary>
        public static string FSE_OverflowException1 {
            get {
                return ResourceManager.GetString("FSE_OverflowException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ścieżka „{0}” jest nieprawidłowa”.
        /// </summary>
        public static string FSEIND_Error {
            get {
                return ResourceManager.GetString("FSEIND_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Folder „{0}” zawiera plik „{1}”, który nie może być przywrócony”.
        /// </summary>
        public static string FSENFE_Error {
            get {
                return ResourceManager.GetString("FSENFE_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - podana akcja nie jest obsługiwana.”.
        /// </summary>
        public static string FSM_ActionNotSupported {
            get {
                return ResourceManager.GetString("FSM_ActionNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można umieścić pliku”.
        /// </summary>
        public static string FSM_CannotAddFile {
            get {
                return ResourceManager.GetString("FSM_CannotAddFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można nadpisać folderu”.
        /// </summary>
        public static string FSM_CannotOverwriteFolder {
            get {
                return ResourceManager.GetString("FSM_CannotOverwriteFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można wznowić zawieszonego transferu”.
        /// </summary>
        public static string FSM_CannotRestartTransfer {
            get {
                return ResourceManager.GetString("FSM_CannotRestartTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można wykonać synchronizacji”.
        /// </summary>
        public static string FSM_CannotSynchronize {
            get {
                return ResourceManager.GetString("FSM_CannotSynchronize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nazwa pliku nie może być pusta”.
        /// </summary>
        public static string FSM_CurrentFileNameEmpty {
            get {
                return ResourceManager.GetString("FSM_CurrentFileNameEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - plik nie znajduje się lokalnie”.
        /// </summary>
        public static string FSM_FileExistsOnLocalFS {
            get {
                return ResourceManager.GetString("FSM_FileExistsOnLocalFS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie znaleziono pliku we wskazanej ścieżce”.
        /// </summary>
        public static string FSM_FileNotFound {
            get {
                return ResourceManager.GetString("FSM_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można przenieść pliku do siebie samego”.
        /// </summary>
        public static string FSM_MovingToItself {
            get {
                return ResourceManager.GetString("FSM_MovingToItself", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można przenieść elementu wewnątrz udostępnionego elementu innego użytkownika”.
        /// </summary>
        public static string FSM_MovingToOthersSharedDirectory {
            get {
                return ResourceManager.GetString("FSM_MovingToOthersSharedDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można przenieść folderu „{0}” do jego podfolderu”.
        /// </summary>
        public static string FSM_MovingToSubdirectory {
            get {
                return ResourceManager.GetString("FSM_MovingToSubdirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można przenieść pliku „{0}” do jego podfolderu”.
        /// </summary>
        public static string FSM_MovingToSubdirectory1 {
            get {
                return ResourceManager.GetString("FSM_MovingToSubdirectory1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie można nadpisać elementu o niekompatybilnej nazwie”.
        /// </summary>
        public static string FSM_OverwritngIncompatibleElement {
            get {
                return ResourceManager.GetString("FSM_OverwritngIncompatibleElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie znaleziono elementu nadrzędnego w ścieżce „{0}””.
        /// </summary>
        public static string FSM_ParentNotFound {
            get {
                return ResourceManager.GetString("FSM_ParentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie znaleziono elementu nadrzędnego w udostępnionej lokalizacji „{0}” (wykonawcą akcji był {1})”.
        /// </summary>
        public static string FSM_ParentNotFoundException {
            get {
                return ResourceManager.GetString("FSM_ParentNotFoundException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Element nadrzędny nie został znaleziony w lokalizacji "{0}"”.
        /// </summary>
        public static string FSM_ParentNotFoundException2 {
            get {
                return ResourceManager.GetString("FSM_ParentNotFoundException2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wystąpił błąd dla lokalizacji „{0}” - nie znaleziono elementu nadrzędnego.”.
        /// </summary>
        public static string FSM_RemotePath {
            get {
                return ResourceManager.GetString("FSM_RemotePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - nie znaleziono elementu nadrzędnego w ścieżce źródłowej „{0}””.
        /// </summary>
        public static string FSM_SourceParentNotFound {
            get {
                return ResourceManager.GetString("FSM_SourceParentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FSM nie powiodło się - podana akcja transferu nie jest obsługiwana („{0}”)”.
        /// </summary>
        public static string FSM_UnsupportedTransferAction {
            get {
                return ResourceManager.GetString("FSM_UnsupportedTransferAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Podaj login oraz hasło do serwera FTP”.
        /// </summary>
        public static string FTP_Credentials {
            get {
                return ResourceManager.GetString("FTP_Credentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Błędna nazwa użytkownika lub hasło”.
        /// </summary>
        public static string FTP_InvalidCredentials {
            get {
                return ResourceManager.GetString("FTP_InvalidCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Podaj adres serwera FTP”.
        /// </summary>
        public static string FTP_InvalidPath {
            get {
                return ResourceManager.GetString("FTP_InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nie znaleziono podanego serwera”.
        /// </summary>
        public static string FTP_PathNotFound {
            get {
                return ResourceManager.GetString("FTP_PathNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zadania FTP”.
        /// </summary>
        public static string FTP_TaskType {
            get {
                return ResourceManager.GetString("FTP_TaskType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Jesteś pewien, że chcesz usunąć wybranego użytkownika?”.
        /// </summary>
        public static string FtpDeleteUserConfirmation {
            get {
                return ResourceManager.GetString("FtpDeleteUserConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Jeżeli porzucisz serwer FTP, dostęp do plików udostępnionych zostanie zablokowany dla wszystkich użytkowników tego serwera. 
        ///Jeżeli usuniesz użytkownika...
        /// </summary>
        public static string FtpDeleteUserExplanation {
            get {
                return ResourceManager.GetString("FtpDeleteUserExplanation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Poproś użytkowników o import certyfikatu.”.
        /// </summary>
        public static string FtpFtpsInfo {
            get {
                return ResourceManager.GetString("FtpFtpsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Połączenia bezpieczne (port 21): “.
        /// </summary>
        public static string FtpFtpsLabel {
            get {
                return ResourceManager.GetString("FtpFtpsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Włączone połączenia szyfrowane FTPS mogą być niestabilne i mogą działać nieprawidłowo. Zalecamy używanie połączeń niezabezpieczonych do czasu naprawy tej wersji serwera FTP.”.
        /// </summary>
        public static string FtpFtpsWarning {
            get {
                return ResourceManager.GetString("FtpFtpsWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków z adresem strony pomocy dotyczącej FTP.
        /// </summary>
        public static string FtpLinkText {
            get {
                return ResourceManager.GetString("FtpLinkText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Połączenia niezabezpieczone są szyfrowane i przesyłane poprzez port 21 (przesył zaszyfrowany).
        ///„.
        /// </summary>
        public static string FtpOffWarning {
            get {
                return ResourceManager.GetString("FtpOffWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Konfiguracja portów dostępna jest w ustawieniach systemowych w sekcji „Połączenia”".
        /// </summary>
        public static string FtpPassiveModeFtpsInfo {
            get {
                return ResourceManager.GetString("FtpPassiveModeFtpsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Hasło użytkownika musi mieć co najmniej {0} znaków.”.
        /// </summary>
        public static string FtpPasswordError {
            get {
                return ResourceManager.GetString("FtpPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Serwer FTP wyłączony”.
        /// </summary>
        public static string FtpServerOff {
            get {
                return ResourceManager.GetString("FtpServerOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Serwer FTP włączony”.
        /// </summary>
        public static string FtpServerOn {
            get {
                return ResourceManager.GetString("FtpServerOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Udostępnianie na FTP”.
        /// </summary>
        public static string FtpSharingHeader {
            get {
                return ResourceManager.GetString("FtpSharingHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Dodaj użytkownika”.
        /// </summary>
        public static string FtpUserAdd {
            get {
                return ResourceManager.GetString("FtpUserAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Edycja użytkownika FTP”.
        /// </summary>
        public static string FtpUserEditHeader {
            get {
                return ResourceManager.GetString("FtpUserEditHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Znaki &lt; &gt; : &quot; / \ | ? * nie są dozwolone jako część nazwy użytkownika.”.
        /// </summary>
        public static string FtpUsernameCharError {
            get {
                return ResourceManager.GetString("FtpUsernameCharError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Użytkownicy FTP:”.
        /// </summary>
        public static string FtpUsers {
            get {
                return ResourceManager.GetString("FtpUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Użytkownik o nazwie &quot;{0}&quot; jest już na liście.”.
        /// </summary>
        public static string FtpUsersAddedError {
            get {
                return ResourceManager.GetString("FtpUsersAddedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wybrana lokalizacja jest pusta”.
        /// </summary>
        public static string FtpUsersEmpty {
            get {
                return ResourceManager.GetString("FtpUsersEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nazwa użytkownika nie jest zgodna z zasadami serwera FTP. Dozwolone są litery oraz cyfry. Aby aby ułatwić rozpoznanie użytkownika przez serwer zalecamy aby noway został poprzedzony 8-cyfrowym unikalnym kodem.”.
        /// </summary>
        public static string FtpUsersNoMatch {
            get {
                return ResourceManager.GetString("FtpUsersNoMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Pełna”.
        /// </summary>
        public static string Full {
            get {
                return ResourceManager.GetString("Full", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Pełna kopia baz danych jest uruchamiana przy każdym wykonaniu tego zadania.”.
        /// </summary>
        public static string FullDBBackupPath {
            get {
                return ResourceManager.GetString("FullDBBackupPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „iBard wykonuje backup baz danych 
        ///Tego zadania nie można edytować w programie klienckim.”.
        /// </summary>
        public static string FullRestoreInProgress {
            get {
                return ResourceManager.GetString("FullRestoreInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Osiągnięto limit liczby punktów. Można je zwolnić poprzez zmianę planu na wersję Professional lub usunięcie zasobów, które je wykorzystują. Lista ta znajduje się w panelu Administracja.”.
        /// </summary>
        public static string FunctionLimitReached {
            get {
                return ResourceManager.GetString("FunctionLimitReached", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zmień plan na wersję Professional i dodaj kolejnych użytkowników”.
        /// </summary>
        public static string FunctionUnavailableChangePlan {
            get {
                return ResourceManager.GetString("FunctionUnavailableChangePlan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Funkcja jest niedostepna w wersji eStarter”.
        /// </summary>
        public static string FunctionUnavailableError {
            get {
                return ResourceManager.GetString("FunctionUnavailableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FUVC nie powiodło się - plik „{0}” jest pod kontrolą wersji”.
        /// </summary>
        public static string FUVC_FileUnderVersionControlException {
            get {
                return ResourceManager.GetString("FUVC_FileUnderVersionControlException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FVNFOSE nie powiodło się - nie znaleziono podanej wersji - {0}”.
        /// </summary>
        public static string FVNFOSE_VersionNotFound {
            get {
                return ResourceManager.GetString("FVNFOSE_VersionNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - nie można przypisać nowego Id do istniejącego elementu”.
        /// </summary>
        public static string FW_CannotReassignId {
            get {
                return ResourceManager.GetString("FW_CannotReassignId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - nie znaleziono wskazanego elementu w ścieżce {0}”.
        /// </summary>
        public static string FW_FileNotFound {
            get {
                return ResourceManager.GetString("FW_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - nie podano Id pliku lub katalogu”.
        /// </summary>
        public static string FW_IdNotSpecified {
            get {
                return ResourceManager.GetString("FW_IdNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - próba zapisania do katalogu jako do pliku i na odwrót”.
        /// </summary>
        public static string FW_IncompatibileType {
            get {
                return ResourceManager.GetString("FW_IncompatibileType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - nie podano lokalizacji nadrzędnej dla pliku lub katalogu”.
        /// </summary>
        public static string FW_ParentNotSpecified {
            get {
                return ResourceManager.GetString("FW_ParentNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - nie podano lokalizacji nadrzędnej dla pliku lub katalogu o id {0}”.
        /// </summary>
        public static string FW_ParentNotSpecified1 {
            get {
                return ResourceManager.GetString("FW_ParentNotSpecified1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - element silnika w nieznanym stanie odzyskiwania - {0}”.
        /// </summary>
        public static string FW_UnknownRecoveryState {
            get {
                return ResourceManager.GetString("FW_UnknownRecoveryState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - element silnika w nieznanym stanie odzyskiwania - {0} (element {1})”.
        /// </summary>
        public static string FW_UnknownRecoveryState1 {
            get {
                return ResourceManager.GetString("FW_UnknownRecoveryState1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - element engine w nieznanym statusie - {0}”.
        /// </summary>
        public static string FW_UnknownStatus {
            get {
                return ResourceManager.GetString("FW_UnknownStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania FW nie powiodło się - element engine w nieznanym statusie - {0} (element {1})”.
        /// </summary>
        public static string FW_UnknownStatus1 {
            get {
                return ResourceManager.GetString("FW_UnknownStatus1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Niepowodzenie przywracania (odpowiedź nie zawiera wszystkich elementów metadanych)”.
        /// </summary>
        public static string GADRW_ResponsePartsMissing {
            get {
                return ResourceManager.GetString("GADRW_ResponsePartsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ogólne”.
        /// </summary>
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Uruchomienie aplikacji nie powiodło się spróbuj ponownie wykonać instalację.”.
        /// </summary>
        public static string General1 {
            get {
                return ResourceManager.GetString("General1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ogólne”.
        /// </summary>
        public static string GeneralOptions {
            get {
                return ResourceManager.GetString("GeneralOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Szyfrowanie będzie się odbywało według wygenerowanego przez Ciebie klucza szyfrującego, który zostanie zapisany lokalnie w magazynie certyfikatów użytkownika. Jeżeli wdrażasz to rozwiązanie na więcej niż jednym komputerze, musisz ręcznie skopiować (używając przycisków poniżej) ten klucz na inne komputery, aby mogły dalej odczytywać wcześniej zaszyfrowane pliki. Alternatywnie możesz ręcznie wpisać hasło do klucza, które zostanie skojarzone z plikami szyfrującymi (przechowywanymi w chmurze).
        ///Zalecamy wygenerowanie klucza, który będzie szyfrowany hasłem, pobra...
        /// </summary>
        public static string GenerateCypherKeyText {
            get {
                return ResourceManager.GetString("GenerateCypherKeyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wygeneruj link”.
        /// </summary>
        public static string GenerateLink {
            get {
                return ResourceManager.GetString("GenerateLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wygeneruj nowe hasło”.
        /// </summary>
        public static string GeneratePassword {
            get {
                return ResourceManager.GetString("GeneratePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „GB”.
        /// </summary>
        public static string GigabytesAbbrev {
            get {
                return ResourceManager.GetString("GigabytesAbbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zejdź o poziom wyżej”.
        /// </summary>
        public static string GoToPreviousFolder {
            get {
                return ResourceManager.GetString("GoToPreviousFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków z adresem witryny.
        /// </summary>
        public static string GotoWWW {
            get {
                return ResourceManager.GetString("GotoWWW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „(&quot;*.bmp;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.gif&quot;)|*.bmp;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.gif|Wszystkie (*.*)|*.*”.
        /// </summary>
        public static string GraphicFiles {
            get {
                return ResourceManager.GetString("GraphicFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Grupa”.
        /// </summary>
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Grupy”.
        /// </summary>
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „galraRix GUI Client - Inicjalizacja”.
        /// </summary>
        public static string GuiInitializationSplashText {
            get {
                return ResourceManager.GetString("GuiInitializationSplashText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „{0} {1}”.
        /// </summary>
        public static string HelloInvocation {
            get {
                return ResourceManager.GetString("HelloInvocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „This is not possioble if free space is {0}GB. 
        ///Go to the website and update your license to Professional ! There You find term’s offer. Do you want to go there ?”.
        /// </summary>
        public static string HelpInfo1 {
            get {
                return ResourceManager.GetString("HelpInfo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Your server is too small to operate in crash resistend mode. Please contact provider for update”.
        /// </summary>
        public static string HelpInfo2 {
            get {
                return ResourceManager.GetString("HelpInfo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Pomoc”.
        /// </summary>
        public static string HelpWorkspaceHeader {
            get {
                return ResourceManager.GetString("HelpWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Formularz kontaktowy i obsługa klienta.”.
        /// </summary>
        public static string HelpWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("HelpWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ukryte pliki w historii nie są dostępne do przywracania”.
        /// </summary>
        public static string HiddenFilesDeny {
            get {
                return ResourceManager.GetString("HiddenFilesDeny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ukryj okno aplikacji”.
        /// </summary>
        public static string HideWindow {
            get {
                return ResourceManager.GetString("HideWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Uwzględnij relację między bazami w przedziale czasu”.
        /// </summary>
        public static string HistoryEntityDateCouplerDetailsPanel {
            get {
                return ResourceManager.GetString("HistoryEntityDateCouplerDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Historia”.
        /// </summary>
        public static string HistoryLabelDetailsPanel {
            get {
                return ResourceManager.GetString("HistoryLabelDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Host”.
        /// </summary>
        public static string Host {
            get {
                return ResourceManager.GetString("Host", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „galraRix Drive”.
        /// </summary>
        public static string GalraRixDrive {
            get {
                return ResourceManager.GetString("GalraRixDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „iBard Drive”.
        /// </summary>
        public static string IBardDrive {
            get {
                return ResourceManager.GetString("IBardDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ścieżka nie istnieje w (iBard)”.
        /// </summary>
        public static string IBardPathNotExist {
            get {
                return ResourceManager.GetString("IBardPathNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zaloguj się do galraRix”.
        /// </summary>
        public static string IBLogin {
            get {
                return ResourceManager.GetString("IBLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Hasło do galraRix:”.
        /// </summary>
        public static string IBPassword {
            get {
                return ResourceManager.GetString("IBPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania ICRM przerwane.”.
        /// </summary>
        public static string ICRM_Termination {
            get {
                return ResourceManager.GetString("ICRM_Termination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Identyfikator”.
        /// </summary>
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „iBard jest zajęty. Spróbuj ponownie za 2-3 min.”.
        /// </summary>
        public static string IE_BasicMessage {
            get {
                return ResourceManager.GetString("IE_BasicMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „iBard jest zajęty. Spróbuj ponownie za 5-10 min.”.
        /// </summary>
        public static string IE_BasicMessage1 {
            get {
                return ResourceManager.GetString("IE_BasicMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Błąd wewnętrzny”.
        /// </summary>
        public static string IE_InternalError {
            get {
                return ResourceManager.GetString("IE_InternalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Pliki tymczasowe nie podlegają kopii zapasowej.”.
        /// </summary>
        public static string IETempBackupDeny {
            get {
                return ResourceManager.GetString("IETempBackupDeny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ponieważ pierwsza kopia w serii jest pełna, wykonaj pełny backup więcej niż raz dziennie.”.
        /// </summary>
        public static string IfDifferentialDBBackupNotPossibleDoFull {
            get {
                return ResourceManager.GetString("IfDifferentialDBBackupNotPossibleDoFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Pierwsza kopia w serii musi być pełna.”.
        /// </summary>
        public static string IfDifferentialDBBackupNotPossibleSkip {
            get {
                return ResourceManager.GetString("IfDifferentialDBBackupNotPossibleSkip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ignoruj”.
        /// </summary>
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania ILM nie powiodło się - plik nie istnieje na serwerze”.
        /// </summary>
        public static string ILM_FileNotExist {
            get {
                return ResourceManager.GetString("ILM_FileNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Obejmuje”.
        /// </summary>
        public static string Including {
            get {
                return ResourceManager.GetString("Including", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Informacja o plikach backup utworzonych za pomocą wcześniejszej wersji klienta.
        /// </summary>
        public static string IncompatibleFamilyInfo {
            get {
                return ResourceManager.GetString("IncompatibleFamilyInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Plik w trakcie wysyłania”.
        /// </summary>
        public static string IncompleteFile {
            get {
                return ResourceManager.GetString("IncompleteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Niekompletny plik. Będzie widoczny tylko w trakcie wysyłania. 
        ///Aby plik został wysłany muszą być podłączeni do niego wszyscy udostępniający.”.
        /// </summary>
        public static string IncompleteFileOwnedByUserInProperties {
            get {
                return ResourceManager.GetString("IncompleteFileOwnedByUserInProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Niekompletny plik. Będzie widoczny tylko w trakcie wysyłania. 
        ///Aby plik został wysłany muszą być podłączeni do niego wszyscy udostępniający.”.
        /// </summary>
        public static string IncompleteFileSharedToUserInProperties {
            get {
                return ResourceManager.GetString("IncompleteFileSharedToUserInProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Posiadane pliki i foldery są pod kontrolą historii.”.
        /// </summary>
        public static string IncompleteMultipleFilesInformation {
            get {
                return ResourceManager.GetString("IncompleteMultipleFilesInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ten plik jest pod kontrolą wersji.”.
        /// </summary>
        public static string IncompleteSingleFileInformation {
            get {
                return ResourceManager.GetString("IncompleteSingleFileInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Informacja”.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Aktualizacja galraRix jest wymagana. Pobrać teraz?”.
        /// </summary>
        public static string InstallMajorVersion {
            get {
                return ResourceManager.GetString("InstallMajorVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „&lt;InvalidComputerName&gt;”.
        /// </summary>
        public static string InvalidComputerName {
            get {
                return ResourceManager.GetString("InvalidComputerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Typ zaproszenia”.
        /// </summary>
        public static string InvitaionType {
            get {
                return ResourceManager.GetString("InvitaionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Podgląd tekstu zaproszenia”.
        /// </summary>
        public static string InvitationPreview {
            get {
                return ResourceManager.GetString("InvitationPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Proszę podać prawidłowy adres poczty elektronicznej”.
        /// </summary>
        public static string InvitationRecipientNotSetOrIncorrectInfo {
            get {
                return ResourceManager.GetString("InvitationRecipientNotSetOrIncorrectInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zaproś znajomego”.
        /// </summary>
        public static string InviteFriend {
            get {
                return ResourceManager.GetString("InviteFriend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „(ale nie ma wersjonowania)”.
        /// </summary>
        public static string IsVersioning {
            get {
                return ResourceManager.GetString("IsVersioning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „wygenerowany lokalnie”.
        /// </summary>
        public static string KeyStatusPhrase {
            get {
                return ResourceManager.GetString("KeyStatusPhrase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Klucz szyfrowania danych został wygenerowany”.
        /// </summary>
        public static string KGENF_Title {
            get {
                return ResourceManager.GetString("KGENF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nowy klucz szyfrowania danych będzie wygenerowany w ciągu kilku minut. Gdy to nastąpi zostaniesz poproszony o kolejne hasło”.
        /// </summary>
        public static string KGENF_Title1 {
            get {
                return ResourceManager.GetString("KGENF_Title1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „UWAGA! W momencie generowania nowego klucza szyfrowania danych kopie zapasowe plików, które zostały przesłane do galraRix chmury będą niedostępne, ponieważ zostały zaszyfrowane za pomocą starego klucza szyfrowania. Zalecamy usunięcie kopii zapasowych plików oraz historii z serwera przed wygenerowaniem nowego klucza szyfrowania”.
        /// </summary>
        public static string KGENF_Warning {
            get {
                return ResourceManager.GetString("KGENF_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „kB”.
        /// </summary>
        public static string KilobytesAbbrev {
            get {
                return ResourceManager.GetString("KilobytesAbbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Błąd:”.
        /// </summary>
        public static string L_ErrorMsg {
            get {
                return ResourceManager.GetString("L_ErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Uwagi:”.
        /// </summary>
        public static string L_Notes {
            get {
                return ResourceManager.GetString("L_Notes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „występuje wyjątek System.Threading.ThreadException”.
        /// </summary>
        public static string L_ThreadException {
            get {
                return ResourceManager.GetString("L_ThreadException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Typ:”.
        /// </summary>
        public static string L_Type {
            get {
                return ResourceManager.GetString("L_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „AccessViolationException”.
        /// </summary>
        public static string L_TypeToString {
            get {
                return ResourceManager.GetString("L_TypeToString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „W aplikacji wystąpił wyjątek System.UnhandledExceptionEventHandler.”.
        /// </summary>
        public static string L_UnhandledException {
            get {
                return ResourceManager.GetString("L_UnhandledException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „nie przechwycony wyjątek wystąpił”.
        /// </summary>
        public static string L_UnhandledException2 {
            get {
                return ResourceManager.GetString("L_UnhandledException2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nie masz uprawnień do zmiany zawartości folderu u zleceniodawcy. Zablokuj możliwość wprowadzania zmian w tym folderze.”.
        /// </summary>
        public static string LackOfPermissionsInfo {
            get {
                return ResourceManager.GetString("LackOfPermissionsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Język”.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ostatnia kopia zapasowa (plury: Ostatnie kopie zapasowe)”.
        /// </summary>
        public static string LastBackup {
            get {
                return ResourceManager.GetString("LastBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Dowiedz się więcej”.
        /// </summary>
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Aktualnie zalogowanego użytkownika nie można usunąć”.
        /// </summary>
        public static string LF_CantRemoveLoggedUser {
            get {
                return ResourceManager.GetString("LF_CantRemoveLoggedUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Załóż konto”.
        /// </summary>
        public static string LF_CreateAccountButtonText {
            get {
                return ResourceManager.GetString("LF_CreateAccountButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Najczęściej używam tego profilu”.
        /// </summary>
        public static string LF_DefaultProfileCheckBox {
            get {
                return ResourceManager.GetString("LF_DefaultProfileCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Domyślny”.
        /// </summary>
        public static string LF_DefaultText {
            get {
                return ResourceManager.GetString("LF_DefaultText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Usuń profil”.
        /// </summary>
        public static string LF_DeleteProfile {
            get {
                return ResourceManager.GetString("LF_DeleteProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Logowanie nie powiodło się: {0}”.
        /// </summary>
        public static string LF_LoginFailedMessage {
            get {
                return ResourceManager.GetString("LF_LoginFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Dalej”.
        /// </summary>
        public static string LF_LogOnButtonText {
            get {
                return ResourceManager.GetString("LF_LogOnButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Hasło:”.
        /// </summary>
        public static string LF_PasswordLabelText {
            get {
                return ResourceManager.GetString("LF_PasswordLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zamierzam:
        ///
        ///• przechowywać moje dane osobowe na serwerze galraRix
        ///• uzyskiwać na mój adres e-mail informacje marketingowe na temat produktów i usług
        ///• rozwiązać problem zapomnianego hasła lub problemów konta
        ///
        ///Rejestrując się akceptuję Regulamin i Politykę prywatności.”.
        /// </summary>
        public static string LF_RegisterIntro {
            get {
                return ResourceManager.GetString("LF_RegisterIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Zapamiętaj hasło”.
        /// </summary>
        public static string LF_RememberPasswordCheckBox {
            get {
                return ResourceManager.GetString("LF_RememberPasswordCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Przypomnij hasło”.
        /// </summary>
        public static string LF_RetrievePasswordButtonText {
            get {
                return ResourceManager.GetString("LF_RetrievePasswordButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Uruchom wraz z systemem”.
        /// </summary>
        public static string LF_RunAtStartupCheckBox {
            get {
                return ResourceManager.GetString("LF_RunAtStartupCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Ustawienia ...”.
        /// </summary>
        public static string LF_SettingsText {
            get {
                return ResourceManager.GetString("LF_SettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „W celu zalogowania się należy wpisać swoją nazwę użytkownika i hasło podane przy rejestracji. Nazwa użytkownika bez zmian.
        ///
        ///Jeżeli jeszcze nie masz konta – chętnie Ci pomożemy - stawiając pierwszy krok kliknij poniżej przycisk zakładania konta użytkownika.”.
        /// </summary>
        public static string LF_Text {
            get {
                return ResourceManager.GetString("LF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Logowanie do galraRix”.
        /// </summary>
        public static string LF_Title {
            get {
                return ResourceManager.GetString("LF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Login:”.
        /// </summary>
        public static string LF_UserNameLabelText {
            get {
                return ResourceManager.GetString("LF_UserNameLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Adres”.
        /// </summary>
        public static string LFMC_Address {
            get {
                return ResourceManager.GetString("LFMC_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania LFS nie powiodło się - element o podanej nazwie i lokalizacji już istnieje”.
        /// </summary>
        public static string LFS_ElementAlreadyExist {
            get {
                return ResourceManager.GetString("LFS_ElementAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Element nie został utworzony, ze względu na licencyjne ograniczenia (dotyczy subbazy Filtered SVN)”.
        /// </summary>
        public static string LFS_ForbidenForBackuped {
            get {
                return ResourceManager.GetString("LFS_ForbidenForBackuped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wykonanie zadania LFS nie powiodło się - element o podanej nazwie i lokalizacji jest nieprawidłowy”.
        /// </summary>
        public static string LFS_IncompatibleElement {
            get {
                return ResourceManager.GetString("LFS_IncompatibleElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków z adresem e-mail pomocy technicznej.
        /// </summary>
        public static string LINK_HelpEMail {
            get {
                return ResourceManager.GetString("LINK_HelpEMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Listowanie baz na serwerze w toku ...”.
        /// </summary>
        public static string ListingServerDatabasesInProgress {
            get {
                return ResourceManager.GetString("ListingServerDatabasesInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Sprawdzanie ...”.
        /// </summary>
        public static string LMFC_AutoStatusText {
            get {
                return ResourceManager.GetString("LMFC_AutoStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Backup do galraRix”.
        /// </summary>
        public static string LMFC_BackupColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_BackupColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Backup zawartości folderu do galraRix”.
        /// </summary>
        public static string LMFC_BackupToIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_BackupToIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Backup (tylko aktualne pliki i foldery) do galraRix”.
        /// </summary>
        public static string LMFC_BackupToIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_BackupToIBardToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Wystąpił problem z otwarciem ścieżki “{0}”.”.
        /// </summary>
        public static string LMFC_CannotOpenPath {
            get {
                return ResourceManager.GetString("LMFC_CannotOpenPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kopiowanie ...”.
        /// </summary>
        public static string LMFC_CopyStatusText {
            get {
                return ResourceManager.GetString("LMFC_CopyStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Kopia do galraRix”.
        /// </summary>
        public static string LMFC_CopyToIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_CopyToIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Utworzenie kopii plików i folderów z lokalizacji Mój komputer w galraRix”.
        /// </summary>
        public static string LMFC_CopyToIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_CopyToIBardToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Przejdz o poziom wyżej”.
        /// </summary>
        public static string LMFC_GoToParentDirectory {
            get {
                return ResourceManager.GetString("LMFC_GoToParentDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Nazwa”.
        /// </summary>
        public static string LMFC_NameColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_NameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Trwa przetwarzanie ...”.
        /// </summary>
        public static string LMFC_ProcessingStatusText {
            get {
                return ResourceManager.GetString("LMFC_ProcessingStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Usunięcie z galraRix”.
        /// </summary>
        public static string LMFC_RemoveFromIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_RemoveFromIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Usuwanie plików i folderów z lokalizacji galraRix”.
        /// </summary>
        public static string LMFC_RemoveFromIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_RemoveFromIBardToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Rozmiar”.
        /// </summary>
        public static string LMFC_SizeColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_SizeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Synchronizacja do galraRix”.
        /// </summary>
        public static string LMFC_SynchronizeToIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_SynchronizeToIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Wyszukuje zlokalizowany ciąg znaków podobny do „Synchronizacja plików i folderów w galraRix w wskazaną lokalizację i utworzenie reguły synchronizacji”.
        /// </summary>
        public static string LMFC_SynchronizeToIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_SynchronizeToIBardToolTip", resourceCulture);
            }
        }
    }
}
