namespace Languages {
    public partial class ResourceEs {
        
        public static string CompressUsingZIP {
            get {
                return ResourceManager.GetString("CompressUsingZIP", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Nombre del equipo.
        /// </summary>
        public static string ComputerName {
            get {
                return ResourceManager.GetString("ComputerName", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Configurar.
        /// </summary>
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de eliminar el usuario seleccionado?.
        /// </summary>
        public static string ConfirmDeleteProfile {
            get {
                return ResourceManager.GetString("ConfirmDeleteProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Conectando con el servidor....
        /// </summary>
        public static string ConnectingToServerInProgress {
            get {
                return ResourceManager.GetString("ConnectingToServerInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Connectiondo a SQL Server....
        /// </summary>
        public static string ConnectingToSQLServerTransferGroupDetailedStatus {
            get {
                return ResourceManager.GetString("ConnectingToSQLServerTransferGroupDetailedStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La conexión con el servidor se ha interrumpido.
        ///Por favor, cierre el software, reinícielo y vuelva a realizar la conexión.
        ///
        ///Si el problema persiste, póngase en contacto con el soporte técnico..
        /// </summary>
        public static string ConnectionLostInfo {
            get {
                return ResourceManager.GetString("ConnectionLostInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Configuración de la conexión.
        /// </summary>
        public static string ConnectionSettings {
            get {
                return ResourceManager.GetString("ConnectionSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Nuestros agentes se pondrán en contacto con usted lo antes posible.
        ///
        ///Gracias..
        /// </summary>
        public static string ConsultantsWillContactYou {
            get {
                return ResourceManager.GetString("ConsultantsWillContactYou", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ahora estamos trabajando en el problema.
        ///
        ///Este informe ha sido creado automáticamente.
        ///Póngase en contacto con el soporte técnico para obtener más información..
        /// </summary>
        public static string ConsultantsWorkingOnTask {
            get {
                return ResourceManager.GetString("ConsultantsWorkingOnTask", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copiar.
        /// </summary>
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copiar la dirección al portapapeles.
        /// </summary>
        public static string CopyEmailToClipboard {
            get {
                return ResourceManager.GetString("CopyEmailToClipboard", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a En vez de realizar transferencias de forma paralela, los elementos encolados para copiar o mover se transferirán en un orden correspondiente a su aparición en la cola. La cuenta de usuario utilizada tiene activada la copia encolada..
        /// </summary>
        public static string CopyInBackgroundEnqueuedPopupInfo {
            get {
                return ResourceManager.GetString("CopyInBackgroundEnqueuedPopupInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Corporativo.
        /// </summary>
        public static string CorporateAccountLabel {
            get {
                return ResourceManager.GetString("CorporateAccountLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Empresa.
        /// </summary>
        public static string CorporateInvitationType {
            get {
                return ResourceManager.GetString("CorporateInvitationType", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a País.
        /// </summary>
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El valor entregado con la propiedad &apos;{1}&apos; es incorrecto.El valor señalado debe situarse en el rango de &apos;{2}&apos; a &apos;{3}&apos; (actualmente {0}).
        /// </summary>
        public static string CPB_ValueArgumentNotInRange {
            get {
                return ResourceManager.GetString("CPB_ValueArgumentNotInRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Descarga máxima:.
        /// </summary>
        public static string CPF_MaxDownloadLabel {
            get {
                return ResourceManager.GetString("CPF_MaxDownloadLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Carga máxima:.
        /// </summary>
        public static string CPF_MaxUploadLabel {
            get {
                return ResourceManager.GetString("CPF_MaxUploadLabel", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Restaurar.
        /// </summary>
        public static string CPF_Restore {
            get {
                return ResourceManager.GetString("CPF_Restore", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Restaurar preferencias.
        /// </summary>
        public static string CPF_RestoreDefaults {
            get {
                return ResourceManager.GetString("CPF_RestoreDefaults", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Limitar el uso de descarga y carga.
        /// </summary>
        public static string CPF_Text {
            get {
                return ResourceManager.GetString("CPF_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Preferencias de limitación de carga y descarga.
        /// </summary>
        public static string CPF_Title {
            get {
                return ResourceManager.GetString("CPF_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a eliminar.
        /// </summary>
        public static string CR_DeleteOperationRecovery {
            get {
                return ResourceManager.GetString("CR_DeleteOperationRecovery", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a renombrar.
        /// </summary>
        public static string CR_RenameOperationRecovery {
            get {
                return ResourceManager.GetString("CR_RenameOperationRecovery", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ocurrió un error al generar la clave. Por favor, inténtelo de nuevo.
        ///
        ///Si el problema persiste, póngase en contacto con el soporte técnico..
        /// </summary>
        public static string CRE_EncryptionFileError {
            get {
                return ResourceManager.GetString("CRE_EncryptionFileError", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se encontró una clave de encriptación para una de las cuentas utilizadas por la tarea..
        /// </summary>
        public static string CRE_EncryptionKeyNotFound {
            get {
                return ResourceManager.GetString("CRE_EncryptionKeyNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Encriptar.
        /// </summary>
        public static string CRYPT_Encrypt {
            get {
                return ResourceManager.GetString("CRYPT_Encrypt", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ATENCIÓN: Si pierde esta clave, no podrá acceder a sus archivos. Guárdela en un lugar seguro..
        /// </summary>
        public static string CryptKeyWarning1 {
            get {
                return ResourceManager.GetString("CryptKeyWarning1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Pulse el botón &apos;{0}&apos; para copiar su clave de encriptación al portapapeles..
        /// </summary>
        public static string CryptKeyWarning2 {
            get {
                return ResourceManager.GetString("CryptKeyWarning2", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Si prefiere guardar la clave en un archivo de texto, pulse el botón &apos;{0}&apos; y guárdelo..
        /// </summary>
        public static string CryptKeyWarning3 {
            get {
                return ResourceManager.GetString("CryptKeyWarning3", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No ha iniciado sesión.
        /// </summary>
        public static string CS_NotLoggedIn {
            get {
                return ResourceManager.GetString("CS_NotLoggedIn", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No ha iniciado sesión..
        /// </summary>
        public static string CS_NotLoggedIn1 {
            get {
                return ResourceManager.GetString("CS_NotLoggedIn1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se puede compartir con el mismo usuario que inició la sesión..
        /// </summary>
        public static string CSTSE_CannotShareToSelfExceptionMessage {
            get {
                return ResourceManager.GetString("CSTSE_CannotShareToSelfExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro?.
        /// </summary>
        public static string CTP_AreYouSure {
            get {
                return ResourceManager.GetString("CTP_AreYouSure", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Operación no permitida.
        /// </summary>
        public static string CTP_OperationNotAllowed {
            get {
                return ResourceManager.GetString("CTP_OperationNotAllowed", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Fecha de creación.
        /// </summary>
        public static string CTP_TaskCreationDateColumnText {
            get {
                return ResourceManager.GetString("CTP_TaskCreationDateColumnText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Tarea de bases de datos.
        /// </summary>
        public static string CTP_TaskTypeDatabase {
            get {
                return ResourceManager.GetString("CTP_TaskTypeDatabase", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Tarea de ficheros.
        /// </summary>
        public static string CTP_TaskTypeFiles {
            get {
                return ResourceManager.GetString("CTP_TaskTypeFiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Transferencias actuales.
        /// </summary>
        public static string CurrentTransfers {
            get {
                return ResourceManager.GetString("CurrentTransfers", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Versión actual:.
        /// </summary>
        public static string CurrentVersion {
            get {
                return ResourceManager.GetString("CurrentVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Desencriptando clave de encriptación....
        /// </summary>
        public static string CypherKeyLoadingTitle {
            get {
                return ResourceManager.GetString("CypherKeyLoadingTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Diario.
        /// </summary>
        public static string Daily {
            get {
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ejecutar la tarea a una hora concreta..
        /// </summary>
        public static string DailyNotificationsSubHeader {
            get {
                return ResourceManager.GetString("DailyNotificationsSubHeader", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Diaria.
        /// </summary>
        public static string DailyRepeat {
            get {
                return ResourceManager.GetString("DailyRepeat", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Datos de copia de seguridad.
        /// </summary>
        public static string DataBackup {
            get {
                return ResourceManager.GetString("DataBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se puede crear la base de datos porque ya existe.
        ///
        ///Por favor, modifique el nombre del destino..
        /// </summary>
        public static string DatabaseAlreadyExistsInfo {
            get {
                return ResourceManager.GetString("DatabaseAlreadyExistsInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Opciones de copia de seguridad.
        /// </summary>
        public static string DatabaseBackupOptions {
            get {
                return ResourceManager.GetString("DatabaseBackupOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copias de seguridad de base de datos.
        /// </summary>
        public static string DatabaseBackups {
            get {
                return ResourceManager.GetString("DatabaseBackups", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copia de seguridad de base de datos.
        ///
        ///Permite seleccionar este apartado para configurar la copia de seguridad de bases de datos del servidor local al remoto..
        /// </summary>
        public static string DatabaseBackupTooltip {
            get {
                return ResourceManager.GetString("DatabaseBackupTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Propiedades de la base de datos.
        /// </summary>
        public static string DatabaseProperties {
            get {
                return ResourceManager.GetString("DatabaseProperties", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Bases de datos.
        /// </summary>
        public static string Databases {
            get {
                return ResourceManager.GetString("Databases", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Servidor de bases de datos.
        /// </summary>
        public static string DatabaseServer {
            get {
                return ResourceManager.GetString("DatabaseServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Bases de datos.
        /// </summary>
        public static string DatabasesFirstUppercase {
            get {
                return ResourceManager.GetString("DatabasesFirstUppercase", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El listado de bases de datos está en proceso, por favor inténtelo de nuevo en unos minutos..
        /// </summary>
        public static string DatabasesListingInProgress {
            get {
                return ResourceManager.GetString("DatabasesListingInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a bases de datos.
        /// </summary>
        public static string DatabasesMask {
            get {
                return ResourceManager.GetString("DatabasesMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Fecha.
        /// </summary>
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Días.
        /// </summary>
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se ha podido conectar con la base de datos. Compruebe que los datos introducidos son correctos y pruebe de nuevo..
        /// </summary>
        public static string DB_ConnectionFailedException {
            get {
                return ResourceManager.GetString("DB_ConnectionFailedException", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error al acceder a la base de datos &apos;{0}&apos;.
        /// </summary>
        public static string DB_DatabaseNotFoundException {
            get {
                return ResourceManager.GetString("DB_DatabaseNotFoundException", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error al conectar a SQL Server.
        ///Motivo: El número máximo de conexiones con su ordenador a SQL Server se ha alcanzado. Por favor, cierre algún programa que tenga acceso a SQL Server (por ejemplo el Management Studio)..
        /// </summary>
        public static string DB_MaxNumberExceededException {
            get {
                return ResourceManager.GetString("DB_MaxNumberExceededException", resourceCulture);
            }
        }

        public static string DbBackup {
            get {
                return ResourceManager.GetString("DbBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Por seguridad los ficheros sólo se guardarán en nuestros servidores conservando siempre un total de 3 habituales más 2 comprimidos (solo bases de datos).
        ///
        ///Se aconseja por ello realizar backups manuales para conservar otros ficheros..
        /// </summary>
        public static string DBScheduleNotEfficient {
            get {
                return ResourceManager.GetString("DBScheduleNotEfficient", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se puede añadir la subcarpeta &apos;{1}&apos; a la carpeta &apos;{0}&apos;. Una de ellas es descendiente de la otra.
        /// </summary>
        public static string DE_CannotAddElement {
            get {
                return ResourceManager.GetString("DE_CannotAddElement", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se puede establecer el directorio local &apos;{1}&apos; en una tarea que tiene el fichero &apos;{0}&apos; como antepasado..
        /// </summary>
        public static string DE_DirectoryFromFile {
            get {
                return ResourceManager.GetString("DE_DirectoryFromFile", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ruta local no válida.
        ///
        ///Por favor, asegúrese de que la ruta escrita es correcta..
        /// </summary>
        public static string DE_LocalPathEmpty {
            get {
                return ResourceManager.GetString("DE_LocalPathEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Predeterminado.
        /// </summary>
        public static string Default {
            get {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Mis copias de seguridad.
        /// </summary>
        public static string DefaultBackupFolder {
            get {
                return ResourceManager.GetString("DefaultBackupFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copia rotatoria diaria &apos;{0}&apos;.
        /// </summary>
        public static string DefaultDBScheduleName {
            get {
                return ResourceManager.GetString("DefaultDBScheduleName", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Femenino.
        /// </summary>
        public static string DefaultFemale {
            get {
                return ResourceManager.GetString("DefaultFemale", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copia rotatoria diaria &apos;{0}&apos;.
        /// </summary>
        public static string DefaultFileScheduleName {
            get {
                return ResourceManager.GetString("DefaultFileScheduleName", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Eliminar.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de que quiere eliminar el filtro en el servidor? Se eliminará para todos los usuarios y clientes que usen el servidor..
        /// </summary>
        public static string DeleteFilterConfirmationText {
            get {
                return ResourceManager.GetString("DeleteFilterConfirmationText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de que desea eliminar las tareas seleccionadas?.
        /// </summary>
        public static string DeleteMultipleTasksConfirmationText {
            get {
                return ResourceManager.GetString("DeleteMultipleTasksConfirmationText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de que quiere eliminar la copia de seguridad seleccionada?.
        /// </summary>
        public static string DeleteScheduleConfirmationText {
            get {
                return ResourceManager.GetString("DeleteScheduleConfirmationText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de que desea eliminar las tareas seleccionadas en el servidor?.
        /// </summary>
        public static string DeleteServerTasksConfirmationText {
            get {
                return ResourceManager.GetString("DeleteServerTasksConfirmationText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de que quiere eliminar la tarea seleccionada?.
        /// </summary>
        public static string DeleteTaskConfirmationText {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmationText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de eliminar la versión &apos;{0}&apos; seleccionada?.
        /// </summary>
        public static string DeleteVersionConfirmationText {
            get {
                return ResourceManager.GetString("DeleteVersionConfirmationText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Descripción.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Detalles.
        /// </summary>
        public static string DetailedInformations {
            get {
                return ResourceManager.GetString("DetailedInformations", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Detalles.
        /// </summary>
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar Diff/Log/Bck path.
        /// </summary>
        public static string DiffDBBackupPath {
            get {
                return ResourceManager.GetString("DiffDBBackupPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copia diferencial.
        /// </summary>
        public static string DiffentialBackup {
            get {
                return ResourceManager.GetString("DiffentialBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Diferencial.
        /// </summary>
        public static string Differential {
            get {
                return ResourceManager.GetString("Differential", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se puede restaurar una versión diferencial sin un archivo de copia de seguridad completo en el cuál basarse.
        ///
        ///Este archivo de versión no está disponible..
        /// </summary>
        public static string DiffFileNotApplicableInfo {
            get {
                return ResourceManager.GetString("DiffFileNotApplicableInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Restaurando versión diferencial..
        /// </summary>
        public static string DiffRestoreInProgress {
            get {
                return ResourceManager.GetString("DiffRestoreInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Creando carpeta....
        /// </summary>
        public static string DirectoryCreateInProgress {
            get {
                return ResourceManager.GetString("DirectoryCreateInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El directorio que está transfiriendo ya contiene un fichero con su mismo nombre. Contacte con soporte técnico indicando esta dirección &apos;{0}&apos;.
        /// </summary>
        public static string DirectoryWithFileOverwriteAttempt {
            get {
                return ResourceManager.GetString("DirectoryWithFileOverwriteAttempt", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Deshabilitar papelera de reciclaje.
        /// </summary>
        public static string DisableBackup {
            get {
                return ResourceManager.GetString("DisableBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Si continúa, los archivos que ha eliminado no se restaurarán y se perderán definitivamente..
        /// </summary>
        public static string DisableSynchronizationConfirm {
            get {
                return ResourceManager.GetString("DisableSynchronizationConfirm", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Opciones de visualización.
        /// </summary>
        public static string DisplayOptions {
            get {
                return ResourceManager.GetString("DisplayOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Realizar copia de seguridad de la base de datos en un directorio alternativo.
        /// </summary>
        public static string DoAlternateDatabaseBackup {
            get {
                return ResourceManager.GetString("DoAlternateDatabaseBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Cada {0}, en:.
        /// </summary>
        public static string DoDuringEvery {
            get {
                return ResourceManager.GetString("DoDuringEvery", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Desde {0} a {1} en.
        /// </summary>
        public static string DoFromDuringEvery {
            get {
                return ResourceManager.GetString("DoFromDuringEvery", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Realizar copia de seguridad diferencial de la base de datos y minuta.
        /// </summary>
        public static string DoFullBackup {
            get {
                return ResourceManager.GetString("DoFullBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No volver a mostrar este mensaje.
        /// </summary>
        public static string DontShowInFuture {
            get {
                return ResourceManager.GetString("DontShowInFuture", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Realizar una copia de seguridad completa de todas las bases de datos del servidor.
        /// </summary>
        public static string DoOneFullBackup {
            get {
                return ResourceManager.GetString("DoOneFullBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Realizar solo copia de seguridad diferencial de la base de datos.
        /// </summary>
        public static string DoOnlyDifferentialDBBackup {
            get {
                return ResourceManager.GetString("DoOnlyDifferentialDBBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Realizar sólo copia de seguridad completa de la base de datos.
        /// </summary>
        public static string DoOnlyFullDBBackup {
            get {
                return ResourceManager.GetString("DoOnlyFullDBBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Descargar.
        /// </summary>
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Esta opción es obsoleta; por favor, use download, packagedownload u otra opción en su lugar..
        /// </summary>
        public static string DownloadData {
            get {
                return ResourceManager.GetString("DownloadData", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Al seleccionarla recuperará el respaldo diferencial más actual .
        /// </summary>
        public static string DownloadDiffInfo {
            get {
                return ResourceManager.GetString("DownloadDiffInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Al seleccionarla recuperará el último archivo de copia de seguridad completa respaldado.
        /// </summary>
        public static string DownloadFullInfo {
            get {
                return ResourceManager.GetString("DownloadFullInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Límite de descarga:.
        /// </summary>
        public static string DownloadSpeedLimit {
            get {
                return ResourceManager.GetString("DownloadSpeedLimit", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Cancelar todo.
        /// </summary>
        public static string DRBF_CancelAll {
            get {
                return ResourceManager.GetString("DRBF_CancelAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Cancelar y eliminar.
        /// </summary>
        public static string DRBF_CancelAndDelete {
            get {
                return ResourceManager.GetString("DRBF_CancelAndDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No hacer nada.
        /// </summary>
        public static string DRBF_DoNothing {
            get {
                return ResourceManager.GetString("DRBF_DoNothing", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Recuperar todo.
        /// </summary>
        public static string DRBF_RecoverAll {
            get {
                return ResourceManager.GetString("DRBF_RecoverAll", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Recuperar todo con sobrescritura.
        /// </summary>
        public static string DRBF_RecoverWithOverwrite {
            get {
                return ResourceManager.GetString("DRBF_RecoverWithOverwrite", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El último ciclo de {0} se ha interrumpido repentinamente. Se ha encontrado un registro de los cambios que se iban a realizar. ¿Desea recuperar e intentar llevar a cabo la operación, o cancelar y eliminar lo interrumpido?.
        /// </summary>
        public static string DRBF_RecoveryPrompt {
            get {
                return ResourceManager.GetString("DRBF_RecoveryPrompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a En proceso de {0} {1}.
        /// </summary>
        public static string DRBF_UncompletedOperationDescription {
            get {
                return ResourceManager.GetString("DRBF_UncompletedOperationDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Unidad.
        /// </summary>
        public static string Drive {
            get {
                return ResourceManager.GetString("Drive", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Durante periodos de inactividad.
        /// </summary>
        public static string DuringOnIdleTime {
            get {
                return ResourceManager.GetString("DuringOnIdleTime", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Durante las transferencias.
        /// </summary>
        public static string DuringTransfer {
            get {
                return ResourceManager.GetString("DuringTransfer", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error.
        /// </summary>
        public static string E_Error {
            get {
                return ResourceManager.GetString("E_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La versión del programa que ha ejecutado está obsoleta y no tiene las traducciones necesarias para leer este mensaje.
        ///
        ///Debe actualizar el cliente a la última versión publicada en el área de descargas..
        /// </summary>
        public static string EC_ClientLangVersionExpired {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionExpired", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Generic Client Error.
        /// </summary>
        public static string EC_ClientLangVersionExpired1 {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionExpired1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La versión del programa que ha ejecutado no tiene las traducciones necesarias para leer este mensaje.
        ///
        ///Debe actualizar el cliente a la última versión publicada en el área de descargas..
        /// </summary>
        public static string EC_ClientLangVersionNotExists {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionNotExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Client version, message not found.
        /// </summary>
        public static string EC_ClientLangVersionNotExists1 {
            get {
                return ResourceManager.GetString("EC_ClientLangVersionNotExists1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La versión del programa que ha ejecutado es demasiado antigua y no es compatible con el servicio.
        ///
        ///Debe actualizar el cliente a la última versión publicada en el área de descargas..
        /// </summary>
        public static string EC_ClientVersionNotExists {
            get {
                return ResourceManager.GetString("EC_ClientVersionNotExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La versión del programa que ha ejecutado no tiene las traducciones necesarias para leer este mensaje.
        ///
        ///Debe actualizar el cliente a la última versión publicada en el área de descargas..
        /// </summary>
        public static string EC_ClientVersionNotExists1 {
            get {
                return ResourceManager.GetString("EC_ClientVersionNotExists1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La versión del programa que ha ejecutado está obsoleta y no tiene las traducciones necesarias para leer este mensaje.
        ///
        ///Debe actualizar el cliente a la última versión publicada en el área de descargas..
        /// </summary>
        public static string EC_LackOfTranslation {
            get {
                return ResourceManager.GetString("EC_LackOfTranslation", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Generic Client Error.
        /// </summary>
        public static string EC_LackOfTranslation1 {
            get {
                return ResourceManager.GetString("EC_LackOfTranslation1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Editar.
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Modificar Seleccionado.
        /// </summary>
        public static string EditDataButtonText {
            get {
                return ResourceManager.GetString("EditDataButtonText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Editar invitación.
        /// </summary>
        public static string EditInvitation {
            get {
                return ResourceManager.GetString("EditInvitation", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Modificar la copia de seguridad.
        /// </summary>
        public static string EditSchedule {
            get {
                return ResourceManager.GetString("EditSchedule", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Uno o más de los nombres que está intentando subir coinciden con elementos que se encuentran sincronizados en su equipo y/o dispositivos conectados en este momento. 
        ///
        ///Si desea subirlos al servidor, considere crear una nueva tarea de sincronización.
        ///
        ///¿Desea continuar de todas formas?.
        /// </summary>
        public static string ElementIsSynchronizedWarning {
            get {
                return ResourceManager.GetString("ElementIsSynchronizedWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Está seguro de que desea quitar  {0} {1} de la sincronización?.
        /// </summary>
        public static string ElementRemovalConfirm {
            get {
                return ResourceManager.GetString("ElementRemovalConfirm", resourceCulture);
            }
        }

        public static string EmailSended {
            get {
                return ResourceManager.GetString("EmailSended", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Debe introducir una contraseña para cifrar la copia de seguridad y hacerla privada. Si no introduce ninguna, no se aplicará cifrado..
        /// </summary>
        public static string EmptyPassword {
            get {
                return ResourceManager.GetString("EmptyPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Activar animaciones.
        /// </summary>
        public static string EnableAnimations {
            get {
                return ResourceManager.GetString("EnableAnimations", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Habilitar sobreimpresiones.
        /// </summary>
        public static string EnableOverlays {
            get {
                return ResourceManager.GetString("EnableOverlays", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Configurar el proxy..
        /// </summary>
        public static string EnableProxyCheckbox {
            get {
                return ResourceManager.GetString("EnableProxyCheckbox", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Activar sombras.
        /// </summary>
        public static string EnableShadows {
            get {
                return ResourceManager.GetString("EnableShadows", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Activar efectos de transparencia.
        /// </summary>
        public static string EnableTransparency {
            get {
                return ResourceManager.GetString("EnableTransparency", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a   Activar unidad... virtual.
        /// </summary>
        public static string EnableVirtualDrive {
            get {
                return ResourceManager.GetString("EnableVirtualDrive", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Generar clave....
        /// </summary>
        public static string EncryptionGenerateKeyButtonDetailsPanel {
            get {
                return ResourceManager.GetString("EncryptionGenerateKeyButtonDetailsPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se ha generado clave de encriptación todavía..
        /// </summary>
        public static string EncryptionKeyNotSetDetailsPanel {
            get {
                return ResourceManager.GetString("EncryptionKeyNotSetDetailsPanel", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La encriptación no está disponible para cuentas gratuitas..
        /// </summary>
        public static string EncryptionNotAvailable {
            get {
                return ResourceManager.GetString("EncryptionNotAvailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Es importante que recuerde su clave de encriptación. La necesitaremos si desea restaurar archivos..
        /// </summary>
        public static string EncryptionTipMessage {
            get {
                return ResourceManager.GetString("EncryptionTipMessage", resourceCulture);
            }
        }

        public static string EnterEMail {
            get {
                return ResourceManager.GetString("EnterEMail", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error. Encontrados caminos con antepasados en conflicto..
        /// </summary>
        public static string ErrorFtpAncestorConflict {
            get {
                return ResourceManager.GetString("ErrorFtpAncestorConflict", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error en copia de seguridad. Encontrados caminos con antepasados en conflicto..
        /// </summary>
        public static string ErrorFtpBackupAncestorConflict {
            get {
                return ResourceManager.GetString("ErrorFtpBackupAncestorConflict", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error en copia de seguridad. Encontrados caminos con descendientes en conflicto..
        /// </summary>
        public static string ErrorFtpBackupDescendantConflict {
            get {
                return ResourceManager.GetString("ErrorFtpBackupDescendantConflict", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error. Encontrados caminos con descendientes en conflicto..
        /// </summary>
        public static string ErrorFtpDescendantConflict {
            get {
                return ResourceManager.GetString("ErrorFtpDescendantConflict", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Mensaje de error.
        /// </summary>
        public static string ErrorMessage {
            get {
                return ResourceManager.GetString("ErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a La tarea seleccionada no ha podido completarse.
        ///
        ///Por favor, compruebe los detalles del error más abajo e inténtelo de nuevo..
        /// </summary>
        public static string ErrorOccurred {
            get {
                return ResourceManager.GetString("ErrorOccurred", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Informe de errores.
        /// </summary>
        public static string ErrorReport {
            get {
                return ResourceManager.GetString("ErrorReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Envía el siguiente informe de errores automáticamente..
        /// </summary>
        public static string ErrorReportMessage {
            get {
                return ResourceManager.GetString("ErrorReportMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Elementos procesados con error.
        /// </summary>
        public static string ErrorsOccured {
            get {
                return ResourceManager.GetString("ErrorsOccured", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El mensaje de error que me ha remitido su Sistema Operativo es el siguiente:
        ///{0}.
        /// </summary>
        public static string ET_SystemMessageWrapper {
            get {
                return ResourceManager.GetString("ET_SystemMessageWrapper", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Una vez cada.
        /// </summary>
        public static string Every {
            get {
                return ResourceManager.GetString("Every", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Todos los días.
        /// </summary>
        public static string EveryDay {
            get {
                return ResourceManager.GetString("EveryDay", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Todos los meses.
        /// </summary>
        public static string EveryMonth {
            get {
                return ResourceManager.GetString("EveryMonth", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Todas las semanas.
        /// </summary>
        public static string EveryWeek {
            get {
                return ResourceManager.GetString("EveryWeek", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El objeto &apos;{0}&apos; ya ha sido sustituido por uno más actual y no puede ser usado..
        /// </summary>
        public static string EX_CachedFileSystemExceptionMessage {
            get {
                return ResourceManager.GetString("EX_CachedFileSystemExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No se pueden compartir al mismo tiempo dos ficheros o carpetas con el mismo nombre entre los miembros de un mismo grupo..
        /// </summary>
        public static string EX_CannotShareTwoFilesWithEqualNameToOneUserException {
            get {
                return ResourceManager.GetString("EX_CannotShareTwoFilesWithEqualNameToOneUserException", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Algunos de los datos de entrada son incorrectos..
        /// </summary>
        public static string EX_IncorrectInputParameters {
            get {
                return ResourceManager.GetString("EX_IncorrectInputParameters", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Se ha cerrado su conexión con nuestro servidor. Por favor, habrá salido de la sesión en su cliente..
        /// </summary>
        public static string EX_SessionForciblyClosed {
            get {
                return ResourceManager.GetString("EX_SessionForciblyClosed", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No es posible abrir una nueva sesión..
        /// </summary>
        public static string EX_SessionLimitExceeded {
            get {
                return ResourceManager.GetString("EX_SessionLimitExceeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error de servidor inesperado..
        /// </summary>
        public static string EX_UnknownErrorMessage {
            get {
                return ResourceManager.GetString("EX_UnknownErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Se ha producido un error desconocido durante una operación con los permisos..
        /// </summary>
        public static string EX_UnknownInternalPriorityExceptionMessage {
            get {
                return ResourceManager.GetString("EX_UnknownInternalPriorityExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Se ha producido una situación desconocida durante una operación con los permisos..
        /// </summary>
        public static string EX_UnknownPriorityExceptionMessage {
            get {
                return ResourceManager.GetString("EX_UnknownPriorityExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ejemplo.
        /// </summary>
        public static string Example {
            get {
                return ResourceManager.GetString("Example", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Hubo un error al leer la lista de usuarios. Revise los parámetros de su proxy..
        /// </summary>
        public static string ExceptionDuringReadText {
            get {
                return ResourceManager.GetString("ExceptionDuringReadText", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a ¿Desea salir de la aplicación?.
        /// </summary>
        public static string ExitApplication {
            get {
                return ResourceManager.GetString("ExitApplication", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ampliar.
        /// </summary>
        public static string Expand {
            get {
                return ResourceManager.GetString("Expand", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ampliar ahora....
        /// </summary>
        public static string ExpandNow {
            get {
                return ResourceManager.GetString("ExpandNow", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ampliar.
        /// </summary>
        public static string Extend {
            get {
                return ResourceManager.GetString("Extend", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Extensiones.
        /// </summary>
        public static string Extensions {
            get {
                return ResourceManager.GetString("Extensions", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Completada.
        /// </summary>
        public static string ExtTTState_Completed {
            get {
                return ResourceManager.GetString("ExtTTState_Completed", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Conectando....
        /// </summary>
        public static string ExtTTState_Connecting {
            get {
                return ResourceManager.GetString("ExtTTState_Connecting", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Evaluando tamaño de transmisión....
        /// </summary>
        public static string ExtTTState_EvaluatingStreamSize {
            get {
                return ResourceManager.GetString("ExtTTState_EvaluatingStreamSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Detenida.
        /// </summary>
        public static string ExtTTState_Stopped {
            get {
                return ResourceManager.GetString("ExtTTState_Stopped", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Transfiriendo....
        /// </summary>
        public static string ExtTTState_Transferring {
            get {
                return ResourceManager.GetString("ExtTTState_Transferring", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a En espera.
        /// </summary>
        public static string ExtTTState_Waiting {
            get {
                return ResourceManager.GetString("ExtTTState_Waiting", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a En espera de transmisión....
        /// </summary>
        public static string ExtTTState_WaitingForStream {
            get {
                return ResourceManager.GetString("ExtTTState_WaitingForStream", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No ha iniciado sesión..
        /// </summary>
        public static string FacadeNotLoggedIn {
            get {
                return ResourceManager.GetString("FacadeNotLoggedIn", resourceCulture);
            }
        }

        public static string Facebook {
            get {
                return ResourceManager.GetString("Facebook", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No tiene autorización para acceder al fichero &apos;{0}&apos;..
        /// </summary>
        public static string FADE_FileAccessDenied {
            get {
                return ResourceManager.GetString("FADE_FileAccessDenied", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No tiene permisos para acceder al elemento..
        /// </summary>
        public static string FADE_FileAccessDenied1 {
            get {
                return ResourceManager.GetString("FADE_FileAccessDenied1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Acceso denegado a la función &apos;{0}&apos;..
        /// </summary>
        public static string FADE_FunctionAccessDenied {
            get {
                return ResourceManager.GetString("FADE_FunctionAccessDenied", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a No tiene permisos para realizar la operación seleccionada..
        /// </summary>
        public static string FADE_FunctionAccessDenied1 {
            get {
                return ResourceManager.GetString("FADE_FunctionAccessDenied1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El archivo &apos;{0}&apos; ya existe. Utilice el parámetro opcional &apos;OVERWRITE&apos;..
        /// </summary>
        public static string FAEE_FileAlreadyExists {
            get {
                return ResourceManager.GetString("FAEE_FileAlreadyExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El archivo o carpeta de destino ya existe..
        /// </summary>
        public static string FAEE_FileAlreadyExists1 {
            get {
                return ResourceManager.GetString("FAEE_FileAlreadyExists1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ayuda.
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
        ///   Busca una cadena traducida similar a Identificador de archivo blob no especificado..
        /// </summary>
        public static string FAW_FidNotSpecified {
            get {
                return ResourceManager.GetString("FAW_FidNotSpecified", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Carpeta destino no especificada..
        /// </summary>
        public static string FAW_RaNotSpecified {
            get {
                return ResourceManager.GetString("FAW_RaNotSpecified", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Caminos de origen y/o destino no especificados..
        /// </summary>
        public static string FAW_WaNotSpecified {
            get {
                return ResourceManager.GetString("FAW_WaNotSpecified", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Se ha producido un error que no ha sido capaz de identificar. Inténtelo de nuevo y, si el problema se repite, póngase en contacto con su administrador..
        /// </summary>
        public static string FE_AccessDenied {
            get {
                return ResourceManager.GetString("FE_AccessDenied", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ha superado el espacio disponible en su cuenta y zona de trabajo (quota de usuario)..
        /// </summary>
        public static string FE_AccountQuotaExceeded {
            get {
                return ResourceManager.GetString("FE_AccountQuotaExceeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El espacio disponible se ha superado..
        /// </summary>
        public static string FE_AccountQuotaExceeded1 {
            get {
                return ResourceManager.GetString("FE_AccountQuotaExceeded1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Se ha producido un error que no ha sido capaz de identificar. 
        ///
        ///Inténtelo de nuevo y, si el problema se repite, póngase en contacto con su administrador..
        /// </summary>
        public static string FE_Default {
            get {
                return ResourceManager.GetString("FE_Default", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Error ({0}).
        ///Se ha producido un error interno que no ha sido capaz de identificar. 
        ///Inténtelo de nuevo y, si el problema se repite, póngase en contacto con su administrador..
        /// </summary>
        public static string FE_Error {
            get {
                return ResourceManager.GetString("FE_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El archivo &apos;{0}&apos; no se encuentra en su espacio de trabajo..
        /// </summary>
        public static string FE_FileNotFound {
            get {
                return ResourceManager.GetString("FE_FileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El archivo origen indicado no se ha encontrado..
        /// </summary>
        public static string FE_FileNotFound1 {
            get {
                return ResourceManager.GetString("FE_FileNotFound1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El archivo &apos;{0}&apos; no es válido como contenedor principal..
        /// </summary>
        public static string FE_InvalidFileName {
            get {
                return ResourceManager.GetString("FE_InvalidFileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El camino hacia el archivo &apos;{0}&apos; no es válido. Utilice contenedores de 1er nivel. Los archivos bajo el contenedor &apos;home/profiles&apos; no pueden usarse.
        ///Utilice el subdirectorio: home/{0}
        ///
        ///Ejemplo:
        ///REALIZAR: GET &quot;home/profiles/archivo1.doc&quot;
        ///ERROR: El camino es incorrecto.
        ///
        ///REALIZAR: GET &quot;home/archivo1.doc&quot;
        ///ERROR: No se localiza el archivo.
        ///
        ///REALIZAR: GET &quot;home/{0}/archivo1.doc&quot;
        ///CORRECTO: transfiere el archivo..
        /// </summary>
        public static string FE_InvalidPath {
            get {
                return ResourceManager.GetString("FE_InvalidPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El camino hacia el archivo &apos;{0}&apos; no es válido. Utilice contenedores de 1er nivel..
        /// </summary>
        public static string FE_InvalidPath1 {
            get {
                return ResourceManager.GetString("FE_InvalidPath1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Contenedor de archivos del archivo &apos;{0}&apos; no encontrado..
        /// </summary>
        public static string FE_ParentNotFound {
            get {
                return ResourceManager.GetString("FE_ParentNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El camino hacia el archivo &apos;{0}&apos; supera los {1} caracteres..
        /// </summary>
        public static string FE_PathTooLong {
            get {
                return ResourceManager.GetString("FE_PathTooLong", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El camino excede el límite de caracteres..
        /// </summary>
        public static string FE_PathTooLong1 {
            get {
                return ResourceManager.GetString("FE_PathTooLong1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Usuario no encontrado..
        /// </summary>
        public static string FE_UserNotFound {
            get {
                return ResourceManager.GetString("FE_UserNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Tarea ({0}) de tipo &quot;{1}&quot;:
        ///.. con {2} subtareas ({3} omitidas, {4} hechas, {5} errores).
        /// </summary>
        public static string FEM_TaskDownload {
            get {
                return ResourceManager.GetString("FEM_TaskDownload", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Tarea (&quot;{0}&quot;) de tipo &quot;{1}&quot;:
        ///.. con {2} subtareas ({3} omitidas, {4} hechas, {5} errores).
        /// </summary>
        public static string FEM_TaskDownload1 {
            get {
                return ResourceManager.GetString("FEM_TaskDownload1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Tarea {0} de tipo &quot;{1}&quot;:
        ///Descripción: {2}).
        /// </summary>
        public static string FEM_TaskExecuteLocally {
            get {
                return ResourceManager.GetString("FEM_TaskExecuteLocally", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Tarea &quot;{0}&quot; de tipo &quot;{1}&quot;:
        ///Descripción: {2}).
        /// </summary>
        public static string FEM_TaskExecuteLocally1 {
            get {
                return ResourceManager.GetString("FEM_TaskExecuteLocally1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Hay un archivo con el mismo nombre en el destino. Pulse {0} para renombrar el archivo en el origen y mantener ambos archivos..
        /// </summary>
        public static string FileAlreadyExistWWW1 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW1", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Hay un archivo con el mismo nombre en el destino..
        /// </summary>
        public static string FileAlreadyExistWWW2 {
            get {
                return ResourceManager.GetString("FileAlreadyExistWWW2", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copia de seguridad de archivos.
        /// </summary>
        public static string FileBackup {
            get {
                return ResourceManager.GetString("FileBackup", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Deshabilitar copia de seguridad.
        /// </summary>
        public static string FileBackupDisable {
            get {
                return ResourceManager.GetString("FileBackupDisable", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Copia de seguridad de archivos.
        ///
        ///Permite seleccionar este apartado para configurar la copia de seguridad de archivos del ordenador local al remoto..
        /// </summary>
        public static string FileBackupTooltip {
            get {
                return ResourceManager.GetString("FileBackupTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Colaboradores.
        /// </summary>
        public static string FileGroupPermissions {
            get {
                return ResourceManager.GetString("FileGroupPermissions", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a El archivo local se encuentra abierto y en uso en su ordenador..
        /// </summary>
        public static string FileIsUncompleted {
            get {
                return ResourceManager.GetString("FileIsUncompleted", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Archivos a seleccionar.
        /// </summary>
        public static string FileMask {
            get {
                return ResourceManager.GetString("FileMask", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Ya existe un archivo o una carpeta con ese nombre..
        /// </summary>
        public static string FileOrDirectoryAlreadyExists {
            get {
                return ResourceManager.GetString("FileOrDirectoryAlreadyExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Otros.
        /// </summary>
        public static string FileOthersPermissions {
            get {
                return ResourceManager.GetString("FileOthersPermissions", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Esta acción no se podrá deshacer..
        /// </summary>
        public static string FileRemovalWarning {
            get {
                return ResourceManager.GetString("FileRemovalWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Crear una nueva carpeta..
        /// </summary>
        public static string FILES_CREATE_FOLDER_BUTTON {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_BUTTON", resourceCulture);
            }
        }

        /// <summary>
        ///   Busca una cadena traducida similar a Por favor, convierta este texto en una ubicación válida. Por ejemplo, defina un nuevo nombre de carpeta para no usar el reservado por sistema.
        ///
        ///Si desea usarlo lo encontrará en la carpeta &apos;pro/files&apos;..
        /// </summary>
        public static string FILES_CREATE_FOLDER_WARNING {
            get {
                return ResourceManager.GetString("FILES_CREATE_FOLDER_WARNING", resourceCulture);
            }
        }
    }
}
