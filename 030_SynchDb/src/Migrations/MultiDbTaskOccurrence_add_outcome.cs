/*
 * Adds a nullable Outcome column to the MultiDbTaskOccurrences table and records the full shape of
 * the entity model once that column exists. Up makes the only schema change. BuildTargetModel does
 * not touch the database: it describes every entity's properties, keys, indexes and table names,
 * then uses a second group of calls for the relationships and owned types between them. The
 * DbContext attribute binds the migration to SynchEntitiesDbContext, and the Migration attribute
 * gives the identifier under which it is ordered among that context's migrations and recorded as
 * applied.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SynchDb;

namespace SynchDb.Migrations
{
    /// <summary>
    /// The EF Core migrations runtime reads both attributes. The context type selects the migration
    /// set this belongs to. The identifier string is what gets compared with, and stored in, the
    /// history of applied migrations, so a changed identifier makes an already migrated database
    /// see this as a new, pending migration.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20211027115200_MultiDbTaskOccurrence_add_outcome")]
    public class MultiDbTaskOccurrence_add_outcome : Migration
    {
        /// <summary>
        /// Runs when the database is migrated forward past this migration. Because the column is
        /// nullable, existing MultiDbTaskOccurrences rows simply get NULL in Outcome, so no default
        /// value is needed and the statement works on a table that already holds data.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // nullable: true agrees with the Outcome property of MultiDbTaskOccurrence in
            // BuildTargetModel, which has no IsRequired.
            migrationBuilder.AddColumn<string>("Outcome", "MultiDbTaskOccurrences", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Describes the entity model as it should look after this migration. Entity and navigation
        /// names are given as strings, not model classes, so this description stays fixed even if
        /// those classes change. EF Core builds the migration's TargetModel from it, and nothing
        /// here is executed against the database. Properties, keys, indexes and tables come first
        /// for every entity; the relationships follow in a second group of Entity calls.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            #pragma warning disable 612, 618
            // Stores the product version as a model annotation. It is metadata for the tooling and
            // changes no table.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // History events have a database-generated key, an optional link to a backup task
            // occurrence, free-text Details, and integer EventType and Severity codes.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
            {
                // ValueGeneratedOnAdd on a key leaves the value for the database to assign at
                // insert time, and EF reads it back into the entity after SaveChanges. The same
                // holds for every other key declared this way below.
                b.Property<long>("BackupHistoryId")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // Nullable because the relationship declared further down is optional, so an event
                // can be saved without any occurrence.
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

                // Index on the foreign-key column, so finding the events of one occurrence does
                // not scan the whole table.
                b.HasIndex("BackupTaskOccurrenceId");

                // The table name differs from the entity name, so raw SQL must use
                // DatabaseBackupHistoryEvents.
                b.ToTable("DatabaseBackupHistoryEvents");
            });

            // Each row is one run of a single-database backup task. The entity string is
            // BackupTaskOccurences, and the relationship section refers to it by exactly that
            // text, so both places must match.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
            {
                // The property Id maps to a column named ID. HasColumnName keeps the CLR name and
                // the stored name apart, here and on the other ID columns below.
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                // VARCHAR(36) fits a GUID in its hyphenated text form: 8+4+4+4+12 = 32 hex digits
                // plus 4 hyphens gives 36 characters.
                b.Property<string>("BackupGuid")
                    .IsRequired()
                    .HasColumnType("VARCHAR(36)");

                b.Property<long>("BackupId")
                    .HasColumnName("BackupID")
                    .HasColumnType("INTEGER");

                // BackupType, Outcome and Status are single-character codes in VARCHAR(1) columns.
                // The meaning of each letter comes from the code that writes them.
                b.Property<string>("BackupType")
                    .IsRequired()
                    .HasColumnType("VARCHAR(1)");

                b.Property<long>("DetailedStatus")
                    .HasColumnType("INTEGER");

                b.Property<DateTime>("EndTime")
                    .HasColumnType("DATETIME");

                // Optional link to a multi-database occurrence. NULL means this backup row belongs
                // to no multi-database occurrence.
                b.Property<long?>("MultiDbTaskOccurrenceId")
                    .HasColumnType("INTEGER");

                // This Outcome is a one-character code on BackupTaskOccurences. It is separate
                // from the new Outcome on MultiDbTaskOccurrences, and Up does not touch it.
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

            // Settings for one database backup job. CredentialsId, MultiDbTaskId and ScheduleId
            // are the foreign keys set up in the relationship section. The first two are nullable
            // and so optional. ScheduleId is a plain long, and that relationship is marked
            // required.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                b.Property<long>("BackupInfoIdOnServer")
                    .HasColumnType("INTEGER");

                // The store default is 0. With ValueGeneratedOnAdd, a new row whose Compression is
                // still null, the CLR default, is inserted without this column, and the database
                // writes 0.
                b.Property<long?>("Compression")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER")
                    .HasDefaultValueSql("0");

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

                // The property is IbardPath but the column is IBardPath. LINQ queries use the
                // property name, while raw SQL must use the column name.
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

                // Same store-default pattern as Compression: when a new row leaves
                // UseServerSchedule null, the database supplies 0.
                b.Property<string>("UseServerSchedule")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                b.HasKey("Id");

                b.HasIndex("CredentialsId");

                b.HasIndex("MultiDbTaskId");

                b.HasIndex("ScheduleId");

                // Composite unique index allowing at most one row per Server and DatabaseName
                // pair. Saving a second task for the same pair makes SaveChanges throw a database
                // update error instead of storing a duplicate.
                b.HasIndex("Server", "DatabaseName")
                    .IsUnique();

                b.ToTable("BackupTasks");
            });

            // Credentials rows hold their data in a required byte array. HasColumnName maps the
            // property Credentials1 to a column named Credentials, since C# does not allow a
            // member named Credentials inside a type of that name.
            modelBuilder.Entity("SynchDb.Models.Credentials", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                b.Property<byte[]>("Credentials1")
                    .IsRequired()
                    .HasColumnName("Credentials")
                    .HasColumnType("BLOB");

                b.HasKey("Id");

                b.ToTable("Credentials");
            });

            // Filter referenced by MultiDbTask.FilterId. Mask is required, and FilterType is an
            // integer code.
            modelBuilder.Entity("SynchDb.Models.DatabaseBackupFilter", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                b.Property<int>("FilterType")
                    .HasColumnType("INTEGER");

                b.Property<string>("Mask")
                    .IsRequired()
                    .HasColumnType("VARCHAR(255)");

                b.HasKey("Id");

                b.ToTable("DatabaseBackupFilters");
            });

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

            // File filter referenced by RootNode.FilterId. The three Skip flags are bool
            // properties kept in INTEGER columns, and Mask is optional text.
            modelBuilder.Entity("SynchDb.Models.FileBackupFilter", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<int>("FilterType")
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

            // The key here is a nullable long. Several columns use capitalisation that differs
            // from the property names, such as IETempDeny and SQLServerFilterType, so raw SQL must
            // use the mapped names.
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

            // Directory node of the synchronised tree. ParentId points at another Directories row,
            // forming a self-referencing hierarchy, and a NULL ParentId marks a directory with no
            // parent row.
            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                b.Property<long?>("DatabaseId")
                    .HasColumnName("DatabaseID")
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("LastChildRemovalDate")
                    .HasColumnType("DATETIME");

                // A nullable long with ValueGeneratedOnAdd and a store default, so a new row that
                // leaves LastTransferStatus null is inserted without it and gets 0.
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

                // Explicit index names replace the ones EF would derive. Neither path index is
                // unique, so two directories may hold the same LocalPath or RemotePath value.
                b.HasIndex("LocalPath")
                    .HasName("DirectoriesLocalPathIndex");

                b.HasIndex("ParentId");

                b.HasIndex("RemotePath")
                    .HasName("DriectoriesRemotePathIndex");

                b.ToTable("Directories");
            });

            // File rows mirror the directory shape, with the same path, status, revision and
            // transfer-status columns. Here ParentId points to the directory that holds the file,
            // not to another file.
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

                // Same store default as on directories: a new file row that leaves
                // LastTransferStatus null gets 0 from the database.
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

            // Multi-database backup job. Besides these scalar columns, it owns Authentication,
            // Retention, Scope and Server objects, declared in the relationship section, whose
            // values are stored in extra columns of this same MultiDbTasks table.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<bool>("Active")
                    .HasColumnType("INTEGER");

                // ApiID is a Guid kept in a TEXT column. It is a separate value from the
                // database-generated Id and from RemoteId.
                b.Property<Guid>("ApiID")
                    .HasColumnType("TEXT");

                b.Property<int>("BackupsNb")
                    .HasColumnType("INTEGER");

                // No relationship in this model uses this CredentialsId, so on MultiDbTask it is a
                // plain column, not a foreign key.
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

            // One run of a multi-database task. MultiDbTaskId is a non-nullable long because the
            // link to MultiDbTask is required, and Outcome is the column that Up adds.
            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<Guid>("ApiId")
                    .HasColumnType("TEXT");

                b.Property<long>("MultiDbTaskId")
                    .HasColumnType("INTEGER");

                // Without IsRequired the model treats Outcome as optional, which matches nullable:
                // true in Up. Rows created before the migration keep NULL here.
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

            // A schedule stored as JSON text. The key property is NewScheduleId but its column is
            // Id, so LINQ and raw SQL name the same value differently.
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

                // HasDefaultValue(false) sets a store default of false. Since false is also the
                // CLR default for bool, EF treats a new row's false as unset and lets the database
                // supply it, with the same result.
                b.Property<bool>("HasPredefinedName")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER")
                    .HasDefaultValue(false);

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

            // Each trigger belongs to one NewSchedule through the required NewScheduleId.
            // JsonTrigger holds the trigger as text, and Type is an integer code.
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

                b.Property<int>("Type")
                    .HasColumnType("INTEGER");

                b.HasKey("NewTriggerId");

                b.HasIndex("NewScheduleId");

                b.ToTable("NewTrigger");
            });

            // Root of a synchronised folder pair, with its per-root options. Most option flags
            // have store defaults, so a new row gets its value from the database whenever the
            // entity leaves that property at its CLR default.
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

                // The database default is 50. Since 0 is the CLR default for long and the property
                // is ValueGeneratedOnAdd, a new RootNode inserted with BackupCounter still 0 omits
                // the column and is saved with 50.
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

                b.Property<long>("Encrypt")
                    .HasColumnType("INTEGER");

                b.Property<long?>("FilterId")
                    .HasColumnType("INTEGER");

                b.Property<bool>("ForceHashsumRecalculation")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                // Maps to the column ForceVSS, with a store default of 1. On insert, EF omits a
                // false value because false is the CLR default, and the database writes 1. A root
                // inserted with ForceVss false therefore reads back true, and storing false needs
                // an update once the row exists.
                b.Property<bool>("ForceVss")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ForceVSS")
                    .HasColumnType("INTEGER")
                    .HasDefaultValueSql("1");

                // IdFilter and IdSchedule are plain columns. The Filter relationship below uses
                // FilterId, not IdFilter.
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

                b.HasIndex("FilterId");

                b.ToTable("RootNodes");
            });

            // Named schedule whose content is serialized into a required BLOB. The unique index on
            // Name stops two rows from sharing a name.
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

                b.HasIndex("Name")
                    .IsUnique();

                b.ToTable("ScheduleNames");
            });

            // Each trigger row carries a serialized trigger blob and must point at a ScheduleNames
            // row through ScheduleId.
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

            // Schedules rows hold a required name and a serialized ScheduleTable blob. The Id
            // property maps to the column ID.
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

            // Links a snapshot to a transfer group, identified by a GUID stored as bytes.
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

            // Here the snapshot GUID is a byte array in a BLOB column. The ApiID columns elsewhere
            // are Guid properties in TEXT columns.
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

            // SQL Server backup settings for each server. The unique index on Server allows one
            // row per server name. The links to credentials, the backup schedule and the update
            // schedule are set up in the relationship section.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                // Maps to the column AutoAddDBs, with a store default of 0. When a new row leaves
                // this property unset, the database supplies 0.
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

                // The database default is 1. A new row whose MaxBackupsOnServer is still 0, the
                // CLR default for long, is inserted without this column and ends up with 1.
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

                // UpdateFilterID is only a column. UpdateScheduleID, by contrast, is a foreign key
                // to NewSchedule in the relationship section.
                b.Property<long>("UpdateFilterId")
                    .HasColumnName("UpdateFilterID")
                    .HasColumnType("INTEGER");

                b.Property<long>("UpdateScheduleId")
                    .HasColumnName("UpdateScheduleID")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("CredentialsId");

                b.HasIndex("ScheduleId");

                b.HasIndex("Server")
                    .IsUnique();

                b.HasIndex("UpdateScheduleId");

                b.ToTable("SQLServerBackups");
            });

            modelBuilder.Entity("SynchDb.Models.TrackedUsnjournals", b =>
            {
                // On this entity the key property is spelled ID and maps to a column of the same
                // name. NextUsnrecord maps to the column NextUSNRecord.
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

            // Working-copy rows keep GUIDs, a hash and a snapshot reference as required byte
            // arrays. None of these byte columns is a declared foreign key, so the model does not
            // tie a copy to a Snapshots row.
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

            // From here the same entity types are configured again, now for relationships only. A
            // second Entity call for a type adds to its earlier configuration instead of replacing
            // it. WithMany() with no name means occurrences have no collection of their events.
            // With no OnDelete, EF's default for an optional relationship applies.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
            {
                b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                    .WithMany()
                    .HasForeignKey("BackupTaskOccurrenceId");
            });

            // Optional link from a backup occurrence to its multi-database occurrence.
            // MultiDbTaskOccurrence exposes the inverse collection BackupTaskOccurrences.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
            {
                b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                    .WithMany("BackupTaskOccurrences")
                    .HasForeignKey("MultiDbTaskOccurrenceId");
            });

            // Credentials and MultiDbTask are optional because their foreign keys are nullable.
            // Schedule is required and cascades, so deleting a NewSchedule also deletes every
            // BackupTasks row that uses it. Deleting a Credentials row cascades the same way to
            // its tasks.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
            {
                b.HasOne("SynchDb.Models.Credentials", "Credentials")
                    .WithMany("BackupTasks")
                    .HasForeignKey("CredentialsId")
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                    .WithMany("BackupTasks")
                    .HasForeignKey("MultiDbTaskId");

                b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                    .WithMany("BackupTasks")
                    .HasForeignKey("ScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // Self-reference with cascade: deleting a directory deletes its child directories, and
            // their children in turn, so removing one node removes the whole subtree below it.
            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
            {
                b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                    .WithMany("InverseParent")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // Files also cascade from their parent directory. Together with the self-reference
            // above, a deleted directory takes every file in its subtree with it.
            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
            {
                b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                    .WithMany("Files")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // Filter and Schedules are optional links with no OnDelete. The four OwnsOne blocks
            // define owned types with no table or key of their own. Each uses MultiDbTaskId as
            // both its key and its foreign key to the owner, and ToTable("MultiDbTasks") puts its
            // columns in the owner's row.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
            {
                b.HasOne("SynchDb.Models.DatabaseBackupFilter", "Filter")
                    .WithMany()
                    .HasForeignKey("FilterId");

                b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                    .WithMany("MultiDbTasks")
                    .HasForeignKey("SchedulesId");

                // Authentication holds Login, Password and an integer Type. These values are
                // loaded and saved together with the MultiDbTask row that owns them.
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

                // The Retention Type is required text. NumberOfBackups is a uint kept in an
                // INTEGER column.
                b.OwnsOne("SynchDb.Models.Retention", "Retention", b1 =>
                    {
                        b1.Property<long>("MultiDbTaskId")
                            .HasColumnType("INTEGER");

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

                // Scope holds the AutomaticallyAddNewDatabases flag as an INTEGER column and a
                // required Type string.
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

                // This owned Server has only a Name. It is separate from the Server string column
                // on BackupTasks and SqlserverBackups.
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

            // Required, cascading link: deleting a MultiDbTask deletes all of its occurrences,
            // together with their Outcome values.
            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
            {
                b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                    .WithMany("Occurrences")
                    .HasForeignKey("MultiDbTaskId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // Triggers are deleted along with their schedule, because this required link cascades.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
            {
                b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                    .WithMany("NewTriggers")
                    .HasForeignKey("NewScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // Deleting a Credentials row cascades to the root nodes that use it. The Filter link
            // to FileBackupFilter is optional and has no inverse collection.
            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
            {
                b.HasOne("SynchDb.Models.Credentials", "Credentials")
                    .WithMany("RootNodes")
                    .HasForeignKey("CredentialsId")
                    .OnDelete(DeleteBehavior.Cascade);

                b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                    .WithMany()
                    .HasForeignKey("FilterId");
            });

            // Required cascade: deleting a ScheduleNames row removes its ScheduleTriggers.
            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
            {
                b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                    .WithMany("ScheduleTriggers")
                    .HasForeignKey("ScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // Required cascade: deleting a snapshot removes its usage rows, so a usage never
            // outlives its snapshot.
            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
            {
                b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                    .WithMany("SnapshotUsages")
                    .HasForeignKey("SnapshotId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // SqlserverBackups points at NewSchedule twice, through ScheduleId and
            // UpdateScheduleId. Each link has its own inverse collection name so EF can keep the
            // two relationships apart. Both are required and cascade, so deleting a schedule used
            // by either link also deletes the backup row.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
            {
                b.HasOne("SynchDb.Models.Credentials", "Credentials")
                    .WithMany("SqlserverBackups")
                    .HasForeignKey("CredentialsId")
                    .OnDelete(DeleteBehavior.Cascade);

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
