/*
 * Adds a nullable boolean IsAdvancedSchedule column with a default of true to the NewSchedule
 * table, and drops it again when the step is reverted. Entity Framework Core runs Up when applying
 * this migration and Down when rolling it back. Both touch only that one column and leave every
 * other table as it is. BuildTargetModel does not change the database: it records the whole entity
 * model as it stands once the column exists, and EF compares that record with the current entity
 * classes when the next migration is created. The two attributes bind the class to
 * SynchEntitiesDbContext and supply the identifier that EF writes to its migrations history to
 * mark this step as applied.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace SynchDb.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20240418130551_Add_IsAdvancedSchedule_Into_NewSchedule")]
    public class Add_IsAdvancedSchedule_Into_NewSchedule : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No column type is passed, so the provider picks its usual mapping for bool; the
            // recorded model below lists the column as INTEGER. Because the column is nullable and
            // has a default, an INSERT that names no value for it gets true, while an explicit
            // null or false is kept. What rows already in the table hold afterwards depends on how
            // the database fills a newly added column. SQLite, for instance, gives existing rows
            // the default, so every schedule stored before this step would read true.
            migrationBuilder.AddColumn<bool>(
                name: "IsAdvancedSchedule",
                table: "NewSchedule",
                nullable: true,
                defaultValue: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column throws away every stored value, so Down followed by Up does not
            // round-trip. A schedule that held false before Down comes back with whatever the
            // re-added column gives it, not false. The name and table must match those in Up for
            // the two methods to undo each other.
            migrationBuilder.DropColumn(
                name: "IsAdvancedSchedule",
                table: "NewSchedule");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Entities are named by string rather than by CLR type, so EF can still use this
            // record even if a model class is later renamed or removed. BackupHistoryId is the key
            // and gets its value from the database on insert. The nullable BackupTaskOccurrenceId
            // lets an event exist without an occurrence, and its index serves the optional
            // relationship declared in the second half of this method.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    b.Property<long>("BackupHistoryId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

                    b.HasIndex("BackupTaskOccurrenceId");

                    // The table name is set explicitly because it differs from the entity name;
                    // raw SQL against these events must use DatabaseBackupHistoryEvents.
                    b.ToTable("DatabaseBackupHistoryEvents");
                });

            // Key property Id is stored in column ID. The VARCHAR lengths fix the stored shapes.
            // BackupGuid holds up to 36 characters, the length of a hyphenated GUID string.
            // BackupType, Status and Outcome hold one character each, and only Outcome may be
            // null. BackupId is an ordinary column with no relationship recorded for it.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("BackupGuid")
                        .IsRequired()
                        .HasColumnType("VARCHAR(36)");

                    b.Property<long>("BackupId")
                        .HasColumnName("BackupID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("BackupType")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.Property<long>("DetailedStatus")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("EndTime")
                        .HasColumnType("DATETIME");

                    // Nullable, so an occurrence row may exist outside any MultiDbTaskOccurrence;
                    // the index on it below backs the optional link to that entity.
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

            // Holds one row per server and database pair, a rule kept by the unique index further
            // down. Required string columns must be non-null in the database. The nullable
            // CredentialsId and MultiDbTaskId let a task stand without credentials or a parent
            // multi-database task, while ScheduleId is mandatory.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("BackupInfoIdOnServer")
                        .HasColumnType("INTEGER");

                    // ValueGeneratedOnAdd together with a SQL default of 0 makes EF leave
                    // Compression out of the INSERT whenever the property is null, its CLR
                    // default, and then read back what the database stored. For example, a new
                    // task saved with Compression unset ends up with 0 both in the row and on the
                    // entity, while a task saved with 5 is stored as 5.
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

                    // The property IbardPath is mapped to the column IBardPath, so the class and
                    // the database each keep their own spelling.
                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("IncrementalBackups")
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

                    // Required foreign key to NewSchedule, stored in column ScheduleID. Through
                    // the relationship declared later, deleting that schedule also deletes this
                    // task.
                    b.Property<long>("ScheduleId")
                        .HasColumnName("ScheduleID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("TempPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // String-typed, with a BOOL column type and a SQL default of 0. A new task
                    // whose value is null is inserted without this column, so the row gets 0.
                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.HasKey("Id");

                    // Each foreign key column has its own index. This follows EF's convention of
                    // indexing foreign keys, so lookups from the principal side, such as cascade
                    // deletes, do not scan the whole table.
                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // The unique pair allows only one task per database on each server. For
                    // example, tasks (srvA, sales) and (srvB, sales) can both exist, but saving a
                    // second (srvA, sales) row fails with a constraint error.
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // Each Credentials row holds a single required blob. The relationships declared later
            // make the BackupTasks, RootNodes and SqlserverBackups rows that reference a
            // credentials row get deleted along with it.
            modelBuilder.Entity("SynchDb.Models.Credentials", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // C# does not allow a member to share its enclosing type's name. The property
                    // is therefore called Credentials1 and mapped back to the column Credentials.
                    b.Property<byte[]>("Credentials1")
                        .IsRequired()
                        .HasColumnName("Credentials")
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Credentials");
                });

            // Mask is required here and limited to 255 characters, whereas the Mask of
            // FileBackupFilter further down may be null and has no length limit.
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

            // Each row records only a required remote path of up to 250 characters; the key sits
            // in column ID.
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

            // No HasColumnName is given, so the key column keeps the name Id, unlike the tables
            // that map Id to ID. The three Skip flags are bool properties in INTEGER columns, so
            // they hold 0 or 1.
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

            // Each row pairs a required Name and ExtensionFilter with an optional
            // SqlserverExtensionFilter and a SqlserverFilterType. Those two are stored in the
            // columns SQLServerExtensionFilter and SQLServerFilterType.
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

                    // The property IetempDeny maps to the column IETempDeny; the other deny flags
                    // keep their property names as column names.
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

            // Directories rows form a tree: ParentId points at another row in the same table. The
            // self-referencing relationship declared later deletes a directory's subdirectories
            // and files along with it. LocalPath and RemotePath are required and capped at 250
            // characters.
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

                    // Same default pattern as Compression: a null LastTransferStatus on a new row
                    // is omitted from the INSERT, and the database stores 0.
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

                    // Index names are set explicitly rather than left to convention. If a later
                    // model gives one of them a different name, the next migration will rename or
                    // recreate that index.
                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.ToTable("Directories");
                });

            // Files rows share most columns with Directories, add HashSum and lack
            // LastChildRemovalDate. ParentId links each file to the directory that contains it.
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

            // Every foreign key here is nullable, so a task can exist without a filter, a Postgres
            // configuration, a schedule or server info. Authentication, Retention, Scope and
            // Server are owned types whose values are stored in this same MultiDbTasks row. They
            // are declared further down with the relationships.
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

                    b.Property<long?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("DeleteMissingDatabasesFromTask")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Encryption")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("FilterId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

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

                    b.HasKey("Id");

                    b.HasIndex("FilterId");

                    b.HasIndex("PostgresConfigId");

                    b.HasIndex("SchedulesId");

                    b.HasIndex("ServerInfoPostgresId");

                    b.HasIndex("ServerInfoSqlServerId");

                    b.ToTable("MultiDbTasks");
                });

            // Every occurrence must belong to a task, because MultiDbTaskId is a non-nullable
            // long. The required relationship declared later deletes occurrences when their task
            // is deleted. BackupTaskOccurences rows point back here through their nullable
            // MultiDbTaskOccurrenceId.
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

            // Like MultiDbTask, this entity has optional credentials, filter and schedule links,
            // and NetworkAddress, Port and Protocol may all be null. Its Retention is an owned
            // type stored in this row, and RootNodes attach to it through their MultiFileTaskId.
            modelBuilder.Entity("SynchDb.Models.MultiFileTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Description")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Encrypt")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("FilterId")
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

            // The key property NewScheduleId is stored in column Id, so SQL uses NewSchedule.Id
            // while code uses NewScheduleId. NewTrigger, BackupTasks, MultiDbTask, MultiFileTask
            // and SqlserverBackups (through two separate keys) all reference this entity in the
            // relationships declared below.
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

                    // With a default of false on a non-nullable bool, a false value on a new
                    // schedule is left out of the INSERT and the database default, also false, is
                    // stored. The outcome is the same either way.
                    b.Property<bool>("HasPredefinedName")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(false);

                    // This entry is the column that Up adds, now part of the recorded model. The
                    // property is a nullable bool, so null is its CLR default. A new schedule
                    // saved with null is inserted without the column and reads back true, while an
                    // explicit false or true is written as given. For example, saving three
                    // schedules with null, false and true stores true, false and true.
                    b.Property<bool?>("IsAdvancedSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(true);

                    // JsonSchedule and Name are required text. The schedule's content is kept as
                    // one JSON string, so the database sees no structure inside it.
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

            // A trigger belongs to exactly one schedule: NewScheduleId is a non-nullable, indexed
            // long, and the required relationship below deletes a schedule's triggers along with
            // it. As with NewSchedule, the key property NewTriggerId is stored in column Id.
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

            // PostgresConfig rows hold three int settings. MultiDbTask references them through its
            // optional PostgresConfigId, and this side has no collection pointing back.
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

            // Six of the columns here have database defaults: ActiveSyncNeeded, BackupCounter,
            // Compress, ForceHashsumRecalculation, ForceVss and TwoWaySync. When one of these
            // properties holds its CLR default on a new row, EF omits it from the INSERT and the
            // database default applies.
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

                    // For example, a new RootNode saved with BackupCounter 0 is inserted without
                    // the column and stored as 50, while one saved with 10 keeps 10. A value of 0
                    // therefore cannot be written on insert through EF for this property.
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

                    // Stored in column ForceVSS with a default of 1. Because false is bool's CLR
                    // default, a new RootNode saved with ForceVss false is inserted without the
                    // column, gets 1 and reads back true. False only sticks when it is set on a
                    // row that already exists and then updated.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

                    // IdFilter is a non-nullable long and IdSchedule a nullable one, and neither
                    // has a relationship recorded. The filter relationship uses FilterId instead.
                    b.Property<long>("IdFilter")
                        .HasColumnType("INTEGER");

                    b.Property<long?>("IdSchedule")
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

            // Name is nullable but covered by a unique index, so two rows cannot share the same
            // non-null name. For example, saving a second ScheduleName called Nightly fails.
            // SerializedSchedule holds the schedule as a required blob.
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

            // Each trigger belongs to one ScheduleName through the required ScheduleId and is
            // deleted with it. The trigger itself is kept as a required blob.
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

            // No relationship in this model points at Schedules; the schedule keys of the task
            // tables all lead to NewSchedule.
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

            // Holds an optional address, a port and an SSL flag. MultiDbTask points here through
            // its optional ServerInfoPostgresId, and there is no collection pointing back.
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

            // Holds only an optional name. MultiDbTask points here through its optional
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

            // Each usage row belongs to one snapshot through the required, indexed SnapshotId and
            // is deleted with it. TransferGroupGuid is kept as a required blob.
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

            // SnapshotGuid is a required byte array in a BLOB column, so the identifier is stored
            // as raw bytes, unlike the Guid-typed ApiID properties elsewhere that use TEXT
            // columns.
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

            // Holds one row per server, a rule kept by the unique index on Server below. Both
            // ScheduleId and UpdateScheduleId are required keys into NewSchedule.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // Stored in column AutoAddDBs. A null value on a new row is left out of the
                    // INSERT, so the database default of 0 is stored.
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

                    // For example, a new row saved with MaxBackupsOnServer 0, the CLR default, is
                    // inserted without the column and stored as 1. Any nonzero value is written as
                    // given.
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

                    // Stored in column UpdateFilterID with no relationship recorded, unlike
                    // UpdateScheduleId, which is a required key into NewSchedule.
                    b.Property<long>("UpdateFilterId")
                        .HasColumnName("UpdateFilterID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("UpdateScheduleId")
                        .HasColumnName("UpdateScheduleID")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("ScheduleId");

                    // The unique index covers Server alone, so saving a second row for the same
                    // server fails. BackupTasks, by contrast, allows one row per database on that
                    // server.
                    b.HasIndex("Server")
                        .IsUnique();

                    b.HasIndex("UpdateScheduleId");

                    b.ToTable("SQLServerBackups");
                });

            // The key property is itself named ID and matches its column. NextUsnrecord is stored
            // in column NextUSNRecord, and SynchronizationRoot is required.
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

            // Every column except the key and CreationTime is required, so the four blobs and
            // OriginalPath must be non-null in each stored row.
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

            // From here the method declares relationships on the entities listed above. This one
            // has no inverse collection and no delete behavior, so deleting an occurrence follows
            // EF's default for an optional relationship rather than a cascade.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    // Gives MultiDbTaskOccurrence a BackupTaskOccurrences collection. The key is
                    // optional and no cascade is set, so an occurrence's backup rows are not
                    // cascade-deleted with it.
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany("BackupTaskOccurrences")
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // An optional link with cascade: deleting a Credentials row deletes every
                    // BackupTasks row that references it. Tasks with a null CredentialsId are
                    // untouched.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // Required and cascading, so deleting a NewSchedule removes every BackupTasks
                    // row that uses it. For example, with tasks 1 and 2 on schedule 7, deleting
                    // schedule 7 deletes both tasks. ScheduleId is not nullable, so a task without
                    // a schedule cannot be stored.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    // A self-reference with cascade, where InverseParent is the collection of
                    // children. Deleting a directory deletes its children, and through them their
                    // children in turn. For example, removing directory A, which holds
                    // subdirectory B, which holds file f, deletes B by this rule and f by the
                    // Files rule below.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    // Files are deleted with the directory named in their ParentId. A file whose
                    // ParentId is null has no parent directory and is not affected by this rule.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("Files")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    // Filter, PostgresConfig and the two server-info links are optional and have
                    // no inverse collection, so those entities have no navigation back to the
                    // tasks that use them. The schedule link is optional too but exposes
                    // MultiDbTasks on NewSchedule. No delete behavior is set here, so removing a
                    // schedule does not cascade to multi-database tasks, unlike BackupTasks.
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

                    // An owned type is stored in its owner's row. The Auth values live in
                    // MultiDbTasks, and its key MultiDbTaskId is the owner's own Id, so each task
                    // has exactly one Authentication, which is loaded and deleted with the task.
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

                    // Retention is stored in the same MultiDbTasks row. NumberOfBackups is a uint
                    // held in an INTEGER column, the full and differential counts may be null, and
                    // Type is required text.
                    b.OwnsOne("SynchDb.Models.Retention", "Retention", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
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

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Scope follows the same pattern as Authentication and Retention: it is keyed
                    // by the owner's Id and stored in the owner's row, with a required Type and a
                    // bool flag.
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

                    // This owned Server holds only a name and is separate from the optional
                    // ServerInfoSqlServer and ServerInfoPostgres links declared above.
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
                    // Required and cascading: deleting a MultiDbTask deletes its Occurrences, and
                    // each occurrence must carry the Id of its task.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("Occurrences")
                        .HasForeignKey("MultiDbTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.MultiFileTask", b =>
                {
                    // The credentials link here is optional, with no inverse collection and no
                    // delete behavior. Deleting credentials therefore does not cascade to
                    // multi-file tasks, unlike BackupTasks, RootNodes and SqlserverBackups.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany()
                        .HasForeignKey("CredentialsId");

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiFileTasks")
                        .HasForeignKey("SchedulesId");

                    // The same Retention type is owned here too, but as a separate mapping keyed
                    // by MultiFileTaskId and stored in MultiFileTasks. Its values are independent
                    // of any MultiDbTask's Retention.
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

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // Deleting a NewSchedule deletes its NewTriggers. Combined with the cascades
                    // from BackupTasks and SqlserverBackups, a single schedule delete can remove
                    // triggers and tasks in the same save.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    // RootNodes reference Credentials with cascade, a FileBackupFilter with no
                    // inverse, and optionally a MultiFileTask whose RootNodes collection lists
                    // them. Only the credentials link cascades.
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
                    // ScheduleTriggers hang off ScheduleName, a tree separate from NewSchedule and
                    // NewTrigger. Deleting a ScheduleName deletes its triggers.
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    // Deleting a Snapshots row deletes each SnapshotUsages row whose SnapshotId
                    // matches it.
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    // An optional link with cascade: deleting a Credentials row deletes the
                    // SqlserverBackups rows that reference it, and rows with a null CredentialsId
                    // stay.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // One row holds two required links to NewSchedule, told apart by the inverse
                    // collections SqlserverBackupsSchedule and SqlserverBackupsUpdateSchedule.
                    // Both cascade, so deleting a schedule used by either key removes the row. For
                    // example, a row with ScheduleId 3 and UpdateScheduleId 4 is deleted when
                    // either schedule 3 or schedule 4 is deleted.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // Both keys are non-nullable longs, so every row names a schedule of each
                    // kind, and nothing here stops both from naming the same schedule.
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
