/*
 * Adds a required integer Type column to the NewTrigger table and records the whole entity model
 * as it stands once that column exists. Up adds the column with a default of 0, so every trigger
 * row already in the table gets 0, and Down drops it again. BuildTargetModel first declares each
 * entity's columns, keys and indexes. It then revisits the entities to wire up relationships,
 * owned types and delete rules. The NewTrigger entry there already carries Type, so the recorded
 * model agrees with the schema Up produces.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    /// <summary>
    /// The DbContext attribute ties the migration to SynchEntitiesDbContext. The Migration
    /// attribute supplies the ID that EF Core orders migrations by and writes to its history table
    /// once Up has run. Changing that ID would make an already applied migration look unapplied.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20210430102424_NewTriggers_AddTriggerType")]
    public class NewTriggers_AddTriggerType : Migration
    {
        /// <summary>
        /// Up makes the only schema change. The column is non-null, so rows that already exist need
        /// a value, and the default of 0 supplies it. Code reading Type will see 0 for every
        /// trigger that existed before this migration ran.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table and column names must match the Type property declared for NewTrigger in
            // BuildTargetModel. Renaming one without the other leaves the recorded model and the
            // real schema disagreeing.
            migrationBuilder.AddColumn<int>(
                name: "Type",
                table: "NewTrigger",
                nullable: false,
                defaultValue: 0);
        }

        /// <summary>
        /// Down reverses Up by removing the column, so any values stored in Type are lost. Running
        /// Up again brings every existing row back at 0.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Type",
                table: "NewTrigger");
        }

        /// <summary>
        /// Entities are named by string here, so this method needs no reference to the model
        /// classes. Column types are given explicitly per property, and one CLR type can map
        /// differently in different entities. For example, DateTime is TEXT in BackupHistoryEvent
        /// but DATETIME in BackupTaskOccurences.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // BackupHistoryEvent can be tied to a backup task occurrence through the nullable
            // BackupTaskOccurrenceId. The index on that column backs the relationship configured
            // in the second half of this method.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // ValueGeneratedOnAdd on the key means the database assigns it on insert, so
                    // new rows are added with the key left unset.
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

                    b.ToTable("DatabaseBackupHistoryEvents");
                });

            // Id and BackupId are mapped to upper-case ID and BackupID columns through
            // HasColumnName. Raw SQL must use the column names, not the property names.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // VARCHAR(36) fits a GUID in hyphenated text form: 32 hex digits plus 4
                    // hyphens.
                    b.Property<string>("BackupGuid")
                        .IsRequired()
                        .HasColumnType("VARCHAR(36)");

                    b.Property<long>("BackupId")
                        .HasColumnName("BackupID")
                        .HasColumnType("INTEGER");

                    // BackupType, Outcome and Status are one-character values in VARCHAR(1)
                    // columns. Of the three, only Outcome is not required.
                    b.Property<string>("BackupType")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.Property<long>("DetailedStatus")
                        .HasColumnType("INTEGER");

                    // EndTime and StartTime are non-nullable DateTime properties, so every row
                    // must hold a value for both.
                    b.Property<DateTime>("EndTime")
                        .HasColumnType("DATETIME");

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

            // BackupTasks has three foreign keys: CredentialsId, MultiDbTaskId and ScheduleId.
            // Each has its own index, plus a composite unique index on Server and DatabaseName.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("BackupInfoIdOnServer")
                        .HasColumnType("INTEGER");

                    // Compression is nullable with a store default of 0. Under this mapping, an
                    // insert that leaves it null omits the column, and the database writes 0.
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

                    // ForceFullBackup and LoginAuthorization are strings on the CLR side while
                    // their columns are typed BOOL. Both are required, so inserting a null fails.
                    b.Property<string>("ForceFullBackup")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("IncrementalBackups")
                        .HasColumnType("INTEGER");

                    // LastBackupStartTime and LastBackupTime are strings in DATETIME columns. They
                    // are not DateTime properties as in BackupTaskOccurences, so code must format
                    // and parse the text itself.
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

                    // UseServerSchedule is a string with a store default of 0. A null value on
                    // insert leaves the column to the database, which writes 0.
                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // The unique index allows one BackupTasks row per database name on a given
                    // server. A second row with the same Server and DatabaseName fails to insert,
                    // while the same database name on a different server is accepted.
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // The property is named Credentials1 and mapped back to a Credentials column because
            // C# forbids a member with the same name as its enclosing type.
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

            // DeferredSynchronizations holds only a generated ID and a required RemotePath, with
            // no relationships to other tables.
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

            // Filter's key property is a nullable long. IsNamed, IsOwn and the three Deny flags
            // are real bool properties in BOOL columns.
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

                    // The two SQLServer columns keep that capitalisation through HasColumnName,
                    // while their properties are spelled Sqlserver.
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

            // IbardDirectory rows form a tree: ParentId points to another row of the same
            // Directories table. The relationship block later in this method makes that link
            // cascade on delete.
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

                    // LastTransferStatus is nullable with a store default of 0. A null left on
                    // insert is filled with 0 by the database.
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

                    b.HasIndex("ParentId");

                    // HasName fixes the database names of both path indexes instead of leaving
                    // them to EF's naming convention. SQL that refers to these indexes must use
                    // the names exactly as written here.
                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.ToTable("Directories");
                });

            // IbardFile shares most columns with IbardDirectory but has HashSum where the
            // directory has LastChildRemovalDate. Its ParentId points into Directories, not into
            // Files.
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

                    b.HasIndex("ParentId");

                    // These index names are distinct from the Directories ones, since both tables
                    // index RemotePath and LocalPath.
                    b.HasIndex("RemotePath")
                        .HasName("FilesRemotePathIndex");

                    b.HasIndex("LocalPath")
                        .HasName("FilesLocalPathIndex");

                    b.ToTable("Files");
                });

            // MultiDbTask stores Active and Encryption, both bool, as INTEGER, and its Guid ApiID
            // as TEXT. Its Authentication, Retention, Scope and Server values are owned types
            // configured later in this method, and their columns sit in this same MultiDbTasks
            // table.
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

                    // No relationship block in this model uses CredentialsId, so neither a foreign
                    // key nor an index backs this column.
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

            // An occurrence belongs to a MultiDbTask through the nullable MultiDbTaskId.
            // BackupTaskOccurences rows point back to it through their own
            // MultiDbTaskOccurrenceId.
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

            // The key property NewScheduleId is stored in a column named Id, so property and
            // column names differ. JsonSchedule and Name are required text, while Default is a
            // nullable CHAR string.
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

            // NewTrigger is the entity this migration changes. Its Type property is the column Up
            // adds.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // As in NewSchedule, the property NewTriggerId is stored in a column named Id.
                    b.Property<long>("NewTriggerId")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("Id")
                        .HasColumnType("INTEGER");

                    b.Property<string>("JsonTrigger")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    // NewScheduleId is non-nullable, so each trigger belongs to exactly one
                    // schedule. The relationship block makes that link required, with cascade
                    // delete.
                    b.Property<long>("NewScheduleId")
                        .HasColumnType("INTEGER");

                    // Type is a non-null int. Rows that existed before Up ran hold the default 0.
                    b.Property<int>("Type")
                        .HasColumnType("INTEGER");

                    b.HasKey("NewTriggerId");

                    b.HasIndex("NewScheduleId");

                    b.ToTable("NewTrigger");
                });

            // RootNode carries most of the store defaults in this model. Under this mapping, EF
            // Core leaves a column out of the INSERT when its property still holds the CLR default
            // value, so the database default applies instead.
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

                    // BackupCounter defaults to 50. A RootNode inserted with BackupCounter 0 is
                    // stored as 50; any other value is written as given.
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

                    b.Property<bool>("ForceHashsumRecalculation")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    // ForceVss is the only bool in RootNode whose store default is 1. A new
                    // RootNode inserted with ForceVss false is stored as 1, and only a later
                    // update can make it false. The bools defaulting to 0 end up as false either
                    // way.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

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

            // ScheduleName stores each schedule as a required serialized BLOB. The unique index on
            // Name rejects a second schedule with the same name, though Name itself is nullable.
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

            // Each ScheduleTriggers row belongs to one ScheduleName row through the required
            // ScheduleId. The trigger itself is stored as a serialized BLOB.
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

            // No relationship in this model refers to Schedules. IsOwn is a required string in a
            // BOOL column, while IsNamed beside it is a real bool.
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

            // Each SnapshotUsages row ties one Snapshots row, through SnapshotId, to a transfer
            // group value stored as raw bytes.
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

            modelBuilder.Entity("SynchDb.Models.Snapshots", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime>("CreationTime")
                        .HasColumnType("DATETIME");

                    // SnapshotGuid is kept as a BLOB, while MultiDbTask and MultiDbTaskOccurrence
                    // keep their Guid values as TEXT, so the stored forms differ between these
                    // tables.
                    b.Property<byte[]>("SnapshotGuid")
                        .IsRequired()
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Snapshots");
                });

            // The table name is SQLServerBackups even though the entity is spelled
            // SqlserverBackups. The unique index on Server allows one row per server, and both
            // ScheduleId and UpdateScheduleId refer to NewSchedule rows.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // AutoAddDbs is a string in a BOOL column with a store default of 0, which the
                    // database writes when EF leaves the column out of the insert.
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

                    // MaxBackupsOnServer defaults to 1, so under this mapping a row inserted with
                    // 0 is stored as 1.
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

                    // UpdateFilterId is a required long with no relationship configured, unlike
                    // UpdateScheduleId next to it.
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

            // The key property here is spelled ID, the table is TrackedUSNJournals, and
            // NextUsnrecord maps to the NextUSNRecord column. SynchronizationRoot is a required
            // path string.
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

            // WorkingCopies keeps CopyGuid, CopyHashsum, TransferGroup and UnderlyingSnapshot as
            // required BLOBs. No relationship is configured for UnderlyingSnapshot, so it is a
            // plain value rather than a foreign key to Snapshots.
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

            // Relationships are added in a second round of Entity calls, one per dependent entity.
            // This link is optional because its key is nullable, and WithMany() gives the
            // principal side no collection. With no OnDelete given, EF's optional-relationship
            // default applies rather than cascade.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    // Links each BackupTaskOccurences row to its MultiDbTaskOccurrence, which
                    // exposes them as its BackupTaskOccurrences collection. The key is nullable,
                    // so an occurrence may stand alone.
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany("BackupTaskOccurrences")
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // Deleting a Credentials row cascades to every BackupTasks row that references
                    // it. Tasks with a null CredentialsId are not affected.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // No OnDelete is set on the MultiDbTask link, so deleting a MultiDbTask does
                    // not cascade to its BackupTasks rows through this mapping.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // Schedule is required and cascades: deleting a NewSchedule removes every
                    // BackupTasks row whose ScheduleId points to it.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    // The cascade on this self-reference removes a whole subtree. Deleting
                    // directory A, with child directory B and file F inside B, also deletes B
                    // through this rule and F through the IbardFile rule below.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    // Deleting a directory deletes its files. A file with a null ParentId is not
                    // tied to any directory and is untouched.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("Files")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    // The Filter link is optional, has no inverse collection and has no cascade.
                    b.HasOne("SynchDb.Models.Filter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    // The navigation is called Schedules although it holds a single NewSchedule.
                    // The NewSchedule side exposes these tasks as MultiDbTasks.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiDbTasks")
                        .HasForeignKey("SchedulesId");

                    // Each of the four OwnsOne blocks stores a value object inside the owner's
                    // row. Each names MultiDbTasks as its table and uses MultiDbTaskId as both its
                    // key and its link to the owner. By EF Core convention its columns are
                    // prefixed with the navigation name, such as Authentication_Login.
                    b.OwnsOne("SynchDb.Models.Auth", "Authentication", b1 =>
                        {
                            // The owned key shares the owner's key column, so each task row holds
                            // at most one Authentication value.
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

                    b.OwnsOne("SynchDb.Models.Retention", "Retention", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            // NumberOfBackups is a uint stored in an INTEGER column. Retention's
                            // Type is a required string, unlike the int Type in Auth.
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

                    b.OwnsOne("SynchDb.Models.Scope", "Scope", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            // AutomaticallyAddNewDatabases is a bool stored as INTEGER, and
                            // Scope's Type is a required string.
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

                    // Server owns only a nullable Name, which by the same convention becomes a
                    // Server_Name column in MultiDbTasks.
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
                    // MultiDbTask exposes these rows as its Occurrences collection. The link is
                    // optional, and no cascade is configured.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("Occurrences")
                        .HasForeignKey("MultiDbTaskId");
                });

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // Required with cascade: deleting a NewSchedule deletes all of its NewTrigger
                    // rows, whatever their Type.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    // Credentials cascades here as well, so a single Credentials delete can remove
                    // BackupTasks, RootNodes and SqlserverBackups rows at once.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("RootNodes")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    // This pair is separate from NewSchedule and NewTrigger. Deleting a
                    // ScheduleName removes its ScheduleTriggers and never touches NewTrigger rows.
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    // Deleting a Snapshots row deletes every SnapshotUsages row that points to it.
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    // Deleting a Credentials row deletes the SqlserverBackups rows that reference
                    // it; rows with a null CredentialsId stay.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // There are two required, cascading links to NewSchedule. A row with
                    // ScheduleId 3 and UpdateScheduleId 7 is removed when either schedule 3 or
                    // schedule 7 is deleted.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The distinct inverse collections SqlserverBackupsSchedule and
                    // SqlserverBackupsUpdateSchedule let EF tell apart the two links between the
                    // same pair of entities.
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
