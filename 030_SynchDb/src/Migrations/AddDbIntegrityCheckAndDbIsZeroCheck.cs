/*
 * Adds two required boolean flags, DbIntegrityCheck and DbIsZeroCheck, to the MultiDbTasks table,
 * and records the full entity model the database should match once that change is in place. Up
 * adds both columns with a default of false, so rows already in the table get a value. Down drops
 * the same two columns and leaves the rest of the table as it was. BuildTargetModel works in two
 * passes. The first declares every entity's columns, keys and indexes. The second wires up
 * relationships and owned types, so each foreign key points at an entity that was already
 * described. Up and Down change the schema through the MigrationBuilder. BuildTargetModel only
 * describes the model and touches no data.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace SynchDb.Migrations
{
    /// <summary>
    /// The DbContext attribute ties this migration to SynchEntitiesDbContext, so only that
    /// context's migrator picks it up. The Migration attribute gives the identifier that is written
    /// to the migrations history table once Up succeeds. Migrations are applied in order of these
    /// identifiers, which is why each one starts with a sortable timestamp. If the identifier
    /// changes after the migration has been applied, the history no longer matches it, and the
    /// migrator treats it as pending again.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20260313152028_AddDbIntegrityCheckAndDbIsZeroCheck")]
    public class AddDbIntegrityCheckAndDbIsZeroCheck : Migration
    {
        /// <summary>
        /// Runs when the database moves forward past this migration. Each AddColumn call becomes
        /// its own schema operation on MultiDbTasks. The two calls are independent, so their order
        /// does not matter. Both must agree with the DbIntegrityCheck and DbIsZeroCheck properties
        /// declared for MultiDbTask in BuildTargetModel, which maps them as bool stored as INTEGER.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so rows that already exist need a value at the moment it
            // is created. The defaultValue of false gives each of them that value. Without it,
            // adding a NOT NULL column to a table that has rows would be rejected. For example, a
            // table with three task rows ends up with DbIntegrityCheck false on all three.
            migrationBuilder.AddColumn<bool>(
                name: "DbIntegrityCheck",
                table: "MultiDbTasks",
                nullable: false,
                defaultValue: false);

            // Same pattern as the first column. Every existing task row gets DbIsZeroCheck false,
            // and new rows inserted without the column also get false.
            migrationBuilder.AddColumn<bool>(
                name: "DbIsZeroCheck",
                table: "MultiDbTasks",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Undoes Up by removing exactly the two columns Up added. Any true values stored in them
        /// are lost and cannot be recovered by running Up again, because Up sets every row back to
        /// false. The other columns of MultiDbTasks are not touched.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removes the integrity-check flag. The table name and column name must match Up
            // exactly, or the drop targets a column that does not exist.
            migrationBuilder.DropColumn(
                name: "DbIntegrityCheck",
                table: "MultiDbTasks");

            // Removes the zero-check flag, the second column added by Up.
            migrationBuilder.DropColumn(
                name: "DbIsZeroCheck",
                table: "MultiDbTasks");
        }

        /// <summary>
        /// Describes the whole model as it should be after Up has run: every entity, its columns
        /// with their storage types, keys, indexes and relationships. Entities are named by string
        /// rather than by CLR type, so this description does not depend on the model classes as
        /// they are now. The migrator can compare against it without loading those classes.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Puts a version annotation on the model. It is metadata only and changes no table,
            // column or row.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // History events for backups. The key column is BackupHistoryId, which keeps its
            // property name because there is no HasColumnName. ValueGeneratedOnAdd means the
            // database assigns the key on insert.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    b.Property<long>("BackupHistoryId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Optional link to a backup task occurrence. It is nullable, so an event can
                    // exist without one. The index declared below and the relationship in the
                    // second pass both use this column.
                    b.Property<long?>("BackupTaskOccurrenceId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Details")
                        .HasColumnType("TEXT");

                    // The event timestamp is stored as TEXT, like most DateTime properties in this
                    // model. Some entities use DATETIME instead, for example StartTime on
                    // BackupTaskOccurences. The column type has to stay as declared, or the next
                    // model comparison will see a change.
                    b.Property<DateTime>("EventDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("EventType")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Severity")
                        .HasColumnType("INTEGER");

                    // The key is declared on the property name. For this entity the property name
                    // is also the column name.
                    b.HasKey("BackupHistoryId");

                    b.HasIndex("BackupTaskOccurrenceId");

                    b.ToTable("DatabaseBackupHistoryEvents");
                });

            // One row per run of a single database backup. Id maps to a column named "ID". Here,
            // and on every entity that uses HasColumnName, the property name and the column name
            // are separate, so renaming one does not rename the other.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // Required text of up to 36 characters. That is exactly the hyphenated GUID
                    // form: 32 hex digits plus 4 hyphens.
                    b.Property<string>("BackupGuid")
                        .IsRequired()
                        .HasColumnType("VARCHAR(36)");

                    b.Property<long>("BackupId")
                        .HasColumnName("BackupID")
                        .HasColumnType("INTEGER");

                    // A required single-character code. Because of IsRequired the column rejects
                    // null, and VARCHAR(1) sizes it for one character. Status below follows the
                    // same rule, while Outcome is nullable.
                    b.Property<string>("BackupType")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.Property<long>("DetailedStatus")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("EndTime")
                        .HasColumnType("DATETIME");

                    // Nullable link to the multi-database task run that this backup belongs to.
                    // The second pass maps it with the inverse collection BackupTaskOccurrences
                    // and sets no delete behavior. That leaves EF Core's default for an optional
                    // relationship, which does not cascade in the database.
                    b.Property<long?>("MultiDbTaskOccurrenceId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Outcome")
                        .HasColumnType("VARCHAR(1)");

                    b.Property<DateTime>("StartTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.HasKey("Id");

                    // Index on the foreign key column, so a parent run's backups can be looked up
                    // without scanning the table.
                    b.HasIndex("MultiDbTaskOccurrenceId");

                    b.ToTable("BackupTaskOccurences");
                });

            // Per-database backup tasks. Each row links to credentials, optionally to a
            // multi-database task, and always to a NewSchedule through ScheduleId.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("BackupInfoIdOnServer")
                        .HasColumnType("INTEGER");

                    b.Property<string>("CheckpointLsnForDifferentialBackup")
                        .HasColumnType("TEXT");

                    // The database default is "0" and the property is ValueGeneratedOnAdd. When a
                    // new entity has Compression left null, EF Core leaves the column out of the
                    // INSERT and the database stores 0. A non-null value such as 2 is written as
                    // given.
                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    // An int? here, matching the int key of Credentials. The relationship in the
                    // second pass cascades deletes from Credentials to these rows.
                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("DatabaseName")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ForceFullBackup")
                        .HasColumnType("BOOL");

                    // The property is IbardPath but the column is "IBardPath". The two differ only
                    // in letter case, and HasColumnName keeps the column spelling fixed.
                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("IncrementalBackups")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsSystemDatabase")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LastBackupStartTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("LastBackupTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("LastCheckpointLsn")
                        .HasColumnName("LastCheckpointLSN")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long?>("LastFullBackupFileId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LastLsnForTransactionLogBackup")
                        .HasColumnType("TEXT");

                    b.Property<string>("Login")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("LoginAuthorization")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    b.Property<long>("MaxIncrementalBackups")
                        .HasColumnType("INTEGER");

                    // Nullable link to MultiDbTask. A task row can exist on its own, or be grouped
                    // under a multi-database task whose BackupTasks collection contains it.
                    b.Property<long?>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Password")
                        .HasColumnType("VARCHAR(1024)");

                    // Maps to the column "ScheduleID". It is a non-nullable long, and the second
                    // pass makes the relationship to NewSchedule required, so every backup task
                    // must point at an existing schedule row.
                    b.Property<long>("ScheduleId")
                        .HasColumnName("ScheduleID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("TempPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // Unique composite index. No two rows may share both Server and DatabaseName.
                    // For example, ("srv1", "sales") and ("srv1", "hr") can both exist, but a
                    // second ("srv1", "sales") is rejected by the database.
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // Stored credential blobs, keyed by an int Id in column "ID". BackupTasks, RootNodes,
            // SqlserverBackups and MultiFileTask all refer to this entity by CredentialsId.
            modelBuilder.Entity("SynchDb.Models.Credentials", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // In C# a member cannot have the same name as its enclosing type, so the
                    // property is called Credentials1. It still maps to a column named
                    // "Credentials". The value is a required BLOB, so an empty byte array is
                    // accepted but null is not.
                    b.Property<byte[]>("Credentials1")
                        .IsRequired()
                        .HasColumnName("Credentials")
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Credentials");
                });

            // Filters for database backups. MultiDbTask refers to these through FilterId, with no
            // inverse collection declared here.
            modelBuilder.Entity("SynchDb.Models.DatabaseBackupFilter", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // IsDeleted and the nullable DeletionDate are ordinary columns in this model.
                    // No query filter or delete rule is attached to them here, and the same pair
                    // appears on many other entities.
                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("FilterType")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    // The mask text is required and limited to 255 characters. FileBackupFilter's
                    // Mask, by contrast, is nullable TEXT.
                    b.Property<string>("Mask")
                        .IsRequired()
                        .HasColumnType("VARCHAR(255)");

                    b.HasKey("Id");

                    b.ToTable("DatabaseBackupFilters");
                });

            // Databases excluded from a multi-database task. The optional MultiDbTaskId links each
            // row into that task's ExcludedFromBackupDatabases collection.
            modelBuilder.Entity("SynchDb.Models.ExcludedFromBackupDatabases", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("DatabaseName")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("MultiDbTaskId");

                    b.ToTable("ExcludedFromBackupDatabases");
                });

            // File-side filter settings. MultiFileTask and RootNode both refer to this entity
            // through FilterId, and neither relationship declares an inverse collection.
            modelBuilder.Entity("SynchDb.Models.FileBackupFilter", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("FilterType")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Mask")
                        .HasColumnType("TEXT");

                    // The three Skip flags are independent booleans stored as INTEGER, so any
                    // combination of them can be saved.
                    b.Property<bool>("SkipHiddenFiles")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SkipSystemFiles")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SkipTempFiles")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("FileBackupFilters");
                });

            // Filter definitions in table "Filters". No relationship in the second pass points at
            // this entity.
            modelBuilder.Entity("SynchDb.Models.Filter", b =>
                {
                    b.Property<long?>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ExtensionFilter")
                        .IsRequired()
                        .HasColumnType("VARCHAR(255)");

                    b.Property<long>("FilterType")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("HiddenDeny")
                        .HasColumnType("BOOL");

                    b.Property<bool>("IetempDeny")
                        .HasColumnName("IETempDeny")
                        .HasColumnType("BOOL");

                    b.Property<bool>("IsNamed")
                        .HasColumnType("BOOL");

                    b.Property<bool>("IsOwn")
                        .HasColumnType("BOOL");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // The property names use "Sqlserver" while the columns keep "SQLServer".
                    // HasColumnName holds the exact column spelling.
                    b.Property<string>("SqlserverExtensionFilter")
                        .HasColumnName("SQLServerExtensionFilter")
                        .HasColumnType("VARCHAR(255)");

                    b.Property<long>("SqlserverFilterType")
                        .HasColumnName("SQLServerFilterType")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SystemDeny")
                        .HasColumnType("BOOL");

                    b.HasKey("Id");

                    b.ToTable("Filters");
                });

            // Directory rows form a tree. ParentId points at another row of this same entity, and
            // the relationship in the second pass cascades deletes down that tree.
            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("DatabaseId")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("LastChildRemovalDate")
                        .HasColumnType("DATETIME");

                    // Database default "0" with ValueGeneratedOnAdd. If a new row has
                    // LastTransferStatus left null, the column is omitted from the INSERT and 0 is
                    // stored.
                    b.Property<long?>("LastTransferStatus")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("DATETIME");

                    // Nullable self-reference. A row with ParentId null has no parent directory.
                    b.Property<long?>("ParentId")
                        .HasColumnName("ParentID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RemotePath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("Revision")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.HasKey("Id");

                    // HasName fixes the database name of each index, so code or scripts that refer
                    // to the index by name keep working. The two index names must stay as
                    // declared.
                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.ToTable("Directories");
                });

            // File rows that hang under a directory. ParentId points at IbardDirectory, and the
            // parent's Files collection lists them.
            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("DatabaseId")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    // A nullable hash column, so a file row can be saved before any hash value is
                    // known.
                    b.Property<string>("HashSum")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("LastTransferStatus")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("DATETIME");

                    b.Property<long?>("ParentId")
                        .HasColumnName("ParentID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RemotePath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("Revision")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.HasKey("Id");

                    // Same naming pattern as the directory indexes: lookups by LocalPath and
                    // RemotePath each have their own named index.
                    b.HasIndex("LocalPath")
                        .HasName("FilesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("FilesRemotePathIndex");

                    b.ToTable("Files");
                });

            // The multi-database task table that Up changes. Its two new flags appear below with
            // the same bool type as in Up.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    b.Property<int>("BackupsNb")
                        .HasColumnType("INTEGER");

                    // CredentialsId here is a long?. No relationship for it is configured in the
                    // second pass, so in this model it is a plain column with no foreign key and
                    // no index.
                    b.Property<long?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    // Matches the first AddColumn in Up: bool stored as INTEGER and not nullable,
                    // so false is held as 0 and true as 1.
                    b.Property<bool>("DbIntegrityCheck")
                        .HasColumnType("INTEGER");

                    // Matches the second AddColumn in Up, with the same storage and nullability
                    // rules as DbIntegrityCheck.
                    b.Property<bool>("DbIsZeroCheck")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("DeleteMissingDatabasesFromTask")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Encryption")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("FilterId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LocalBackupPath")
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    // PostgresConfigId, SchedulesId, ServerInfoPostgresId and
                    // ServerInfoSqlServerId are all nullable. A task can leave any of them unset,
                    // and each one gets its own index below.
                    b.Property<long?>("PostgresConfigId")
                        .HasColumnType("INTEGER");

                    b.Property<long>("RemoteId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("SchedulesId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("ServerInfoPostgresId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("ServerInfoSqlServerId")
                        .HasColumnType("INTEGER");

                    // Besides the columns listed here, the owned types in the second pass
                    // (Authentication, Retention, Scope and Server) store their fields in this
                    // same table.
                    b.HasKey("Id");

                    b.HasIndex("FilterId");

                    b.HasIndex("PostgresConfigId");

                    b.HasIndex("SchedulesId");

                    b.HasIndex("ServerInfoPostgresId");

                    b.HasIndex("ServerInfoSqlServerId");

                    b.ToTable("MultiDbTasks");
                });

            // One row per run of a multi-database task. MultiDbTaskId is a non-nullable long, and
            // the relationship is required, so a run always belongs to a task.
            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiId")
                        .HasColumnType("TEXT");

                    b.Property<long>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Outcome")
                        .HasColumnType("TEXT");

                    b.Property<long>("RemoteId")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("StartTime")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("MultiDbTaskId");

                    b.ToTable("MultiDbTaskOccurrences");
                });

            // Multi-file tasks. RootNodes refers to them through MultiFileTaskId, and the owned
            // Retention type below stores its fields in this table.
            modelBuilder.Entity("SynchDb.Models.MultiFileTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    // An int?, matching the int key of Credentials. This relationship sets no
                    // delete behavior, so it does not cascade the way the BackupTasks and
                    // RootNodes links to Credentials do.
                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("FilterId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<string>("NetworkAddress")
                        .HasColumnType("TEXT");

                    b.Property<long?>("ParentFolderCloudId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("Port")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("Protocol")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("SchedulesId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ScopeType")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SpecificType")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("FilterId");

                    b.HasIndex("SchedulesId");

                    b.ToTable("MultiFileTasks");
                });

            // The entity name ends in "Occurrences" but the table is "MultiFileTaskOccurrence".
            // The ToTable value is the name used in the database.
            modelBuilder.Entity("SynchDb.Models.MultiFileTaskOccurrences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // EndTime is nullable while StartTime is not, so a run row can be stored
                    // before it has finished.
                    b.Property<DateTime?>("EndTime")
                        .HasColumnType("TEXT");

                    b.Property<long>("MultiFileTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Outcome")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("StartTime")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("MultiFileTaskId");

                    b.ToTable("MultiFileTaskOccurrence");
                });

            // The schedule table. The key property is NewScheduleId, but its column is "Id", so
            // queries written against the table must use "Id".
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewSchedule", b =>
                {
                    b.Property<long>("NewScheduleId")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("Id")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    b.Property<string>("Default")
                        .HasColumnType("CHAR");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    // Database default false. For a bool, false is also the value EF Core treats
                    // as unset, so a new row with HasPredefinedName false leaves the column out
                    // and the database writes false. The result is the same either way.
                    b.Property<bool>("HasPredefinedName")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(false);

                    // A nullable bool with database default true. When a new row has it null, the
                    // column is left out and true is stored. An explicit false is sent as false.
                    // For example: null gives true, false gives false, true gives true.
                    b.Property<bool?>("IsAdvancedSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(true);

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    // The schedule definition is held as required JSON text. NewTrigger stores its
                    // data the same way in JsonTrigger.
                    b.Property<string>("JsonSchedule")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("Type")
                        .HasColumnType("INTEGER");

                    b.HasKey("NewScheduleId");

                    b.ToTable("NewSchedule");
                });

            // Triggers that belong to a schedule. The key is NewTriggerId in column "Id", and
            // NewScheduleId is the required link back to NewSchedule.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    b.Property<long>("NewTriggerId")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("Id")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<string>("JsonTrigger")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<long>("NewScheduleId")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Type")
                        .HasColumnType("INTEGER");

                    b.HasKey("NewTriggerId");

                    b.HasIndex("NewScheduleId");

                    b.ToTable("NewTrigger");
                });

            // Postgres options for a multi-database task. Encoding, Format and PostgresBackupScope
            // are stored as plain integers.
            modelBuilder.Entity("SynchDb.Models.PostgresConfig", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<int>("Encoding")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Format")
                        .HasColumnType("INTEGER");

                    b.Property<int>("PostgresBackupScope")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("PostgresConfigs");
                });

            // Root nodes of file synchronization. Several columns have database defaults here, and
            // each one only takes effect when the property holds its empty value on insert.
            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ActiveSyncNeeded")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    // Database default "50". BackupCounter is a non-nullable long, so a new entity
                    // with BackupCounter 0 leaves the column out and gets 50. A stored value of
                    // exactly 0 cannot be inserted through this mapping.
                    b.Property<long>("BackupCounter")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("50");

                    b.Property<bool>("Compress")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("DatabaseID")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("FilterId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ForceHashsumRecalculation")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    // Column "ForceVSS" with database default "1". Because false is the unset
                    // value for a bool, a new RootNode saved with ForceVss false has the column
                    // left out and ends up as 1. A new RootNode saved with true is stored as 1 as
                    // well.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

                    // IdFilter and IdSchedule have no relationship configured. FilterId is the
                    // column linked to FileBackupFilter in the second pass.
                    b.Property<long>("IdFilter")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("IdSchedule")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long?>("MultiFileTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("ParentFolderCloudId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("Port")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RemotePath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // Database default "0". A new row with TwoWaySync false gets 0 from the
                    // database, and true is written as 1.
                    b.Property<bool>("TwoWaySync")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.Property<string>("UserSid")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("FilterId");

                    b.HasIndex("MultiFileTaskId");

                    b.ToTable("RootNodes");
                });

            // Named schedules whose data is a serialized BLOB. ScheduleTriggers refers to them
            // through ScheduleId.
            modelBuilder.Entity("SynchDb.Models.ScheduleName", b =>
                {
                    b.Property<long>("ScheduleId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Default")
                        .HasColumnType("CHAR");

                    b.Property<string>("Name")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<byte[]>("SerializedSchedule")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("ScheduleId");

                    // Unique index on Name. Two schedules with the same non-null name cannot both
                    // be saved.
                    b.HasIndex("Name")
                        .IsUnique();

                    b.ToTable("ScheduleNames");
                });

            // Serialized triggers. The required ScheduleId links each one to a ScheduleName row,
            // with deletes cascading from that row.
            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    b.Property<long>("TriggerId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<long>("ScheduleId")
                        .HasColumnType("INTEGER");

                    b.Property<byte[]>("SerializedTrigger")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("TriggerId");

                    b.HasIndex("ScheduleId");

                    b.ToTable("ScheduleTriggers");
                });

            // Schedules in table "Schedules". No relationship in the second pass points at this
            // entity. The NewSchedule links elsewhere go to table "NewSchedule".
            modelBuilder.Entity("SynchDb.Models.Schedules", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsNamed")
                        .HasColumnType("BOOL");

                    b.Property<string>("IsOwn")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    b.Property<string>("Name")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<byte[]>("ScheduleTable")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Schedules");
                });

            // Connection details for a Postgres server. Port is a non-nullable int, so every row
            // has a port value.
            modelBuilder.Entity("SynchDb.Models.ServerInfoPostgres", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Address")
                        .HasColumnType("TEXT");

                    b.Property<bool>("ForceSslConnection")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Port")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("ServerInfoPostgres");
                });

            // SQL Server connection details that MultiDbTask refers to through
            // ServerInfoSqlServerId. Only a name is stored.
            modelBuilder.Entity("SynchDb.Models.ServerInfoSqlServer", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("ServerInfoSqlServers");
                });

            // Each usage row requires a SnapshotId. Deleting the snapshot deletes its usage rows
            // through the cascade in the second pass.
            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("SnapshotId")
                        .HasColumnType("INTEGER");

                    b.Property<byte[]>("TransferGroupGuid")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.HasIndex("SnapshotId");

                    b.ToTable("SnapshotUsages");
                });

            // Snapshots carry a required BLOB identifier and a creation time stored as DATETIME.
            modelBuilder.Entity("SynchDb.Models.Snapshots", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("CreationTime")
                        .HasColumnType("DATETIME");

                    b.Property<byte[]>("SnapshotGuid")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Snapshots");
                });

            // SQL Server backup configuration, one row per server because of the unique index on
            // Server below.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // Column "AutoAddDBs" with database default "0". The property is required and
                    // generated on add.
                    b.Property<string>("AutoAddDbs")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnName("AutoAddDBs")
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("Login")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("LoginAuthorization")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    // Database default "1". A new row whose MaxBackupsOnServer is 0 has the column
                    // left out and gets 1. Any other value, such as 3, is written as given.
                    b.Property<long>("MaxBackupsOnServer")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

                    b.Property<long>("MaxIncrementalBackups")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Password")
                        .HasColumnType("VARCHAR(1024)");

                    b.Property<long>("ScheduleId")
                        .HasColumnName("ScheduleID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // UpdateFilterId is a plain column with no relationship. UpdateScheduleId, by
                    // contrast, is linked to NewSchedule in the second pass.
                    b.Property<long>("UpdateFilterId")
                        .HasColumnName("UpdateFilterID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("UpdateScheduleId")
                        .HasColumnName("UpdateScheduleID")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("ScheduleId");

                    // Unique on Server alone. A second configuration row for the same server name
                    // is rejected, unlike BackupTasks, where only the Server and DatabaseName pair
                    // has to be unique.
                    b.HasIndex("Server")
                        .IsUnique();

                    b.HasIndex("UpdateScheduleId");

                    b.ToTable("SQLServerBackups");
                });

            // The key property here is literally named "ID", and its column is also "ID".
            modelBuilder.Entity("SynchDb.Models.TrackedUsnjournals", b =>
                {
                    b.Property<long>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("JournalId")
                        .HasColumnType("INTEGER");

                    // Column "NextUSNRecord". The property keeps the shorter casing
                    // "NextUsnrecord".
                    b.Property<long>("NextUsnrecord")
                        .HasColumnName("NextUSNRecord")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SynchronizationRoot")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.HasKey("ID");

                    b.ToTable("TrackedUSNJournals");
                });

            // Working copies. All GUID- and hash-like values are required BLOBs, and OriginalPath
            // is required text of up to 250 characters.
            modelBuilder.Entity("SynchDb.Models.WorkingCopies", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<byte[]>("CopyGuid")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.Property<byte[]>("CopyHashsum")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.Property<DateTime>("CreationTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("OriginalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<byte[]>("TransferGroup")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.Property<byte[]>("UnderlyingSnapshot")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("WorkingCopies");
                });

            // Second pass: relationships and owned types for entities already declared above. An
            // entity named again here has its columns added in the first pass, so this block only
            // adds navigations.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // WithMany() with no argument: the occurrence has no collection of its history
                    // events. Only this side can navigate the link.
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    // The occurrence is reachable from its parent run's BackupTaskOccurrences
                    // collection. The foreign key is optional, so rows without a run are allowed.
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany("BackupTaskOccurrences")
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // Deleting a Credentials row cascades to its BackupTasks. For example,
                    // removing credentials with Id 4 also removes every backup task whose
                    // CredentialsId is 4.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // An optional grouping under MultiDbTask. No delete behavior is set, so
                    // removing the task does not cascade to these rows in the database.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // Required and cascading. A backup task cannot exist without its NewSchedule,
                    // and deleting that schedule deletes the task.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // An excluded database entry belongs to at most one task and is listed in that task's
            // ExcludedFromBackupDatabases collection.
            modelBuilder.Entity("SynchDb.Models.ExcludedFromBackupDatabases", b =>
                {
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("ExcludedFromBackupDatabases")
                        .HasForeignKey("MultiDbTaskId");
                });

            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    // A self-referencing cascade. Deleting a directory deletes its child
                    // directories, those children delete their own children, and so on down the
                    // tree.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    // Files cascade from their parent directory. Together with the directory
                    // cascade above, removing one directory removes every file below it, at any
                    // depth.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("Files")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // None of the five HasOne links on MultiDbTask sets a delete behavior, so deleting a
            // filter, config, schedule or server-info row does not cascade to the task.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.HasOne("SynchDb.Models.DatabaseBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    b.HasOne("SynchDb.Models.PostgresConfig", "PostgresConfig")
                        .WithMany()
                        .HasForeignKey("PostgresConfigId");

                    // Links the task to a NewSchedule, which lists it in MultiDbTasks. This link
                    // is optional, while the BackupTasks link to NewSchedule is required.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiDbTasks")
                        .HasForeignKey("SchedulesId");

                    b.HasOne("SynchDb.Models.ServerInfoPostgres", "ServerInfoPostgres")
                        .WithMany()
                        .HasForeignKey("ServerInfoPostgresId");

                    b.HasOne("SynchDb.Models.ServerInfoSqlServer", "ServerInfoSqlServer")
                        .WithMany()
                        .HasForeignKey("ServerInfoSqlServerId");

                    // An owned type stored in the MultiDbTasks row itself. Its key is the owner's
                    // MultiDbTaskId, so each task has at most one Authentication and it loads
                    // together with the task.
                    b.OwnsOne("SynchDb.Models.Auth", "Authentication", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Login")
                                .HasColumnType("TEXT");

                            b1.Property<string>("Password")
                                .HasColumnType("TEXT");

                            b1.Property<int>("Type")
                                .HasColumnType("INTEGER");

                            // Using the owner's key as the owned type's key is what ties each Auth
                            // value to exactly one task row.
                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Retention settings owned by the task and stored in the same table.
                    // NumberOfBackups is a uint stored as INTEGER. The three more specific counts
                    // are nullable ints, so they can be left unset.
                    b.OwnsOne("SynchDb.Models.DbRetention", "Retention", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            b1.Property<uint>("NumberOfBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfBackupsWithTransactionLogBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfDifferentialBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfFullBackups")
                                .HasColumnType("INTEGER");

                            // Type is required text. Once a Retention value is present it must
                            // have a type, while its nullable counts may stay empty.
                            b1.Property<string>("Type")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Scope settings owned by the task and stored in the same table, with a
                    // required Type and a flag for adding new databases automatically.
                    b.OwnsOne("SynchDb.Models.Scope", "Scope", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            b1.Property<bool>("AutomaticallyAddNewDatabases")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Type")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Server is an owned value here, separate from the ServerInfoSqlServer and
                    // ServerInfoPostgres relationships above. Its Name is stored in the task row.
                    b.OwnsOne("SynchDb.Models.Server", "Server", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Name")
                                .HasColumnType("TEXT");

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });
                });

            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
                {
                    // Required and cascading. Deleting a MultiDbTask deletes all of its
                    // Occurrences. The BackupTaskOccurences rows linked to those occurrences use
                    // an optional, non-cascading relationship.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("Occurrences")
                        .HasForeignKey("MultiDbTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.MultiFileTask", b =>
                {
                    // Optional link to credentials with no inverse collection and no delete
                    // behavior set.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany()
                        .HasForeignKey("CredentialsId");

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiFileTasks")
                        .HasForeignKey("SchedulesId");

                    // Retention owned by MultiFileTask and stored in MultiFileTasks. It has the
                    // same shape as the database retention, without the transaction-log count.
                    b.OwnsOne("SynchDb.Models.Retention", "Retention", b1 =>
                        {
                            b1.Property<long>("MultiFileTaskId")
                                .HasColumnType("INTEGER");

                            b1.Property<uint>("NumberOfBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfDifferentialBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfFullBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Type")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.HasKey("MultiFileTaskId");

                            b1.ToTable("MultiFileTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiFileTaskId");
                        });
                });

            modelBuilder.Entity("SynchDb.Models.MultiFileTaskOccurrences", b =>
                {
                    // Required and cascading, with no inverse collection. Deleting a MultiFileTask
                    // deletes its occurrence rows.
                    b.HasOne("SynchDb.Models.MultiFileTask", "MultiFileTask")
                        .WithMany()
                        .HasForeignKey("MultiFileTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // Deleting a NewSchedule deletes its NewTriggers. It also deletes BackupTasks
                    // and SqlserverBackups that use it, but MultiDbTasks and MultiFileTasks that
                    // point at it are left in place.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    // Cascades from Credentials, like BackupTasks and SqlserverBackups, listed
                    // under the RootNodes collection.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("RootNodes")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    // A root node can stand on its own or belong to a MultiFileTask's RootNodes
                    // collection. Deleting the task does not cascade to it.
                    b.HasOne("SynchDb.Models.MultiFileTask", "MultiFileTask")
                        .WithMany("RootNodes")
                        .HasForeignKey("MultiFileTaskId");
                });

            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    // Deleting a ScheduleName deletes its ScheduleTriggers, because the foreign
                    // key is required and set to cascade.
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    // Deleting a snapshot deletes its usage rows, and each usage row must refer to
                    // an existing snapshot.
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    // Credentials deletion cascades to SqlserverBackups as well, so removing a
                    // credentials row clears every configuration that uses it.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Two required links go from SqlserverBackups to NewSchedule, each with its
                    // own inverse collection. Since both cascade, deleting schedule 5 removes any
                    // row whose ScheduleId is 5 or whose UpdateScheduleId is 5.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The update schedule has its own foreign key, UpdateScheduleId, and its own
                    // collection, so it can point at the same schedule as ScheduleId or at a
                    // different one.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "UpdateSchedule")
                        .WithMany("SqlserverBackupsUpdateSchedule")
                        .HasForeignKey("UpdateScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });
#pragma warning restore 612, 618
        }
    }
}
