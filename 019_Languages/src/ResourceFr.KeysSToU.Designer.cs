namespace Languages {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la recherche des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    public partial class ResourceFr {
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La connexion au partage réseau a échoué. Le partage réseau spécifié n&apos;existe pas..
        /// </summary>
        public static string SMB_ConnectionError {
            get {
                return ResourceManager.GetString("SMB_ConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre partage réseau est accessible.
        /// </summary>
        public static string SMB_ConnectionOK {
            get {
                return ResourceManager.GetString("SMB_ConnectionOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test de connexion a échoué..
        /// </summary>
        public static string SMB_ConnectionProblem {
            get {
                return ResourceManager.GetString("SMB_ConnectionProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test de connexion a échoué..
        /// </summary>
        public static string SMB_ConnectionTestFailed {
            get {
                return ResourceManager.GetString("SMB_ConnectionTestFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Test de connexion..
        /// </summary>
        public static string SMB_ConnectionTesting {
            get {
                return ResourceManager.GetString("SMB_ConnectionTesting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations d&apos;identification.
        /// </summary>
        public static string SMB_Credentials {
            get {
                return ResourceManager.GetString("SMB_Credentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible d&apos;usurper l&apos;identité de l&apos;utilisateur..
        /// </summary>
        public static string SMB_ImpersonationError {
            get {
                return ResourceManager.GetString("SMB_ImpersonationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le mot de passe est vide..
        /// </summary>
        public static string SMB_ImpersonationErrorEmptyPassword {
            get {
                return ResourceManager.GetString("SMB_ImpersonationErrorEmptyPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Un mot de passe est manquant ou l&apos;identifiant d&apos;utilisateur a été entré dans un format incorrect. Utilisez la puce &quot;locale&quot; à la place..
        /// </summary>
        public static string SMB_ImpersonationErrorNoCredentials {
            get {
                return ResourceManager.GetString("SMB_ImpersonationErrorNoCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Séquence de chemin réseau non valide..
        /// </summary>
        public static string SMB_InvalidPath {
            get {
                return ResourceManager.GetString("SMB_InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin réseau est invalide. Vérifiez que le séparateur de répertoire dans le chemin n&apos;est pas &apos;/&apos; au lieu de &apos;\&apos;.
        /// </summary>
        public static string SMB_InvalidPath1 {
            get {
                return ResourceManager.GetString("SMB_InvalidPath1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Locales.
        /// </summary>
        public static string SMB_LocalCredentials {
            get {
                return ResourceManager.GetString("SMB_LocalCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les informations d&apos;identification ne sont pas définies pour ce partage réseau. Entrez ceux pour le compte local.
        /// </summary>
        public static string SMB_LocalCredentialsNotSetMessage {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &quot;Compte Local&quot; est l&apos;utilisateur qui se connecte normalement sur votre ordinateur et exécute I&apos;M-Files Sync.  
        /// </summary>
        public static string SMB_LocalCredentialsNotSetMessage1 {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des granuleurs X11 pour afficher votre affichage.
        ///. 
        /// </summary>
        public static string SMB_LocalCredentialsNotSetMessage2 {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Certains utilisateurs sont autorisés (accès / opérations définies par la stratégie Windows Gpolicy) à exécuter des services ..
        /// </summary>
        public static string SMB_LocalCredentialsNotSetMessage3 {
            get {
                return ResourceManager.GetString("SMB_LocalCredentialsNotSetMessage3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Emplacement.
        /// </summary>
        public static string SMB_Location {
            get {
                return ResourceManager.GetString("SMB_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chemin d&apos;accès a l&apos;emplacement de stockage.
        /// </summary>
        public static string SMB_LocationPath {
            get {
                return ResourceManager.GetString("SMB_LocationPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le partage réseau indiqué n&apos;existe pas.
        /// </summary>
        public static string SMB_NotFoundPath {
            get {
                return ResourceManager.GetString("SMB_NotFoundPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mot de passe.
        /// </summary>
        public static string SMB_Password {
            get {
                return ResourceManager.GetString("SMB_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Protocole.
        /// </summary>
        public static string SMB_Protocol {
            get {
                return ResourceManager.GetString("SMB_Protocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarder les informations d&apos;identification.
        /// </summary>
        public static string SMB_SaveCredentials {
            get {
                return ResourceManager.GetString("SMB_SaveCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type de tâche.
        /// </summary>
        public static string SMB_TaskType {
            get {
                return ResourceManager.GetString("SMB_TaskType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tester la connexion.
        /// </summary>
        public static string SMB_TestConnection {
            get {
                return ResourceManager.GetString("SMB_TestConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trop de connexions au compte du même utilisateur..
        /// </summary>
        public static string SMB_TooManyConnections {
            get {
                return ResourceManager.GetString("SMB_TooManyConnections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur inconnue s&apos;est produite. Impossible de trouver de l&apos;information détaillée.
        /// </summary>
        public static string SMB_UnknownProblem {
            get {
                return ResourceManager.GetString("SMB_UnknownProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utiliser ces informations d&apos;identification.
        /// </summary>
        public static string SMB_UseCredentials {
            get {
                return ResourceManager.GetString("SMB_UseCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom d&apos;utilisateur.
        /// </summary>
        public static string SMB_User {
            get {
                return ResourceManager.GetString("SMB_User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configuration de périphérique de stockage partagé.
        /// </summary>
        public static string SMB_WizardTitle {
            get {
                return ResourceManager.GetString("SMB_WizardTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quelque chose s&apos;est mal passé.
        /// </summary>
        public static string SomethingWentWrong {
            get {
                return ResourceManager.GetString("SomethingWentWrong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trier par.
        /// </summary>
        public static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;emplacement source n&apos;existe pas encore.
        /// </summary>
        public static string SourceLocationNotExisiting {
            get {
                return ResourceManager.GetString("SourceLocationNotExisiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Limite de vitesse.
        /// </summary>
        public static string SpeedLimit {
            get {
                return ResourceManager.GetString("SpeedLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à kbit\с.
        /// </summary>
        public static string SpeedUnitkbitOnSec {
            get {
                return ResourceManager.GetString("SpeedUnitkbitOnSec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à kb\с.
        /// </summary>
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
        ///   Recherche une chaîne localisée semblable à Fichiers de sauvegarde.
        /// </summary>
        public static string SQL_BackupFiles {
            get {
                return ResourceManager.GetString("SQL_BackupFiles", resourceCulture);
            }
        }
   
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Actualiser la liste des bases de données.
        /// </summary>
        public static string SQL_BackupGetDatabasesListButtonText {
            get {
                return ResourceManager.GetString("SQL_BackupGetDatabasesListButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de se connecter à la base de données, vérifiez que I-Bard SMO est installée et en cours d&apos;exécution..
        /// </summary>
        public static string SQL_DBConnectionExceptionMessage {
            get {
                return ResourceManager.GetString("SQL_DBConnectionExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nombre maximum de versions différentielles pour chaque base de données.
        /// </summary>
        public static string SQL_DifferentialBackupsNumberLabel {
            get {
                return ResourceManager.GetString("SQL_DifferentialBackupsNumberLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de supprimer la version complète car il a des versions différentielles associées, supprimez-les en premier lieu..
        /// </summary>
        public static string SQL_MissingFullBackupMessage {
            get {
                return ResourceManager.GetString("SQL_MissingFullBackupMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de sauvegarder les files, il n&apos;ya pas assez d&apos;espace libre sur le disque..
        /// </summary>
        public static string SQL_OutOfTempSpaceMessage {
            get {
                return ResourceManager.GetString("SQL_OutOfTempSpaceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Microsoft SQL Server Management Studio ou SQLCMD n&apos;a pas été trouvé. Assurez-vous que vous avez installé &quot;Microsoft SQL Server Management Studio&quot; ou &quot;SQLCMD&quot;. Un téléchargement et d&apos;installation rapide est disponible sur: \r\n http://www.softonic.fr/s/ssms-2014\r\n http://www.microsoft.com/fr-us/download/details.aspx?id=36433\r\n.
        /// </summary>
        public static string SQL_SMONotInstalledExceptionMessage {
            get {
                return ResourceManager.GetString("SQL_SMONotInstalledExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à I-Bard Backup Agent tache n&apos;a pas été trouvé, pas sauvegardé par ce périphérique..
        /// </summary>
        public static string SQL_TaskNotFound {
            get {
                return ResourceManager.GetString("SQL_TaskNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste de sauvegardes est vide. Assurez-vous que vous avez au moins un serveur SQL et un exemple de base de données installée et réessayez..
        /// </summary>
        public static string SQLListEmptyErrorMsg {
            get {
                return ResourceManager.GetString("SQLListEmptyErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à I-Bard outil de restauration SQL.
        /// </summary>
        public static string SQLRestoreTool {
            get {
                return ResourceManager.GetString("SQLRestoreTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les additions SQL Server ne sont pas disponibles, ici sont quelques raisons probables: \r\n- SQLDMO.DLL ne fonctionne pas sur cette plate-forme\r\n- Votre utilisateur a besoin de certains autorisations.
        /// </summary>
        public static string SQLServerAdditionsNotAvailable {
            get {
                return ResourceManager.GetString("SQLServerAdditionsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à I-Bard outil de configuration SQL.
        /// </summary>
        public static string SQLServerConfig {
            get {
                return ResourceManager.GetString("SQLServerConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Hérité de la planification.
        /// </summary>
        public static string SQLServerInheritedScheduleName {
            get {
                return ResourceManager.GetString("SQLServerInheritedScheduleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Serveurs de liste d&apos;espèce en cours. Il est possible que ce processus peut prendre un certain temps.
        /// </summary>
        public static string SQLServersListingInProgress {
            get {
                return ResourceManager.GetString("SQLServersListingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de trouver un service SMB installé.
        /// </summary>
        public static string SSF_ServiceNotFound {
            get {
                return ResourceManager.GetString("SSF_ServiceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer le service....
        /// </summary>
        public static string SSF_StartingService {
            get {
                return ResourceManager.GetString("SSF_StartingService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer le service.
        /// </summary>
        public static string SSF_StartServiceButton {
            get {
                return ResourceManager.GetString("SSF_StartServiceButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Statut:.
        /// </summary>
        public static string SSF_Status {
            get {
                return ResourceManager.GetString("SSF_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionner le bon service.
        /// </summary>
        public static string SSF_Title {
            get {
                return ResourceManager.GetString("SSF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le sous-arbre de synchronisation local indiqué est déjà verrouillé..
        /// </summary>
        public static string SSILE_SynchronizationSubtreeIsLockedExceptionMessage {
            get {
                return ResourceManager.GetString("SSILE_SynchronizationSubtreeIsLockedExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le sous-arbre de synchronisation locale indiquée n&apos;a pas été verrouillée..
        /// </summary>
        public static string SSNLE_SynchronizationSubtreeNotLockedExceptionMessage {
            get {
                return ResourceManager.GetString("SSNLE_SynchronizationSubtreeNotLockedExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre compte I-Bard est temporairement verrouillée en raison des tentatives de connexion échouées. Selon les paramètres de votre compte, vous pouvez toujours utiliser le lien &quot;Attribué&quot; - Lecteur virtuel de synchronisation. Vous devez périodiquement l&apos;utiliser de toute façon pour s&apos;assurer que notre système est à jour..
        /// </summary>
        public static string SSOAccountLocked {
            get {
                return ResourceManager.GetString("SSOAccountLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion a échoué. Vérifiez votre nom d&apos;utilisateur, mot de passe et l&apos;état du compte ..
        /// </summary>
        public static string SSOFailed {
            get {
                return ResourceManager.GetString("SSOFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste des icônes est vide.
        /// </summary>
        public static string ST_EmptyIconList {
            get {
                return ResourceManager.GetString("ST_EmptyIconList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;administrateur de service I-Bard n&apos;est pas disponible pour le moment..
        /// </summary>
        public static string ST_IServiceAdministratorUnavabileError {
            get {
                return ResourceManager.GetString("ST_IServiceAdministratorUnavabileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le service local I-Bard n&apos;est pas disponible actuellement..
        /// </summary>
        public static string ST_ServiceUnavabileError {
            get {
                return ResourceManager.GetString("ST_ServiceUnavabileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commencer.
        /// </summary>
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer maintenant.
        /// </summary>
        public static string StartNow {
            get {
                return ResourceManager.GetString("StartNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nombre de fichiers.
        /// </summary>
        public static string Status_Files {
            get {
                return ResourceManager.GetString("Status_Files", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Reste.
        /// </summary>
        public static string Status_Left {
            get {
                return ResourceManager.GetString("Status_Left", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Enregistré.
        /// </summary>
        public static string Status_Saved {
            get {
                return ResourceManager.GetString("Status_Saved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rue.
        /// </summary>
        public static string Street {
            get {
                return ResourceManager.GetString("Street", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ville.
        /// </summary>
        public static string SUF_City {
            get {
                return ResourceManager.GetString("SUF_City", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Prénom.
        /// </summary>
        public static string SUF_FirstName {
            get {
                return ResourceManager.GetString("SUF_FirstName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom de famille.
        /// </summary>
        public static string SUF_LastName {
            get {
                return ResourceManager.GetString("SUF_LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chercher.
        /// </summary>
        public static string SUF_SearchButton {
            get {
                return ResourceManager.GetString("SUF_SearchButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le critère de recherche n&apos;est pas valable..
        /// </summary>
        public static string SUF_SearchCriteriaInvalidMessage {
            get {
                return ResourceManager.GetString("SUF_SearchCriteriaInvalidMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Partager.
        /// </summary>
        public static string SUF_ShareButton {
            get {
                return ResourceManager.GetString("SUF_ShareButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez l&apos;adresse e-mail. Vous pouvez rechercher l&apos;adresse e-mail par des détails contact /pour nom ou ville..
        /// </summary>
        public static string SUF_Text {
            get {
                return ResourceManager.GetString("SUF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilisateur n&apos;a pas sélectionné dans la liste.
        /// </summary>
        public static string SUF_UserNotSelectedMessage {
            get {
                return ResourceManager.GetString("SUF_UserNotSelectedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilisateurs n&apos;a pas été trouvé..
        /// </summary>
        public static string SUF_UsersNotFoundMessage {
            get {
                return ResourceManager.GetString("SUF_UsersNotFoundMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Suggestion de Fonction.
        /// </summary>
        public static string SuggestionsDescription {
            get {
                return ResourceManager.GetString("SuggestionsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à envoyer un rapport avec sans commentaires.
        /// </summary>
        public static string SuggestionsMessage {
            get {
                return ResourceManager.GetString("SuggestionsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à l&apos;envoi des informations a échoué.
        /// </summary>
        public static string SuggestionsSendingFailed {
            get {
                return ResourceManager.GetString("SuggestionsSendingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;envoi des informations a réussi !.
        /// </summary>
        public static string SuggestionsSendingFinish {
            get {
                return ResourceManager.GetString("SuggestionsSendingFinish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à envoi des informations....
        /// </summary>
        public static string SuggestionsSendingInProgress {
            get {
                return ResourceManager.GetString("SuggestionsSendingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrêtée.
        /// </summary>
        public static string Suspended {
            get {
                return ResourceManager.GetString("Suspended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dalnetix Virtual Drive.
        /// </summary>
        public static string SyncFolderShortcut {
            get {
                return ResourceManager.GetString("SyncFolderShortcut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce raccourci a été ajoutée par le programme d&apos;installation I-Bard pour vous donner un accès rapide à votre dossier de synchronisation de l&apos;Explorateur Windows..
        /// </summary>
        public static string SyncFolderShortcutDescription {
            get {
                return ResourceManager.GetString("SyncFolderShortcutDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à I-Bard Virtual Drive.
        /// </summary>
        public static string SyncFolderShortcutProfiled {
            get {
                return ResourceManager.GetString("SyncFolderShortcutProfiled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à I-Bard Service a ajouté une synchronisation vers les raccourcis de dossiers pour chaque emplacement synchronisé..
        /// </summary>
        public static string SyncFolderShortcutProfiledDescription {
            get {
                return ResourceManager.GetString("SyncFolderShortcutProfiledDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chemin de synchronisation.
        /// </summary>
        public static string SynchronizationPath {
            get {
                return ResourceManager.GetString("SynchronizationPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Propriétés synchro.
        /// </summary>
        public static string SynchronizationProperties {
            get {
                return ResourceManager.GetString("SynchronizationProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configurer Root.
        /// </summary>
        public static string SynchronizationRoot {
            get {
                return ResourceManager.GetString("SynchronizationRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchroniser le contenu.
        /// </summary>
        public static string SynchronizeContent {
            get {
                return ResourceManager.GetString("SynchronizeContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les fichiers système ne peuvent pas être téléchargés - le client s&apos;arrêtera maintenant.
        /// </summary>
        public static string SystemFilesDeny {
            get {
                return ResourceManager.GetString("SystemFilesDeny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le système d&apos;exploitation n&apos;est pas pris en charge..
        /// </summary>
        public static string SystemNotSupportedInstallatorText {
            get {
                return ResourceManager.GetString("SystemNotSupportedInstallatorText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nombre de tâches.
        /// </summary>
        public static string TaskCount {
            get {
                return ResourceManager.GetString("TaskCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom de la tâche.
        /// </summary>
        public static string TaskName {
            get {
                return ResourceManager.GetString("TaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Télécharger les données de travail sélectionné.
        /// </summary>
        public static string TasksInProgress {
            get {
                return ResourceManager.GetString("TasksInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Caractéristiques de la tâche.
        /// </summary>
        public static string TasksParameters {
            get {
                return ResourceManager.GetString("TasksParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type de tâche.
        /// </summary>
        public static string TaskType {
            get {
                return ResourceManager.GetString("TaskType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tapez le nouveau chemin d&apos;accès ici.
        /// </summary>
        public static string TE_NewProfileNameFiller {
            get {
                return ResourceManager.GetString("TE_NewProfileNameFiller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Un problème technique est survenu.
        /// </summary>
        public static string TechnicalProblem {
            get {
                return ResourceManager.GetString("TechnicalProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Suivant.
        /// </summary>
        public static string TEF_Next {
            get {
                return ResourceManager.GetString("TEF_Next", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Suivant....
        /// </summary>
        public static string TEF_Next1 {
            get {
                return ResourceManager.GetString("TEF_Next1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Précédent.
        /// </summary>
        public static string TEF_Prev {
            get {
                return ResourceManager.GetString("TEF_Prev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Précédent....
        /// </summary>
        public static string TEF_Prev1 {
            get {
                return ResourceManager.GetString("TEF_Prev1", resourceCulture);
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
        ///   Recherche une chaîne localisée semblable à To.
        /// </summary>
        public static string TerabytesAbbrev {
            get {
                return ResourceManager.GetString("TerabytesAbbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nous vous remercions de votre intérêt..
        /// </summary>
        public static string ThanksForContact {
            get {
                return ResourceManager.GetString("ThanksForContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Merci d&apos;envoyer des informations!.
        /// </summary>
        public static string ThanksForSendingReport {
            get {
                return ResourceManager.GetString("ThanksForSendingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Différentes interfaces ont le même LocalGuid..
        /// </summary>
        public static string TheSameUserInterfacesInfo {
            get {
                return ResourceManager.GetString("TheSameUserInterfacesInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En mosaïque.
        /// </summary>
        public static string Tiles {
            get {
                return ResourceManager.GetString("Tiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;intervalle de temps doit être plus longue que la période de temps..
        /// </summary>
        public static string TimeIntervalMustBeLongerThenTimePeriodError {
            get {
                return ResourceManager.GetString("TimeIntervalMustBeLongerThenTimePeriodError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vers: .
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Trop de demandes traitées.
        /// </summary>
        public static string TooManyCommandsExecuted {
            get {
                return ResourceManager.GetString("TooManyCommandsExecuted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à État de base de données de statut données non valides..
        /// </summary>
        public static string TQTS_InvalidStatus {
            get {
                return ResourceManager.GetString("TQTS_InvalidStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Statut de données non valides pour le statut de base de données..
        /// </summary>
        public static string TQTS_InvalidStatus1 {
            get {
                return ResourceManager.GetString("TQTS_InvalidStatus1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transfert de fichiers....
        /// </summary>
        public static string TransferringTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("TransferringTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à classément transfert d&apos;arrêt....
        /// </summary>
        public static string TransferStoppedInfo {
            get {
                return ResourceManager.GetString("TransferStoppedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pour modifier la langue, veuillez aller à la configuration!After you change language application will be restarted.
        /// </summary>
        public static string TranslationChangeHint {
            get {
                return ResourceManager.GetString("TranslationChangeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le déclencheur spécifié n&apos;a pas pu être trouvé..
        /// </summary>
        public static string TriggerNotFound {
            get {
                return ResourceManager.GetString("TriggerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Détona.
        /// </summary>
        public static string Triggers {
            get {
                return ResourceManager.GetString("Triggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste Déclencheurs.
        /// </summary>
        public static string TriggersList {
            get {
                return ResourceManager.GetString("TriggersList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter un nouveau filtre de copie ou sauvegarde de fichiers.
        /// </summary>
        public static string TT_AddFilterButton {
            get {
                return ResourceManager.GetString("TT_AddFilterButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter un élément à un dossier synchronisé n&apos;est pas autorisée..
        /// </summary>
        public static string TT_AddingNormalElementToSynchronizedFolder {
            get {
                return ResourceManager.GetString("TT_AddingNormalElementToSynchronizedFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter une nouvelle planification.
        /// </summary>
        public static string TT_AddScheduleButton {
            get {
                return ResourceManager.GetString("TT_AddScheduleButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchroniser automatiquement tous les éléments synchronisés en ligne à des démarrages de service de client..
        /// </summary>
        public static string TT_AutoLoginCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_AutoLoginCheckBox_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchroniser automatiquement tous les éléments synchronisés en ligne à application de démarrage.
        /// </summary>
        public static string TT_AutoLoginGuiCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_AutoLoginGuiCheckBox_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Commencer automatiquement les sauvegardes après le démarrage de service..
        /// </summary>
        public static string TT_AutoStartBackupsCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_AutoStartBackupsCheckBox_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter un chemin de fichier ou un dossier à l&apos;emplacement de sauvegarde sélectionnées à la liste dérouler car il y a pas de chemin d&apos;accès sélectionnée..
        /// </summary>
        public static string TT_BackupToIBard {
            get {
                return ResourceManager.GetString("TT_BackupToIBard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il n&apos;ya aucun privilège d&apos;écriture pour la synchronisation dossier fichier à écrire..
        /// </summary>
        public static string TT_CantShareSynchronizedFileToWrite {
            get {
                return ResourceManager.GetString("TT_CantShareSynchronizedFileToWrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirmez votre nouveau mot de passe pour vous assurer que vous n&apos;avez pas fait de fautes de frappe. Assurez-vous que les deux dernières entrées correspondent exactement..
        /// </summary>
        public static string TT_ConfirmNewPasswordBox {
            get {
                return ResourceManager.GetString("TT_ConfirmNewPasswordBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copier un chemin de fichier ou un dossier à l&apos;emplacement de sauvegarde sélectionnées à la liste dérouler car il y a pas de chemin d&apos;accès sélectionnée..
        /// </summary>
        public static string TT_CopyToIBard {
            get {
                return ResourceManager.GetString("TT_CopyToIBard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous utiliserez cette clé pour crypter des fichiers. Vous devez vous en souvenir ou utiliser le document suivant pour le changer.
        /// </summary>
        public static string TT_CryptograhicKeyTextBlock {
            get {
                return ResourceManager.GetString("TT_CryptograhicKeyTextBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Saisissez votre mot de passe actuel pour confirmer que vous êtes la personne autorisée à le changer. Rappelez-vous les opérations I-Bard devrait utiliser ce mot de passe maintenant..
        /// </summary>
        public static string TT_CurrentPasswordBox {
            get {
                return ResourceManager.GetString("TT_CurrentPasswordBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Des sauvegardes personnalisées ne sont pas autorisées pour votre plan de service. Pour obtenir cette caractéristique, s&apos;il vous plaît passer à l&apos;UltimateBard plan de service..
        /// </summary>
        public static string TT_DatabaseBackupMenuItemOnDisabled {
            get {
                return ResourceManager.GetString("TT_DatabaseBackupMenuItemOnDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Modifier la planification sélectionnée.
        /// </summary>
        public static string TT_EditScheduleButton {
            get {
                return ResourceManager.GetString("TT_EditScheduleButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer la transparence de l&apos;icône dans la zone de notification.
        /// </summary>
        public static string TT_EnableTransparency {
            get {
                return ResourceManager.GetString("TT_EnableTransparency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilisez le mot de passe de connexion I-Bard pour crypter / décrypter des fichiers..
        /// </summary>
        public static string TT_EncryptCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_EncryptCheckBox_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cryptage n&apos;est pas autorisé pour votre plan de service. Pour obtenir cette caractéristique, s&apos;il vous plaît passer à l&apos;UltimateBard plan de service..
        /// </summary>
        public static string TT_EncryptCheckBox_OnDisabled {
            get {
                return ResourceManager.GetString("TT_EncryptCheckBox_OnDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sélectionnez filtre pour copier ou sauvegarder les fichiers sélectionnés..
        /// </summary>
        public static string TT_FiltersComboBox {
            get {
                return ResourceManager.GetString("TT_FiltersComboBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montre l&apos;espace total disque I-Bard (barre bleue), l&apos;espace utilisé (Barre rouge) et l&apos;espace restant (Barre verte)..
        /// </summary>
        public static string TT_IBardDriveProgressBar {
            get {
                return ResourceManager.GetString("TT_IBardDriveProgressBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montre l&apos;espace total disque I-Bard (Barre verte), l&apos;espace utilisé (Barre rouge) et l&apos;espace restant (Barre bleue)..
        /// </summary>
        public static string TT_IBardDriveReverseProgressBar {
            get {
                return ResourceManager.GetString("TT_IBardDriveReverseProgressBar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chemin d&apos;accès sélectionnée.
        /// </summary>
        public static string TT_IBardPathTextBox {
            get {
                return ResourceManager.GetString("TT_IBardPathTextBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Maximum nombre de versions pour chaque base de données..
        /// </summary>
        public static string TT_MaximumDBBackupsNumericUpDown {
            get {
                return ResourceManager.GetString("TT_MaximumDBBackupsNumericUpDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Maximum nombre de versions différentielles pour chaque base de données..
        /// </summary>
        public static string TT_MaximumDifferentialDBBcakupsNumericUpDown {
            get {
                return ResourceManager.GetString("TT_MaximumDifferentialDBBcakupsNumericUpDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez votre nouveau mot de passe.
        /// </summary>
        public static string TT_NewPasswordBox {
            get {
                return ResourceManager.GetString("TT_NewPasswordBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;utilisateur actuel n&apos;a pas de privilège en écriture sur l&apos;élément sélectionné..
        /// </summary>
        public static string TT_NoWritePrivilage {
            get {
                return ResourceManager.GetString("TT_NoWritePrivilage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous avez changé votre décision, cliquez ici pour annuler l&apos;interruption de synchronisation..
        /// </summary>
        public static string TT_PlayPauseButton_CheckedArgs {
            get {
                return ResourceManager.GetString("TT_PlayPauseButton_CheckedArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour interrompre la synchronisation.
        /// </summary>
        public static string TT_PlayPauseButton_UncheckedArgs {
            get {
                return ResourceManager.GetString("TT_PlayPauseButton_UncheckedArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour interrompre le téléchargement..
        /// </summary>
        public static string TT_PlayPauseDownloadButton_FS {
            get {
                return ResourceManager.GetString("TT_PlayPauseDownloadButton_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour interrompre le téléchargement..
        /// </summary>
        public static string TT_PlayPauseUploadButton_FS {
            get {
                return ResourceManager.GetString("TT_PlayPauseUploadButton_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Actualiser les détails du compte..
        /// </summary>
        public static string TT_RefreshAccountDetails {
            get {
                return ResourceManager.GetString("TT_RefreshAccountDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Actualiser la liste de base de données pour le serveur de SQL Server actuellement sélectionnée..
        /// </summary>
        public static string TT_RefreshDatabasesList {
            get {
                return ResourceManager.GetString("TT_RefreshDatabasesList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Actualisez tous les groupes et propriétaires pour être plus proche du système actuel dans la partie inférieure..
        /// </summary>
        public static string TT_RefreshOwnersAndGroups {
            get {
                return ResourceManager.GetString("TT_RefreshOwnersAndGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Actualiser les détails du profil utilisateur.
        /// </summary>
        public static string TT_RefreshUserProfile {
            get {
                return ResourceManager.GetString("TT_RefreshUserProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste des éléments disponibles de la planification..
        /// </summary>
        public static string TT_SchedulesComboBox {
            get {
                return ResourceManager.GetString("TT_SchedulesComboBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste des serveurs SQL actuellement accessibles..
        /// </summary>
        public static string TT_ServersListComboBox {
            get {
                return ResourceManager.GetString("TT_ServersListComboBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montrer ou masquer les fichiers téléchargés, cliquez sur l&apos;icône de montrer ou cacher le..
        /// </summary>
        public static string TT_ShowHideTransferedFilesToggleButton_FS {
            get {
                return ResourceManager.GetString("TT_ShowHideTransferedFilesToggleButton_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour arr^ter de télécharger tous les dossiers / fichiers..
        /// </summary>
        public static string TT_StopDownloadButton {
            get {
                return ResourceManager.GetString("TT_StopDownloadButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez ici pour arr^ter de télécharger tous les dossiers/fichiers..
        /// </summary>
        public static string TT_StopUploadButton {
            get {
                return ResourceManager.GetString("TT_StopUploadButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchroniser un élément dans le dossier I-Bard en appuyant sur ce bouton..
        /// </summary>
        public static string TT_SynchronizeToIBard {
            get {
                return ResourceManager.GetString("TT_SynchronizeToIBard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez pour basculer à l&apos;état actuel.
        /// </summary>
        public static string TT_ToggleButton_DefaultCheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_DefaultCheckedArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cliquez pour basculer à l&apos;état actuel.
        /// </summary>
        public static string TT_ToggleButton_DefaultUncheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_DefaultUncheckedArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à cacher.
        /// </summary>
        public static string TT_ToggleButton_HideCheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_HideCheckedArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montrer.
        /// </summary>
        public static string TT_ToggleButton_ShowCheckedArgs {
            get {
                return ResourceManager.GetString("TT_ToggleButton_ShowCheckedArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à une des sauvegardes sélectionnées Utilisez Volume Shadow, ce qui permet I-Bard pour sauvegarder des fichiers locaux verrouillés par des applications. Cette caractéristique ne fonctionne pas encore pour copier les fichiers verrouillés sur le serveur.
        /// </summary>
        public static string TT_UseVSSCheckBox {
            get {
                return ResourceManager.GetString("TT_UseVSSCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilise la compression pour réduire la taille du fichier / dossier. Cette option réduit la durée de transfert. Note, si vous décochez cette case tous les fichiers seront recompressés même s&apos;ils ont été téléchargés avec compression.
        /// </summary>
        public static string TT_ZIPCompressionCheckBox_FS {
            get {
                return ResourceManager.GetString("TT_ZIPCompressionCheckBox_FS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déjà déménagé.
        /// </summary>
        public static string UAF_AlreadyMoveInThisPlace {
            get {
                return ResourceManager.GetString("UAF_AlreadyMoveInThisPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copier synchronisé des dossiers n&apos;a pas de sens ..
        /// </summary>
        public static string UAF_AttemptToAddToSynchronizedDir {
            get {
                return ResourceManager.GetString("UAF_AttemptToAddToSynchronizedDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        public static string UAF_Cancel {
            get {
                return ResourceManager.GetString("UAF_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Emplacement de restauration de destination ne peut pas contenir des dossiers / éléments sauvegardés. Essayez une restauration directe ou un autre emplacement cible..
        /// </summary>
        public static string UAF_CantBackupTargetFolderContainsBackupedElements {
            get {
                return ResourceManager.GetString("UAF_CantBackupTargetFolderContainsBackupedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de sauvegarder à l&apos;intérieur du dossier sélectionné..
        /// </summary>
        public static string UAF_CantBackupToTargetFolderException {
            get {
                return ResourceManager.GetString("UAF_CantBackupToTargetFolderException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible d&apos;écraser les éléments sauvegardés. Utilisez la restauration pour remplacer les éléments sauvegardés par le dossier sélectionné..
        /// </summary>
        public static string UAF_CantOverwriteBackupedElementsException {
            get {
                return ResourceManager.GetString("UAF_CantOverwriteBackupedElementsException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisissez l&apos;emplacement de restauration cible.
        /// </summary>
        public static string UAF_ChooseTargetRestorePlace {
            get {
                return ResourceManager.GetString("UAF_ChooseTargetRestorePlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Confirmer renommer un élément d&apos;un sans point.
        /// </summary>
        public static string UAF_ConfirmLocalElementRename {
            get {
                return ResourceManager.GetString("UAF_ConfirmLocalElementRename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Êtes-vous sûr que vous voulez supprimer toutes les versions de l&apos;élément spécifié?.
        /// </summary>
        public static string UAF_ConfirmRemoveAllPreviousVersions {
            get {
                return ResourceManager.GetString("UAF_ConfirmRemoveAllPreviousVersions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copie synchronisé des dossiers n&apos;a pas de sens ..
        /// </summary>
        public static string UAF_CopyAttemptToSynchronizedDir {
            get {
                return ResourceManager.GetString("UAF_CopyAttemptToSynchronizedDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Profil par défaut.
        /// </summary>
        public static string UAF_DefaultProfile {
            get {
                return ResourceManager.GetString("UAF_DefaultProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarde des dossiers / éléments n&apos;est pas autorisée en raison du filtre de synchronisation sélectionnée..
        /// </summary>
        public static string UAF_ElementBackupForbiddenByFilter {
            get {
                return ResourceManager.GetString("UAF_ElementBackupForbiddenByFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Élément n&apos;existe pas.
        /// </summary>
        public static string UAF_ElementDoesntExist {
            get {
                return ResourceManager.GetString("UAF_ElementDoesntExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier System.IO.IOException est utilisé par un autre processus..
        /// </summary>
        public static string UAF_FileAcessedByOtherProcess {
            get {
                return ResourceManager.GetString("UAF_FileAcessedByOtherProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Emplacement de restauration de destination ne peut pas contenir les dossiers synchronisés indirectes / enfants. Essayez une restauration directe ou un autre emplacement cible..
        /// </summary>
        public static string UAF_FolderContainsSynchronizedChildren {
            get {
                return ResourceManager.GetString("UAF_FolderContainsSynchronizedChildren", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Déménager le dossier.
        /// </summary>
        public static string UAF_MoveFile {
            get {
                return ResourceManager.GetString("UAF_MoveFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à D&apos;accord.
        /// </summary>
        public static string UAF_OK {
            get {
                return ResourceManager.GetString("UAF_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Source et destination ne peut pas être le même. Veuillez choisir un autre emplacement cible à sauvegarder..
        /// </summary>
        public static string UAF_SourceAndDestinationAreTheSame {
            get {
                return ResourceManager.GetString("UAF_SourceAndDestinationAreTheSame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Perte de synchronisation.
        /// </summary>
        public static string UAF_SynchronizationLost {
            get {
                return ResourceManager.GetString("UAF_SynchronizationLost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supprimer le dossier synchronisé du compte..
        /// </summary>
        public static string UAF_Text {
            get {
                return ResourceManager.GetString("UAF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à annuler la synchronisation..
        /// </summary>
        public static string UAF_Title {
            get {
                return ResourceManager.GetString("UAF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le profil utilisateur.
        /// </summary>
        public static string UAF_UserProfile {
            get {
                return ResourceManager.GetString("UAF_UserProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fenêtre en cours.
        /// </summary>
        public static string UAF_WindowTitle {
            get {
                return ResourceManager.GetString("UAF_WindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Emplacement de restauration de destination doit être un emplacement commun ou transit. Restauration directe n&apos;est pas pris en charge..
        /// </summary>
        public static string UAF_WrongCopyTarget {
            get {
                return ResourceManager.GetString("UAF_WrongCopyTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code d&apos;erreur inconnu.
        /// </summary>
        public static string UECE_UnknownErrorCodeException {
            get {
                return ResourceManager.GetString("UECE_UnknownErrorCodeException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Licence client a expirée.
        /// </summary>
        public static string UIF_ClientExpired {
            get {
                return ResourceManager.GetString("UIF_ClientExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Contactez votre revendeur pour renouveler ou mettre à niveau votre plan..
        /// </summary>
        public static string UIF_ClientExpiredLinkMessage {
            get {
                return ResourceManager.GetString("UIF_ClientExpiredLinkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quitter le client ?.
        /// </summary>
        public static string UIF_ClientExpiredQuit {
            get {
                return ResourceManager.GetString("UIF_ClientExpiredQuit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous avez la version la plus récente.
        /// </summary>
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
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Télécharger une nouvelle version.
        /// </summary>
        public static string UIF_DownloadNewVersion {
            get {
                return ResourceManager.GetString("UIF_DownloadNewVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouvelle version 0.0.2364.1.
        /// </summary>
        public static string UIF_NewVersion {
            get {
                return ResourceManager.GetString("UIF_NewVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à mise à jour.
        /// </summary>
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
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dernière servit marque le chemin comme dossier. Le chemin actuel spécifié n&apos;est pas un dossier valable..
        /// </summary>
        public static string UITT_IsFolderException {
            get {
                return ResourceManager.GetString("UITT_IsFolderException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pas connecté..
        /// </summary>
        public static string UITT_RemotePathException {
            get {
                return ResourceManager.GetString("UITT_RemotePathException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à À l&apos;heure.
        /// </summary>
        public static string UntilTime {
            get {
                return ResourceManager.GetString("UntilTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Limite de vitesse de téléchargement.
        /// </summary>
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
        
        public static string URL_CreateAccount {
            get {
                return ResourceManager.GetString("URL_CreateAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il semblerait que votre planification de sauvegarde n&apos;a pas été executée depuis longtemps..
        /// </summary>
        public static string URL_DBScheduleNotEfficient {
            get {
                return ResourceManager.GetString("URL_DBScheduleNotEfficient", resourceCulture);
            }
        }
        
        public static string URL_DownloadIBard {
            get {
                return ResourceManager.GetString("URL_DownloadIBard", resourceCulture);
            }
        }
    }
}
