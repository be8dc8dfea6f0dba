namespace Languages {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la recherche de chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou recréez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class ResourceFr {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceFr() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Languages.ResourceFr", typeof(ResourceFr).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;accès aux fichiers source est refusé.
        /// </summary>
        public static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à &lt;A Account&gt;Compte&lt;/A&gt;.
        /// </summary>
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Service bloqué.
        /// </summary>
        public static string AccountBlockedHeader {
            get {
                return ResourceManager.GetString("AccountBlockedHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le compte a été créé.
        /// </summary>
        public static string AccountCreated {
            get {
                return ResourceManager.GetString("AccountCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le compte a expiré.
        /// </summary>
        public static string AccountExpiredException {
            get {
                return ResourceManager.GetString("AccountExpiredException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Informations sur le compte.
        /// </summary>
        public static string AccountInfo {
            get {
                return ResourceManager.GetString("AccountInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le compte n&apos;a pas encore été activé.  Veuillez confirmer dans votre boîte mail la création du compte avec l&apos;e-mail envoyé..
        /// </summary>
        public static string AccountNotActivatedException {
            get {
                return ResourceManager.GetString("AccountNotActivatedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le compte n&apos;a pas été créé.
        ///Vous ne disposez pas du droit nécessaire pour la création d&apos;un compte. Rapprochez vous de la personne en charge du paramétrage du logiciel..
        /// </summary>
        public static string AccountNotCreated {
            get {
                return ResourceManager.GetString("AccountNotCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Préférences du compte.
        /// </summary>
        public static string AccountSettings {
            get {
                return ResourceManager.GetString("AccountSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Service suspendu.
        /// </summary>
        public static string AccountSuspendedHeader {
            get {
                return ResourceManager.GetString("AccountSuspendedHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Abonnement.
        /// </summary>
        public static string AccountType {
            get {
                return ResourceManager.GetString("AccountType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fin du compte.
        /// </summary>
        public static string AccountValidTo {
            get {
                return ResourceManager.GetString("AccountValidTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Archivage.
        /// </summary>
        public static string ACT_Archivization {
            get {
                return ResourceManager.GetString("ACT_Archivization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Copie de sauvegarde.
        /// </summary>
        public static string ACT_Copy {
            get {
                return ResourceManager.GetString("ACT_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Récupération des données.
        /// </summary>
        public static string ACT_Restore {
            get {
                return ResourceManager.GetString("ACT_Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation.
        /// </summary>
        public static string ACT_Synchronization {
            get {
                return ResourceManager.GetString("ACT_Synchronization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter.
        /// </summary>
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter une configuration de base de données.
        /// </summary>
        public static string AddDatabasesConfiguration {
            get {
                return ResourceManager.GetString("AddDatabasesConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter des fichiers...
        /// </summary>
        public static string AddFiles {
            get {
                return ResourceManager.GetString("AddFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter un filtre.
        /// </summary>
        public static string AddFilter {
            get {
                return ResourceManager.GetString("AddFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter des dossiers...
        /// </summary>
        public static string AddFolder {
            get {
                return ResourceManager.GetString("AddFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajout.
        /// </summary>
        public static string Adding {
            get {
                return ResourceManager.GetString("Adding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Adresse.
        /// </summary>
        public static string AddressData {
            get {
                return ResourceManager.GetString("AddressData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter une tâche planifiée.
        /// </summary>
        public static string AddSchedule {
            get {
                return ResourceManager.GetString("AddSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter une tâche.
        /// </summary>
        public static string AddTask {
            get {
                return ResourceManager.GetString("AddTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter un déclencheur.
        /// </summary>
        public static string AddTrigger {
            get {
                return ResourceManager.GetString("AddTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Administration.
        /// </summary>
        public static string Admin {
            get {
                return ResourceManager.GetString("Admin", resourceCulture);
            }
        }
        
        /// <summary>
        ///     Recherche une chaîne localisée semblable à Le dossier suivant est sélectionné en cible de restauration.
        ///Toutefois, la taille des données à restaurer (Taille du bac - [taille en MB]) est supérieure à l&apos;espace disponible de votre ordinateur (Espace disque disponible - [taille en MB]) dans le dossier [dossier à remplir].
        ///
        ///L&apos;espace disque présent sur votre ordinateur n&apos;est pas suffisant, libérez de l&apos;espace ou sélectionnez un autre dossier cible pour la restauration..
        /// </summary>
        public static string ADP_AutoDecisionNotEnoughSpace {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionNotEnoughSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Les fichiers dans le dossier suivant peuvent être écrasés : [dossier à remplir].
        ///Les fichiers dont une version plus récente existe seront automatiquement mis à jour..
        /// </summary>
        public static string ADP_AutoDecisionOverwrite {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le dossier suivante est sélectionné en cible de restauration : [dossier à remplir].
        ///Acceptez-vous que les fichiers de même nom dans le dossier cible soient écrasés en cas de conflit ?.
        /// </summary>
        public static string ADP_AutoDecisionQuery {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionQuery", resourceCulture);
            }
        }
        
        /// <summary>
        ///     Recherche une chaîne localisée semblable à Les fichiers dans le dossier suivant peuvent être écrasés : [dossier à remplir].
        ///Attention, ce dossier contient des fichiers partagés dont une version plus récente existe sur votre ordinateur.
        ///
        ///Ces fichiers seront automatiquement mis à jour et donc indisponibles, sachant qu&apos;ils peuvent être en cours d&apos;utilisation par d&apos;autres utilisateurs..
        /// </summary>
        public static string ADP_AutoDecisionSharingFiles {
            get {
                return ResourceManager.GetString("ADP_AutoDecisionSharingFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre compte a expiré.
        /// </summary>
        public static string AEE_AccountExpired {
            get {
                return ResourceManager.GetString("AEE_AccountExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre compte a expiré.
        /// </summary>
        public static string AEE_AccountExpired1 {
            get {
                return ResourceManager.GetString("AEE_AccountExpired1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreur de synchronisation.
        /// </summary>
        public static string AF_SynchronizationDatabaseNotFound {
            get {
                return ResourceManager.GetString("AF_SynchronizationDatabaseNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En fonction du temps d&apos;inactivité.
        /// </summary>
        public static string AfterIdleTime {
            get {
                return ResourceManager.GetString("AfterIdleTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autoriser la déconnexion à distance.
        /// </summary>
        public static string AllowRemoteLogout {
            get {
                return ResourceManager.GetString("AllowRemoteLogout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à déjà en backup.
        /// </summary>
        public static string AlreadyWithBackupStatus {
            get {
                return ResourceManager.GetString("AlreadyWithBackupStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Alterné.
        /// </summary>
        public static string Alternate {
            get {
                return ResourceManager.GetString("Alternate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Scan.
        /// </summary>
        public static string AnalyzingTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("AnalyzingTransferGroupDetailedStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Et.
        /// </summary>
        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autoriser et ne plus afficher cette demande à l&apos;avenir pour cette application.
        /// </summary>
        public static string AnotherProcessUseAPIAllowAlways {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIAllowAlways", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Interdire.
        /// </summary>
        public static string AnotherProcessUseAPIAllowDeny {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIAllowDeny", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Autoriser pour cet accès seulement.
        /// </summary>
        public static string AnotherProcessUseAPIAllowOnce {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIAllowOnce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une application souhaite accéder à votre compte de synchronisation, lui permettant de manipuler vos fichiers.
        ///
        ///L&apos;application en question est la suivante.
        ///
        ///{detailCallingProcess}
        ///
        ///Êtes-vous d&apos;accord pour continuer ?.
        /// </summary>
        public static string AnotherProcessUseAPIQuestion {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPIQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vol d&apos;identité.
        /// </summary>
        public static string AnotherProcessUseAPITitle {
            get {
                return ResourceManager.GetString("AnotherProcessUseAPITitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Espace disque occupé :.
        /// </summary>
        public static string AOF_AccountSize {
            get {
                return ResourceManager.GetString("AOF_AccountSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date de fin de compte :.
        /// </summary>
        public static string AOF_AccountValidTo {
            get {
                return ResourceManager.GetString("AOF_AccountValidTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Action :.
        /// </summary>
        public static string AOF_Action {
            get {
                return ResourceManager.GetString("AOF_Action", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date d&apos;ajout :.
        /// </summary>
        public static string AOF_AddDate {
            get {
                return ResourceManager.GetString("AOF_AddDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Options avancées.
        /// </summary>
        public static string AOF_AdvancedOptions {
            get {
                return ResourceManager.GetString("AOF_AdvancedOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ecraser les nouveaux fichiers automatiquement.
        /// </summary>
        public static string AOF_AutoOverwrite {
            get {
                return ResourceManager.GetString("AOF_AutoOverwrite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Supprimer les fichiers anciens automatiquement.
        /// </summary>
        public static string AOF_AutoRemove {
            get {
                return ResourceManager.GetString("AOF_AutoRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer automatiquement la planification au démarrage du logiciel.
        /// </summary>
        public static string AOF_AutoStartBackups {
            get {
                return ResourceManager.GetString("AOF_AutoStartBackups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La synchronisation a été produite.
        ///Voulez-vous supprimer en masse les fichiers déplacés par synchronisation du lieu de travail ?
        ///
        ///Note : Si vous choisissez non, les fichiers étant déplacés par la synchronisation (indiqué en orange) ne peuvent être supprimés individuellement..
        /// </summary>
        public static string AOF_AutoSynchronizationRemoval {
            get {
                return ResourceManager.GetString("AOF_AutoSynchronizationRemoval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changer.
        /// </summary>
        public static string AOF_Change {
            get {
                return ResourceManager.GetString("AOF_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérifier les mises à jour.
        /// </summary>
        public static string AOF_CheckForUpdatesButton {
            get {
                return ResourceManager.GetString("AOF_CheckForUpdatesButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date d&apos;achèvement :.
        /// </summary>
        public static string AOF_CompletionDate {
            get {
                return ResourceManager.GetString("AOF_CompletionDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à jour(s).
        /// </summary>
        public static string AOF_DaysLabel {
            get {
                return ResourceManager.GetString("AOF_DaysLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fonctionnalité non activée dans votre abonnement - Contactez le vendeur pour la souscrire.
        /// </summary>
        public static string AOF_DbBackupFeatureNotEnabled {
            get {
                return ResourceManager.GetString("AOF_DbBackupFeatureNotEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Edition de la tâche de Backup.
        /// </summary>
        public static string AOF_EditScheduleGroupBoxText {
            get {
                return ResourceManager.GetString("AOF_EditScheduleGroupBoxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montrer les fichiers conservés.
        /// </summary>
        public static string AOF_FileName {
            get {
                return ResourceManager.GetString("AOF_FileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous ne pourrez plus accéder à vos données.
        ///
        ///Etes vous sûr de vouloir oublier cette clé ?.
        /// </summary>
        public static string AOF_Forget {
            get {
                return ResourceManager.GetString("AOF_Forget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Oublier.
        /// </summary>
        public static string AOF_Forget1 {
            get {
                return ResourceManager.GetString("AOF_Forget1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Compte gratuit.
        /// </summary>
        public static string AOF_FreeAccount {
            get {
                return ResourceManager.GetString("AOF_FreeAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vendredi.
        /// </summary>
        public static string AOF_Friday {
            get {
                return ResourceManager.GetString("AOF_Friday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à de.
        /// </summary>
        public static string AOF_From {
            get {
                return ResourceManager.GetString("AOF_From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créer.
        /// </summary>
        public static string AOF_Generate {
            get {
                return ResourceManager.GetString("AOF_Generate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Créer.
        /// </summary>
        public static string AOF_Generate1 {
            get {
                return ResourceManager.GetString("AOF_Generate1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Création d&apos;une nouvelle clé de chiffrement.
        /// </summary>
        public static string AOF_GenerateKeyGroupBox {
            get {
                return ResourceManager.GetString("AOF_GenerateKeyGroupBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Création de la clé.
        /// </summary>
        public static string AOF_GenerateKeyGroupBox1 {
            get {
                return ResourceManager.GetString("AOF_GenerateKeyGroupBox1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;aide permet d&apos;accéder au centre d&apos;aide en ligne et à l&apos;assistance en nous contactant directement..
        /// </summary>
        public static string AOF_HelpLabel1 {
            get {
                return ResourceManager.GetString("AOF_HelpLabel1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le logiciel TORBETOR_SYNCHRO est un outil de synchronisation et de backup mis à votre disposition dans le cadre de votre abonnement Sinistre à l&apos;ouvrage..
        /// </summary>
        public static string AOF_HelpLabel2 {
            get {
                return ResourceManager.GetString("AOF_HelpLabel2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Importer.
        /// </summary>
        public static string AOF_Import {
            get {
                return ResourceManager.GetString("AOF_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Importer.
        /// </summary>
        public static string AOF_Import1 {
            get {
                return ResourceManager.GetString("AOF_Import1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NOUVELLE CLE A CREER (cliquez sur le bouton Créez ci-dessous pour pouvoir utiliser un outil de backup et/ou de synchronisation)
        ///.
        /// </summary>
        public static string AOF_IsKeySetFalse {
            get {
                return ResourceManager.GetString("AOF_IsKeySetFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CLE DE CHIFFREMENT INITIALISEE ET RETENUE
        ///.
        /// </summary>
        public static string AOF_IsKeySetTrue {
            get {
                return ResourceManager.GetString("AOF_IsKeySetTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à NOUVELLE CLE A CREER (cliquez sur le bouton Créez ou Importez ci-dessous pour pouvoir utiliser un outil de backup et/ou de synchronisation)
        ///.
        /// </summary>
        public static string AOF_IsPathToKeyRememberedFalse {
            get {
                return ResourceManager.GetString("AOF_IsPathToKeyRememberedFalse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à CHEMIN VERS LA CLE RETENUE.
        ///.
        /// </summary>
        public static string AOF_IsPathToKeyRememberedTrue {
            get {
                return ResourceManager.GetString("AOF_IsPathToKeyRememberedTrue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vitesse maximale du téléchargement (avec 0 pas de limitation) :.
        /// </summary>
        public static string AOF_MaxDownloadSpeedLabel {
            get {
                return ResourceManager.GetString("AOF_MaxDownloadSpeedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vitesse maximale du téléversement (avec 0 pas de limitation) :.
        /// </summary>
        public static string AOF_MaxUploadSpeedLabel {
            get {
                return ResourceManager.GetString("AOF_MaxUploadSpeedLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lundi.
        /// </summary>
        public static string AOF_Monday {
            get {
                return ResourceManager.GetString("AOF_Monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mes fichiers.
        /// </summary>
        public static string AOF_MyFilesPanelTitle {
            get {
                return ResourceManager.GetString("AOF_MyFilesPanelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aide.
        /// </summary>
        public static string AOF_NeedHelp {
            get {
                return ResourceManager.GetString("AOF_NeedHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aide.
        /// </summary>
        public static string AOF_NeedHelpButtonToolTip {
            get {
                return ResourceManager.GetString("AOF_NeedHelpButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Démarrer Automatiquement au démarrage du logiciel :.
        /// </summary>
        public static string AOF_RunAtStartupLabel {
            get {
                return ResourceManager.GetString("AOF_RunAtStartupLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Samedi.
        /// </summary>
        public static string AOF_Saturday {
            get {
                return ResourceManager.GetString("AOF_Saturday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramétrage.
        /// </summary>
        public static string AOF_ScheduleGroupBox1 {
            get {
                return ResourceManager.GetString("AOF_ScheduleGroupBox1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tâches définies dans le calendrier.
        /// </summary>
        public static string AOF_ScheduleGroupBox2 {
            get {
                return ResourceManager.GetString("AOF_ScheduleGroupBox2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planification.
        /// </summary>
        public static string AOF_SchedulerPanelTitle {
            get {
                return ResourceManager.GetString("AOF_SchedulerPanelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sécurité Cryptographique.
        /// </summary>
        public static string AOF_Security {
            get {
                return ResourceManager.GetString("AOF_Security", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Service de synchronisation.
        /// </summary>
        public static string AOF_Service {
            get {
                return ResourceManager.GetString("AOF_Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Définir comme modèle par défaut.
        /// </summary>
        public static string AOF_SetDefaultGuiProfile {
            get {
                return ResourceManager.GetString("AOF_SetDefaultGuiProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Défini comme profil par défaut.
        /// </summary>
        public static string AOF_SetDefaultProfile {
            get {
                return ResourceManager.GetString("AOF_SetDefaultProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Configuration.
        /// </summary>
        public static string AOF_SettingsGroupBox1 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramètres avancés :.
        /// </summary>
        public static string AOF_SettingsGroupBox2 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Préférences.
        /// </summary>
        public static string AOF_SettingsGroupBox3 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Appearance.
        /// </summary>
        public static string AOF_SettingsGroupBox4 {
            get {
                return ResourceManager.GetString("AOF_SettingsGroupBox4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vitesse :.
        /// </summary>
        public static string AOF_Speed {
            get {
                return ResourceManager.GetString("AOF_Speed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etat.
        /// </summary>
        public static string AOF_Status {
            get {
                return ResourceManager.GetString("AOF_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etat - Statut.
        /// </summary>
        public static string AOF_StatusPanelTitle {
            get {
                return ResourceManager.GetString("AOF_StatusPanelTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Montrer l&apos;historique des transferts.
        /// </summary>
        public static string AOF_StoreHistoryLabel {
            get {
                return ResourceManager.GetString("AOF_StoreHistoryLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dimanche.
        /// </summary>
        public static string AOF_Sunday {
            get {
                return ResourceManager.GetString("AOF_Sunday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Texte :.
        /// </summary>
        public static string AOF_Text {
            get {
                return ResourceManager.GetString("AOF_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Jeudi.
        /// </summary>
        public static string AOF_Thursday {
            get {
                return ResourceManager.GetString("AOF_Thursday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à à.
        /// </summary>
        public static string AOF_To {
            get {
                return ResourceManager.GetString("AOF_To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Espace disque.
        /// </summary>
        public static string AOF_ToolTip_Drive {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Drive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Aide TORBETOR_SYNCHRO.
        /// </summary>
        public static string AOF_ToolTip_Help {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichiers.
        /// </summary>
        public static string AOF_ToolTip_MyFiles {
            get {
                return ResourceManager.GetString("AOF_ToolTip_MyFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planification.
        /// </summary>
        public static string AOF_ToolTip_Scheduler {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Scheduler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Paramétrage.
        /// </summary>
        public static string AOF_ToolTip_Settings {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Etat.
        /// </summary>
        public static string AOF_ToolTip_Status {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Logs.
        /// </summary>
        public static string AOF_ToolTip_Synchro {
            get {
                return ResourceManager.GetString("AOF_ToolTip_Synchro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mardi.
        /// </summary>
        public static string AOF_Tuesday {
            get {
                return ResourceManager.GetString("AOF_Tuesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mercredi.
        /// </summary>
        public static string AOF_Wednesday {
            get {
                return ResourceManager.GetString("AOF_Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Apparence.
        /// </summary>
        public static string Appearance {
            get {
                return ResourceManager.GetString("Appearance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TORBETOR Synchro.
        /// </summary>
        public static string AppName {
            get {
                return ResourceManager.GetString("AppName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Synchronisation et sauvegarde des fichiers.
        /// </summary>
        public static string AppTitle {
            get {
                return ResourceManager.GetString("AppTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Mise à jour pour le programme TORBETOR_SYNCHRO.
        ///Le programme a été modifié pour intégrer ces changements, veuillez le relancer.
        ///
        ///Si vous souhaitez retrouver la version précédente, utilisez le programme d&apos;installation déposé dans votre &quot;Mes documents&quot;..
        /// </summary>
        public static string AppUpdatedNeedRestart {
            get {
                return ResourceManager.GetString("AppUpdatedNeedRestart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Zone.
        /// </summary>
        public static string Area {
            get {
                return ResourceManager.GetString("Area", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Sauvegarde.
        /// </summary>
        public static string ATEF_Backup {
            get {
                return ResourceManager.GetString("ATEF_Backup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date de création :.
        /// </summary>
        public static string ATEF_CreationDate {
            get {
                return ResourceManager.GetString("ATEF_CreationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chemin :.
        /// </summary>
        public static string ATEF_Directory {
            get {
                return ResourceManager.GetString("ATEF_Directory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chiffrement :.
        /// </summary>
        public static string ATEF_Encrypted {
            get {
                return ResourceManager.GetString("ATEF_Encrypted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Chiffrement des fichiers.
        /// </summary>
        public static string ATEF_Encrypted1 {
            get {
                return ResourceManager.GetString("ATEF_Encrypted1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichier :.
        /// </summary>
        public static string ATEF_File {
            get {
                return ResourceManager.GetString("ATEF_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attributs de fichier :.
        /// </summary>
        public static string ATEF_FileAttributes {
            get {
                return ResourceManager.GetString("ATEF_FileAttributes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Attributs de fichier.
        /// </summary>
        public static string ATEF_FileAttributes1 {
            get {
                return ResourceManager.GetString("ATEF_FileAttributes1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Filtre :.
        /// </summary>
        public static string ATEF_Filter {
            get {
                return ResourceManager.GetString("ATEF_Filter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Filtre.
        /// </summary>
        public static string ATEF_Filter1 {
            get {
                return ResourceManager.GetString("ATEF_Filter1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cachée.
        /// </summary>
        public static string ATEF_HiddenCheckBox {
            get {
                return ResourceManager.GetString("ATEF_HiddenCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cachée :.
        /// </summary>
        public static string ATEF_HiddenCheckBox1 {
            get {
                return ResourceManager.GetString("ATEF_HiddenCheckBox1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date de modification :.
        /// </summary>
        public static string ATEF_ModificationDate {
            get {
                return ResourceManager.GetString("ATEF_ModificationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date de modification.
        /// </summary>
        public static string ATEF_ModificationDate1 {
            get {
                return ResourceManager.GetString("ATEF_ModificationDate1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Valeurs multiples.
        /// </summary>
        public static string ATEF_MultiValues {
            get {
                return ResourceManager.GetString("ATEF_MultiValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ne pas chiffrer.
        /// </summary>
        public static string ATEF_NotEncrypted {
            get {
                return ResourceManager.GetString("ATEF_NotEncrypted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture seule.
        /// </summary>
        public static string ATEF_ReadOnlyCheckBox {
            get {
                return ResourceManager.GetString("ATEF_ReadOnlyCheckBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Lecture seule :.
        /// </summary>
        public static string ATEF_ReadOnlyCheckBox1 {
            get {
                return ResourceManager.GetString("ATEF_ReadOnlyCheckBox1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planification :.
        /// </summary>
        public static string ATEF_Schedule {
            get {
                return ResourceManager.GetString("ATEF_Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planification.
        /// </summary>
        public static string ATEF_Schedule1 {
            get {
                return ResourceManager.GetString("ATEF_Schedule1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ce nom de planification ou de filtre n&apos;est pas valide..
        /// </summary>
        public static string ATEF_ScheduleOrFilterNameError {
            get {
                return ResourceManager.GetString("ATEF_ScheduleOrFilterNameError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taille :.
        /// </summary>
        public static string ATEF_Size {
            get {
                return ResourceManager.GetString("ATEF_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Taille.
        /// </summary>
        public static string ATEF_Size1 {
            get {
                return ResourceManager.GetString("ATEF_Size1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type :.
        /// </summary>
        public static string ATEF_Type {
            get {
                return ResourceManager.GetString("ATEF_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type.
        /// </summary>
        public static string ATEF_Type1 {
            get {
                return ResourceManager.GetString("ATEF_Type1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à à.
        /// </summary>
        public static string AtTime {
            get {
                return ResourceManager.GetString("AtTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à L&apos;accès à la ressource demandée a été refusé. Veuillez vérifier vos identifiants..
        /// </summary>
        public static string AuthorizationExceptionMessage {
            get {
                return ResourceManager.GetString("AuthorizationExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ajouter automatiquement les bases de données.
        /// </summary>
        public static string AutoAddDatabases {
            get {
                return ResourceManager.GetString("AutoAddDatabases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Télécharger automatiquement une version plus récente du client si elle existe.
        /// </summary>
        public static string AutoDownloadRecentVersionCheckText {
            get {
                return ResourceManager.GetString("AutoDownloadRecentVersionCheckText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Disponible.
        /// </summary>
        public static string Available {
            get {
                return ResourceManager.GetString("Available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La taille de l&apos;image ne doit pas excéder 16KB.
        /// </summary>
        public static string AvatarSizeExceeded {
            get {
                return ResourceManager.GetString("AvatarSizeExceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bases de données sélectionnées.
        /// </summary>
        public static string BackedUpDatabases {
            get {
                return ResourceManager.GetString("BackedUpDatabases", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Fichiers sauvegardés.
        /// </summary>
        public static string BackupedFiles {
            get {
                return ResourceManager.GetString("BackupedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste de fichiers de sauvegarde locaux.
        /// </summary>
        public static string BackupedFilesLocalList {
            get {
                return ResourceManager.GetString("BackupedFilesLocalList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste de fichiers de sauvegarde distants.
        /// </summary>
        public static string BackupedFilesRemoteList {
            get {
                return ResourceManager.GetString("BackupedFilesRemoteList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Cette fonctionnalité n&apos;est pas activée pour ce type de compte..
        /// </summary>
        public static string BackupFeatureNotSupported {
            get {
                return ResourceManager.GetString("BackupFeatureNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vérification des fichiers sauvegardés en cours.
        /// </summary>
        public static string BackupFilesValidationInProgress {
            get {
                return ResourceManager.GetString("BackupFilesValidationInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La vérification des fichiers sauvegardés a échoué. Veuillez les resauvegarder ..
        /// </summary>
        public static string BackupFileVerificationFailedInfo {
            get {
                return ResourceManager.GetString("BackupFileVerificationFailedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Historique des backups.
        /// </summary>
        public static string BackupHistoryMenuText {
            get {
                return ResourceManager.GetString("BackupHistoryMenuText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A une erreur.
        /// </summary>
        public static string BackupHistoryStatusError {
            get {
                return ResourceManager.GetString("BackupHistoryStatusError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Réussi.
        /// </summary>
        public static string BackupHistoryStatusSuccess {
            get {
                return ResourceManager.GetString("BackupHistoryStatusSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A un avertissement.
        /// </summary>
        public static string BackupHistoryStatusWarning {
            get {
                return ResourceManager.GetString("BackupHistoryStatusWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dernière date de sauvegarde.
        /// </summary>
        public static string BackupHistoryTableLastBackup {
            get {
                return ResourceManager.GetString("BackupHistoryTableLastBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Statut.
        /// </summary>
        public static string BackupHistoryTableStatus {
            get {
                return ResourceManager.GetString("BackupHistoryTableStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Historique des backups.
        /// </summary>
        public static string BackupHistoryTitle {
            get {
                return ResourceManager.GetString("BackupHistoryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Backup maintenant.
        /// </summary>
        public static string BackupNow {
            get {
                return ResourceManager.GetString("BackupNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Backup maintenant.
        /// </summary>
        public static string BackupNowTooltip {
            get {
                return ResourceManager.GetString("BackupNowTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Tâches de planification.
        /// </summary>
        public static string BackupTasksWorkspaceHeader {
            get {
                return ResourceManager.GetString("BackupTasksWorkspaceHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Liste des tâches de planification définies.
        /// </summary>
        public static string BackupTasksWorkspaceSubHeader {
            get {
                return ResourceManager.GetString("BackupTasksWorkspaceSubHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type de tâche.
        /// </summary>
        public static string BackupTaskType {
            get {
                return ResourceManager.GetString("BackupTaskType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type de backup.
        /// </summary>
        public static string BackupType {
            get {
                return ResourceManager.GetString("BackupType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La version du backup n&apos;est pas compatible avec la version actuelle du client de synchronisation..
        /// </summary>
        public static string BackupVersionNotCompatibleInfo {
            get {
                return ResourceManager.GetString("BackupVersionNotCompatibleInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Début.
        /// </summary>
        public static string BeginAt {
            get {
                return ResourceManager.GetString("BeginAt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Date de naissance.
        /// </summary>
        public static string BirthDate {
            get {
                return ResourceManager.GetString("BirthDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Bloqué.
        /// </summary>
        public static string Blocked {
            get {
                return ResourceManager.GetString("Blocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Par date de modification.
        /// </summary>
        public static string ByModyficationDate {
            get {
                return ResourceManager.GetString("ByModyficationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Par nom.
        /// </summary>
        public static string ByName {
            get {
                return ResourceManager.GetString("ByName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Selon la taille.
        /// </summary>
        public static string BySize {
            get {
                return ResourceManager.GetString("BySize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à B.
        /// </summary>
        public static string BytesAbbrev {
            get {
                return ResourceManager.GetString("BytesAbbrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Annuler les modifications !.
        /// </summary>
        public static string CancelChanges {
            get {
                return ResourceManager.GetString("CancelChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous ne pouvez pas restaurer les données à un emplacement réseau..
        /// </summary>
        public static string CannotRestoreToNetworkLocation {
            get {
                return ResourceManager.GetString("CannotRestoreToNetworkLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Plusieurs instances de l&apos;application TORBETOR_SYNCHRO peuvent utiliser le même serveur sous un compte unique, ceci afin de synchroniser et de backuper des fichiers de plusieurs postes.
        ///
        ///Serveur TORBETOR_SYNCHRO: {0} - Port: {1}
        ///URI: {2}/Connection.Erreur détectée par: {4}
        ///Erreur: {3}.
        /// </summary>
        public static string CE_ConnectionError {
            get {
                return ResourceManager.GetString("CE_ConnectionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Code d&apos;erreur.
        /// </summary>
        public static string CE_ErrorCode {
            get {
                return ResourceManager.GetString("CE_ErrorCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Causes de la déconnexion : Limite de temps de connexion atteinte ou connexion entrante avec votre compte sur un autre composant - veuillez rafraîchir l&apos;affichage.
        /// </summary>
        public static string CE_NotConnected {
            get {
                return ResourceManager.GetString("CE_NotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Causes de la déconnexion : Limite de temps de connexion atteinte ou connexion entrante de votre compte sur un autre composant - veuillez rafraîchir l&apos;affichage.
        /// </summary>
        public static string CE_NotConnected1 {
            get {
                return ResourceManager.GetString("CE_NotConnected1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur interne liée au service TORBETOR_SYNCHRO est survenue. Veuillez réessayer.
        ///En cas d&apos;échec, rapprochez-vous de votre administrateur réseau pour vérifier le bon fonctionnement automatisé du programme TORBETOR_SYNCHRO..
        /// </summary>
        public static string CE_ServiceStartingException {
            get {
                return ResourceManager.GetString("CE_ServiceStartingException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ERREUR.
        /// </summary>
        public static string CEF_Error {
            get {
                return ResourceManager.GetString("CEF_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Erreurs durant les transferts.
        /// </summary>
        public static string CEF_ErrorsDuringTransfers {
            get {
                return ResourceManager.GetString("CEF_ErrorsDuringTransfers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à INFORMATION.
        /// </summary>
        public static string CEF_Information {
            get {
                return ResourceManager.GetString("CEF_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à En-tête du message :.
        /// </summary>
        public static string CEF_MessageHeader {
            get {
                return ResourceManager.GetString("CEF_MessageHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Heure :.
        /// </summary>
        public static string CEF_TimeHeader {
            get {
                return ResourceManager.GetString("CEF_TimeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Evénements de transfert.
        /// </summary>
        public static string CEF_Title {
            get {
                return ResourceManager.GetString("CEF_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Type :.
        /// </summary>
        public static string CEF_TypeHeader {
            get {
                return ResourceManager.GetString("CEF_TypeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Impossible de lire le contenu du dossier.
        /// </summary>
        public static string CFS_CannotRetrieveFolderDataException {
            get {
                return ResourceManager.GetString("CFS_CannotRetrieveFolderDataException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changer.
        /// </summary>
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changer de compte.
        /// </summary>
        public static string ChangeAccount {
            get {
                return ResourceManager.GetString("ChangeAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changer l&apos;avatar.
        /// </summary>
        public static string ChangeAvatar {
            get {
                return ResourceManager.GetString("ChangeAvatar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changer l&apos;E-Mail.
        /// </summary>
        public static string ChangeEMail {
            get {
                return ResourceManager.GetString("ChangeEMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changez les données détaillées du compte.
        /// </summary>
        public static string ChangeExtend {
            get {
                return ResourceManager.GetString("ChangeExtend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous devez vous déconnecter avant de pouvoir modifier vos paramètres.
        ///Voulez vous vous déconnecter et changer vos paramètres maintenant ?
        /// </summary>
        public static string ChangeParametersMessage {
            get {
                return ResourceManager.GetString("ChangeParametersMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Changer le mot de passe.
        /// </summary>
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choix du compte de synchronisation.
        /// </summary>
        public static string ChooseAccount {
            get {
                return ResourceManager.GetString("ChooseAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choix des jours du mois.
        /// </summary>
        public static string ChooseDaysOfMonth {
            get {
                return ResourceManager.GetString("ChooseDaysOfMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Planification de la sauvegarde des fichiers.
        /// </summary>
        public static string ChooseFilesBackupSchedule {
            get {
                return ResourceManager.GetString("ChooseFilesBackupSchedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choix du filtre :.
        /// </summary>
        public static string ChooseFilter {
            get {
                return ResourceManager.GetString("ChooseFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir l&apos;emplacement de sauvegarde distant.
        /// </summary>
        public static string ChooseRemoteLocation {
            get {
                return ResourceManager.GetString("ChooseRemoteLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Choisir l&apos;emplacement en ligne.
        /// </summary>
        public static string ChooseRemoteLocationSynchronization {
            get {
                return ResourceManager.GetString("ChooseRemoteLocationSynchronization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ville.
        /// </summary>
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion perdue avec le serveur TORBETOR_SYNCHRO . Veuillez attendre la reconnexion. En cas d&apos;échec, rapprochez-vous de votre administrateur réseau pour vérifier le bon fonctionnement du programme TORBETOR_SYNCHRO..
        /// </summary>
        public static string CLE_ConnectionLost {
            get {
                return ResourceManager.GetString("CLE_ConnectionLost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Connexion perdue avec le &quot;Serveur TORBETOR_SYNCHRO&quot;.
        ///
        ///Veuillez attendre la reconnexion.
        ///En cas d&apos;échec, rapprochez-vous de votre administrateur réseau pour vérifier le bon fonctionnement du programme TORBETOR_SYNCHRO..
        /// </summary>
        public static string CLE_ConnectionLost1 {
            get {
                return ResourceManager.GetString("CLE_ConnectionLost1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Nouveau lieu de travail en ligne.
        /// </summary>
        public static string CLF_NewSyncPlace {
            get {
                return ResourceManager.GetString("CLF_NewSyncPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Ancien lieu de travail en ligne :.
        /// </summary>
        public static string CLF_OldSyncPlace {
            get {
                return ResourceManager.GetString("CLF_OldSyncPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Vous n&apos;avez aucune base de données ajoutée.
        ///Vous pouvez maintenant sauvegarder, synchroniser.
        ///Veuillez ajouter une base de données si nécessaire, une autre interface graphique s&apos;ouvrira permettant l&apos;ajout d&apos;une nouvelle base de données..
        /// </summary>
        public static string CLI_NoDBAdded {
            get {
                return ResourceManager.GetString("CLI_NoDBAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à TORBETOR_SYNCHRO.exe.
        /// </summary>
        public static string ClientBootstraperNameExe {
            get {
                return ResourceManager.GetString("ClientBootstraperNameExe", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Votre compte a expiré le : {0}.
        /// </summary>
        public static string ClientExpiredDetailedException {
            get {
                return ResourceManager.GetString("ClientExpiredDetailedException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à La version du logiciel n&apos;est plus supportée.
        ///Téléchargez la dernière version disponible : {0}.
        /// </summary>
        public static string ClientVersionNotSupported {
            get {
                return ResourceManager.GetString("ClientVersionNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le fichier de configuration est manquant..
        /// </summary>
        public static string CME_ConfigurationMissing {
            get {
                return ResourceManager.GetString("CME_ConfigurationMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Le tableau de chemins doit contenir au moins un élément..
        /// </summary>
        public static string CMIP_PathArrayEmpty {
            get {
                return ResourceManager.GetString("CMIP_PathArrayEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Une erreur est survenue lors de l&apos;opération de la connexion. Veuillez réessayer ultérieurement..
        /// </summary>
        public static string COE_ConnectionOpeningException {
            get {
                return ResourceManager.GetString("COE_ConnectionOpeningException", resourceCulture);
            }
        }
    }
}
