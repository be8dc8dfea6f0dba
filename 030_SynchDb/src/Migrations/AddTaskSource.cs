/*
 * Adds a nullable TaskSource text column to the MultiDbTasks table and records the whole entity
 * model as it stands once that column exists. Up and Down are the two directions EF Core runs: Up
 * when the database is migrated to this point or past it, Down when it is rolled back before it.
 * Up only adds the column and Down only removes it, so no other table is touched by either.
 * BuildTargetModel is never run against the database. EF Core reads it as the model this migration
 * leaves behind and compares it with the context's current model when the next migration is
 * generated. The MultiDbTask block in it carries the same TaskSource property that Up creates,
 * which keeps the two in agreement.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    /// <summary>
    /// Binds the migration to SynchEntitiesDbContext, so EF Core lists it only for that context.
    /// The identifier in the Migration attribute sets its place in the sequence. Migrations are
    /// applied in identifier order, and the identifier is written to the migrations history table
    /// once Up succeeds. That record is how an applied migration is skipped on the next run.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20260708131244_AddTaskSource")]
    public class AddTaskSource : Migration
    {
        /// <summary>
        /// Because the column is nullable, rows already in MultiDbTasks get NULL for TaskSource and
        /// no default value is needed. No column type is passed, so the provider picks the store
        /// type for a string; the target model below records it as TEXT.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nothing here back-fills the column. Code reading TaskSource must therefore accept
            // null for every task that existed before this migration ran, and for any task saved
            // later without a value.
            migrationBuilder.AddColumn<string>(
                name: "TaskSource",
                table: "MultiDbTasks",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up by removing the same column from the same table. Any values stored in
        /// TaskSource are lost when this runs, and migrating forward again brings the column back
        /// empty. The name and table must stay identical to those in Up, or a rollback would target
        /// a column that does not exist.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TaskSource",
                table: "MultiDbTasks");
        }

        /// <summary>
        /// Describes every entity, column, index and relationship as they stand after this
        /// migration. EF Core builds this model when it needs the state this migration leaves, for
        /// example to diff against the current model. Editing it changes nothing in an existing
        /// database; it only shifts what the next generated migration contains.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The annotation is metadata about the tooling that produced the model and maps to no
            // database object.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Entities are named by string rather than by type, so this model does not need the
            // CLR classes to still have these shapes. The string must still match the entity name
            // EF Core knows for the two models to line up. Each block lists properties first, then
            // the key, indexes and table name. Relationships are declared in a second pass further
            // down, after every entity exists.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // ValueGeneratedOnAdd on the key means EF Core leaves the value for the
                    // database to produce on insert and reads it back afterwards. A new event is
                    // therefore added with BackupHistoryId left at zero.
                    b.Property<long>("BackupHistoryId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Nullable because the link to a backup task occurrence is optional. Its
                    // relationship, declared in the second pass, sets no delete behaviour. EF
                    // Core's default for an optional link then applies: it nulls this key only on
                    // events it is tracking when the occurrence is deleted.
                    b.Property<long?>("BackupTaskOccurrenceId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Details")
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("EventDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("EventType")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Severity")
                        .HasColumnType("INTEGER");

                    b.HasKey("BackupHistoryId");

                    // EF Core adds an index on each foreign-key column by convention; this one
                    // serves lookups of events by occurrence.
                    b.HasIndex("BackupTaskOccurrenceId");

                    b.ToTable("DatabaseBackupHistoryEvents");
                });

            // Property Id is stored in column ID. LINQ queries use the property name, while raw
            // SQL must use the column name. The same split applies to every entity below whose key
            // carries HasColumnName("ID").
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // The column is NOT NULL, so saving an occurrence with a null BackupGuid fails
                    // at the database. Thirty-six characters is the length of a GUID written in
                    // its hyphenated form.
                    b.Property<string>("BackupGuid")
                        .IsRequired()
                        .HasColumnType("VARCHAR(36)");

                    b.Property<long>("BackupId")
                        .HasColumnName("BackupID")
                        .HasColumnType("INTEGER");

                    // BackupType, Status and Outcome are single-character codes. BackupType and
                    // Status are required; Outcome below may be null.
                    b.Property<string>("BackupType")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.Property<long>("DetailedStatus")
                        .HasColumnType("INTEGER");

                    // EndTime and StartTime are non-nullable DateTime values, so an occurrence
                    // that has not finished still has to carry some EndTime value.
                    b.Property<DateTime>("EndTime")
                        .HasColumnType("DATETIME");

                    // Ties the backup occurrence to the multi-database run it belonged to. The
                    // link is optional, and its inverse is the BackupTaskOccurrences collection on
                    // MultiDbTaskOccurrence.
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

                    b.HasIndex("MultiDbTaskOccurrenceId");

                    b.ToTable("BackupTaskOccurences");
                });

            // One row per backup job for a single database on a server. The unique index at the
            // end of this block allows at most one row per Server and DatabaseName pair.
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

                    // ValueGeneratedOnAdd with a SQL default works like this. When the property
                    // still holds its CLR default at insert, null for this long?, EF Core leaves
                    // it out of the INSERT; the database writes 0 and EF Core reads that value
                    // back. An explicit value, 0 included, is sent as given.
                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    // Typed int? to match Credentials, whose key is an int while most keys here
                    // are long. Changing one without the other would make the foreign-key types
                    // disagree.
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

                    // The property name and column name differ in case. The column name is what
                    // the database uses, so queries written in raw SQL must use IBardPath.
                    b.Property<string>("CymevelPath")
                        .IsRequired()
                        .HasColumnName("CymeVelPath")
                        .HasColumnType("VARCHAR(250)");

                    // IncrementalBackups and MaxIncrementalBackups are plain counters with no
                    // default, so they must be set by the code that creates the row.
                    b.Property<long>("IncrementalBackups")
                        .HasColumnType("INTEGER");

                    // The deleted state is a flag paired with the nullable DeletionDate above. The
                    // same pair appears on many entities in this model.
                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsSystemDatabase")
                        .HasColumnType("INTEGER");

                    // LastBackupStartTime and LastBackupTime are strings on the CLR side. Whatever
                    // text the code supplies is stored; the DATETIME type name does not convert
                    // it.
                    b.Property<string>("LastBackupStartTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("LastBackupTime")
                        .HasColumnType("DATETIME");

                    // Property LastCheckpointLsn is stored in column LastCheckpointLSN; raw SQL
                    // must use the upper-case form.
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

                    // Optional link to the multi-database task that owns this backup. Its inverse
                    // is MultiDbTask's BackupTasks collection, and no cascade is set.
                    b.Property<long?>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Password")
                        .HasColumnType("VARCHAR(1024)");

                    // The property is ScheduleId and the column is ScheduleID. The relationship
                    // section points this key at NewSchedule, not at the Schedules entity. That
                    // link is required and cascades, so removing a NewSchedule removes every
                    // BackupTasks row using it.
                    b.Property<long>("ScheduleId")
                        .HasColumnName("ScheduleID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("TempPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // The CLR default for a string is null. A new row that leaves
                    // UseServerSchedule unset is inserted without it and receives the database
                    // default 0.
                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.HasKey("Id");

                    // Each foreign-key column here gets its own index by convention.
                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // Composite unique index. A second BackupTasks row for the same database on
                    // the same server is rejected by the database. The same database name on two
                    // different servers is allowed.
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // Unlike most entities in this model, Credentials has an int key. The int?
            // CredentialsId columns on other entities follow that type.
            modelBuilder.Entity("SynchDb.Models.Credentials", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // C# forbids a member named the same as its enclosing type, so the property is
                    // Credentials1 while the column keeps the name Credentials.
                    b.Property<byte[]>("Credentials1")
                        .IsRequired()
                        .HasColumnName("Credentials")
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Credentials");
                });

            // Used as the Filter of MultiDbTask. Here Mask is required and limited to
            // VARCHAR(255), while FileBackupFilter's Mask below is optional TEXT.
            modelBuilder.Entity("SynchDb.Models.DatabaseBackupFilter", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("DeletionDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("FilterType")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Mask")
                        .IsRequired()
                        .HasColumnType("VARCHAR(255)");

                    b.HasKey("Id");

                    b.ToTable("DatabaseBackupFilters");
                });

            // Databases listed here are tied through the optional MultiDbTaskId to a task's
            // ExcludedFromBackupDatabases collection. The key keeps the column name Id, without
            // the ID rename used elsewhere.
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

            // Filter for file tasks, referenced both by MultiFileTask and by RootNode. The three
            // Skip flags sit alongside the optional Mask.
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

                    b.Property<bool>("SkipHiddenFiles")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SkipSystemFiles")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("SkipTempFiles")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.ToTable("FileBackupFilters");
                });

            // No relationship in the second pass targets this entity, so its rows are referenced,
            // if at all, only through plain columns.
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

                    // IetempDeny and SqlserverExtensionFilter below are stored under the
                    // upper-case column names IETempDeny and SQLServerExtensionFilter.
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

            // Stored in table Directories. Directories form a tree through ParentId, which points
            // back into this same table, and files hang from them through their own ParentId.
            modelBuilder.Entity("SynchDb.Models.CymevelDirectory", b =>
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

                    // LastTransferStatus follows the same default rule as Compression above: left
                    // null on a new directory, it is stored as 0.
                    b.Property<long?>("LastTransferStatus")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("DATETIME");

                    // Null for a directory at the top of a tree. Otherwise it holds the Id of the
                    // parent directory, and deleting that parent cascades to this row.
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

                    // Explicit index names replace the ones EF Core would generate. A later
                    // migration that renames or drops either index must use the exact string given
                    // here.
                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.ToTable("Directories");
                });

            // Stored in table Files with the same path, revision and status columns as
            // directories, plus HashSum and the optional Nonce blob.
            modelBuilder.Entity("SynchDb.Models.CymevelFile", b =>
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

                    b.Property<string>("HashSum")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    // A new file with LastTransferStatus left null is stored with 0, by the same
                    // rule as for directories.
                    b.Property<long?>("LastTransferStatus")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("DATETIME");

                    b.Property<byte[]>("Nonce")
                        .HasColumnType("BLOB");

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

                    // Named indexes on both path columns mirror the ones on Directories; their
                    // names are again fixed strings a later migration must match.
                    b.HasIndex("LocalPath")
                        .HasName("FilesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("FilesRemotePathIndex");

                    b.ToTable("Files");
                });

            // Besides the columns listed here, the four owned types configured in the second pass
            // (Authentication, Retention, Scope and Server) keep their properties in this same
            // table.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    // A Guid stored as TEXT. Here and on the other tasks, ApiID sits beside the
                    // local integer key and the RemoteId column.
                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    b.Property<int>("BackupsNb")
                        .HasColumnType("INTEGER");

                    // Unlike on BackupTasks and RootNode, no relationship is configured for this
                    // CredentialsId below. It is an ordinary integer column with no foreign-key
                    // constraint and no cascade.
                    b.Property<long?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("DbIntegrityCheck")
                        .HasColumnType("INTEGER");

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

                    // PostgresConfigId, SchedulesId and both ServerInfo ids are optional foreign
                    // keys. Each is indexed at the end of this block and wired up in the second
                    // pass.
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

                    // The property that Up adds. It is a nullable TEXT here, matching the column
                    // the migration creates, which is what lets the next diff see no change for
                    // it.
                    b.Property<string>("TaskSource")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("FilterId");

                    b.HasIndex("PostgresConfigId");

                    b.HasIndex("SchedulesId");

                    b.HasIndex("ServerInfoPostgresId");

                    b.HasIndex("ServerInfoSqlServerId");

                    b.ToTable("MultiDbTasks");
                });

            // One run of a multi-database task. Its required link to MultiDbTask cascades, so
            // deleting a task deletes all of its occurrences.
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

            // File backup task. Credentials, filter and schedule are all optional links configured
            // in the second pass, and the Retention owned type is stored in this table.
            modelBuilder.Entity("SynchDb.Models.MultiFileTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    // Typed int? to match the int key of Credentials, as on BackupTasks.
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

            // The entity name is plural but the table is MultiFileTaskOccurrence in the singular;
            // raw SQL must use the table name.
            modelBuilder.Entity("SynchDb.Models.MultiFileTaskOccurrences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Here EndTime is nullable, so an unfinished file-task run can carry no end
                    // time, unlike BackupTaskOccurences.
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

            // Key property NewScheduleId is stored in column Id. Tasks and SqlserverBackups
            // reference this entity through their schedule keys.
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

                    // The default false equals the CLR default. A new schedule that leaves
                    // HasPredefinedName unset and one that sets it to false both end up false;
                    // true is sent as given.
                    b.Property<bool>("HasPredefinedName")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(false);

                    // Nullable with a default of true. A new schedule whose IsAdvancedSchedule is
                    // left null is inserted without the column, so the database stores true. An
                    // explicit false is sent and kept, and an explicit true is sent as given.
                    b.Property<bool?>("IsAdvancedSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(true);

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    // JsonSchedule and Name are NOT NULL, so a schedule must be saved with both
                    // set.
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

            // Key property NewTriggerId is stored in column Id. Each trigger belongs to exactly
            // one NewSchedule through the required NewScheduleId.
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

            // Encoding, Format and PostgresBackupScope are plain integers. MultiDbTask references
            // a row here through its optional PostgresConfigId.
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

            // Root of a synchronized tree with a local and a remote path. Several of its flags
            // rely on database defaults, which apply only when the property still holds its CLR
            // default at insert.
            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // A new RootNode left at false for ActiveSyncNeeded is inserted without the
                    // column and gets the database default 0.
                    b.Property<bool>("ActiveSyncNeeded")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    // For a new RootNode whose BackupCounter is still 0, EF Core omits the column
                    // and the database stores 50, which is read back after saving. An explicit 0
                    // cannot be told apart from unset, so it also yields 50.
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

                    // Same rule with a default of 1. A new RootNode left at false is stored as 1,
                    // and so is one set to false explicitly, because false is the CLR default EF
                    // Core treats as unset. The property is ForceVss and the column is ForceVSS.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

                    // IdFilter and IdSchedule are plain columns: no relationship below uses
                    // either. The Filter navigation goes through FilterId instead.
                    b.Property<long>("IdFilter")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("IdSchedule")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // Optional link placing this root under a MultiFileTask's RootNodes
                    // collection; no cascade is set.
                    b.Property<long?>("MultiFileTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("ParentFolderCloudId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("Port")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RemotePath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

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

            // Named schedule stored as a serialized blob. Triggers link to it through
            // ScheduleTriggers.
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

                    // Unique index on Name: a second ScheduleNames row with a name already in use
                    // is rejected.
                    b.HasIndex("Name")
                        .IsUnique();

                    b.ToTable("ScheduleNames");
                });

            // Each trigger row belongs to one ScheduleName through the required ScheduleId and is
            // deleted with it.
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

            // Navigations named Schedule or Schedules appear on tasks, but every such relationship
            // below targets NewSchedule. None targets this entity.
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

            // Connection details for a PostgreSQL server, referenced from MultiDbTask through the
            // optional ServerInfoPostgresId.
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

            // Holds only a name, and is referenced from MultiDbTask through the optional
            // ServerInfoSqlServerId.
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

            // Each usage belongs to one snapshot through the required SnapshotId and is deleted
            // along with it.
            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("SnapshotId")
                        .HasColumnType("INTEGER");

                    // The group GUID is stored as a BLOB rather than as TEXT like ApiID, so SQL
                    // comparing it must use the byte form.
                    b.Property<byte[]>("TransferGroupGuid")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.HasIndex("SnapshotId");

                    b.ToTable("SnapshotUsages");
                });

            // SnapshotGuid is a BLOB as well. Rows here are the principal side for SnapshotUsages.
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

            // Stored in table SQLServerBackups. The unique index on Server allows at most one row
            // per server.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // AutoAddDbs is a string property stored in column AutoAddDBs. A new row
                    // leaving it null is inserted without it and gets the database default 0.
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

                    b.Property<string>("CymevelPath")
                        .IsRequired()
                        .HasColumnName("CymeVelPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("Login")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("LoginAuthorization")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    // The CLR default for long is 0. A new row with MaxBackupsOnServer left at 0,
                    // or set to 0, is stored with 1.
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

                    // UpdateFilterId, stored as UpdateFilterID, has no relationship configured and
                    // is an ordinary integer.
                    b.Property<long>("UpdateFilterId")
                        .HasColumnName("UpdateFilterID")
                        .HasColumnType("INTEGER");

                    // Second required link to NewSchedule, alongside ScheduleId. Both cascade, as
                    // configured in the second pass.
                    b.Property<long>("UpdateScheduleId")
                        .HasColumnName("UpdateScheduleID")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("ScheduleId");

                    // Unique on Server alone, unlike BackupTasks, where uniqueness is per server
                    // and database pair.
                    b.HasIndex("Server")
                        .IsUnique();

                    b.HasIndex("UpdateScheduleId");

                    b.ToTable("SQLServerBackups");
                });

            // The key property here is named ID in upper case and stored under the same name.
            modelBuilder.Entity("SynchDb.Models.TrackedUsnjournals", b =>
                {
                    b.Property<long>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("JournalId")
                        .HasColumnType("INTEGER");

                    // Property NextUsnrecord is stored in column NextUSNRecord. Each row pairs a
                    // journal id with a synchronization root path.
                    b.Property<long>("NextUsnrecord")
                        .HasColumnName("NextUSNRecord")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SynchronizationRoot")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.HasKey("ID");

                    b.ToTable("TrackedUSNJournals");
                });

            // No relationship below touches WorkingCopies. TransferGroup and UnderlyingSnapshot
            // are blob values, not foreign keys, so nothing cascades into or out of this table.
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

            // Second pass: each entity is reopened by name to attach navigations and foreign keys
            // now that both ends exist. Where an optional link sets no OnDelete, EF Core's default
            // applies: it nulls the foreign key only on dependents it is tracking.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // WithMany() with no argument means the occurrence has no collection of its
                    // events; the link is navigable only from the event side.
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    // Inverse collection BackupTaskOccurrences sits on MultiDbTaskOccurrence. No
                    // cascade is set, so deleting a run does not delete these rows at the database
                    // level.
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany("BackupTaskOccurrences")
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // Deleting a Credentials row deletes every BackupTasks row that uses it. The
                    // same holds below for RootNode and SqlserverBackups, but not for
                    // MultiFileTask, whose link sets no cascade.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Optional link, no cascade. A task's BackupTasks collection lists the
                    // per-database jobs that belong to it.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // Required and cascading. A BackupTasks row cannot exist without its
                    // NewSchedule and is removed with it.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Optional link; excluded databases are reached through the task's
            // ExcludedFromBackupDatabases collection.
            modelBuilder.Entity("SynchDb.Models.ExcludedFromBackupDatabases", b =>
                {
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("ExcludedFromBackupDatabases")
                        .HasForeignKey("MultiDbTaskId");
                });

            // Self-reference with cascade. Deleting a directory deletes its child directories,
            // which delete theirs, and the Files link below cascades from each of them. Removing a
            // root with two subfolders that each hold three files removes 3 directories and 6
            // files.
            modelBuilder.Entity("SynchDb.Models.CymevelDirectory", b =>
                {
                    b.HasOne("SynchDb.Models.CymevelDirectory", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Files cascade from their parent directory. A file with a null ParentId is not
            // reached by any directory deletion.
            modelBuilder.Entity("SynchDb.Models.CymevelFile", b =>
                {
                    b.HasOne("SynchDb.Models.CymevelDirectory", "Parent")
                        .WithMany("Files")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // All five links here are optional with no cascade. Only the schedule link has an
            // inverse collection, MultiDbTasks on NewSchedule.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.HasOne("SynchDb.Models.DatabaseBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    b.HasOne("SynchDb.Models.PostgresConfig", "PostgresConfig")
                        .WithMany()
                        .HasForeignKey("PostgresConfigId");

                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiDbTasks")
                        .HasForeignKey("SchedulesId");

                    b.HasOne("SynchDb.Models.ServerInfoPostgres", "ServerInfoPostgres")
                        .WithMany()
                        .HasForeignKey("ServerInfoPostgresId");

                    b.HasOne("SynchDb.Models.ServerInfoSqlServer", "ServerInfoSqlServer")
                        .WithMany()
                        .HasForeignKey("ServerInfoSqlServerId");

                    // Owned type stored in the MultiDbTasks table itself. Its key MultiDbTaskId is
                    // the owner's Id, and by EF Core's naming convention its columns take the
                    // navigation as a prefix, such as Authentication_Login. It has no table or
                    // identity of its own and is loaded with the task.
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

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Retention counts for database backups, kept in the task row like
                    // Authentication. NumberOfBackups is a uint stored as INTEGER; the per-kind
                    // counts are nullable ints, and Type is required text.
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

                            b1.Property<string>("Type")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Scope holds the AutomaticallyAddNewDatabases flag and a required Type,
                    // sharing the task's row and key.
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

                    // The owned Server holds only a Name. It is separate from the
                    // ServerInfoSqlServer and ServerInfoPostgres links above, which point to rows
                    // in other tables.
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
                    // Required link whose inverse is the task's Occurrences collection. The
                    // cascade here is what removes occurrences when a task is deleted.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("Occurrences")
                        .HasForeignKey("MultiDbTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Credentials, filter and schedule links are optional and set no delete behaviour, so
            // deleting any of them leaves file tasks in place.
            modelBuilder.Entity("SynchDb.Models.MultiFileTask", b =>
                {
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany()
                        .HasForeignKey("CredentialsId");

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiFileTasks")
                        .HasForeignKey("SchedulesId");

                    // Same shape as the database Retention, without the transaction-log count. It
                    // is stored in MultiFileTasks and keyed by the owning task's Id.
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
                    // Required and cascading with no inverse collection: deleting a MultiFileTask
                    // deletes its occurrence rows, though the task has no navigation to them.
                    b.HasOne("SynchDb.Models.MultiFileTask", "MultiFileTask")
                        .WithMany()
                        .HasForeignKey("MultiFileTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // Required and cascading: deleting a NewSchedule deletes its NewTriggers, and
                    // by the links above also its BackupTasks and SqlserverBackups rows.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    // Cascades from Credentials, while the filter and MultiFileTask links below
                    // set no delete behaviour.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("RootNodes")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    b.HasOne("SynchDb.Models.MultiFileTask", "MultiFileTask")
                        .WithMany("RootNodes")
                        .HasForeignKey("MultiFileTaskId");
                });

            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    // Links to ScheduleName, not to Schedules or NewSchedule; the navigation is
                    // named Schedule and the inverse is ScheduleTriggers.
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    // Deleting a snapshot deletes all of its usage rows.
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    // Cascades from Credentials, the third such link alongside BackupTasks and
                    // RootNode.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Two separate relationships join the same pair of entities, told apart by
                    // their foreign keys and inverse collection names. Deleting one NewSchedule
                    // removes SqlserverBackups rows that use it as either the backup schedule or
                    // the update schedule.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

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
