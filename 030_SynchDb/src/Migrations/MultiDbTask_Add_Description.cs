/*
 * Adds a nullable Description text column to the MultiDbTasks table and removes it again on
 * rollback, as one step in the SynchEntitiesDbContext migration chain. Up and Down are the two
 * directions EF Core runs: Up when the database is moved forward past this migration, Down when it
 * is moved back before it. Both methods touch only that one column. BuildTargetModel does not
 * change the database. It describes every entity, column, key, index and relationship as the
 * schema stands once Up has run, including the new Description property. EF Core reads that
 * description through the migration's TargetModel.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace SynchDb.Migrations
{
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20210113122659_MultiDbTask_Add_Description")]
    public partial class MultiDbTask_Add_Description : Migration
    {
        /// <summary>
        /// Runs when the database is brought forward to this migration. The column is declared
        /// nullable, so rows already in MultiDbTasks simply receive NULL. A non-null column added
        /// to a populated table would need a default value to fill those existing rows.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No column type is passed, so the provider chooses its mapping for string. The target
            // model below records the resulting column as TEXT, which keeps Up and the model
            // description in agreement.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "MultiDbTasks",
                nullable: true);
        }

        /// <summary>
        /// Runs when the database is rolled back to the migration before this one. It reverses Up
        /// exactly, so afterwards MultiDbTasks has the columns it had before Description existed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored description. Running Up again afterwards
            // brings the column back empty, with NULL in every row.
            migrationBuilder.DropColumn(
                name: "Description",
                table: "MultiDbTasks");
        }

        /// <summary>
        /// Describes the complete model after Up in two passes. The first pass declares each
        /// entity's properties, column names and types, key, indexes and table. The second pass,
        /// after all entities exist, adds the relationships, owned types and delete behaviors.
        /// Entity and property names are given as strings, so the description is read from these
        /// names rather than from typed member access.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // This annotation is metadata naming the EF Core release the model was written
            // against. It adds no table, column or constraint.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Events recorded against a backup task occurrence. The entity maps to the table
            // DatabaseBackupHistoryEvents rather than to a table named after the type, so raw SQL
            // against it must use that table name.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // ValueGeneratedOnAdd on the long key means the database supplies
                    // BackupHistoryId when a row is inserted.
                    b.Property<long>("BackupHistoryId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Nullable, so an event row may exist without an occurrence. It becomes the
                    // foreign key to BackupTaskOccurences in the relationship section, and the
                    // index below serves lookups of all events for one occurrence.
                    b.Property<long?>("BackupTaskOccurrenceId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Details")
                        .HasColumnType("TEXT");

                    // EventDate is a DateTime kept in a TEXT column, while several other tables
                    // declare DATETIME for their times. Raw SQL over this table therefore reads
                    // the stored text form.
                    b.Property<DateTime>("EventDate")
                        .HasColumnType("TEXT");

                    b.Property<int>("EventType")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Severity")
                        .HasColumnType("INTEGER");

                    // BackupHistoryId is the key, not a property named Id, so key-by-convention
                    // naming does not apply here and the key is stated explicitly.
                    b.HasKey("BackupHistoryId");

                    b.HasIndex("BackupTaskOccurrenceId");

                    b.ToTable("DatabaseBackupHistoryEvents");
                });

            // Each row records one run of a backup task. The Id property maps to the upper-case
            // column ID, as in most tables here, whereas MultiDbTask and MultiDbTaskOccurrence
            // keep the column name Id.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // A length of 36 fits a GUID in its standard hyphenated text form, which is 32
                    // hex digits plus four hyphens. IsRequired makes the column NOT NULL.
                    b.Property<string>("BackupGuid")
                        .IsRequired()
                        .HasColumnType("VARCHAR(36)");

                    // The BackupId property maps to the column BackupID. The capitalisation
                    // differs, and the database holds the column name.
                    b.Property<long>("BackupId")
                        .HasColumnName("BackupID")
                        .HasColumnType("INTEGER");

                    // BackupType, Status and Outcome are one-character columns. BackupType and
                    // Status are required, while Outcome may hold NULL.
                    b.Property<string>("BackupType")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.Property<long>("DetailedStatus")
                        .HasColumnType("INTEGER");

                    // EndTime and StartTime are non-nullable DateTime values, so every occurrence
                    // row carries both of them.
                    b.Property<DateTime>("EndTime")
                        .HasColumnType("DATETIME");

                    // Optional link to a MultiDbTaskOccurrence. NULL means the occurrence belongs
                    // to none. The index below serves lookups of all backup occurrences in one
                    // multi-database run.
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

            // Each row configures a backup of one database on one server. The unique index further
            // down allows at most one task per server and database pair.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // BackupInfoIdOnServer is a plain required number. No relationship in this
                    // model uses it.
                    b.Property<long>("BackupInfoIdOnServer")
                        .HasColumnType("INTEGER");

                    // Compression is nullable with a database default of 0. An insert that leaves
                    // the column out therefore stores 0 rather than NULL.
                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("INTEGER");

                    // The type is int? to match the int key of Credentials, while most other keys
                    // in this model are long.
                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("DatabaseName")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<string>("ForceFullBackup")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    // The IbardPath property maps to the column IBardPath. The differing
                    // capitalisation is intentional in the mapping, and the column name is the one
                    // the database holds.
                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("IncrementalBackups")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LastBackupStartTime")
                        .HasColumnType("DATETIME");

                    b.Property<string>("LastBackupTime")
                        .HasColumnType("DATETIME");

                    // The LastCheckpointLsn property maps to the column LastCheckpointLSN.
                    b.Property<string>("LastCheckpointLsn")
                        .HasColumnName("LastCheckpointLSN")
                        .HasColumnType("VARCHAR(250)");

                    // LastFullBackupFileId is nullable, and no relationship in this model ties it
                    // to another table.
                    b.Property<long?>("LastFullBackupFileId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Login")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("LoginAuthorization")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    b.Property<long>("MaxIncrementalBackups")
                        .HasColumnType("INTEGER");

                    // Optional foreign key to MultiDbTask. NULL means the row belongs to no
                    // multi-database task. Otherwise the row appears in that task's BackupTasks
                    // collection.
                    b.Property<long?>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Password")
                        .HasColumnType("VARCHAR(1024)");

                    // Required foreign key to NewSchedule, stored in the column ScheduleID. With
                    // the cascade configured below, deleting a schedule deletes every backup task
                    // that uses it.
                    b.Property<long>("ScheduleId")
                        .HasColumnName("ScheduleID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("TempPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // A database default of 0 fills UseServerSchedule when an insert leaves the
                    // column out.
                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("BOOL");

                    b.HasKey("Id");

                    // Each foreign key column of BackupTasks has its own index, so joins and
                    // cascade deletes from Credentials, MultiDbTask or NewSchedule can find
                    // dependent rows without a full scan.
                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // Composite unique index. For example, rows for (SRV1, Sales) and (SRV1, HR)
                    // can coexist, but a second row for (SRV1, Sales) is rejected by the database.
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // Holds a credential blob under an int key. BackupTasks, RootNodes and
            // SqlserverBackups reference it, and the cascades below delete those rows along with
            // it.
            modelBuilder.Entity("SynchDb.Models.Credentials", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // The property is Credentials1 while the column is Credentials. A property
                    // named Credentials would clash with the entity type's own name, so the
                    // property and column names differ.
                    b.Property<byte[]>("Credentials1")
                        .IsRequired()
                        .HasColumnName("Credentials")
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Credentials");
                });

            // Each row holds only a required remote path. No relationship links this table to any
            // other.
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

            // Filter rows are referenced from MultiDbTask.FilterId. No delete behavior is
            // configured on that link, so nothing cascades from a deleted filter.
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

                    // The IetempDeny property maps to the column IETempDeny. The column name must
                    // stay as written for the mapping to match the database.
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

                    // The Sqlserver properties map to columns spelled SQLServerExtensionFilter and
                    // SQLServerFilterType.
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

            // Each row is one directory in a tree, stored in the table Directories. ParentId
            // points to the containing directory, and files hang off directories through the Files
            // table.
            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // The DatabaseId property maps to the column DatabaseID.
                    b.Property<long?>("DatabaseId")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("LastChildRemovalDate")
                        .HasColumnType("DATETIME");

                    // Nullable, with a database default of 0 that fills the column when an insert
                    // leaves it out. The same rule appears on Files.
                    b.Property<long?>("LastTransferStatus")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<DateTime>("ModificationDate")
                        .HasColumnType("DATETIME");

                    // NULL marks a directory with no parent. A non-null value refers to another
                    // row in this same table, as wired in the relationship section.
                    b.Property<long?>("ParentId")
                        .HasColumnName("ParentID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RemotePath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // Revision is a required number. Status is a required one-character column,
                    // shared in shape with Files.
                    b.Property<long>("Revision")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Status")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.HasKey("Id");

                    // HasName fixes the index names instead of using EF Core's default IX_ naming.
                    // The names must stay exactly as spelled, including
                    // DriectoriesRemotePathIndex, because they are the names the database holds.
                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.ToTable("Directories");
                });

            // Same shape as Directories plus HashSum. Each file points to its directory through
            // ParentId, and the table is named Files.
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

                    b.Property<long?>("LastTransferStatus")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("INTEGER");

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

                    // The explicit names FilesLocalPathIndex and FilesRemotePathIndex must match
                    // the existing database indexes exactly.
                    b.HasIndex("LocalPath")
                        .HasName("FilesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("FilesRemotePathIndex");

                    b.ToTable("Files");
                });

            // A task that covers several databases, stored in MultiDbTasks. Its Authentication,
            // Retention, Scope and Server parts are configured as owned types in the relationship
            // section and live as extra columns in this same table.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // The bool properties Active and Encryption are stored as INTEGER columns.
                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    // ApiID is a Guid stored in a TEXT column.
                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    // The property added by Up. It is a nullable string, which matches nullable:
                    // true in AddColumn, so the model and the schema agree after Up runs.
                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Encryption")
                        .HasColumnType("INTEGER");

                    // FilterId and SchedulesId are optional foreign keys with their own indexes
                    // below. NULL in either means no filter or no schedule is linked.
                    b.Property<long?>("FilterId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    // RemoteId is required on both MultiDbTask and MultiDbTaskOccurrence. No
                    // relationship in this model uses it.
                    b.Property<long>("RemoteId")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("SchedulesId")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("FilterId");

                    b.HasIndex("SchedulesId");

                    b.ToTable("MultiDbTasks");
                });

            // Each row is one run of a MultiDbTask, with its StartTime stored as TEXT.
            // BackupTaskOccurences rows point back here, forming the chain MultiDbTask, then
            // MultiDbTaskOccurrence, then BackupTaskOccurences, then BackupHistoryEvent.
            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

            // A schedule kept as JSON text. The key property NewScheduleId maps to the column Id.
            // BackupTasks, MultiDbTasks, SqlserverBackups (twice) and NewTrigger all reference it.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewSchedule", b =>
                {
                    b.Property<long>("NewScheduleId")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("Id")
                        .HasColumnType("INTEGER");

                    // JsonSchedule and Name are required TEXT. The schema stores the JSON as plain
                    // text and does not check its content.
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

            // Each trigger row holds JSON text and belongs to exactly one NewSchedule, because
            // NewScheduleId is a non-nullable long. The key property NewTriggerId maps to the
            // column Id.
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

            // Each row pairs a required LocalPath with a required RemotePath and carries per-root
            // settings, several of them with database defaults.
            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // Defaults in this entity fill columns that an insert leaves out:
                    // ActiveSyncNeeded, Compress, ForceHashsumRecalculation and TwoWaySync get 0,
                    // and ForceVss gets 1.
                    b.Property<bool>("ActiveSyncNeeded")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("BOOL");

                    // BackupCounter defaults to 50. For example, an insert naming only the
                    // required columns stores 50 here.
                    b.Property<long>("BackupCounter")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("50")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Compress")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("INTEGER");

                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    // The property DatabaseID already matches its column name.
                    b.Property<long?>("DatabaseID")
                        .HasColumnName("DatabaseID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("ForceHashsumRecalculation")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("BOOL");

                    // ForceVss maps to the column ForceVSS. It is the only RootNode flag whose
                    // default is 1 rather than 0.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("1")
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER");

                    b.Property<long>("IdFilter")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("IdSchedule")
                        .HasColumnType("INTEGER");

                    b.Property<string>("LocalPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // Port is a nullable long. UserSid is optional TEXT.
                    b.Property<long?>("Port")
                        .HasColumnType("INTEGER");

                    b.Property<string>("RemotePath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<bool>("TwoWaySync")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("BOOL");

                    b.Property<string>("UserSid")
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    // CredentialsId is the only indexed foreign key on RootNodes. It serves the
                    // cascade from Credentials configured later.
                    b.HasIndex("CredentialsId");

                    b.ToTable("RootNodes");
                });

            // Each row holds a named schedule as a blob. ScheduleTriggers rows belong to it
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

                    // Unique index: two ScheduleName rows cannot share the same Name value.
                    b.HasIndex("Name")
                        .IsUnique();

                    b.ToTable("ScheduleNames");
                });

            // Each row holds a trigger blob under a required ScheduleId pointing to ScheduleName.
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

            // Each row stores a schedule blob in ScheduleTable plus a required Name. No
            // relationship in this model points at this table.
            modelBuilder.Entity("SynchDb.Models.Schedules", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsNamed")
                        .HasColumnType("BOOL");

                    // IsOwn is a string property over a BOOL column, whereas IsNamed in the same
                    // entity is a bool.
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

            // Each row ties a transfer group, identified by a GUID held as a BLOB, to one
            // snapshot. It is removed when that snapshot is deleted.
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

            // Snapshots keep their GUID as a BLOB plus a CreationTime. SnapshotUsages rows
            // reference them.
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

            // Each row configures backups for one SQL server, stored in the table
            // SQLServerBackups. The unique index on Server below limits the table to one row per
            // server.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // The AutoAddDbs property maps to the column AutoAddDBs. The column is
                    // required, and a database default of 0 applies when an insert leaves it out.
                    b.Property<string>("AutoAddDbs")
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnName("AutoAddDBs")
                        .HasColumnType("BOOL");

                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("0")
                        .HasColumnType("INTEGER");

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

                    // MaxBackupsOnServer defaults to 1 when an insert leaves it out.
                    b.Property<long>("MaxBackupsOnServer")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("1")
                        .HasColumnType("INTEGER");

                    b.Property<long>("MaxIncrementalBackups")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Password")
                        .HasColumnType("VARCHAR(1024)");

                    // ScheduleId and UpdateScheduleId are both required foreign keys to
                    // NewSchedule, in the columns ScheduleID and UpdateScheduleID.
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

                    // Unique on Server alone. BackupTasks allows one row per server and database,
                    // but here a second row for the same server is rejected whatever else it
                    // holds.
                    b.HasIndex("Server")
                        .IsUnique();

                    b.HasIndex("UpdateScheduleId");

                    b.ToTable("SQLServerBackups");
                });

            // The key property is named ID, the same as its column. NextUsnrecord maps to the
            // column NextUSNRecord, and the table is TrackedUSNJournals.
            modelBuilder.Entity("SynchDb.Models.TrackedUsnjournals", b =>
                {
                    b.Property<long>("ID")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("JournalId")
                        .HasColumnType("INTEGER");

                    b.Property<long>("NextUsnrecord")
                        .HasColumnName("NextUSNRecord")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SynchronizationRoot")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.HasKey("ID");

                    b.ToTable("TrackedUSNJournals");
                });

            // Working copy records keep their GUIDs, hash and snapshot identifier as BLOBs. No
            // relationship ties UnderlyingSnapshot to the Snapshots table.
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

            // The relationship section starts here. Calling Entity again with an existing name
            // returns that same entity's builder, so these calls add foreign keys to entities
            // whose properties are all declared above.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // WithMany() without a name gives BackupTaskOccurences no collection of
                    // events. The navigation exists only on the event side. No delete behavior is
                    // set, so deleting an occurrence does not cascade to its events.
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    // BackupTaskOccurences only navigates to its MultiDbTaskOccurrence. The
                    // optional link carries no cascade.
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // The foreign key is optional but set to cascade. Deleting a Credentials row
                    // deletes every BackupTasks row pointing at it, while rows with a NULL
                    // CredentialsId are unaffected.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Gives MultiDbTask a BackupTasks collection. No cascade is configured, so
                    // deleting a MultiDbTask is not set up to delete its backup tasks.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // Required and cascading. Every BackupTasks row must point at an existing
                    // NewSchedule, and deleting that schedule deletes the rows.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    // Self-reference with cascade. For example, deleting directory A whose child B
                    // contains file f removes B through InverseParent and f through the Files
                    // relationship, down the whole subtree.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    // Deleting a directory deletes its files. A file with a NULL ParentId is
                    // unaffected by any directory delete.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("Files")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    // Optional link to a Filter with no collection on the Filter side.
                    b.HasOne("SynchDb.Models.Filter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    // The navigation on MultiDbTask is named Schedules, and NewSchedule gets a
                    // MultiDbTasks collection. The link is optional with no cascade.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiDbTasks")
                        .HasForeignKey("SchedulesId");

                    // Authentication is an owned type stored in the MultiDbTasks row itself.
                    // Without HasColumnName, EF Core names its columns after the navigation, such
                    // as Authentication_Login, Authentication_Password and Authentication_Type.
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

                            // The owned type's key MultiDbTaskId is also the foreign key to its
                            // owner. It is the owner's Id, so owner and owned part share one row.
                            b1.HasKey("MultiDbTaskId");

                            // ToTable naming the owner's table makes this table splitting. No
                            // separate table is created for Auth, and the same holds for
                            // Retention, Scope and Server below.
                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Retention lives in the same row, with columns named after the navigation,
                    // such as Retention_NumberOfBackups and Retention_Type.
                    b.OwnsOne("SynchDb.Models.Retention", "Retention", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            // NumberOfBackups is a uint stored in an INTEGER column.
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

                    // Scope follows the same owned pattern. Its Type is required TEXT, and
                    // AutomaticallyAddNewDatabases is a bool stored as INTEGER.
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

                    // Server is an owned type with a single optional Name column in the
                    // MultiDbTasks row.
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

            // An optional link from each run to its MultiDbTask, with no collection on the task
            // side and no cascade.
            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
                {
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany()
                        .HasForeignKey("MultiDbTaskId");
                });

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // Deleting a NewSchedule deletes all its NewTriggers. A trigger cannot exist
                    // without its schedule because the foreign key is required.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    // Deleting a Credentials row also deletes the RootNodes that point at it.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("RootNodes")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    // Deleting a ScheduleName deletes its ScheduleTriggers rows.
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    // Deleting a Snapshots row deletes every SnapshotUsages row recorded against
                    // it.
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    // Deleting a Credentials row deletes the SqlserverBackups rows that use it.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // SqlserverBackups references NewSchedule twice, through the Schedule and
                    // UpdateSchedule navigations, each with its own collection on NewSchedule.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Also cascading. Deleting a NewSchedule used as either the Schedule or the
                    // UpdateSchedule of a SqlserverBackups row deletes that row.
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
