/*
 * Defines one EF Core schema migration for SynchEntitiesDbContext. Up adds a nullable 64-bit
 * CredentialsId column to the MultiDbTasks table, and Down drops it again, so applying and then
 * reverting leaves the table as it was, except that any values stored in that column are lost.
 * BuildTargetModel never touches the database: it rebuilds, in code, the whole entity model as it
 * stands once Up has run, and EF reads that as this migration's target model. The model is
 * declared in two passes: first each entity's properties, keys, indexes and table names, then
 * relationships and owned types that refer back to entities from the first pass.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using SynchDb;

namespace SynchDb.Migrations
{
    /// <summary>
    /// Binds the migration to SynchEntitiesDbContext, so the migrations tooling lists and applies
    /// it only for that context and not for any other context in the assembly.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20210429130522_MultiDbTask_CredentialsId_SetNullable")]
    public class MultiDbTask_CredentialsId_SetNullable : Migration
    {
        /// <summary>
        /// Runs once when this migration is applied. It makes a single schema change and leaves
        /// every other table as it was.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable and has no default, existing MultiDbTasks rows need
            // no value; each one reads back as NULL until code assigns a CredentialsId.
            migrationBuilder.AddColumn<long>(
                name: "CredentialsId",
                table: "MultiDbTasks",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up. It must remove exactly what Up added, so that a later reapply of Up finds
        /// no CredentialsId column already present.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every CredentialsId stored in MultiDbTasks; reapplying
            // Up afterwards restores the column but leaves it NULL in every row.
            migrationBuilder.DropColumn(
                name: "CredentialsId",
                table: "MultiDbTasks");
        }

        /// <summary>
        /// Builds metadata only. Each Entity block records the CLR type name, property CLR types,
        /// store column types, column names, keys, indexes and table names, and the relationship
        /// blocks further down depend on these entity names matching exactly.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // Records which EF tooling produced this model. The annotation is metadata and has no
            // effect on the schema.
            modelBuilder.HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // The first pass declares only scalar properties, keys and indexes; the navigation to
            // BackupTaskOccurences is configured in the second pass further down.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // ValueGeneratedOnAdd on the key lets the database assign the id on insert,
                    // and EF reads the assigned value back into the entity after saving.
                    b.Property<long>("BackupHistoryId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Nullable, so an event row can exist without any task occurrence; this is the
                    // foreign key that the second pass wires to BackupTaskOccurences.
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

                    // The index on the foreign key speeds up looking up every event for one
                    // occurrence.
                    b.HasIndex("BackupTaskOccurrenceId");

                    // The table name differs from the entity name, so raw SQL against this data
                    // has to use DatabaseBackupHistoryEvents.
                    b.ToTable("DatabaseBackupHistoryEvents");
                });

            // The property Id is stored in a column named ID. Queries go through the property
            // name, while the schema uses the column name.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // Required and limited to 36 characters in the store type, so inserting a row
                    // with a null BackupGuid is rejected by EF's validation of required
                    // properties.
                    b.Property<string>("BackupGuid")
                        .IsRequired()
                        .HasColumnType("VARCHAR(36)");

                    b.Property<long>("BackupId")
                        .HasColumnName("BackupID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("BackupType")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    // DetailedStatus and the single-character Status and Outcome columns are plain
                    // values; the model attaches no meaning or allowed range to them.
                    b.Property<long>("DetailedStatus")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("EndTime")
                        .HasColumnType("DATETIME");

                    // Optional link to a MultiDbTaskOccurrence. It is nullable, so a backup
                    // occurrence can be stored on its own, and it is indexed just below.
                    b.Property<long?>("MultiDbTaskOccurrenceId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Outcome")
                        .HasColumnType("VARCHAR(1)");

                    b.Property<DateTime>("StartTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    // A single-column key on Id; the relationship pass below lets
                    // BackupHistoryEvent rows point at it.
                    b.HasKey("Id");

                    b.HasIndex("MultiDbTaskOccurrenceId");

                    b.ToTable("BackupTaskOccurences");
                });

            // Backup tasks keyed by ID, each tied to a required NewSchedule and optionally to
            // Credentials and a MultiDbTask, as the relationship pass below declares.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("BackupInfoIdOnServer")
                        .HasColumnType("INTEGER");

                    // Because of ValueGeneratedOnAdd with a SQL default, EF omits the value on
                    // insert when it is the CLR default. For this long? property, a task saved
                    // with Compression null is stored as 0, while an explicit 2 is sent as 2.
                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    // Declared as int? to match the int key of Credentials, which is declared
                    // further down; a NULL here means the task has no credentials row.
                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("DatabaseName")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    // The CLR type is string even though the store type is BOOL, so code reads and
                    // writes text for this flag rather than a bool; LoginAuthorization is mapped
                    // the same way.
                    b.Property<string>("ForceFullBackup")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("IncrementalBackups")
                        .HasColumnType("INTEGER");

                    // Both last-backup times are strings over DATETIME columns, so any parsing or
                    // formatting of these dates happens outside EF.
                    b.Property<string>("LastBackupStartTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("LastBackupTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("LastCheckpointLsn")
                        .HasColumnName("LastCheckpointLSN")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long?>("LastFullBackupFileId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Login")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("LoginAuthorization")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    b.Property<long>("MaxIncrementalBackups")
                        .HasColumnType("INTEGER");

                    // Optional link to a MultiDbTask. The relationship pass gives the MultiDbTask
                    // a BackupTasks collection over it.
                    b.Property<long?>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Password")
                        .HasColumnType("VARCHAR(1024)");

                    b.Property<long>("ScheduleId")
                        .HasColumnName("ScheduleID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("TempPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // A string over BOOL with a SQL default of 0. EF omits a null
                    // UseServerSchedule on insert, so the database stores 0 instead of NULL.
                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.HasKey("Id");

                    // The three single-column indexes cover the foreign keys used by the
                    // relationship pass, so joins and cascade deletes can find dependent rows.
                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // Uniqueness covers the pair, not either column alone. For example, two tasks
                    // for server S with databases A and B are accepted, while a second task for S
                    // and A is rejected by the database.
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // Credentials rows are the principal for BackupTasks, RootNodes and SqlserverBackups,
            // and deleting one cascades to all three, as the relationship pass below declares.
            modelBuilder.Entity("SynchDb.Models.Credentials", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // The property Credentials1 is stored in a column named Credentials and holds
                    // raw bytes; the model says nothing about how those bytes are produced.
                    b.Property<byte[]>("Credentials1")
                        .IsRequired()
                        .HasColumnName("Credentials")
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Credentials");
                });

            // A flat list of remote paths with a generated key and no relationships.
            modelBuilder.Entity("SynchDb.Models.DeferredSynchronizations", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RemotePath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.HasKey("Id");

                    b.ToTable("DeferredSynchronizations");
                });

            // Filters are referenced by MultiDbTask through FilterId in the relationship pass.
            modelBuilder.Entity("SynchDb.Models.Filter", b =>
                {
                    // The key is a nullable long, so a new Filter can carry a null Id until the
                    // database assigns one on insert.
                    b.Property<long?>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ExtensionFilter")
                        .IsRequired()
                        .HasColumnType("VARCHAR(255)");

                    b.Property<long>("FilterType")
                        .HasColumnType("INTEGER");

                    // The deny flags and the IsNamed and IsOwn markers are real bools over BOOL
                    // columns, unlike the string-typed BOOL columns in BackupTasks and Schedules.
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

            // Directory tree rows. ParentId points to another row of this same table, and the
            // relationship pass makes that link cascade on delete.
            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // The property DatabaseId is stored in a column named DatabaseID and is
                    // optional; no relationship is configured for it in this model.
                    b.Property<long?>("DatabaseId")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("LastChildRemovalDate")
                        .HasColumnType("DATETIME");

                    // A database default of 0 with ValueGeneratedOnAdd, so a directory saved with
                    // LastTransferStatus null is stored with 0.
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

                    // The index names are given explicitly and are spelled as they stand; changing
                    // either string would make EF treat it as a different index when it compares
                    // models.
                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.HasIndex("ParentId");

                    // Local and remote paths are indexed but not unique, so two directory rows may
                    // share the same path.
                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.ToTable("Directories");
                });

            // File rows mirror the directory rows in column layout, and ParentId refers to the
            // Directories table rather than to Files.
            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("DatabaseId")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("HashSum")
                        .HasColumnType("VARCHAR(250)");

                    // Same default rule as for directories: an unset LastTransferStatus is omitted
                    // on insert and stored as 0.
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

                    b.HasIndex("LocalPath")
                        .HasName("FilesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("FilesRemotePathIndex");

                    b.ToTable("Files");
                });

            // The multi-database task entity. Its CredentialsId is the column that Up adds, and
            // the owned Authentication, Retention, Scope and Server values declared in the second
            // pass share this table.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // A bool stored in an INTEGER column. The provider writes false and true as
                    // numbers.
                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    // A Guid stored in a TEXT column, so the key is held as its string form in the
                    // database.
                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    b.Property<int>("BackupsNb")
                        .HasColumnType("INTEGER");

                    // Matches the column Up adds: a nullable long. The relationship pass
                    // configures no navigation or index for it, so EF treats it as an ordinary
                    // column.
                    b.Property<long?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Encryption")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("FilterId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<long>("RemoteId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("SchedulesId")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("FilterId");

                    b.HasIndex("SchedulesId");

                    b.ToTable("MultiDbTasks");
                });

            // Occurrences of a MultiDbTask. Each one links back through an optional MultiDbTaskId,
            // and BackupTaskOccurences rows can point at it.
            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiId")
                        .HasColumnType("TEXT");

                    b.Property<long?>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<long>("RemoteId")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("StartTime")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.HasIndex("MultiDbTaskId");

                    b.ToTable("MultiDbTaskOccurrences");
                });

            // Schedules referenced by BackupTasks, MultiDbTask and SqlserverBackups, with their
            // triggers in NewTrigger.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewSchedule", b =>
                {
                    // The key property is named NewScheduleId but is stored in a column named Id,
                    // so raw SQL has to use Id.
                    b.Property<long>("NewScheduleId")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("Id")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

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

            // Triggers belong to one NewSchedule through a required NewScheduleId, declared in the
            // relationship pass.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    b.Property<long>("NewTriggerId")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("Id")
                        .HasColumnType("INTEGER");

                    b.Property<string>("JsonTrigger")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<long>("NewScheduleId")
                        .HasColumnType("INTEGER");

                    b.HasKey("NewTriggerId");

                    b.HasIndex("NewScheduleId");

                    b.ToTable("NewTrigger");
                });

            // Root nodes carry several flags with database defaults, so properties the code leaves
            // at the CLR default get the stored default instead.
            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // With a SQL default of 0 on a bool, a false value is omitted on insert and
                    // the default applies; here the two agree, so the stored value is 0.
                    b.Property<bool>("ActiveSyncNeeded")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    // Worked case for the omit-on-default rule: a RootNode saved with
                    // BackupCounter 0 is inserted without that column, so the row ends up with 50,
                    // not 0.
                    b.Property<long>("BackupCounter")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("50");

                    b.Property<bool>("Compress")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    // Optional int link to Credentials, indexed below; the relationship pass makes
                    // deleting a Credentials row cascade to the RootNodes that reference it.
                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("DatabaseID")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ForceHashsumRecalculation")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    // Here the default differs from the CLR default. A RootNode saved with
                    // ForceVss false has the column omitted on insert, so the database stores 1
                    // and the value reads back as true.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

                    // IdFilter and IdSchedule hold ids with no relationship configured in this
                    // model, so the database enforces no link for them.
                    b.Property<long>("IdFilter")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("IdSchedule")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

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

                    b.ToTable("RootNodes");
                });

            // Named schedules with a unique Name, and triggers in ScheduleTriggers that are
            // deleted together with their schedule.
            modelBuilder.Entity("SynchDb.Models.ScheduleName", b =>
                {
                    b.Property<long>("ScheduleId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // A string mapped to a CHAR column with no length given.
                    b.Property<string>("Default")
                        .HasColumnType("CHAR");

                    b.Property<string>("Name")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<byte[]>("SerializedSchedule")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("ScheduleId");

                    // The unique index rejects a second ScheduleNames row with a name that is
                    // already used.
                    b.HasIndex("Name")
                        .IsUnique();

                    b.ToTable("ScheduleNames");
                });

            // Each trigger holds serialized bytes and requires a ScheduleNames row through
            // ScheduleId.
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

            // Schedules has no relationship in this model; the other entities link to NewSchedule
            // or ScheduleNames instead.
            modelBuilder.Entity("SynchDb.Models.Schedules", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsNamed")
                        .HasColumnType("BOOL");

                    // IsOwn is a required string over BOOL, while IsNamed beside it is a real
                    // bool, so the two flags are handled with different CLR types.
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

            // Each usage row must point to an existing Snapshots row, and deleting the snapshot
            // cascades to its usages.
            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("SnapshotId")
                        .HasColumnType("INTEGER");

                    // The GUIDs in this and the following tables are stored as BLOB byte arrays,
                    // not as Guid values.
                    b.Property<byte[]>("TransferGroupGuid")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.HasIndex("SnapshotId");

                    b.ToTable("SnapshotUsages");
                });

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

            // SQL Server backup settings per server, with required links to two NewSchedule rows
            // and an optional link to Credentials.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // Required but also given a SQL default, so EF omits a null AutoAddDbs on
                    // insert and the database stores 0.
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

                    // With a SQL default of 1, a row saved with MaxBackupsOnServer 0 is inserted
                    // without that column and stores 1.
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

                    b.Property<long>("UpdateFilterId")
                        .HasColumnName("UpdateFilterID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("UpdateScheduleId")
                        .HasColumnName("UpdateScheduleID")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("ScheduleId");

                    // Unique on Server alone, so at most one SQLServerBackups row can exist per
                    // server string.
                    b.HasIndex("Server")
                        .IsUnique();

                    b.HasIndex("UpdateScheduleId");

                    b.ToTable("SQLServerBackups");
                });

            // Journal tracking rows, keyed by a property that is literally named ID.
            modelBuilder.Entity("SynchDb.Models.TrackedUsnjournals", b =>
                {
                    b.Property<long>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("JournalId")
                        .HasColumnType("INTEGER");

                    // The property NextUsnrecord is stored in a column named NextUSNRecord.
                    b.Property<long>("NextUsnrecord")
                        .HasColumnName("NextUSNRecord")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SynchronizationRoot")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.HasKey("ID");

                    b.ToTable("TrackedUSNJournals");
                });

            // Working-copy rows store GUIDs and a hash as byte arrays and have no relationships in
            // this model.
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

            // The second pass starts here. It reopens the entities to add relationships, which
            // need both ends to have been declared in the first pass.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // WithMany() without a name means BackupTaskOccurences has no collection of
                    // events; the link is navigable only from the event side.
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            // Optional link; the inverse collection BackupTaskOccurrences lives on
            // MultiDbTaskOccurrence.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany("BackupTaskOccurrences")
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            // BackupTasks gets three relationships, and only the Schedule relationship is
            // required.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // Optional but cascading: deleting a Credentials row also deletes the
                    // BackupTasks that reference it, rather than setting their CredentialsId to
                    // null.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // Required and cascading, so every BackupTasks row needs an existing
                    // NewSchedule, and deleting that schedule deletes its tasks.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // A self-referencing tree. Parent is the navigation up the tree and InverseParent the
            // collection of children.
            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    // Cascade applies recursively: deleting directory A also deletes its child
                    // directory B and, through the IbardFile relationship below, the files of A
                    // and B.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Files hang off directories, so they disappear with their parent directory.
            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("Files")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Filter and Schedules are optional links with no delete behavior recorded, so EF's
            // default for optional relationships applies.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.HasOne("SynchDb.Models.Filter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    // The navigation is named Schedules but points to a single NewSchedule through
                    // SchedulesId.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiDbTasks")
                        .HasForeignKey("SchedulesId");

                    // An owned type has no table of its own; ToTable below maps it into
                    // MultiDbTasks, so its values are columns of the owner's row.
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

                            // The owned type's key is also its foreign key to the owner, so each
                            // MultiDbTask has at most one Authentication, and it shares the
                            // owner's Id.
                            b1.HasKey("MultiDbTaskId");

                            // Sharing the table is what keeps these values in the owner row; a
                            // different table name here would move them into a separate table.
                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Retention follows the same pattern, and its Type column is required whenever
                    // a Retention value is present.
                    b.OwnsOne("SynchDb.Models.Retention", "Retention", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            // An unsigned int stored in an INTEGER column.
                            b1.Property<uint>("NumberOfBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<string>("Type")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Scope is owned the same way, with a bool flag stored as INTEGER and a
                    // required Type.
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

                    // Server is owned with a single optional Name column.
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

            // Occurrences link to their task with no delete behavior recorded, and the task
            // exposes them as Occurrences.
            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
                {
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("Occurrences")
                        .HasForeignKey("MultiDbTaskId");
                });

            // Triggers need an existing NewSchedule and are deleted together with it.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Deleting a Credentials row deletes the RootNodes that reference it, as it does for
            // BackupTasks and SqlserverBackups.
            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("RootNodes")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting a ScheduleNames row cascades to its ScheduleTriggers.
            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // Snapshot usages cannot outlive their snapshot; the link is both required and
            // cascading.
            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            // SqlserverBackups holds one optional and two required links, and all three cascade on
            // delete.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Schedule and UpdateSchedule both target NewSchedule under different
                    // collection names, so EF can tell the two relationships apart.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Deleting a NewSchedule removes any SqlserverBackups row that uses it either
                    // as its schedule or as its update schedule.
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
