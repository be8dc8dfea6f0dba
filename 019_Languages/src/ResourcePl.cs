namespace Languages {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class ResourcePl {
        
        /// <summary>
        ///   Looks up a localized string similar to Odczyt.
        /// </summary>
        public static string PermissionsRead {
            get {
                // The key is matched exactly and case-sensitively by default, so it must equal the
                // resource entry name even if the property is renamed.
                return ResourceManager.GetString("PermissionsRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Odczyt i Zapis.
        /// </summary>
        public static string PermissionsReadWrite {
            get {
                // Nothing is cached here; each read looks the text up again, so a culture change
                // shows on the next read.
                return ResourceManager.GetString("PermissionsReadWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Informacje o Profilu.
        /// </summary>
        public static string PersonalData {
            get {
                return ResourceManager.GetString("PersonalData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PB.
        /// </summary>
        public static string PetabytesAbbrev {
            get {
                // This value is a unit suffix that goes after a formatted size number, so it stays
                // short and unformatted.
                return ResourceManager.GetString("PetabytesAbbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zaawansowane.
        /// </summary>
        public static string PGF_AdvancedButton {
            get {
                return ResourceManager.GetString("PGF_AdvancedButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wstrzymano pobieranie.
        /// </summary>
        public static string PGF_DownloadingPaused {
            get {
                return ResourceManager.GetString("PGF_DownloadingPaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pobieranie....
        /// </summary>
        public static string PGF_DownloadingText {
            get {
                // The trailing dots are part of the stored text, so callers should not add their
                // own ellipsis.
                return ResourceManager.GetString("PGF_DownloadingText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plik:.
        /// </summary>
        public static string PGF_File {
            get {
                return ResourceManager.GetString("PGF_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gotowe.
        /// </summary>
        public static string PGF_Finished {
            get {
                return ResourceManager.GetString("PGF_Finished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wstrzymaj.
        /// </summary>
        public static string PGF_PauseButton {
            get {
                return ResourceManager.GetString("PGF_PauseButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ładowanie JavaScriptu....
        /// </summary>
        public static string PGF_QuickDownloadText {
            get {
                // If the Polish entry is missing, ResourceManager falls back to the parent culture
                // and then to the neutral resources before returning null.
                return ResourceManager.GetString("PGF_QuickDownloadText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wznów.
        /// </summary>
        public static string PGF_ResumeButton {
            get {
                return ResourceManager.GetString("PGF_ResumeButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pobrano wszystkie pliki.
        /// </summary>
        public static string PGF_TransfersFinished {
            get {
                return ResourceManager.GetString("PGF_TransfersFinished", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wstrzymano wysyłanie.
        /// </summary>
        public static string PGF_UploadingPaused {
            get {
                return ResourceManager.GetString("PGF_UploadingPaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wysyłanie ....
        /// </summary>
        public static string PGF_UploadingText {
            get {
                return ResourceManager.GetString("PGF_UploadingText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wersja.
        /// </summary>
        public static string PGF_VersionLabel {
            get {
                return ResourceManager.GetString("PGF_VersionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Telefon.
        /// </summary>
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kod Pocztowy.
        /// </summary>
        public static string PostalCode {
            get {
                return ResourceManager.GetString("PostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prywatna.
        /// </summary>
        public static string PrivateInvitationType {
            get {
                return ResourceManager.GetString("PrivateInvitationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opis Problemu.
        /// </summary>
        public static string ProblemDescription {
            get {
                return ResourceManager.GetString("ProblemDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profil.
        /// </summary>
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aktualizacja profili synchronizacji zakończyła się niepowodzeniem. W folderze {0} znajdziesz wskazówki, w jaki sposób przesłać je manualnie, w celu przetworzenia.
        /// </summary>
        public static string ProfilesMigrationProblem {
            get {
                // This is a format string with one placeholder, so String.Format needs at least
                // one argument or it throws FormatException.
                return ResourceManager.GetString("ProfilesMigrationProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przedłuż teraz.
        /// </summary>
        public static string ProlongNow {
            get {
                return ResourceManager.GetString("ProlongNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Właściwości.
        /// </summary>
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serwer Proxy.
        /// </summary>
        public static string Proxy {
            get {
                return ResourceManager.GetString("Proxy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login i Hasło.
        /// </summary>
        public static string PROXY_Authenticate {
            get {
                return ResourceManager.GetString("PROXY_Authenticate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Błąd uwierzytelnienia na proxy. Nazwa użytkownika lub hasło proxy są niepoprawne. Upewnij się, że używasz najnowszej wersji Windows oraz zaktualizuj ustawienia proxy i spróbuj ponownie.
        /// </summary>
        public static string PROXY_AuthFailure {
            get {
                // This text takes no arguments; passing it through String.Format is harmless as
                // long as it contains no braces.
                return ResourceManager.GetString("PROXY_AuthFailure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Błąd połączenia z serwerem proxy. Upewnij się, że używasz najnowszej wersji Windows oraz zaktualizuj ustawienia proxy i spróbuj ponownie.
        /// </summary>
        public static string PROXY_ConnectionError {
            get {
                return ResourceManager.GetString("PROXY_ConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problem z proxy.
        /// </summary>
        public static string PROXY_Exception {
            get {
                return ResourceManager.GetString("PROXY_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uwaga na serwer proxy - używanie komputerów znajdujących się w więcej niż 50 metrach od serwera proxy może istotnie wpłynąć na szybkość transmisji poprzez obciążenie serwera proxy.
        /// </summary>
        public static string PROXY_GroupSettingsComment {
            get {
                // The number in this text is fixed wording, not a setting, so changing a limit
                // elsewhere does not change it.
                return ResourceManager.GetString("PROXY_GroupSettingsComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to wprowadzony adres nie jest poprawnym adresem IP.
        /// </summary>
        public static string Proxy_HostIsInvalid {
            get {
                return ResourceManager.GetString("Proxy_HostIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brak proxy.
        /// </summary>
        public static string PROXY_NoProxy {
            get {
                return ResourceManager.GetString("PROXY_NoProxy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ustawienia serwera proxy.
        /// </summary>
        public static string PROXY_Settings {
            get {
                return ResourceManager.GetString("PROXY_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Czy chcesz zmienić ustawienia sieci na proxy?.
        /// </summary>
        public static string ProxyChangeWarning {
            get {
                return ResourceManager.GetString("ProxyChangeWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serwer proxy może znacząco wpłynąć na szybkość transferów. Używaj przerostu szczególnie ostrożnie i tylko w sytuacji gdy nie ma innego rozwiązania niż przesłanie ruchu poprzez serwer proxy..
        /// </summary>
        public static string ProxyGlobalWarning {
            get {
                return ResourceManager.GetString("ProxyGlobalWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wprowadzony port jest nieprawidłowy. Obecne ustawienia serwera proxy nie zostały nie zostały przetestowane.
        /// </summary>
        public static string ProxyPortIsInvalid {
            get {
                return ResourceManager.GetString("ProxyPortIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Typ serwera proxy.
        /// </summary>
        public static string ProxyTypeLabel {
            get {
                return ResourceManager.GetString("ProxyTypeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string for the pipe server name.
        /// </summary>
        public static string PS_PipeServerName {
            get {
                // This key has its own entry, separate from PS_PipeServerName1, so the two can
                // differ.
                return ResourceManager.GetString("PS_PipeServerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rozszerzenie Aplikacji Online.
        /// </summary>
        public static string PS_PipeServerName1 {
            get {
                return ResourceManager.GetString("PS_PipeServerName1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  {0} uruchomiony..
        /// </summary>
        public static string PS_PipeServerStarted {
            get {
                // The stored value starts with a space before {0}, so joining it straight after
                // another string keeps them apart.
                return ResourceManager.GetString("PS_PipeServerStarted", resourceCulture);
            }
        }
        
        /// <summary>
        ///    {0} uruchomiony..
        /// </summary>
        public static string PS_PipeServerStarted1 {
            get {
                // This key is a separate entry from PS_PipeServerStarted even though the text is
                // the same; each must be edited on its own.
                return ResourceManager.GetString("PS_PipeServerStarted1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  {0} Zatrzymany..
        /// </summary>
        public static string PS_PipeServerStopped {
            get {
                // This format string has one placeholder and starts with a space, like the started
                // message.
                return ResourceManager.GetString("PS_PipeServerStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///    {0} Zatrzymany..
        /// </summary>
        public static string PS_PipeServerStopped1 {
            get {
                return ResourceManager.GetString("PS_PipeServerStopped1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wprowadzone hasło jest niepoprawne.
        /// </summary>
        public static string PSF_CurrentPasswordIncorrect {
            get {
                return ResourceManager.GetString("PSF_CurrentPasswordIncorrect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obecne hasło.
        /// </summary>
        public static string PSF_CurrentPasswordLabel {
            get {
                return ResourceManager.GetString("PSF_CurrentPasswordLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wprowadzone hasło jest niepoprawne. Hasło musi zawierać od 4 do 50 znaków.
        /// </summary>
        public static string PSF_IncorrectPasswordFormat {
            get {
                // The 4 to 50 character range exists only as text here; this message does not
                // enforce a length.
                return ResourceManager.GetString("PSF_IncorrectPasswordFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nowe hasło.
        /// </summary>
        public static string PSF_NewPasswordLabel {
            get {
                return ResourceManager.GetString("PSF_NewPasswordLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hasło zostało zmienione.
        /// </summary>
        public static string PSF_PasswordChangedSuccessufully {
            get {
                return ResourceManager.GetString("PSF_PasswordChangedSuccessufully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Podane hasła nie są takie same.
        /// </summary>
        public static string PSF_PasswordsDoNotMatch {
            get {
                return ResourceManager.GetString("PSF_PasswordsDoNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Powtórz hasło.
        /// </summary>
        public static string PSF_RepeatNewPassword {
            get {
                // Same text as PSF_RepeatNewPasswordLabel but a separate key; changing one does
                // not change the other.
                return ResourceManager.GetString("PSF_RepeatNewPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Powtórz hasło.
        /// </summary>
        public static string PSF_RepeatNewPasswordLabel {
            get {
                return ResourceManager.GetString("PSF_RepeatNewPasswordLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W celu upewnienia się, że hasło zostało poprawnie wprowadzone prosimy o ponowne wprowadzenie nowego hasła.
        /// </summary>
        public static string PSF_Text {
            get {
                return ResourceManager.GetString("PSF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zmiana hasła.
        /// </summary>
        public static string PSF_Title {
            get {
                return ResourceManager.GetString("PSF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie można zalogować się na wskazane konto.
        /// </summary>
        public static string PTC_LogonFailed {
            get {
                return ResourceManager.GetString("PTC_LogonFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wprowadzone hasło lub login są niepoprawne lub nie masz uprawnień do usługi. Upewnij się, że login jest adresem email i spróbuj ponownie.
        /// </summary>
        public static string PTC_LogonFailedFormatHint {
            get {
                return ResourceManager.GetString("PTC_LogonFailedFormatHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wprowadzone hasło lub login są niepoprawne lub nie masz uprawnień do usługi.
        /// </summary>
        public static string PTC_LogonFailedIncorrectProduct {
            get {
                return ResourceManager.GetString("PTC_LogonFailedIncorrectProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dane są poprawnie synchronizowane.
        /// </summary>
        public static string PW_Synchronized {
            get {
                return ResourceManager.GetString("PW_Synchronized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronizacja jest wyłączona.
        /// </summary>
        public static string PW_SyncOFF {
            get {
                return ResourceManager.GetString("PW_SyncOFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trwa synchronizacja....
        /// </summary>
        public static string PW_SyncON {
            get {
                return ResourceManager.GetString("PW_SyncON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie można udostępniać obiektów synchronizowanych z uprawnieniami zapisu.
        /// </summary>
        public static string Q_ShareSynchronizedForWrite {
            get {
                return ResourceManager.GetString("Q_ShareSynchronizedForWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Otrzymaliśmy &quot;Twój raport&quot;, gdzie masz poniższe informacje:.
        /// </summary>
        public static string QEF_Message {
            get {
                // The doc comment shows &quot; because it is XML; the stored string contains real
                // double quotes.
                return ResourceManager.GetString("QEF_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}
        ///{1}.
        /// </summary>
        public static string QEF_Text {
            get {
                // This format string takes {0} and {1} on separate lines, so it needs two
                // arguments. For example, the arguments "A" and "B" give "A", a line break, then
                // "B".
                return ResourceManager.GetString("QEF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ponów operację.
        /// </summary>
        public static string QPFD_Retry {
            get {
                return ResourceManager.GetString("QPFD_Retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Anuluj operację.
        /// </summary>
        public static string QPFD_Transfer {
            get {
                return ResourceManager.GetString("QPFD_Transfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ten błąd jest najczęściej spowodowany niepoprawnym połączeniem internetowym. Upewnij się, że login oraz hasło wprowadzone w oprogramowaniu synchronizacyjnym są takie same, jak służące do logowania na stronach www, a następnie spróbuj uruchomić usługę ponownie. Opiekun Serwisu({4}) poinformuje Cię, gdy usługa znów będzie dostępna..
        /// </summary>
        public static string RAE_AuthenticationException {
            get {
                // The only placeholder is {4}, so String.Format needs at least five arguments,
                // indexes 0 to 4, even though only the fifth is shown. Fewer than five throws
                // FormatException.
                return ResourceManager.GetString("RAE_AuthenticationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ten błąd jest najczęściej spowodowany niepoprawnym połączeniem internetowym. Upewnij się, że login oraz hasło wprowadzone w oprogramowaniu synchronizacyjnym są takie same, jak służące do logowania na stronach www, a następnie spróbuj uruchomić usługę ponownie. Opiekun Serwisu poinformuje Cię, gdy usługa znów będzie dostępna..
        /// </summary>
        public static string RAE_AuthenticationException1 {
            get {
                // This variant has no placeholder, so it can be shown without formatting. Any
                // arguments passed to it are ignored.
                return ResourceManager.GetString("RAE_AuthenticationException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ten błąd pojawia się gdy korzystający z usługi nie ma do niej wykupionego dostępu. Jeżeli masz uprawnienia do używania usługi, prześlij nam zrzut tego ekranu oraz opisz jakie operacje wykonywałeś przed pojawieniem się tego błędu. Opiekun Serwisu ({4}) poinformuje Cię, gdy usługa znów będzie dostępna. Przepraszamy za niedogodności..
        /// </summary>
        public static string RAE_AuthorizationException {
            get {
                // This text also uses only {4}, so it needs at least five format arguments.
                return ResourceManager.GetString("RAE_AuthorizationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ten błąd pojawia się gdy korzystający z usługi nie ma do niej wykupionego dostępu. Jeżeli masz uprawnienia do używania usługi, prześlij nam zrzut tego ekranu oraz opisz jakie operacje wykonywałeś przed pojawieniem się tego błędu. Opiekun Serwisu poinformuje Cię, gdy usługa znów będzie dostępna. Przepraszamy za niedogodności..
        /// </summary>
        public static string RAE_AuthorizationException1 {
            get {
                // This variant has no placeholder, unlike RAE_AuthorizationException.
                return ResourceManager.GetString("RAE_AuthorizationException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maksymalna wartość pola musi wynosić od 1 do 1000..
        /// </summary>
        public static string RangeFrom1To1000ExceededError {
            get {
                // The 1 to 1000 range is part of the wording only, so the key and the text must be
                // changed together with any matching check.
                return ResourceManager.GetString("RangeFrom1To1000ExceededError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maksymalna wartość pola musi wynosić od 1 do 100..
        /// </summary>
        public static string RangeFrom1To100ExceededError {
            get {
                // The text states 1 to 100; only the key name ties it to that range.
                return ResourceManager.GetString("RangeFrom1To100ExceededError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operacja wymaga dostępu wyłączonego przez trzecią aplikację (prawdopodobnie kopia zapasowa). Przywróćenie praw dostępu nastąpi po zakończeniu pracy aplikacji używającej dostępu wyłączonego. Prosimy spróbować jeszcze raz za 5 minut..
        /// </summary>
        public static string RCSSE_ConcurrentSharingAndSynchronizationException {
            get {
                // The 5 minute wait is fixed wording and is not tied to any timer.
                return ResourceManager.GetString("RCSSE_ConcurrentSharingAndSynchronizationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operacja wymaga dostępu wyłączonego przez trzecią aplikację (prawdopodobnie kopia zapasowa). Przywróćenie praw dostępu nastąpi po zakończeniu pracy aplikacji używającej dostępu wyłączonego. Prosimy spróbować jeszcze raz za 5 minut..
        /// </summary>
        public static string RCSSE_ConcurrentSharingAndSynchronizationException1 {
            get {
                // A duplicate entry of RCSSE_ConcurrentSharingAndSynchronizationException under
                // its own key.
                return ResourceManager.GetString("RCSSE_ConcurrentSharingAndSynchronizationException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Odczyt.
        /// </summary>
        public static string Read {
            get {
                return ResourceManager.GetString("Read", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nowa wersja jest w trakcie aktualizacji. Prosimy spróbować ponownie za chwilę..
        /// </summary>
        public static string RecentVersionUpdateInProgress {
            get {
                return ResourceManager.GetString("RecentVersionUpdateInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poleć.
        /// </summary>
        public static string Recommend {
            get {
                return ResourceManager.GetString("Recommend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Poleć na Facebook.
        /// </summary>
        public static string RecommendViaFaceBook {
            get {
                return ResourceManager.GetString("RecommendViaFaceBook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ustawienia odzyskiwania bazy danych.
        /// </summary>
        public static string RecoveryDatabaseSettings {
            get {
                return ResourceManager.GetString("RecoveryDatabaseSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Odzyskiwanie Zakończono Pomyślnie.
        /// </summary>
        public static string RecoverySucesfullyCompleted {
            get {
                return ResourceManager.GetString("RecoverySucesfullyCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kosz.
        /// </summary>
        public static string RecycleBin {
            get {
                return ResourceManager.GetString("RecycleBin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &gt; Kosz.
        /// </summary>
        public static string RecycleBinSubMenuTitle {
            get {
                // The doc comment shows &gt; for XML; the stored value starts with a real '>' as a
                // menu marker.
                return ResourceManager.GetString("RecycleBinSubMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to KOSZ.
        /// </summary>
        public static string RecycleBinWorkspaceHeader {
            get {
                return ResourceManager.GetString("RecycleBinWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usunięte dane Mogą być przywrócone do dowolnego urządzenia przez określony czas. Po jego upływie pliki i foldery zostaną trwale usunięte..
        /// </summary>
        public static string RecycleBinWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("RecycleBinWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Odśwież.
        /// </summary>
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Odśwież.
        /// </summary>
        public static string RefreshSheduleAndFilter {
            get {
                // Same visible text as Refresh, but it is looked up under its own key.
                return ResourceManager.GetString("RefreshSheduleAndFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie masz jeszcze konta? Kliknij tutaj.
        /// </summary>
        public static string Register {
            get {
                return ResourceManager.GetString("Register", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rejestracja.
        /// </summary>
        public static string RegisterWindowTitle {
            get {
                return ResourceManager.GetString("RegisterWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rejestracja nie powiodła się. Prosimy upewnić się, że dane rejestracyjne  są poprawne, a następnie ponownie spróbować się zarejestrować..
        /// </summary>
        public static string RegistrationFailedMessage {
            get {
                return ResourceManager.GetString("RegistrationFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wystąpił błąd uniemożliwiający przywrócenie pliku. Upewnij się, że oprogramowanie synchronizacyjne jest uruchomione na tym komputerze. Jeżeli problem persystuje, prosimy o przesłanie nam zrzutu ekranu z wystąpieniem błędu..
        /// </summary>
        public static string RelayCommandFailedInformation {
            get {
                return ResourceManager.GetString("RelayCommandFailedInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uwagi.
        /// </summary>
        public static string RemarksHeader {
            get {
                return ResourceManager.GetString("RemarksHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przedłużenie kopii limitu zbiorów nadawanego za darmo możliwe maksymalnie 2 razy. Jeżeli dodatkowo ukończone zostaną trzy kolejne zadania synchronizacji bez przekraczania limitu zbiorów podwyższony limit pozostanie na zawsze. W przeciwnym razie tracone są wszelkie zmiany w kopii w okresie przekroczenia i ograniczenia limitem kopii danej profilem synchronizacji. Przekroczenie limitu wynosi standardowo 7 dni od daty przekroczenia.
        /// </summary>
        public static string RemarksMessage {
            get {
                // The limits in this text (2 extensions, 3 tasks, 7 days) are wording only and are
                // not read by any code here.
                return ResourceManager.GetString("RemarksMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zapamiętaj ścieżkę do pliku.
        /// </summary>
        public static string RememberFilePath {
            get {
                return ResourceManager.GetString("RememberFilePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dostęp zdalny.
        /// </summary>
        public static string RemoteAccess {
            get {
                return ResourceManager.GetString("RemoteAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administrator posiada dostęp.
        /// </summary>
        public static string RemoteAccessAdministratorCheck {
            get {
                return ResourceManager.GetString("RemoteAccessAdministratorCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Administrator (właściciel) zasobów może zarządzać wszystkimi plikami i folderami oraz ich prawami dostępu. Należy zachować szczególną ostrożność, ponieważ zmiana praw dostępu do pliku/folderu może skutkować brakiem dostępu dla członków zasobu, a szczególnie dla właściciela..
        /// </summary>
        public static string RemoteAccessAdministratorTooltip {
            get {
                return ResourceManager.GetString("RemoteAccessAdministratorTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partner posiada dostęp.
        /// </summary>
        public static string RemoteAccessPartnerCheck {
            get {
                return ResourceManager.GetString("RemoteAccessPartnerCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partner może w zależności od ustawień dodawać pliki do synchronizowanego zasobu oraz usuwać pliki znajdujące się w zasobie..
        /// </summary>
        public static string RemoteAccessPartnerTooltip {
            get {
                return ResourceManager.GetString("RemoteAccessPartnerTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zdalna lokalizacja profili.
        /// </summary>
        public static string RemoteLocalization {
            get {
                return ResourceManager.GetString("RemoteLocalization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wyloguj zdalnie.
        /// </summary>
        public static string RemoteLogout {
            get {
                return ResourceManager.GetString("RemoteLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Właściwości zdalne.
        /// </summary>
        public static string RemoteProperties {
            get {
                return ResourceManager.GetString("RemoteProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wystąpił wyjątek {0} podczas zdalnego wywoływania metody obiektu typu {1}. Bardziej szczegółowe informacje powinny być dostępne w pliku dziennika operacji {2}..
        /// </summary>
        public static string RemotingErrorInfo {
            get {
                // This format string needs three arguments, in this order: the exception ({0}),
                // the object type ({1}) and the log file ({2}).
                return ResourceManager.GetString("RemotingErrorInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń po wysłaniu.
        /// </summary>
        public static string RemoveAfterSuccess {
            get {
                return ResourceManager.GetString("RemoveAfterSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń wszystko.
        /// </summary>
        public static string RemoveAll {
            get {
                return ResourceManager.GetString("RemoveAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń.
        /// </summary>
        public static string RemoveFiles {
            get {
                return ResourceManager.GetString("RemoveFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń filtr.
        /// </summary>
        public static string RemoveFilter {
            get {
                return ResourceManager.GetString("RemoveFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń harmonogram.
        /// </summary>
        public static string RemoveSchedule {
            get {
                return ResourceManager.GetString("RemoveSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń zadanie.
        /// </summary>
        public static string RemoveTask {
            get {
                return ResourceManager.GetString("RemoveTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń warunek.
        /// </summary>
        public static string RemoveTrigger {
            get {
                return ResourceManager.GetString("RemoveTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zmień nazwę.
        /// </summary>
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie udało się zmienić nazwy.
        /// </summary>
        public static string RenameFailed {
            get {
                return ResourceManager.GetString("RenameFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to   w przedziale godzin od{0} do {1}.
        /// </summary>
        public static string RepeatDuring {
            get {
                // The text starts with two spaces and has no space after "od" before {0}, so the
                // first argument is placed directly after that word. It needs two arguments: the
                // start and end hour.
                return ResourceManager.GetString("RepeatDuring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to   powtarzaj co{0} {1}.
        /// </summary>
        public static string RepeatEvery {
            get {
                // This format string needs two arguments, the interval ({0}) and the unit ({1}),
                // and it keeps its leading spaces for joining.
                return ResourceManager.GetString("RepeatEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tu wpisz treść raportu do wysłania.
        /// </summary>
        public static string ReportMessageHint {
            get {
                return ResourceManager.GetString("ReportMessageHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przepraszamy, ale nie udało nam się przesłać Twojego raportu..
        /// </summary>
        public static string ReportSendingProblem {
            get {
                return ResourceManager.GetString("ReportSendingProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wpisz treść raportu do wysłania oraz zweryfikuj formularz.
        /// </summary>
        public static string ReportSendingPrompt {
            get {
                return ResourceManager.GetString("ReportSendingPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aplikacja została zamknięta w wyniku wykrycia podejrzenia złomliwego oprogramowania.
        ///{0}
        ///{0}
        ///Wymagane zasoby dostępne na kopii synchronizacji zostały pobrane p...
        /// </summary>
        public static string Resource_ {
            get {
                // {0} appears twice, so one argument fills both places. It is not a list of two
                // arguments.
                return ResourceManager.GetString("Resource_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uruchom aplikację ponownie.
        /// </summary>
        public static string RestartAppNow {
            get {
                return ResourceManager.GetString("RestartAppNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wymagane jest ponowne uruchomienie aplikacji.
        /// </summary>
        public static string RestartNeeded {
            get {
                return ResourceManager.GetString("RestartNeeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restartuj aplikację ja zastosować zmiany..
        /// </summary>
        public static string RestartToApplyChanges {
            get {
                return ResourceManager.GetString("RestartToApplyChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przywróć.
        /// </summary>
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PRZYWRÓĆ.
        /// </summary>
        public static string Restore1 {
            get {
                return ResourceManager.GetString("Restore1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przywróć z serwera i-bard.
        /// </summary>
        public static string RestoreFromIBard {
            get {
                return ResourceManager.GetString("RestoreFromIBard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przywróć z lokalnej kopii.
        /// </summary>
        public static string RestoreFromLocalFiles {
            get {
                return ResourceManager.GetString("RestoreFromLocalFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Powtórz.
        /// </summary>
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSync: Niepoprawne Odpytanie, nieznany token: {0}.
        /// </summary>
        public static string RHF_UnknownId {
            get {
                // This is a one-placeholder format string; the token value fills {0}.
                return ResourceManager.GetString("RHF_UnknownId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSync: Niepoprawne Odpytanie, nieznany token: {0}.
        /// </summary>
        public static string RHF_UnknownId1 {
            get {
                // Same text as RHF_UnknownId, stored under a separate key.
                return ResourceManager.GetString("RHF_UnknownId1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSync: Odebrano nieprawidłową wartość {0}. Oczekiwana wartość nieujemna..
        /// </summary>
        public static string RSPIVRE_NonnegativeValueExpected {
            get {
                // {0} takes the value that was received.
                return ResourceManager.GetString("RSPIVRE_NonnegativeValueExpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSync: Odebrano nieprawidłową wartość {0}. Oczekiwana wartość nieujemna..
        /// </summary>
        public static string RSPIVRE_NonnegativeValueExpected1 {
            get {
                return ResourceManager.GetString("RSPIVRE_NonnegativeValueExpected1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSync: Protokół Rozpoznawania Błędu, odebrano nieprawidłową wartość: {0}, oczekiwana wartość: {1}.
        /// </summary>
        public static string RSPIVRE_RSyncProtocolInvalidValueReceived {
            get {
                // This needs two arguments: the received value first ({0}), then the expected
                // value ({1}).
                return ResourceManager.GetString("RSPIVRE_RSyncProtocolInvalidValueReceived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSync: Protokół Rozpoznawania Błędu, odebrano nieprawidłową wartość: {0}, oczekiwana wartość: {1}.
        /// </summary>
        public static string RSPIVRE_RSyncProtocolInvalidValueReceived1 {
            get {
                // A duplicate entry of the text above under its own key; it also needs two
                // arguments.
                return ResourceManager.GetString("RSPIVRE_RSyncProtocolInvalidValueReceived1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AWose !Błąd serwera. Spróbuj ponownie wykonać operację..
        /// </summary>
        public static string RSSIE_RSyncServerInternalError {
            get {
                // The stored text is returned exactly as it is, with no formatting.
                return ResourceManager.GetString("RSSIE_RSyncServerInternalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AWose !Błąd serwera. Spróbuj ponownie wykonać operację..
        /// </summary>
        public static string RSSIE_RSyncServerInternalError1 {
            get {
                return ResourceManager.GetString("RSSIE_RSyncServerInternalError1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dodawaj.
        /// </summary>
        public static string SAF_Add {
            get {
                return ResourceManager.GetString("SAF_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dodaj katalog.
        /// </summary>
        public static string SAF_AddFolder {
            get {
                return ResourceManager.GetString("SAF_AddFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Udostępnienie pliku/folderu użytkownikowi pozwoli uzyskać dostęp do wskazanego pliku/folderu..
        ///
        ///użytkownik: {0}.
        /// </summary>
        public static string SAF_AddToFolderText {
            get {
                // The value has a blank line before "użytkownik: {0}", so it needs one argument,
                // the user.
                return ResourceManager.GetString("SAF_AddToFolderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybierz.
        /// </summary>
        public static string SAF_ChooseButton {
            get {
                return ResourceManager.GetString("SAF_ChooseButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybierz katalog:.
        /// </summary>
        public static string SAF_ChooseNode {
            get {
                return ResourceManager.GetString("SAF_ChooseNode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wprowadź klucz szyfrowania kopii.
        /// </summary>
        public static string SAF_ImportKeyToEncrypt {
            get {
                return ResourceManager.GetString("SAF_ImportKeyToEncrypt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nazwa folderu nie może zawierać wyrażeń &quot;\&quot;, &quot;/&quot;, &quot;.&quot;, &quot; &quot;, &quot;&gt;&quot;, &quot;&lt;&quot; oraz &quot;#&quot;.
        ///
        ///Nie może być także łańcuchem znaków kończącym się kropką lub spacją..
        /// </summary>
        public static string SAF_InvalidFolderName {
            get {
                // &quot;, &gt; and &lt; appear only in the XML comment; the stored list holds the
                // literal characters, including a backslash.
                return ResourceManager.GetString("SAF_InvalidFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przenieś do folderu.
        /// </summary>
        public static string SAF_MoveToFolderText {
            get {
                return ResourceManager.GetString("SAF_MoveToFolderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nowy folder....
        /// </summary>
        public static string SAF_NewFolderName {
            get {
                return ResourceManager.GetString("SAF_NewFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zbyt długa ścieżka dostępu..
        /// </summary>
        public static string SAF_PathTooLong {
            get {
                return ResourceManager.GetString("SAF_PathTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Przywróć wybrane pliki do katalogu synchronizacji.
        /// </summary>
        public static string SAF_RestoreSyncToFolderText {
            get {
                return ResourceManager.GetString("SAF_RestoreSyncToFolderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zapisz.
        /// </summary>
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zapamiętaj hasło.
        /// </summary>
        public static string SavePassword {
            get {
                return ResourceManager.GetString("SavePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zapisz ustawienia serwera proxy.
        /// </summary>
        public static string SaveProxySettings {
            get {
                return ResourceManager.GetString("SaveProxySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trwa zapisywanie....
        /// </summary>
        public static string SavingInProgress {
            get {
                return ResourceManager.GetString("SavingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harmonogram.
        /// </summary>
        public static string Schedule {
            get {
                return ResourceManager.GetString("Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wartość minimalna to {0}..
        /// </summary>
        public static string Schedule_MinimumValue {
            get {
                // {0} takes the minimum value to show.
                return ResourceManager.GetString("Schedule_MinimumValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Godzina zakończenia musi być późniejsza od godziny rozpoczęcia..
        /// </summary>
        public static string Schedule_TimeError {
            get {
                return ResourceManager.GetString("Schedule_TimeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OPIS:.
        /// </summary>
        public static string ScheduleLabelDetailsPanel {
            get {
                return ResourceManager.GetString("ScheduleLabelDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Harmonogram o podanej nazwie już istnieje.
        /// </summary>
        public static string ScheduleNameAlreadyExists {
            get {
                return ResourceManager.GetString("ScheduleNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nazwa harmonogramu nie może być pusta.
        /// </summary>
        public static string ScheduleNameCannotBeNull {
            get {
                // The text says "empty" although the key says Null; the wording is shown for
                // either case.
                return ResourceManager.GetString("ScheduleNameCannotBeNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maksymalna długość nazwy to 50 znaków..
        /// </summary>
        public static string ScheduleNameLenghtLimitExceededError {
            get {
                // The 50-character limit is stated only in this text.
                return ResourceManager.GetString("ScheduleNameLenghtLimitExceededError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie znaleziono harmonogramu.
        /// </summary>
        public static string ScheduleNotFound {
            get {
                return ResourceManager.GetString("ScheduleNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Komunikat z harmonogramu.
        /// </summary>
        public static string Scheduler_alert {
            get {
                return ResourceManager.GetString("Scheduler_alert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HARMONOGRAM.
        /// </summary>
        public static string SchedulesWorkspaceHeader {
            get {
                return ResourceManager.GetString("SchedulesWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zarządzaj automatyczną synchronizacją..
        /// </summary>
        public static string SchedulesWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SchedulesWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Brak wystarczającego obszaru wolnej przestrzeni na dysku &apos;{0}&apos;. Wymagane jest {1}, podczas gdy tylko {2} jest dostępne..
        /// </summary>
        public static string SCM_NotEnoughDiskSpaceToCreateSnapshot {
            get {
                // This needs three arguments: the disk ({0}), the required size ({1}) and the free
                // size ({2}). The &apos; in the doc comment stands for real single quotes around
                // {0}.
                return ResourceManager.GetString("SCM_NotEnoughDiskSpaceToCreateSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zarządzanie Kopią.
        /// </summary>
        public static string SCM_ShadowCopyManipulation {
            get {
                return ResourceManager.GetString("SCM_ShadowCopyManipulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kopia nie zawiera pliku &apos;{0}&apos;. Próba skopiowania kopii..
        /// </summary>
        public static string SCM_SnapshotDoesntContainFile {
            get {
                // {0} is the file name, shown inside single quotes.
                return ResourceManager.GetString("SCM_SnapshotDoesntContainFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie można uzyskać dostępu do kopii &apos;{0}&apos;..
        /// </summary>
        public static string SCM_UnableToAccessShadowCopy {
            get {
                // {0} is the copy being accessed.
                return ResourceManager.GetString("SCM_UnableToAccessShadowCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie można utworzyc kopii zapasowej..
        /// </summary>
        public static string SCM_UnableToCreateWorkingCopy {
            get {
                return ResourceManager.GetString("SCM_UnableToCreateWorkingCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Użytkownik zadecydował nie wykonywać kopii zapasowych..
        /// </summary>
        public static string SCM_UserDecidedNotToDoShadowCopies {
            get {
                return ResourceManager.GetString("SCM_UserDecidedNotToDoShadowCopies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usługa snapshot&apos;u (VSS) nie rozpoznaje kopii &apos;{0}&apos;..
        /// </summary>
        public static string SCM_VSSNotRecognized {
            get {
                // {0} is the copy that the service does not recognise.
                return ResourceManager.GetString("SCM_VSSNotRecognized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usługa snapshot&apos;u (VSS) wykorzystała wszystkie dostępne zasoby..
        /// </summary>
        public static string SCM_VSSOutOfResource {
            get {
                return ResourceManager.GetString("SCM_VSSOutOfResource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Czekam na zasoby..
        /// </summary>
        public static string SCM_WaitingForResources {
            get {
                return ResourceManager.GetString("SCM_WaitingForResources", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tworzenie kopii na tym komputerze przerwane, operacja nie będzie zawierała plików, które nie zostały skopiowane..
        /// </summary>
        public static string SCM_WorkingCopyAborted {
            get {
                return ResourceManager.GetString("SCM_WorkingCopyAborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trwa wyszukiwanie....
        /// </summary>
        public static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rezultat wyszukiwania.
        /// </summary>
        public static string SearchResult {
            get {
                return ResourceManager.GetString("SearchResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Minimalna długość szukanej frazy to 2 znaki..
        /// </summary>
        public static string SearchStringTooShort {
            get {
                // The 2-character minimum appears only as wording here.
                return ResourceManager.GetString("SearchStringTooShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pokaż więcej historii.
        /// </summary>
        public static string SeeMoreHistoryButtonDetailsPanel {
            get {
                return ResourceManager.GetString("SeeMoreHistoryButtonDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybierz komputery, które chcesz wylogować ..
        /// </summary>
        public static string SelectComputersToLogout {
            get {
                return ResourceManager.GetString("SelectComputersToLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybierz katalog do synchronizacji....
        /// </summary>
        public static string SelectDirectoryToSynchronize {
            get {
                return ResourceManager.GetString("SelectDirectoryToSynchronize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybrane konto zostało zablokowane, skontaktuj się z supportem.
        /// </summary>
        public static string SelectedAccountBlocked {
            get {
                return ResourceManager.GetString("SelectedAccountBlocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybrano nieaktywny login. Abyś mógł zalogować się do tego profilu musisz aktywować login za pośrednictwem linka wysłanego przez naszego opiekuna lub zgłosić problem do supportu..
        /// </summary>
        public static string SelectedAccountSuspended {
            get {
                return ResourceManager.GetString("SelectedAccountSuspended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zaznaczone elementy.
        /// </summary>
        public static string SelectedElementsDetailsPanel {
            get {
                return ResourceManager.GetString("SelectedElementsDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybierz pliki do kopii zapasowej.
        /// </summary>
        public static string SelectFilesToBackup {
            get {
                return ResourceManager.GetString("SelectFilesToBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybierz folder.
        /// </summary>
        public static string SelectFolder {
            get {
                return ResourceManager.GetString("SelectFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wybierz folder dla plików tymczasowych.
        /// </summary>
        public static string SelectTempFolderLocation {
            get {
                return ResourceManager.GetString("SelectTempFolderLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string SelectToStart {
            get {
                // The stored text for this key is the English word shown, not a Polish string.
                return ResourceManager.GetString("SelectToStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WYŚLIJ.
        /// </summary>
        public static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create account operation failed. Please check your account details, then try to send your invitation once more..
        /// </summary>
        public static string SendInvitationFailedMessage {
            get {
                // This Polish resource holds English text for this key, and it is returned as
                // stored.
                return ResourceManager.GetString("SendInvitationFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wyślij raport.
        /// </summary>
        public static string SendReport {
            get {
                return ResourceManager.GetString("SendReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wystąpił błąd podczas próby ustawienia praw dostępu..
        /// </summary>
        public static string SER_AdminError {
            get {
                return ResourceManager.GetString("SER_AdminError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email z wyskakującym okienkiem został otwarty i oczekuje na wysłanie..
        /// </summary>
        public static string ServerConnectionFailedInfo {
            get {
                return ResourceManager.GetString("ServerConnectionFailedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ustawienia serwera.
        /// </summary>
        public static string ServerSettings {
            get {
                return ResourceManager.GetString("ServerSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trwa inicjalizacja...
        ///
        ///{0} - wersja oprogramowania.
        ///
        ///
        ///(c) {1} {2}. Wszelkie prawa zastrzeżone..
        /// </summary>
        public static string ServiceInitializationSplashText {
            get {
                return ResourceManager.GetString("ServiceInitializationSplashText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kliknij &quot;Start&quot; w lewym dolnym rogu aplikacji.
        /// </summary>
        public static string ServiceNotStartedTip1 {
            get {
                // &quot; in the doc comment becomes real quotes around the button name.
                return ResourceManager.GetString("ServiceNotStartedTip1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ctrl+Alt+Insert wstrzymuje/wznawia działanie usługi..
        /// </summary>
        public static string ServiceNotStartedTip2 {
            get {
                return ResourceManager.GetString("ServiceNotStartedTip2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Twoja sesja wygasła, aby kontynuować musisz zalogować się ponownie..
        /// </summary>
        public static string SessionExpired {
            get {
                return ResourceManager.GetString("SessionExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log out has been performed for this session, please log in once more..
        /// </summary>
        public static string SessionLoggedOutException {
            get {
                // This value is English text and is returned unchanged.
                return ResourceManager.GetString("SessionLoggedOutException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ustaw login.
        /// </summary>
        public static string SetLogin {
            get {
                return ResourceManager.GetString("SetLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ustawienia globalne.
        /// </summary>
        public static string SettingsGroupText {
            get {
                return ResourceManager.GetString("SettingsGroupText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parametry Sieci.
        /// </summary>
        public static string SettingsNetworkParameters {
            get {
                return ResourceManager.GetString("SettingsNetworkParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opcje uruchamiania.
        /// </summary>
        public static string SettingsRunningOption {
            get {
                return ResourceManager.GetString("SettingsRunningOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opcje logu synchronizacji.
        /// </summary>
        public static string SettingsSyncHistoryOptions {
            get {
                return ResourceManager.GetString("SettingsSyncHistoryOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to USTAWIENIA.
        /// </summary>
        public static string SettingsWorkspaceHeader {
            get {
                return ResourceManager.GetString("SettingsWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Określ ustawienia.
        /// </summary>
        public static string SettingsWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SettingsWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dodaj.
        /// </summary>
        public static string SFF_AddButton {
            get {
                return ResourceManager.GetString("SFF_AddButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie można udostępnić pliku samemu sobie.
        /// </summary>
        public static string SFF_CannotShareFileToMyself {
            get {
                return ResourceManager.GetString("SFF_CannotShareFileToMyself", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dany obiekt nie może być synchronizowany z uprawnieniami do jego zapisu..
        /// </summary>
        public static string SFF_CannotShareSynchornizedFileWithWriteAccessMessage {
            get {
                return ResourceManager.GetString("SFF_CannotShareSynchornizedFileWithWriteAccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zakończ.
        /// </summary>
        public static string SFF_CloseButton {
            get {
                return ResourceManager.GetString("SFF_CloseButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń wszystkie.
        /// </summary>
        public static string SFF_RemoveAllButton {
            get {
                return ResourceManager.GetString("SFF_RemoveAllButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuń.
        /// </summary>
        public static string SFF_RemoveButton {
            get {
                return ResourceManager.GetString("SFF_RemoveButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Udostępniając plik wskazanemu użytkownikowi pozwolisz mu zobaczyć podany plik..
        /// </summary>
        public static string SFF_Text {
            get {
                return ResourceManager.GetString("SFF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Określony użytkownik jest już wybrany do udostępnienia pliku..
        /// </summary>
        public static string SFF_UserAlreadyAddedMessage {
            get {
                return ResourceManager.GetString("SFF_UserAlreadyAddedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie określono obszaru udostępniania.
        /// </summary>
        public static string SFW_ShareIdNotSpecified {
            get {
                return ResourceManager.GetString("SFW_ShareIdNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DANE UDOSTĘPNIONE  &gt;.
        /// </summary>
        public static string SharedByMeDataWorkspaceHeader {
            get {
                // The value ends with two spaces and '>', so trimming it would change the header.
                return ResourceManager.GetString("SharedByMeDataWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Społeczność - zarządzaj dostępem pracowników do konkretnych plików..
        /// </summary>
        public static string SharedByMeDataWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SharedByMeDataWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &gt; Udostępnione przeze mnie.
        /// </summary>
        public static string SharedByMeSubMenuTitle {
            get {
                return ResourceManager.GetString("SharedByMeSubMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zezwól innym użytkownikom na zdalną synchronizację plików.
        /// </summary>
        public static string SharedInsideTitle {
            get {
                return ResourceManager.GetString("SharedInsideTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &gt; Udostępniane. Możesz udostępnić lokalne katalogi innym użytkownikom..
        /// </summary>
        public static string SharedMenuTitle {
            get {
                return ResourceManager.GetString("SharedMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kopiuj link.
        /// </summary>
        public static string SharedOutsideCopyLink {
            get {
                return ResourceManager.GetString("SharedOutsideCopyLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data ważności:.
        /// </summary>
        public static string SharedOutsideExpirationDate {
            get {
                return ResourceManager.GetString("SharedOutsideExpirationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Otrzymasz reakcję drogą mailową..
        /// </summary>
        public static string SharedOutsideLink {
            get {
                return ResourceManager.GetString("SharedOutsideLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publiczny link do udostępnienia plików (możesz go przekazać poza usługę):.
        /// </summary>
        public static string SharedOutsideLinkLabel {
            get {
                return ResourceManager.GetString("SharedOutsideLinkLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hasło dostępu:.
        /// </summary>
        public static string SharedOutsideLinkPassword {
            get {
                return ResourceManager.GetString("SharedOutsideLinkPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DANE WSPÓLNE  &gt;.
        /// </summary>
        public static string SharedWithMeDataWorkspaceHeader {
            get {
                // Like the shared-by-me header, the trailing spaces and '>' are part of the value.
                return ResourceManager.GetString("SharedWithMeDataWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zleca pracę w modelu i zapoznaj się z zadaniami na innych dyscyplinach zatrudnionych w ramach Twojego przedsiębiorstwa..
        /// </summary>
        public static string SharedWithMeDataWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("SharedWithMeDataWorkspaceSubHeader", resourceCulture);
            }
        }
    }
}
