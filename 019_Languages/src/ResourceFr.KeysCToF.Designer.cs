namespace Languages {

    public partial class ResourceFr {
        
        public static string COE_ConnectionOpeningException1 {
            get {
                return ResourceManager.GetString("COE_ConnectionOpeningException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Questions courantes.
        /// </summary>
        public static string CommonQuestion {
            get {
                return ResourceManager.GetString("CommonQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations société.
        /// </summary>
        public static string CompanyData {
            get {
                return ResourceManager.GetString("CompanyData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à logiciel sous licence.
        /// </summary>
        public static string CompanyLogoText {
            get {
                return ResourceManager.GetString("CompanyLogoText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom de la société.
        /// </summary>
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NOM DE L\&apos;ENTREPRISE.
        /// </summary>
        public static string CompanyName1 {
            get {
                return ResourceManager.GetString("CompanyName1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entreprise.
        /// </summary>
        public static string CompanyNameText {
            get {
                return ResourceManager.GetString("CompanyNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plainte.
        /// </summary>
        public static string Complaint {
            get {
                return ResourceManager.GetString("Complaint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compression....
        /// </summary>
        public static string CompresionTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("CompresionTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compresser.
        /// </summary>
        public static string Compress {
            get {
                return ResourceManager.GetString("Compress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compressé.
        /// </summary>
        public static string Compressed {
            get {
                return ResourceManager.GetString("Compressed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compression.
        /// </summary>
        public static string Compression {
            get {
                return ResourceManager.GetString("Compression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paquets compressés....
        /// </summary>
        public static string CompressionPackages {
            get {
                return ResourceManager.GetString("CompressionPackages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compression ZIP (fichiers annexes).
        /// </summary>
        public static string CompressionZIP {
            get {
                return ResourceManager.GetString("CompressionZIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer la compression pour les téléchargements avec ZIP.
        /// </summary>
        public static string CompressUsingZIP {
            get {
                return ResourceManager.GetString("CompressUsingZIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nom de l\&apos;ordinateur :.
        /// </summary>
        public static string ComputerName {
            get {
                return ResourceManager.GetString("ComputerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configurer.
        /// </summary>
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr de vouloir supprimer ce profil ?.
        /// </summary>
        public static string ConfirmDeleteProfile {
            get {
                return ResourceManager.GetString("ConfirmDeleteProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion au serveur en cours ....
        /// </summary>
        public static string ConnectingToServerInProgress {
            get {
                return ResourceManager.GetString("ConnectingToServerInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion à la base de données....
        /// </summary>
        public static string ConnectingToSQLServerTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("ConnectingToSQLServerTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La connexion au serveur a été perdue.
        ///Etes vous connecté à Internet ?
        ///Vérifiez que votre connection est stable et fonctionnelle..
        /// </summary>
        public static string ConnectionLostInfo {
            get {
                return ResourceManager.GetString("ConnectionLostInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramètres de connexion.
        /// </summary>
        public static string ConnectionSettings {
            get {
                return ResourceManager.GetString("ConnectionSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nos commerciaux vous contacterons rapidement pour faire de votre essai une expérience unique. A Bientot .
        /// </summary>
        public static string ConsultantsWillContactYou {
            get {
                return ResourceManager.GetString("ConsultantsWillContactYou", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nos commerciaux travaillent actuellement sur votre demande .
        /// </summary>
        public static string ConsultantsWorkingOnTask {
            get {
                return ResourceManager.GetString("ConsultantsWorkingOnTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copier.
        /// </summary>
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copier l&apos;e-mail dans le presse-papier.
        /// </summary>
        public static string CopyEmailToClipboard {
            get {
                return ResourceManager.GetString("CopyEmailToClipboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La copie est mise en file d&apos;attente dans l&apos;icône de la barre d&apos;état système.
        /// </summary>
        public static string CopyInBackgroundEnqueuedPopupInfo {
            get {
                return ResourceManager.GetString("CopyInBackgroundEnqueuedPopupInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compte d&apos;entreprise....
        /// </summary>
        public static string CorporateAccountLabel {
            get {
                return ResourceManager.GetString("CorporateAccountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invitation d&apos;entreprise.
        /// </summary>
        public static string CorporateInvitationType {
            get {
                return ResourceManager.GetString("CorporateInvitationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pays.
        /// </summary>
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à la valeur n&apos;est pas dans la plage autorisée.
        /// </summary>
        public static string CPB_ValueArgumentNotInRange {
            get {
                return ResourceManager.GetString("CPB_ValueArgumentNotInRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vitesse de téléchargement maximale:.
        /// </summary>
        public static string CPF_MaxDownloadLabel {
            get {
                return ResourceManager.GetString("CPF_MaxDownloadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vitesse de téléchargement maximale:.
        /// </summary>
        public static string CPF_MaxUploadLabel {
            get {
                return ResourceManager.GetString("CPF_MaxUploadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Restaurer.
        /// </summary>
        public static string CPF_Restore {
            get {
                return ResourceManager.GetString("CPF_Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (facultatif) Restaurer les valeurs par défaut au lieu de mettre la valeur à un nombre très petit.
        /// </summary>
        public static string CPF_RestoreDefaults {
            get {
                return ResourceManager.GetString("CPF_RestoreDefaults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vitesses de téléchargement et de téléversement.
        /// </summary>
        public static string CPF_Text {
            get {
                return ResourceManager.GetString("CPF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configuration des paramètres de vitesse.
        /// </summary>
        public static string CPF_Title {
            get {
                return ResourceManager.GetString("CPF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération d&apos;une exception de suppression.
        /// </summary>
        public static string CR_DeleteOperationRecovery {
            get {
                return ResourceManager.GetString("CR_DeleteOperationRecovery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lors du renommage vers &apos;&apos;{0}&apos;&apos;, une exception a été levée lors du processus de suppression.
        ///Elle n&apos;a pas de conséquence en raison de la restauration utilisée. Le message exceptionnel était &apos;&apos;{1}&apos;&apos;..
        /// </summary>
        public static string CR_RenameOperationRecovery {
            get {
                return ResourceManager.GetString("CR_RenameOperationRecovery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur de cryptage des fichiers....
        /// </summary>
        public static string CRE_EncryptionFileError {
            get {
                return ResourceManager.GetString("CRE_EncryptionFileError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Clé de cryptage introuvable....
        /// </summary>
        public static string CRE_EncryptionKeyNotFound {
            get {
                return ResourceManager.GetString("CRE_EncryptionKeyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cryptage.
        /// </summary>
        public static string CRYPT_Encrypt {
            get {
                return ResourceManager.GetString("CRYPT_Encrypt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Encrypt.
        /// </summary>
        public static string CRYPT_Encrypt1 {
            get {
                return ResourceManager.GetString("CRYPT_Encrypt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attention,.
        /// </summary>
        public static string CryptKeyWarning1 {
            get {
                return ResourceManager.GetString("CryptKeyWarning1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Si vous perdez votre clé de cryptage, vos données cryptées seront irrécupérables..
        /// </summary>
        public static string CryptKeyWarning2 {
            get {
                return ResourceManager.GetString("CryptKeyWarning2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il peut être avantageux d&apos;obtenir une autre copie de clé de cryptage et de la stocker en toute sécurité, dans un endroit sûr..
        /// </summary>
        public static string CryptKeyWarning3 {
            get {
                return ResourceManager.GetString("CryptKeyWarning3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous n&apos;êtes pas connecté.
        /// </summary>
        public static string CS_NotLoggedIn {
            get {
                return ResourceManager.GetString("CS_NotLoggedIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous n&apos;êtes pas connecté.
        /// </summary>
        public static string CS_NotLoggedIn1 {
            get {
                return ResourceManager.GetString("CS_NotLoggedIn1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous ne pouvez pas partager un fichier ou un répertoire avec vous..
        /// </summary>
        public static string CSTSE_CannotShareToSelfExceptionMessage {
            get {
                return ResourceManager.GetString("CSTSE_CannotShareToSelfExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr ?.
        /// </summary>
        public static string CTP_AreYouSure {
            get {
                return ResourceManager.GetString("CTP_AreYouSure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Opération non autorisée sur des tâches qui n&apos;ont pas été créées par l&apos;utilisateur actuel..
        /// </summary>
        public static string CTP_OperationNotAllowed {
            get {
                return ResourceManager.GetString("CTP_OperationNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tâche Date.
        /// </summary>
        public static string CTP_TaskCreationDateColumnText {
            get {
                return ResourceManager.GetString("CTP_TaskCreationDateColumnText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tâche Date.
        /// </summary>
        public static string CTP_TaskCreationDateColumnText1 {
            get {
                return ResourceManager.GetString("CTP_TaskCreationDateColumnText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à base de données.
        /// </summary>
        public static string CTP_TaskTypeDatabase {
            get {
                return ResourceManager.GetString("CTP_TaskTypeDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à des dossiers.
        /// </summary>
        public static string CTP_TaskTypeFiles {
            get {
                return ResourceManager.GetString("CTP_TaskTypeFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transferts en cours.
        /// </summary>
        public static string CurrentTransfers {
            get {
                return ResourceManager.GetString("CurrentTransfers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Version actuelle.
        /// </summary>
        public static string CurrentVersion {
            get {
                return ResourceManager.GetString("CurrentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chargement de la clé de cryptage....
        /// </summary>
        public static string CypherKeyLoadingTitle {
            get {
                return ResourceManager.GetString("CypherKeyLoadingTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chaque jour.
        /// </summary>
        public static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les opérations seront planifiées à n&apos;importe quel point dans le temps en accord avec les réglages suivants.
        /// </summary>
        public static string DailyNotificationsSubHeader {
            get {
                return ResourceManager.GetString("DailyNotificationsSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Repeter quotidiennement.
        /// </summary>
        public static string DailyRepeat {
            get {
                return ResourceManager.GetString("DailyRepeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegardes.
        /// </summary>
        public static string DataBackup {
            get {
                return ResourceManager.GetString("DataBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il existe déjà une base de données avec un nom similaire dans le chemin spécifié..
        /// </summary>
        public static string DatabaseAlreadyExistsInfo {
            get {
                return ResourceManager.GetString("DatabaseAlreadyExistsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options de sauvegarde de base de données.
        /// </summary>
        public static string DatabaseBackupOptions {
            get {
                return ResourceManager.GetString("DatabaseBackupOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegardes de base de données.
        /// </summary>
        public static string DatabaseBackups {
            get {
                return ResourceManager.GetString("DatabaseBackups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une sauvegarde de la base de données est un fichier qui contient les données de votre base de données à un moment précis (au moment de la sauvegarde)..
        /// </summary>
        public static string DatabaseBackupTooltip {
            get {
                return ResourceManager.GetString("DatabaseBackupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Propriétés de la bases de données.
        /// </summary>
        public static string DatabaseProperties {
            get {
                return ResourceManager.GetString("DatabaseProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à bases de données.
        /// </summary>
        public static string Databases {
            get {
                return ResourceManager.GetString("Databases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Serveur de base de données:.
        /// </summary>
        public static string DatabaseServer {
            get {
                return ResourceManager.GetString("DatabaseServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Base de données.
        /// </summary>
        public static string DatabasesFirstUppercase {
            get {
                return ResourceManager.GetString("DatabasesFirstUppercase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Listing des bases de données en cours.
        /// </summary>
        public static string DatabasesListingInProgress {
            get {
                return ResourceManager.GetString("DatabasesListingInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Masque pour les bases de données.
        /// </summary>
        public static string DatabasesMask {
            get {
                return ResourceManager.GetString("DatabasesMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jours.
        /// </summary>
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une tentative de connexion à la base de données a échoué.
        ///Veuillez vérifier vos paramètres de connexion à la base de données..
        /// </summary>
        public static string DB_ConnectionFailedException {
            get {
                return ResourceManager.GetString("DB_ConnectionFailedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La base de données choisie n&apos;existe pas sur cet ordinateur.
        ///Veuillez choisir une autre base de données..
        /// </summary>
        public static string DB_DatabaseNotFoundException {
            get {
                return ResourceManager.GetString("DB_DatabaseNotFoundException", resourceCulture);
            }
        }
        
        public static string DB_MaxNumberExceededException {
            get {
                return ResourceManager.GetString("DB_MaxNumberExceededException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarde de la base de données.
        /// </summary>
        public static string DbBackup {
            get {
                return ResourceManager.GetString("DbBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;opération planifiée est trop fréquente pour pouvoir contenir une sauvegarde différentielle.
        ///Une sauvegarde complète est effectuée à la place..
        /// </summary>
        public static string DBScheduleNotEfficient {
            get {
                return ResourceManager.GetString("DBScheduleNotEfficient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible d&apos;ajouter un élément.
        /// </summary>
        public static string DE_CannotAddElement {
            get {
                return ResourceManager.GetString("DE_CannotAddElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Répertoire \&apos;{0}\&apos; provenant du fichier \&apos;{1}\&apos;.
        /// </summary>
        public static string DE_DirectoryFromFile {
            get {
                return ResourceManager.GetString("DE_DirectoryFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Défaut.
        /// </summary>
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dossier de sauvegarde par défaut:.
        /// </summary>
        public static string DefaultBackupFolder {
            get {
                return ResourceManager.GetString("DefaultBackupFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouvel horaire de la sauvegarde de la base de donnée.
        /// </summary>
        public static string DefaultDBScheduleName {
            get {
                return ResourceManager.GetString("DefaultDBScheduleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 1.
        /// </summary>
        public static string DefaultFemale {
            get {
                return ResourceManager.GetString("DefaultFemale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouvel horaire de la sauvegarde des fichiers ou dossiers.
        /// </summary>
        public static string DefaultFileScheduleName {
            get {
                return ResourceManager.GetString("DefaultFileScheduleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supprimer.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr de vouloir supprimer &apos;{0}&apos; définitivement ?.
        /// </summary>
        public static string DeleteFilterConfirmationText {
            get {
                return ResourceManager.GetString("DeleteFilterConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr(e) de vouloir supprimer les tâches sélectionnées de votre liste ?.
        /// </summary>
        public static string DeleteMultipleTasksConfirmationText {
            get {
                return ResourceManager.GetString("DeleteMultipleTasksConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr(e) de vouloir supprimer &apos;{0}&apos; de votre liste ?.
        /// </summary>
        public static string DeleteScheduleConfirmationText {
            get {
                return ResourceManager.GetString("DeleteScheduleConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr(e) de vouloir supprimer la tâche &apos;{0}&apos; de votre liste ?.
        /// </summary>
        public static string DeleteServerTasksConfirmationText {
            get {
                return ResourceManager.GetString("DeleteServerTasksConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr(e) de vouloir supprimer la tâche de votre liste ?.
        /// </summary>
        public static string DeleteTaskConfirmationText {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr de vouloir supprimer la version {0} ?.
        /// </summary>
        public static string DeleteVersionConfirmationText {
            get {
                return ResourceManager.GetString("DeleteVersionConfirmationText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations détaillées.
        /// </summary>
        public static string DetailedInformations {
            get {
                return ResourceManager.GetString("DetailedInformations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Détails.
        /// </summary>
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string DiffDBBackupPath {
            get {
                return ResourceManager.GetString("DiffDBBackupPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarde du Journal de Données.
        /// </summary>
        public static string DiffentialBackup {
            get {
                return ResourceManager.GetString("DiffentialBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Différentiel.
        /// </summary>
        public static string Differential {
            get {
                return ResourceManager.GetString("Differential", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Incrémentielle est autorisée seulement pour les fichiers et dossiers..
        /// </summary>
        public static string DiffFileNotApplicableInfo {
            get {
                return ResourceManager.GetString("DiffFileNotApplicableInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Opération de récupération différentielle en cours....
        /// </summary>
        public static string DiffRestoreInProgress {
            get {
                return ResourceManager.GetString("DiffRestoreInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Opération en cours, création du dossier.
        /// </summary>
        public static string DirectoryCreateInProgress {
            get {
                return ResourceManager.GetString("DirectoryCreateInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier &apos;{0}&apos; ne peut pas être ecraser par un répertoire.
        /// </summary>
        public static string DirectoryWithFileOverwriteAttempt {
            get {
                return ResourceManager.GetString("DirectoryWithFileOverwriteAttempt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr de vouloir désactiver la sauvegarde ?.
        /// </summary>
        public static string DisableBackup {
            get {
                return ResourceManager.GetString("DisableBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr de vouloir désactiver la synchronisation ?.
        /// </summary>
        public static string DisableSynchronizationConfirm {
            get {
                return ResourceManager.GetString("DisableSynchronizationConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options d&apos;affichage.
        /// </summary>
        public static string DisplayOptions {
            get {
                return ResourceManager.GetString("DisplayOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Effectuer une sauvegarde de base de données alternative.
        /// </summary>
        public static string DoAlternateDatabaseBackup {
            get {
                return ResourceManager.GetString("DoAlternateDatabaseBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Faire entre {0} et {1}.
        /// </summary>
        public static string DoDuringEvery {
            get {
                return ResourceManager.GetString("DoDuringEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Faire de {0} à {1} durant {2}.
        /// </summary>
        public static string DoFromDuringEvery {
            get {
                return ResourceManager.GetString("DoFromDuringEvery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Faire sauvegarde complète.
        /// </summary>
        public static string DoFullBackup {
            get {
                return ResourceManager.GetString("DoFullBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ne plus afficher cela en futur.
        /// </summary>
        public static string DontShowInFuture {
            get {
                return ResourceManager.GetString("DontShowInFuture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Faire une seule fois la sauvegarde à l\&apos;heure suivante.
        /// </summary>
        public static string DoOneFullBackup {
            get {
                return ResourceManager.GetString("DoOneFullBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Faire seulement la sauvegarde différentielle de base de données.
        /// </summary>
        public static string DoOnlyDifferentialDBBackup {
            get {
                return ResourceManager.GetString("DoOnlyDifferentialDBBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Faire seulement la sauvegarde complète de base de données.
        /// </summary>
        public static string DoOnlyFullDBBackup {
            get {
                return ResourceManager.GetString("DoOnlyFullDBBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Téléchargement.
        /// </summary>
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Données téléchargée.
        /// </summary>
        public static string DownloadData {
            get {
                return ResourceManager.GetString("DownloadData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Quand une sauvegarde différentielle est executée, le client télécharge seulement les dernières modifications effectuées sur la base de données à l&apos;utilisateur de stockage..
        /// </summary>
        public static string DownloadDiffInfo {
            get {
                return ResourceManager.GetString("DownloadDiffInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lorsqu&apos;une sauvegarde totale est actionnée le client télécharge  toute la base de données et ce pour téléverser au stockage de l&apos;utilisateur..
        /// </summary>
        public static string DownloadFullInfo {
            get {
                return ResourceManager.GetString("DownloadFullInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Limite de vitesse de téléchargement:.
        /// </summary>
        public static string DownloadSpeedLimit {
            get {
                return ResourceManager.GetString("DownloadSpeedLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tout annuler.
        /// </summary>
        public static string DRBF_CancelAll {
            get {
                return ResourceManager.GetString("DRBF_CancelAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler et supprimer.
        /// </summary>
        public static string DRBF_CancelAndDelete {
            get {
                return ResourceManager.GetString("DRBF_CancelAndDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ne rien faire.
        /// </summary>
        public static string DRBF_DoNothing {
            get {
                return ResourceManager.GetString("DRBF_DoNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recupérer tout.
        /// </summary>
        public static string DRBF_RecoverAll {
            get {
                return ResourceManager.GetString("DRBF_RecoverAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Recupérer avec écrasement.
        /// </summary>
        public static string DRBF_RecoverWithOverwrite {
            get {
                return ResourceManager.GetString("DRBF_RecoverWithOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des opérations inachevées.
        /// </summary>
        public static string DRBF_RecoveryPrompt {
            get {
                return ResourceManager.GetString("DRBF_RecoveryPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une opération précédente au nom &apos;&apos;{0}&apos;&apos; n&apos;a pas correctement terminé.
        ///Choisir Annuler l&apos;annulera et laissera le fichier source intact.
        ///Le choix Annuler et supprimer annulera l&apos;opération et supprimera les fichiers source intouchés.
        ///Le choix Recupérer rétablira les fichiers applicables.
        ///Si &apos;&apos;la reconsitution&apos;&apos; est choix, les fichiers source seront supprimés durant le processus..
        /// </summary>
        public static string DRBF_UncompletedOperationDescription {
            get {
                return ResourceManager.GetString("DRBF_UncompletedOperationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecteur.
        /// </summary>
        public static string Drive {
            get {
                return ResourceManager.GetString("Drive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pendant le temps d&apos;inactivité.
        /// </summary>
        public static string DuringOnIdleTime {
            get {
                return ResourceManager.GetString("DuringOnIdleTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Pendant le transfert.
        /// </summary>
        public static string DuringTransfer {
            get {
                return ResourceManager.GetString("DuringTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string E_Error {
            get {
                return ResourceManager.GetString("E_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez mettre à jour le langage client à la version la plus récente afin de continuer à utiliser cette fonctionnalité..
        /// </summary>
        public static string EC_ClientLangVersionExpired {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionExpired", resourceCulture);
            }
        }
        
        public static string EC_ClientLangVersionExpired1 {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionExpired1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez mettre à jour le langage client à la version la plus récente afin de continuer à utiliser cette fonctionnalité..
        /// </summary>
        public static string EC_ClientLangVersionNotExists {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionNotExists", resourceCulture);
            }
        }
        
        public static string EC_ClientLangVersionNotExists1 {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionNotExists1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Veuillez mettre à jour le client à la version la plus récente afin de continuer à utiliser cette fonctionnalité..
        /// </summary>
        public static string EC_ClientVersionNotExists {
            get {
                return ResourceManager.GetString("EC_ClientVersionNotExists", resourceCulture);
            }
        }
        
        public static string EC_ClientVersionNotExists1 {
            get {
                return ResourceManager.GetString("EC_ClientVersionNotExists1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Editer.
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Editer les données.
        /// </summary>
        public static string EditDataButtonText {
            get {
                return ResourceManager.GetString("EditDataButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Editer l&apos;invitation.
        /// </summary>
        public static string EditInvitation {
            get {
                return ResourceManager.GetString("EditInvitation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Editer l&apos;horaire.
        /// </summary>
        public static string EditSchedule {
            get {
                return ResourceManager.GetString("EditSchedule", resourceCulture);
            }
        }
        
        public static string ElementIsSynchronizedWarning {
            get {
                return ResourceManager.GetString("ElementIsSynchronizedWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous pouvez désactiver la synchronisation unilatérale, en supprimant l&apos;element de la liste à sauvegarder.
        ///Voulez vous continuer ?.
        /// </summary>
        public static string ElementRemovalConfirm {
            get {
                return ResourceManager.GetString("ElementRemovalConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à E-mail envoyé avec succès.
        /// </summary>
        public static string EmailSended {
            get {
                return ResourceManager.GetString("EmailSended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le mot de passe est obligatoire..
        /// </summary>
        public static string EmptyPassword {
            get {
                return ResourceManager.GetString("EmptyPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer les animations.
        /// </summary>
        public static string EnableAnimations {
            get {
                return ResourceManager.GetString("EnableAnimations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer les signes d&apos;état.
        /// </summary>
        public static string EnableOverlays {
            get {
                return ResourceManager.GetString("EnableOverlays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configuration du proxy web.
        /// </summary>
        public static string EnableProxyCheckbox {
            get {
                return ResourceManager.GetString("EnableProxyCheckbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer les ombres.
        /// </summary>
        public static string EnableShadows {
            get {
                return ResourceManager.GetString("EnableShadows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer la transparence.
        /// </summary>
        public static string EnableTransparency {
            get {
                return ResourceManager.GetString("EnableTransparency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Activer le lecteur virtuel.
        /// </summary>
        public static string EnableVirtualDrive {
            get {
                return ResourceManager.GetString("EnableVirtualDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Creer une nouvelle clé de cryptage.
        /// </summary>
        public static string EncryptionGenerateKeyButtonDetailsPanel {
            get {
                return ResourceManager.GetString("EncryptionGenerateKeyButtonDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aucune clé cryptage n&apos;a été encore définie. Pour utiliser le cryptage, vous devez généreez une nouvelle clé de cryptage. Si vous avez un fichier de sauvegarde avec une clé qui pourrait être utilisée, choisissez l&apos;option &apos;Charger la clé&apos; du menu Création de la clé de cryptage..
        /// </summary>
        public static string EncryptionKeyNotSetDetailsPanel {
            get {
                return ResourceManager.GetString("EncryptionKeyNotSetDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le cryptage n&apos;est pas disponible pour cet élément..
        /// </summary>
        public static string EncryptionNotAvailable {
            get {
                return ResourceManager.GetString("EncryptionNotAvailable", resourceCulture);
            }
        }
        
        public static string EncryptionTipMessage {
            get {
                return ResourceManager.GetString("EncryptionTipMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entrez votre E-mail.
        /// </summary>
        public static string EnterEMail {
            get {
                return ResourceManager.GetString("EnterEMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &apos;{0}&apos; est incompatible avec &apos;{1}&apos; . Les dossiers  &apos;{2}&apos; et &apos;{3}&apos; ne sont pas programméss !.
        /// </summary>
        public static string ErrorFtpAncestorConflict {
            get {
                return ResourceManager.GetString("ErrorFtpAncestorConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &apos;{0}&apos; est incompatible avec &apos;{1}&apos;. Les dossiers &apos;{2}&apos; et &apos;{3}&apos; ne sont pas programmés!.
        /// </summary>
        public static string ErrorFtpBackupAncestorConflict {
            get {
                return ResourceManager.GetString("ErrorFtpBackupAncestorConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &apos;{0}&apos; est incompatible avec &apos;{1}.&apos; les dossiers &apos;{2}&apos; et &apos;{3}&apos; ne sont pas programmés !.
        /// </summary>
        public static string ErrorFtpBackupDescendantConflict {
            get {
                return ResourceManager.GetString("ErrorFtpBackupDescendantConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &apos;{0}&apos; est incompatible avec &apos;{1}&apos; . Les dossiers &apos;{2}&apos; et &apos;{3}&apos; ne sont pas programmés !.
        /// </summary>
        public static string ErrorFtpDescendantConflict {
            get {
                return ResourceManager.GetString("ErrorFtpDescendantConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Message d&apos;erreur.
        /// </summary>
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur s&apos;est produite lors de l&apos;opération de recherche du code CRC. Etes-vous connectés à Internet ?.
        ///Vérifiez que votre connection est stable et fonctionnelle..
        /// </summary>
        public static string ErrorOccurred {
            get {
                return ResourceManager.GetString("ErrorOccurred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Rapport d&apos;erreur.
        /// </summary>
        public static string ErrorReport {
            get {
                return ResourceManager.GetString("ErrorReport", resourceCulture);
            }
        }
        
        public static string ErrorReportMessage {
            get {
                return ResourceManager.GetString("ErrorReportMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à il y a une Erreur(s).
        /// </summary>
        public static string ErrorsOccured {
            get {
                return ResourceManager.GetString("ErrorsOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Un message système s&apos;est produite pendant l&apos;opération..
        /// </summary>
        public static string ET_SystemMessageWrapper {
            get {
                return ResourceManager.GetString("ET_SystemMessageWrapper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Toutes les.
        /// </summary>
        public static string Every {
            get {
                return ResourceManager.GetString("Every", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chaque jour.
        /// </summary>
        public static string EveryDay {
            get {
                return ResourceManager.GetString("EveryDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chaque mois.
        /// </summary>
        public static string EveryMonth {
            get {
                return ResourceManager.GetString("EveryMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chaque semaine.
        /// </summary>
        public static string EveryWeek {
            get {
                return ResourceManager.GetString("EveryWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Un compte d&apos;entreprise est nécessaire à un utilisateur sauvegardant des données pour d&apos;autres personnes..
        /// </summary>
        public static string EX_CachedFileSystemExceptionMessage {
            get {
                return ResourceManager.GetString("EX_CachedFileSystemExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de partager des fichiers ou des répertoires portant le même nom à un seul utilisateur..
        /// </summary>
        public static string EX_CannotShareTwoFilesWithEqualNameToOneUserException {
            get {
                return ResourceManager.GetString("EX_CannotShareTwoFilesWithEqualNameToOneUserException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramètres d&apos;entrée incorrects.
        /// </summary>
        public static string EX_IncorrectInputParameters {
            get {
                return ResourceManager.GetString("EX_IncorrectInputParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La connexion a été victime d&apos;imposition d&apos;un délai avant son débranchement. Les données envoyées aident parfois à résoudre des problèmes de connexion..
        /// </summary>
        public static string EX_SessionForciblyClosed {
            get {
                return ResourceManager.GetString("EX_SessionForciblyClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Du fait d&apos;un administrateur qui a bloqué le service, les limites de session sont dépassées. Les informations envoyées aident parfois à résoudre des problèmes de connexion..
        /// </summary>
        public static string EX_SessionLimitExceeded {
            get {
                return ResourceManager.GetString("EX_SessionLimitExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur inconnue s&apos;est produite. Les informations envoyées peut aider à la correction de ce bug.
        ///Essayer de vous reconnecter..
        /// </summary>
        public static string EX_UnknownErrorMessage {
            get {
                return ResourceManager.GetString("EX_UnknownErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur inconnue de l&apos;interne s&apos;est produite. Les informations envoyées peuvent aider à la correction de ce bug.
        ///Essayer de reconnecter..
        /// </summary>
        public static string EX_UnknownInternalPriorityExceptionMessage {
            get {
                return ResourceManager.GetString("EX_UnknownInternalPriorityExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur inconnue s&apos;est produite. Les informations envoyées aident parfois à résoudre des problèmes.
        ///Essayer de vous reconnecter..
        /// </summary>
        public static string EX_UnknownPriorityExceptionMessage {
            get {
                return ResourceManager.GetString("EX_UnknownPriorityExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exemple.
        /// </summary>
        public static string Example {
            get {
                return ResourceManager.GetString("Example", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Exception durant la lecture du fichier {0}. Le message est &apos;{1}&apos;.
        /// </summary>
        public static string ExceptionDuringReadText {
            get {
                return ResourceManager.GetString("ExceptionDuringReadText", resourceCulture);
            }
        }
        
        public static string ExitApplication {
            get {
                return ResourceManager.GetString("ExitApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Agrandir.
        /// </summary>
        public static string Expand {
            get {
                return ResourceManager.GetString("Expand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plier maintenant.
        /// </summary>
        public static string ExpandNow {
            get {
                return ResourceManager.GetString("ExpandNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Extension.
        /// </summary>
        public static string Extend {
            get {
                return ResourceManager.GetString("Extend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Extensions.
        /// </summary>
        public static string Extensions {
            get {
                return ResourceManager.GetString("Extensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Terminé.
        /// </summary>
        public static string ExtTTState_Completed {
            get {
                return ResourceManager.GetString("ExtTTState_Completed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion ....
        /// </summary>
        public static string ExtTTState_Connecting {
            get {
                return ResourceManager.GetString("ExtTTState_Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Estimation de la taille du flux ....
        /// </summary>
        public static string ExtTTState_EvaluatingStreamSize {
            get {
                return ResourceManager.GetString("ExtTTState_EvaluatingStreamSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Arrêté par l&apos;utilisateur.
        /// </summary>
        public static string ExtTTState_Stopped {
            get {
                return ResourceManager.GetString("ExtTTState_Stopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transfert.
        /// </summary>
        public static string ExtTTState_Transferring {
            get {
                return ResourceManager.GetString("ExtTTState_Transferring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En attente de début de l&apos;opération, caculation de la taille .
        /// </summary>
        public static string ExtTTState_Waiting {
            get {
                return ResourceManager.GetString("ExtTTState_Waiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En attente de flux....
        /// </summary>
        public static string ExtTTState_WaitingForStream {
            get {
                return ResourceManager.GetString("ExtTTState_WaitingForStream", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous n&apos;êtes pas connecté.
        /// </summary>
        public static string FacadeNotLoggedIn {
            get {
                return ResourceManager.GetString("FacadeNotLoggedIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Facebook.
        /// </summary>
        public static string Facebook {
            get {
                return ResourceManager.GetString("Facebook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;accès au fichier a été refusé.
        /// </summary>
        public static string FADE_FileAccessDenied {
            get {
                return ResourceManager.GetString("FADE_FileAccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;accès au fichier a été refusé.
        /// </summary>
        public static string FADE_FileAccessDenied1 {
            get {
                return ResourceManager.GetString("FADE_FileAccessDenied1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à l&apos;accès à la fonction a été refusé.
        /// </summary>
        public static string FADE_FunctionAccessDenied {
            get {
                return ResourceManager.GetString("FADE_FunctionAccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à l&apos;accès à la fonction a été refusé.
        /// </summary>
        public static string FADE_FunctionAccessDenied1 {
            get {
                return ResourceManager.GetString("FADE_FunctionAccessDenied1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier existe déjà dans le dossier de destination.
        /// </summary>
        public static string FAEE_FileAlreadyExists {
            get {
                return ResourceManager.GetString("FAEE_FileAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier existe déjà dans le dossier de destination.
        /// </summary>
        public static string FAEE_FileAlreadyExists1 {
            get {
                return ResourceManager.GetString("FAEE_FileAlreadyExists1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Questions fréquentes.
        /// </summary>
        public static string FAQHeader {
            get {
                return ResourceManager.GetString("FAQHeader", resourceCulture);
            }
        }
        
        public static string FAQMessage {
            get {
                return ResourceManager.GetString("FAQMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à AUtorisation rejetée..
        /// </summary>
        public static string FE_AccessDenied {
            get {
                return ResourceManager.GetString("FE_AccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le quota de compte a été dépassé. Pour libérer de l&apos;espace disque vous pouvez supprimer un fichier ou passer à un compte de niveau supérieur..
        /// </summary>
        public static string FE_AccountQuotaExceeded {
            get {
                return ResourceManager.GetString("FE_AccountQuotaExceeded", resourceCulture);
            }
        }
        
        public static string FE_AccountQuotaExceeded1 {
            get {
                return ResourceManager.GetString("FE_AccountQuotaExceeded1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il s&apos;est produit une erreur inattendue..
        /// </summary>
        public static string FE_Default {
            get {
                return ResourceManager.GetString("FE_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur.
        /// </summary>
        public static string FE_Error {
            get {
                return ResourceManager.GetString("FE_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier n&apos;a pas été trouvé.
        /// </summary>
        public static string FE_FileNotFound {
            get {
                return ResourceManager.GetString("FE_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier n&apos;a pas été trouvé.
        /// </summary>
        public static string FE_FileNotFound1 {
            get {
                return ResourceManager.GetString("FE_FileNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à un nom de fichier  n&apos;est pas valide.
        /// </summary>
        public static string FE_InvalidFileName {
            get {
                return ResourceManager.GetString("FE_InvalidFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin n&apos;est pas valide.
        /// </summary>
        public static string FE_InvalidPath {
            get {
                return ResourceManager.GetString("FE_InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin n&apos;est pas valide.
        /// </summary>
        public static string FE_InvalidPath1 {
            get {
                return ResourceManager.GetString("FE_InvalidPath1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le dossier parent n&apos;a pas été trouvé.
        /// </summary>
        public static string FE_ParentNotFound {
            get {
                return ResourceManager.GetString("FE_ParentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin est trop long..
        /// </summary>
        public static string FE_PathTooLong {
            get {
                return ResourceManager.GetString("FE_PathTooLong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le chemin est trop long..
        /// </summary>
        public static string FE_PathTooLong1 {
            get {
                return ResourceManager.GetString("FE_PathTooLong1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Utilisateur introuvable..
        /// </summary>
        public static string FE_UserNotFound {
            get {
                return ResourceManager.GetString("FE_UserNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier &apos;&apos;{0}&apos;&apos; existe déjà dans l&apos;emplacement.
        ///Pour sauvegarder le fichier vous devez changer son nom..
        /// </summary>
        public static string FileAlreadyExistWWW1 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW1", resourceCulture);
            }
        }
        
        public static string FileAlreadyExistWWW2 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarde de fichier.
        /// </summary>
        public static string FileBackup {
            get {
                return ResourceManager.GetString("FileBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etes-vous sûr de vouloir désactiver la sauvegarde de fichier ?.
        /// </summary>
        public static string FileBackupDisable {
            get {
                return ResourceManager.GetString("FileBackupDisable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une sauvegarde du fichier (ou file de sauvegarde) est un dossier complet qui contient les copies de vos fichiers et dossiers importants à un temps indiqué (quand la sauvegarde a été faite)..
        /// </summary>
        public static string FileBackupTooltip {
            get {
                return ResourceManager.GetString("FileBackupTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier de permissions de groupe.
        /// </summary>
        public static string FileGroupPermissions {
            get {
                return ResourceManager.GetString("FileGroupPermissions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Transfert du fichier incomplet.
        /// </summary>
        public static string FileIsUncompleted {
            get {
                return ResourceManager.GetString("FileIsUncompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Masque du fichier.
        /// </summary>
        public static string FileMask {
            get {
                return ResourceManager.GetString("FileMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à un fichier ou un répertoire avec &apos;&apos;{0}&apos;&apos; existe déjà dans le dossier de destination.
        /// </summary>
        public static string FileOrDirectoryAlreadyExists {
            get {
                return ResourceManager.GetString("FileOrDirectoryAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier permissions d&apos;autres membres.
        /// </summary>
        public static string FileOthersPermissions {
            get {
                return ResourceManager.GetString("FileOthersPermissions", resourceCulture);
            }
        }
    }
}
