#pragma warning disable 1591

namespace Languages {
    
    
    /// <summary>
    ///   Strongly-typed and parameterized string resources.
    /// </summary>
    public partial class ResourceFr {

        /// <summary>
        ///   Looks up a localized string similar to Pour retirer le fichier de l&apos;iBard, merci de valider cette opération dans &lt;b&gt;Fichiers&lt;/b&gt; -&gt; &lt;b&gt;Corbeille&lt;/b&gt;.
        /// </summary>
        public static string FileRemovalWarning {
            get {
                return ResourceManager.GetString("FileRemovalWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nouveau dossier.
        /// </summary>
        public static string FILES_CREATE_FOLDER_BUTTON {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_BUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Un dossier qui porte ce nom existe déjà. Vous pouvez taper un autre nom pour ce dossier, ou vous déplacer vers un autre emplacement et taper à nouveau le même nom.
        /// </summary>
        public static string FILES_CREATE_FOLDER_WARNING {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarde.
        /// </summary>
        public static string FilesBackup {
            get {
                return ResourceManager.GetString("FilesBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assistant de sauvegarde des fichiers.
        /// </summary>
        public static string FilesBackupWizardTitle {
            get {
                return ResourceManager.GetString("FilesBackupWizardTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fichiers/dossiers.
        /// </summary>
        public static string FilesFoldersGroup {
            get {
                return ResourceManager.GetString("FilesFoldersGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ouvrir le lien pour télécharger le fichier sélectionné.
        /// </summary>
        public static string FileSharingLinkTooltip {
            get {
                return ResourceManager.GetString("FileSharingLinkTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Le fichier est trop grand pour pouvoir être téléchargé..
        /// </summary>
        public static string FileSizeExceededExcepton {
            get {
                return ResourceManager.GetString("FileSizeExceededExcepton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assistant de synchronisation des fichiers.
        /// </summary>
        public static string FilesSynchronizationWizardTitle {
            get {
                return ResourceManager.GetString("FilesSynchronizationWizardTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transfers des fichiers.
        /// </summary>
        public static string FileTransfers {
            get {
                return ResourceManager.GetString("FileTransfers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il existe déjà un dossier portant le même nom que le fichier {0}.{1}Nous ne pouvons remplacer le dossier existant par ce fichier.
        /// </summary>
        public static string FileWithDirectoryOverwriteAttempt {
            get {
                return ResourceManager.GetString("FileWithDirectoryOverwriteAttempt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous devez remplir le champ.
        /// </summary>
        public static string FillInTheField {
            get {
                return ResourceManager.GetString("FillInTheField", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        public static string FilterLabelDetailsPanel {
            get {
                return ResourceManager.GetString("FilterLabelDetailsPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Un filtre avec ce nom est déjà utilisé.
        /// </summary>
        public static string FilterNameAlreadyExists {
            get {
                return ResourceManager.GetString("FilterNameAlreadyExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Le nom du filtre ne peut pas être vide.
        /// </summary>
        public static string FilterNameCannotBeNull {
            get {
                return ResourceManager.GetString("FilterNameCannotBeNull", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Créer des filtres pour contrôler les fichiers et dossiers à sauvegarder..
        /// </summary>
        public static string FiltersWorkspaceHeader {
            get {
                return ResourceManager.GetString("FiltersWorkspaceHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vous pouvez choisir des fichiers et des dossiers ou utilisez plutôt pour appliquer un modèle d&apos;articles à sauvegarder ou à exclure sur une base..
        /// </summary>
        public static string FiltersWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("FiltersWorkspaceSubHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terminé.
        /// </summary>
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le fichier ciblé au chemin &apos;{0}&apos; n&apos;existe pas..
        /// </summary>
        public static string FNFOSE_FileNotFound {
            get {
                return ResourceManager.GetString("FNFOSE_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le fichier ciblé n&apos;existe pas..
        /// </summary>
        public static string FNFOSE_FileNotFound1 {
            get {
                return ResourceManager.GetString("FNFOSE_FileNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode de partage FTP.
        /// </summary>
        public static string FolderActionFtpShare {
            get {
                return ResourceManager.GetString("FolderActionFtpShare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nom du dossier.
        /// </summary>
        public static string FolderName {
            get {
                return ResourceManager.GetString("FolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le chemin du dossier est invalide.
        /// </summary>
        public static string FolderPathIsInvalid {
            get {
                return ResourceManager.GetString("FolderPathIsInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ouvrir le lien pour télécharger le dossier sélectionné.
        /// </summary>
        public static string FolderSharingLinkTooltip {
            get {
                return ResourceManager.GetString("FolderSharingLinkTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activer la vérification des hash (plus d&apos;options, moins de stockage).
        /// </summary>
        public static string ForceHashsumCheckboxText {
            get {
                return ResourceManager.GetString("ForceHashsumCheckboxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force le VSS.
        /// </summary>
        public static string ForceVSS {
            get {
                return ResourceManager.GetString("ForceVSS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Forcer VSS (peut provoquer le blocage du système).
        /// </summary>
        public static string ForceVSSCheckboxText {
            get {
                return ResourceManager.GetString("ForceVSSCheckboxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Si vous ne connaissez pas cette clé de cryptage précédente, nous ne pourrons pas restaurer vos fichiers précédents en raison d&apos;un problème de vérification de hachage. .
        /// </summary>
        public static string ForgetCypherKeyWarnInfo {
            get {
                return ResourceManager.GetString("ForgetCypherKeyWarnInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous avez été ajouté en tant que propriétaire de partage FTP pour le dossier {0}.
        /// </summary>
        public static string FPF_Added {
            get {
                return ResourceManager.GetString("FPF_Added", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chemin d&apos;accès local.
        /// </summary>
        public static string FPF_LocalPathLabel {
            get {
                return ResourceManager.GetString("FPF_LocalPathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nom du dossier.
        /// </summary>
        public static string FPF_NameLabel {
            get {
                return ResourceManager.GetString("FPF_NameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chemin d&apos;accès à distance.
        /// </summary>
        public static string FPF_RemotePathLabel {
            get {
                return ResourceManager.GetString("FPF_RemotePathLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchroniser les versions.
        /// </summary>
        public static string FPF_VersionNumberColumnName {
            get {
                return ResourceManager.GetString("FPF_VersionNumberColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to De l&apos;heure.
        /// </summary>
        public static string FromTime {
            get {
                return ResourceManager.GetString("FromTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il y a un conflit concernant les sizes des fichiers. Les fichiers ne doivent pas dépasser la limite de {0}..
        /// </summary>
        public static string FSE_OverflowException {
            get {
                return ResourceManager.GetString("FSE_OverflowException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il y a un conflit concernant les sizes des fichiers. Les fichiers ne doivent pas dépasser la limite de {0}..
        /// </summary>
        public static string FSE_OverflowException1 {
            get {
                return ResourceManager.GetString("FSE_OverflowException1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ajout du fichier empêché.
        /// </summary>
        public static string FSM_CannotAddFile {
            get {
                return ResourceManager.GetString("FSM_CannotAddFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Écrasement de répertoire empêché.
        /// </summary>
        public static string FSM_CannotOverwriteFolder {
            get {
                return ResourceManager.GetString("FSM_CannotOverwriteFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossible de redémarrer la tache sélectionnée.
        /// </summary>
        public static string FSM_CannotRestartTransfer {
            get {
                return ResourceManager.GetString("FSM_CannotRestartTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Synchronization impossible.
        /// </summary>
        public static string FSM_CannotSynchronize {
            get {
                return ResourceManager.GetString("FSM_CannotSynchronize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il existe déjà un fichier portant le même nom dans la même sauvegarde locale.
        /// </summary>
        public static string FSM_FileExistsOnLocalFS {
            get {
                return ResourceManager.GetString("FSM_FileExistsOnLocalFS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fichier / dossier non trouvé.
        /// </summary>
        public static string FSM_FileNotFound {
            get {
                return ResourceManager.GetString("FSM_FileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vous souhaitez déplacer la sélection sur elle-même. Seul le premier élément de la sélection sera déplacé.
        /// </summary>
        public static string FSM_MovingToItself {
            get {
                return ResourceManager.GetString("FSM_MovingToItself", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to La destination est le répertoire partagé d&apos;un autre utilisateur.
        /// </summary>
        public static string FSM_MovingToOthersSharedDirectory {
            get {
                return ResourceManager.GetString("FSM_MovingToOthersSharedDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous souhaitez vous déplacer vers l&apos;un des sous-répertoires de la sélection.
        /// </summary>
        public static string FSM_MovingToSubdirectory {
            get {
                return ResourceManager.GetString("FSM_MovingToSubdirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Déplacement vers un sous-répertoire empêché.
        /// </summary>
        public static string FSM_MovingToSubdirectory1 {
            get {
                return ResourceManager.GetString("FSM_MovingToSubdirectory1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Écraser les éléments de différent types empêché.
        /// </summary>
        public static string FSM_OverwritngIncompatibleElement {
            get {
                return ResourceManager.GetString("FSM_OverwritngIncompatibleElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le parent n&apos;est pas trouvé.
        /// </summary>
        public static string FSM_ParentNotFound {
            get {
                return ResourceManager.GetString("FSM_ParentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le parent cible n&apos;est pas trouvé..
        /// </summary>
        public static string FSM_ParentNotFoundException2 {
            get {
                return ResourceManager.GetString("FSM_ParentNotFoundException2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le parent source est introuvable.
        /// </summary>
        public static string FSM_SourceParentNotFound {
            get {
                return ResourceManager.GetString("FSM_SourceParentNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action de transfert non prise en charge.
        /// </summary>
        public static string FSM_UnsupportedTransferAction {
            get {
                return ResourceManager.GetString("FSM_UnsupportedTransferAction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Détails de l&apos;autorisation.
        /// </summary>
        public static string FTP_Credentials {
            get {
                return ResourceManager.GetString("FTP_Credentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Détails d&apos;autorisation non valides. Erreur 500 du serveur.
        /// </summary>
        public static string FTP_InvalidCredentials {
            get {
                return ResourceManager.GetString("FTP_InvalidCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le chemin du serveur n&apos;est pas valide.
        /// </summary>
        public static string FTP_InvalidPath {
            get {
                return ResourceManager.GetString("FTP_InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le chemin du serveur est introuvable.
        /// </summary>
        public static string FTP_PathNotFound {
            get {
                return ResourceManager.GetString("FTP_PathNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tâche FTP.
        /// </summary>
        public static string FTP_TaskType {
            get {
                return ResourceManager.GetString("FTP_TaskType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Êtes-vous sûr de vouloir supprimer cet utilisateur FTP.
        /// </summary>
        public static string FtpDeleteUserConfirmation {
            get {
                return ResourceManager.GetString("FtpDeleteUserConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cela supprimera l&apos;utilisateur and le dossier partagé associé.
        /// </summary>
        public static string FtpDeleteUserExplanation {
            get {
                return ResourceManager.GetString("FtpDeleteUserExplanation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to FTPS chiffre les identifiants et les données lors de leur transfert sur le réseau. Beaucoups de clients FTP ne prennent pas encore en charge le FTPS.
        /// </summary>
        public static string FtpFtpsInfo {
            get {
                return ResourceManager.GetString("FtpFtpsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTPS (FTP over SSL).
        /// </summary>
        public static string FtpFtpsLabel {
            get {
                return ResourceManager.GetString("FtpFtpsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L’activation du mode sûr entraînera le serveur FTP ne peut acceptera que le mode sécurisé. Tenez-vous au courant des enregistrements et de l’utilisation de votre client FTPExpress.
        /// </summary>
        public static string FtpFtpsWarning {
            get {
                return ResourceManager.GetString("FtpFtpsWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serveur FTP.
        /// </summary>
        public static string FtpLinkText {
            get {
                return ResourceManager.GetString("FtpLinkText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Votre serveur FTP est éteint. Il y aura peut-être une pause de quelques secondes entre la fermeture des ports ouvert et l’affichage ici.
        /// </summary>
        public static string FtpOffWarning {
            get {
                return ResourceManager.GetString("FtpOffWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Les clients doivent supporter le mode FTPS actif. [En savoir plus].
        /// </summary>
        public static string FtpPassiveModeFtpsInfo {
            get {
                return ResourceManager.GetString("FtpPassiveModeFtpsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mauvais mot de passe.
        /// </summary>
        public static string FtpPasswordError {
            get {
                return ResourceManager.GetString("FtpPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le serveur FTP est hors-ligne.
        /// </summary>
        public static string FtpServerOff {
            get {
                return ResourceManager.GetString("FtpServerOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le serveur FTP est en-ligne.
        /// </summary>
        public static string FtpServerOn {
            get {
                return ResourceManager.GetString("FtpServerOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partager l&apos;accès avec le serveur FTP.
        /// </summary>
        public static string FtpSharingHeader {
            get {
                return ResourceManager.GetString("FtpSharingHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ajouter un compte FTP.
        /// </summary>
        public static string FtpUserAdd {
            get {
                return ResourceManager.GetString("FtpUserAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifier les détails de l&apos;utilisateur.
        /// </summary>
        public static string FtpUserEditHeader {
            get {
                return ResourceManager.GetString("FtpUserEditHeader", resourceCulture);
            }
        }
       
        /// <summary>
        ///   Looks up a localized string similar to Les noms d&apos;utilisateur FTP peuvent contenir uniquement les caractères suivants: a-z A-Z 0-9.-_.
        /// </summary>
        public static string FtpUsernameCharError {
            get {
                return ResourceManager.GetString("FtpUsernameCharError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autres utilisateurs FTP.
        /// </summary>
        public static string FtpUsers {
            get {
                return ResourceManager.GetString("FtpUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le nom d&apos;utilisateur FTP existe déjà. Les noms d&apos;utilisateur FTP ne sont pas sensibles à la casse. Par exemple, John et john sont considérés comme le même nom d&apos;utilisateur.
        /// </summary>
        public static string FtpUsersAddedError {
            get {
                return ResourceManager.GetString("FtpUsersAddedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il n&apos;y a pas d&apos;utilisateurs FTP..
        /// </summary>
        public static string FtpUsersEmpty {
            get {
                return ResourceManager.GetString("FtpUsersEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il n&apos;y a pas d&apos;utilisateurs FTP qui correspondent à votre requête.
        /// </summary>
        public static string FtpUsersNoMatch {
            get {
                return ResourceManager.GetString("FtpUsersNoMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complète.
        /// </summary>
        public static string Full {
            get {
                return ResourceManager.GetString("Full", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chemin d&apos;accès à la partition complète de la base de données.
        /// </summary>
        public static string FullDBBackupPath {
            get {
                return ResourceManager.GetString("FullDBBackupPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Une restauration est actuellement en cours.
        /// </summary>
        public static string FullRestoreInProgress {
            get {
                return ResourceManager.GetString("FullRestoreInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vous avez atteint la limite pour l&apos;utilisation de cette fonctionnalité.
        /// </summary>
        public static string FunctionLimitReached {
            get {
                return ResourceManager.GetString("FunctionLimitReached", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cette fonctionnalité est toujours disponible. Vous pouvez vous inscrire d’un nouveau pour profiter de cette fonctionnalité..
        /// </summary>
        public static string FunctionUnavailableChangePlan {
            get {
                return ResourceManager.GetString("FunctionUnavailableChangePlan", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cette fonctionnalité n’est plus disponible.
        /// </summary>
        public static string FunctionUnavailableError {
            get {
                return ResourceManager.GetString("FunctionUnavailableError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le fichier est sous contrôle de version..
        /// </summary>
        public static string FUVC_FileUnderVersionControlException {
            get {
                return ResourceManager.GetString("FUVC_FileUnderVersionControlException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to La version cible {0} n&apos;existe pas..
        /// </summary>
        public static string FVNFOSE_VersionNotFound {
            get {
                return ResourceManager.GetString("FVNFOSE_VersionNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossible de réaffecter l&apos;identifiant pour l&apos;instance {0}..
        /// </summary>
        public static string FW_CannotReassignId {
            get {
                return ResourceManager.GetString("FW_CannotReassignId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le chemin d&apos;accès à parcourir n&apos;existe pas.
        /// </summary>
        public static string FW_FileNotFound {
            get {
                return ResourceManager.GetString("FW_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le client est dans un état de récupération inconnu..
        /// </summary>
        public static string FW_UnknownRecoveryState {
            get {
                return ResourceManager.GetString("FW_UnknownRecoveryState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le client est dans un état de récupération inconnu : {0}..
        /// </summary>
        public static string FW_UnknownRecoveryState1 {
            get {
                return ResourceManager.GetString("FW_UnknownRecoveryState1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le client est dans un état inconnu.
        /// </summary>
        public static string FW_UnknownStatus {
            get {
                return ResourceManager.GetString("FW_UnknownStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le client est dans un état inconnu : {0}..
        /// </summary>
        public static string FW_UnknownStatus1 {
            get {
                return ResourceManager.GetString("FW_UnknownStatus1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration générale.
        /// </summary>
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Générale.
        /// </summary>
        public static string General1 {
            get {
                return ResourceManager.GetString("General1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options générales.
        /// </summary>
        public static string GeneralOptions {
            get {
                return ResourceManager.GetString("GeneralOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Générer une nouvelle clé de cryptage.
        /// </summary>
        public static string GenerateCypherKeyText {
            get {
                return ResourceManager.GetString("GenerateCypherKeyText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Générer le lien.
        /// </summary>
        public static string GenerateLink {
            get {
                return ResourceManager.GetString("GenerateLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Générer mon mot de passe.
        /// </summary>
        public static string GeneratePassword {
            get {
                return ResourceManager.GetString("GeneratePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go.
        /// </summary>
        public static string GigabytesAbbrev {
            get {
                return ResourceManager.GetString("GigabytesAbbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aller au dossier précédent.
        /// </summary>
        public static string GoToPreviousFolder {
            get {
                return ResourceManager.GetString("GoToPreviousFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aller sur le site Web.
        /// </summary>
        public static string GotoWWW {
            get {
                return ResourceManager.GetString("GotoWWW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fichiers image.
        /// </summary>
        public static string GraphicFiles {
            get {
                return ResourceManager.GetString("GraphicFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groupe.
        /// </summary>
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enregistrements de groupe.
        /// </summary>
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Démarrage de l&apos;interface graphique...
        /// </summary>
        public static string GuiInitializationSplashText {
            get {
                return ResourceManager.GetString("GuiInitializationSplashText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bonjour.
        /// </summary>
        public static string HelloInvocation {
            get {
                return ResourceManager.GetString("HelloInvocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bienvenue à l&apos;assistant d&apos;aide. Cet assistant vous aide à résoudre des situations que vous pourriez rencontrer lors de l&apos;utilisation de MyDataCenter. Sélectionnez la bonne option et cliquez sur Suivant pour continuer.
        /// </summary>
        public static string HelpInfo1 {
            get {
                return ResourceManager.GetString("HelpInfo1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nous ne pouvons pas résoudre votre problème? Ouvrir une session à l&apos;aide. L&apos;agent de service on Help vous aidera à résoudre votre problème.
        /// </summary>
        public static string HelpInfo2 {
            get {
                return ResourceManager.GetString("HelpInfo2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aide.
        /// </summary>
        public static string HelpWorkspaceHeader {
            get {
                return ResourceManager.GetString("HelpWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utilisez l&apos;une des options suivantes pour obtenir de l&apos;aide.
        /// </summary>
        public static string HelpWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("HelpWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Les fichiers cachés ne sont pas autorisés à la sauvegarde.
        /// </summary>
        public static string HiddenFilesDeny {
            get {
                return ResourceManager.GetString("HiddenFilesDeny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Masquer la fenêtre.
        /// </summary>
        public static string HideWindow {
            get {
                return ResourceManager.GetString("HideWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sélectionner la tâche.
        /// </summary>
        public static string HistoryEntityDateCouplerDetailsPanel {
            get {
                return ResourceManager.GetString("HistoryEntityDateCouplerDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Historique.
        /// </summary>
        public static string HistoryLabelDetailsPanel {
            get {
                return ResourceManager.GetString("HistoryLabelDetailsPanel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hôte.
        /// </summary>
        public static string Host {
            get {
                return ResourceManager.GetString("Host", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to votre iBard.
        /// </summary>
        public static string GalraRixDrive {
            get {
                return ResourceManager.GetString("GalraRixDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iBard.
        /// </summary>
        public static string IBardDrive {
            get {
                return ResourceManager.GetString("IBardDrive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le chemin choisi {0} n&apos;existe pas. Veuillez le changer.
        /// </summary>
        public static string IBardPathNotExist {
            get {
                return ResourceManager.GetString("IBardPathNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Identifiant.
        /// </summary>
        public static string IBLogin {
            get {
                return ResourceManager.GetString("IBLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mot de passe.
        /// </summary>
        public static string IBPassword {
            get {
                return ResourceManager.GetString("IBPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID.
        /// </summary>
        public static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossible de se connecter à l&apos;agent. Vérifiez l&apos;état de l&apos;agent..
        /// </summary>
        public static string IE_BasicMessage {
            get {
                return ResourceManager.GetString("IE_BasicMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossible de se connecter à l&apos;agent. Vérifiez l&apos;état de l&apos;agent..
        /// </summary>
        public static string IE_BasicMessage1 {
            get {
                return ResourceManager.GetString("IE_BasicMessage1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Une erreur interne a eu lieu. Les détails sont indiqués ci-dessous:.
        /// </summary>
        public static string IE_InternalError {
            get {
                return ResourceManager.GetString("IE_InternalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to La sauvegarde des Fichiers Temporaires n&apos;est pas autorisée.
        /// </summary>
        public static string IETempBackupDeny {
            get {
                return ResourceManager.GetString("IETempBackupDeny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarder tout.
        /// </summary>
        public static string IfDifferentialDBBackupNotPossibleDoFull {
            get {
                return ResourceManager.GetString("IfDifferentialDBBackupNotPossibleDoFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passer la sauvegarde.
        /// </summary>
        public static string IfDifferentialDBBackupNotPossibleSkip {
            get {
                return ResourceManager.GetString("IfDifferentialDBBackupNotPossibleSkip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignorer.
        /// </summary>
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le fichier n&apos;existe pas..
        /// </summary>
        public static string ILM_FileNotExist {
            get {
                return ResourceManager.GetString("ILM_FileNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incluant.
        /// </summary>
        public static string Including {
            get {
                return ResourceManager.GetString("Including", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Votre iBard s&apos;est arrêté.
        ///
        ///Veuillez vous conserver une application de logiciel dans votre email.
        ///
        ///Si le problème persiste, vous pouvez nous contacter pour résoudre le problème..
        /// </summary>
        public static string IncompatibleFamilyInfo {
            get {
                return ResourceManager.GetString("IncompatibleFamilyInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Partager un fichier / dossier.
        /// </summary>
        public static string IncompleteFile {
            get {
                return ResourceManager.GetString("IncompleteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ce fichier a un statut inconnu. Vous ne pouvez pas ouvrir les propriétés..
        /// </summary>
        public static string IncompleteFileOwnedByUserInProperties {
            get {
                return ResourceManager.GetString("IncompleteFileOwnedByUserInProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ce fichier dispose d&apos;un statut non dflini. Vous ne pouvez pas ouvrir les proprits..
        /// </summary>
        public static string IncompleteFileSharedToUserInProperties {
            get {
                return ResourceManager.GetString("IncompleteFileSharedToUserInProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plusieurs des fichiers que vous avez choisis ne sont pas tous complets. Le partage n&apos;est donc pas encore possible pour l&apos;ensemble. Veuillez essayer de partager ultérieurement..
        /// </summary>
        public static string IncompleteMultipleFilesInformation {
            get {
                return ResourceManager.GetString("IncompleteMultipleFilesInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ce fichier dispose d&apos;un statut non dflini - ce qui signifie que vous ne pouvez pas encore le partager. Veuillez essayer de partager ultérieurement..
        /// </summary>
        public static string IncompleteSingleFileInformation {
            get {
                return ResourceManager.GetString("IncompleteSingleFileInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mise à niveau en version majeure {0}. [En savoir plus].
        /// </summary>
        public static string InstallMajorVersion {
            get {
                return ResourceManager.GetString("InstallMajorVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nom de l&apos;ordinateur invalide.
        /// </summary>
        public static string InvalidComputerName {
            get {
                return ResourceManager.GetString("InvalidComputerName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string InvitaionType {
            get {
                return ResourceManager.GetString("InvitaionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aperçu de l&apos;invitation {0}.
        /// </summary>
        public static string InvitationPreview {
            get {
                return ResourceManager.GetString("InvitationPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous n&apos;avez pas indiqué de destinataire ou l&apos;adresse e-mail est invalide.
        /// </summary>
        public static string InvitationRecipientNotSetOrIncorrectInfo {
            get {
                return ResourceManager.GetString("InvitationRecipientNotSetOrIncorrectInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inviter des amis.
        /// </summary>
        public static string InviteFriend {
            get {
                return ResourceManager.GetString("InviteFriend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versioning est {0}.
        /// </summary>
        public static string IsVersioning {
            get {
                return ResourceManager.GetString("IsVersioning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le statut de la clé de cryptage est {0}..
        /// </summary>
        public static string KeyStatusPhrase {
            get {
                return ResourceManager.GetString("KeyStatusPhrase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Important !.
        /// </summary>
        public static string KGENF_Title {
            get {
                return ResourceManager.GetString("KGENF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Important !.
        /// </summary>
        public static string KGENF_Title1 {
            get {
                return ResourceManager.GetString("KGENF_Title1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to C&apos;est très important pour nous de ne pas stocker de clés de cryptage sur nos serveurs. Vous seulement avez le contrôle total sur vos données cryptées. Veuillez vous assurer de prendre soin de vos propres clés de cryptage . .
        /// </summary>
        public static string KGENF_Warning {
            get {
                return ResourceManager.GetString("KGENF_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ko..
        /// </summary>
        public static string KilobytesAbbrev {
            get {
                return ResourceManager.GetString("KilobytesAbbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message d&apos;erreur:.
        /// </summary>
        public static string L_ErrorMsg {
            get {
                return ResourceManager.GetString("L_ErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exception de thread.
        /// </summary>
        public static string L_ThreadException {
            get {
                return ResourceManager.GetString("L_ThreadException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type: {0}.
        /// </summary>
        public static string L_Type {
            get {
                return ResourceManager.GetString("L_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}:
        ///Message: {3}
        ///Généré le {1} par {2}        {4}.
        /// </summary>
        public static string L_TypeToString {
            get {
                return ResourceManager.GetString("L_TypeToString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il se peut que vous ne disposez pas des permissions nécessaires pour accéder à ce fichier ou ce dossier, veuillez vérifier vos permissions..
        /// </summary>
        public static string LackOfPermissionsInfo {
            get {
                return ResourceManager.GetString("LackOfPermissionsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Langue.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dernière sauvegarde.
        /// </summary>
        public static string LastBackup {
            get {
                return ResourceManager.GetString("LastBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to En savoir plus.
        /// </summary>
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous ne pouvez pas enlever ce profil située parce que il est actuellement utilisé. Cliquez sur le bouton {0} et essayez à nouveau..
        /// </summary>
        public static string LF_CantRemoveLoggedUser {
            get {
                return ResourceManager.GetString("LF_CantRemoveLoggedUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Créer un nouveau Compte.
        /// </summary>
        public static string LF_CreateAccountButtonText {
            get {
                return ResourceManager.GetString("LF_CreateAccountButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utilisez par défaut mon compte ci-dessus et commencer à vous connecter automatiquement le MyDataCenter au démarrage..
        /// </summary>
        public static string LF_DefaultProfileCheckBox {
            get {
                return ResourceManager.GetString("LF_DefaultProfileCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sélectionnez le compte à utiliser pour se connecter à votre réseau sécurisé au sein de MyDataCenter..
        /// </summary>
        public static string LF_DefaultText {
            get {
                return ResourceManager.GetString("LF_DefaultText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supprimer le profil.
        /// </summary>
        public static string LF_DeleteProfile {
            get {
                return ResourceManager.GetString("LF_DeleteProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vos informations d&apos;identification sont manquantes ou invalides. Veuillez réessayer..
        /// </summary>
        public static string LF_LoginFailedMessage {
            get {
                return ResourceManager.GetString("LF_LoginFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connexion.
        /// </summary>
        public static string LF_LogOnButtonText {
            get {
                return ResourceManager.GetString("LF_LogOnButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mot de passe.
        /// </summary>
        public static string LF_PasswordLabelText {
            get {
                return ResourceManager.GetString("LF_PasswordLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous avez déjà un compte? Veuillez vous connecter d&apos;abord..
        /// </summary>
        public static string LF_RegisterIntro {
            get {
                return ResourceManager.GetString("LF_RegisterIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mémoriser mon mot de passe.
        /// </summary>
        public static string LF_RememberPasswordCheckBox {
            get {
                return ResourceManager.GetString("LF_RememberPasswordCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Récupérer votre mot de passe.
        /// </summary>
        public static string LF_RetrievePasswordButtonText {
            get {
                return ResourceManager.GetString("LF_RetrievePasswordButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exécuter MyDataCenter sur démarrage de Windows.
        /// </summary>
        public static string LF_RunAtStartupCheckBox {
            get {
                return ResourceManager.GetString("LF_RunAtStartupCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plus d&apos;options.
        /// </summary>
        public static string LF_SettingsText {
            get {
                return ResourceManager.GetString("LF_SettingsText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OwnCloud est votre propre cloud privé. Vous pouvez en savoir plus sur OwnCloud en general sur la base de connaissances du web info.owncloud.org..
        /// </summary>
        public static string LF_Text {
            get {
                return ResourceManager.GetString("LF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bienvenue à l&apos;OwnCloud.
        /// </summary>
        public static string LF_Title {
            get {
                return ResourceManager.GetString("LF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Votre nom d&apos;utilisateur.
        /// </summary>
        public static string LF_UserNameLabelText {
            get {
                return ResourceManager.GetString("LF_UserNameLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adresse.
        /// </summary>
        public static string LFMC_Address {
            get {
                return ResourceManager.GetString("LFMC_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L&apos;élément existe déjà.
        /// </summary>
        public static string LFS_ElementAlreadyExist {
            get {
                return ResourceManager.GetString("LFS_ElementAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interdit pour l&apos;élément sauvegardé.
        /// </summary>
        public static string LFS_ForbidenForBackuped {
            get {
                return ResourceManager.GetString("LFS_ForbidenForBackuped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opération impossible à cause des attributs d&apos;élément inattendu. Vérifier que le fichier ne soit pas un lien symbolique.
        /// </summary>
        public static string LFS_IncompatibleElement {
            get {
                return ResourceManager.GetString("LFS_IncompatibleElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string for the help e-mail address.
        /// </summary>
        public static string LINK_HelpEMail {
            get {
                return ResourceManager.GetString("LINK_HelpEMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Liste des bases de données en cours.
        /// </summary>
        public static string ListingServerDatabasesInProgress {
            get {
                return ResourceManager.GetString("ListingServerDatabasesInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Téléchargement est en attente de traitement.
        /// </summary>
        public static string LMFC_AutoStatusText {
            get {
                return ResourceManager.GetString("LMFC_AutoStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegardé.
        /// </summary>
        public static string LMFC_BackupColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_BackupColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarder vers MyDataCenter.
        /// </summary>
        public static string LMFC_BackupToIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_BackupToIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarder le chemin local dans lequel le fichier / le dossier existe dans votre MyDataCenter.
        /// </summary>
        public static string LMFC_BackupToIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_BackupToIBardToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossible d&apos;ouvrir le chemin choisi.
        /// </summary>
        public static string LMFC_CannotOpenPath {
            get {
                return ResourceManager.GetString("LMFC_CannotOpenPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarde est en attente de traitement.
        /// </summary>
        public static string LMFC_CopyStatusText {
            get {
                return ResourceManager.GetString("LMFC_CopyStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarder vers MyDataCenter.
        /// </summary>
        public static string LMFC_CopyToIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_CopyToIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarder le chemin local dans lequel le fichier / le dossier existe dans votre MyDataCenter.
        /// </summary>
        public static string LMFC_CopyToIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_CopyToIBardToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aller au dossier parent.
        /// </summary>
        public static string LMFC_GoToParentDirectory {
            get {
                return ResourceManager.GetString("LMFC_GoToParentDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nom.
        /// </summary>
        public static string LMFC_NameColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_NameColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suppression est en attente de traitement.
        /// </summary>
        public static string LMFC_ProcessingStatusText {
            get {
                return ResourceManager.GetString("LMFC_ProcessingStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supprimer de MyDataCenter.
        /// </summary>
        public static string LMFC_RemoveFromIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_RemoveFromIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarder le chemin local dans lequel le fichier / le dossier doit être enlevé de votre MyDataCenter..
        /// </summary>
        public static string LMFC_RemoveFromIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_RemoveFromIBardToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Taille.
        /// </summary>
        public static string LMFC_SizeColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_SizeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sauvegarder vers MyDataCenter.
        /// </summary>
        public static string LMFC_SynchronizeToIBardLabel {
            get {
                return ResourceManager.GetString("LMFC_SynchronizeToIBardLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Téléchargement le chemin local dans lequel le fichier / le dossier existe dans votre MyDataCenter.
        /// </summary>
        public static string LMFC_SynchronizeToIBardToolTip {
            get {
                return ResourceManager.GetString("LMFC_SynchronizeToIBardToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string LMFC_TypeColumnHeader {
            get {
                return ResourceManager.GetString("LMFC_TypeColumnHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Statut inconnu.
        /// </summary>
        public static string LMFC_UnknownStatusText {
            get {
                return ResourceManager.GetString("LMFC_UnknownStatusText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Charger.
        /// </summary>
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le fichier n&apos;existe pas dans le chemin local:.
        /// </summary>
        public static string LocalFileNotFoundUnderPathException {
            get {
                return ResourceManager.GetString("LocalFileNotFoundUnderPathException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to La Localisation.
        /// </summary>
        public static string Localization {
            get {
                return ResourceManager.GetString("Localization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verrouillage de la base de données.
        /// </summary>
        public static string LockingDatabaseInProgress {
            get {
                return ResourceManager.GetString("LockingDatabaseInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le mot de passe a expiré.
        /// </summary>
        public static string LOE_AccountExpired {
            get {
                return ResourceManager.GetString("LOE_AccountExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le compte n&apos;est pas actif.
        /// </summary>
        public static string LOE_AccountNotActivated {
            get {
                return ResourceManager.GetString("LOE_AccountNotActivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le compte n&apos;est pas actif.
        /// </summary>
        public static string LOE_AccountNotActivated1 {
            get {
                return ResourceManager.GetString("LOE_AccountNotActivated1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossible de trouver le compte.
        /// </summary>
        public static string LOE_AccountNotFound {
            get {
                return ResourceManager.GetString("LOE_AccountNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossible de trouver le compte.
        /// </summary>
        public static string LOE_AccountNotFound1 {
            get {
                return ResourceManager.GetString("LOE_AccountNotFound1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ouverture de session erreur.
        /// </summary>
        public static string LOE_Default {
            get {
                return ResourceManager.GetString("LOE_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login ou mot de passe incorrect.
        /// </summary>
        public static string LOE_IncorectLoginOrPassword {
            get {
                return ResourceManager.GetString("LOE_IncorectLoginOrPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login incorrect.
        /// </summary>
        public static string LOE_IncorrectLogin {
            get {
                return ResourceManager.GetString("LOE_IncorrectLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mot de passe incorrect.
        /// </summary>
        public static string LOE_IncorrectPassword {
            get {
                return ResourceManager.GetString("LOE_IncorrectPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to La session est incorrecte.
        /// </summary>
        public static string LOE_IncorrectSid {
            get {
                return ResourceManager.GetString("LOE_IncorrectSid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to La session est incorrecte.
        /// </summary>
        public static string LOE_IncorrectSid1 {
            get {
                return ResourceManager.GetString("LOE_IncorrectSid1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to La session n&apos;est pas valide.
        /// </summary>
        public static string LOE_InvalidSession {
            get {
                return ResourceManager.GetString("LOE_InvalidSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le contrat de licence n&apos;est pas accepté.
        /// </summary>
        public static string LOE_LicenceNotAccepted {
            get {
                return ResourceManager.GetString("LOE_LicenceNotAccepted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Le contrat de licence n&apos;est pas accepté.
        /// </summary>
        public static string LOE_LicenceNotAccepted1 {
            get {
                return ResourceManager.GetString("LOE_LicenceNotAccepted1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problème de récupération de session.
        /// </summary>
        public static string LOE_LogOnError {
            get {
                return ResourceManager.GetString("LOE_LogOnError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L&apos;adresse MAC est déjà utilisé.
        /// </summary>
        public static string LOE_SidAlreadyRegistered {
            get {
                return ResourceManager.GetString("LOE_SidAlreadyRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L&apos;adresse MAC est déjà utilisé.
        /// </summary>
        public static string LOE_SidAlreadyRegistered1 {
            get {
                return ResourceManager.GetString("LOE_SidAlreadyRegistered1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous avez dépassé le nombre maximum d&apos;ordinateurs autorisés.
        /// </summary>
        public static string LOE_SidNumberExceed {
            get {
                return ResourceManager.GetString("LOE_SidNumberExceed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vous avez dépassé le nombre maximum d&apos;ordinateurs autorisés.
        /// </summary>
        public static string LOE_SidNumberExceed1 {
            get {
                return ResourceManager.GetString("LOE_SidNumberExceed1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connexion en cours dans votre navigateur par défaut.
        /// </summary>
        public static string LOF_ErrorOpeningBrowser {
            get {
                return ResourceManager.GetString("LOF_ErrorOpeningBrowser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to - connexion par défaut.
        /// </summary>
        public static string LOF_ListDefaultProfilePostfix {
            get {
                return ResourceManager.GetString("LOF_ListDefaultProfilePostfix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Démarrage de l&apos;application...
        /// </summary>
        public static string LoggingSplashText {
            get {
                return ResourceManager.GetString("LoggingSplashText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
    }
}
