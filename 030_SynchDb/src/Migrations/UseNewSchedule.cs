/*
 * Repoints the backup-task and SQL Server backup rows of this SQLite database from the old
 * ScheduleNames schedules to the NewSchedule table, and records the resulting model for EF Core.
 * Up runs the schedule script held in MigrationSchedules. It then turns off foreign-key
 * enforcement, copies every row of BackupTasks_old and SQLServerBackups_old into BackupTasks and
 * SQLServerBackups, drops the old tables and turns enforcement back on. Down changes constraints
 * only: it points the three schedule foreign keys of those two tables back at ScheduleNames.
 * BuildTargetModel describes every entity, column, index and relationship after Up, and it has to
 * agree with what the script and the copy steps leave in the database.
 */
using System;
using SynchDb.Migrations.SchedulesMigrationScripts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    /// <summary>
    /// DbContext binds this migration to SynchEntitiesDbContext. The Migration attribute supplies
    /// the id that EF Core sorts on to decide application order, and EF Core writes that id into
    /// its history table once Up succeeds. Changing the id makes an already migrated database treat
    /// this as a new, unapplied migration.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20201112144759_UseNewSchedule")]
    public class UseNewSchedule : Migration
    {
        /// <summary>
        /// The order of statements matters. The script runs first. The copy statements read
        /// BackupTasks_old and SQLServerBackups_old and write to BackupTasks and SQLServerBackups,
        /// so all four tables must exist when they run. The drops come only after both copies, so
        /// the source rows are still there while they are read.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This call passes no second argument, so it runs inside the transaction EF Core opens
            // for the migration. Every later call passes true to suppress that transaction.
            migrationBuilder.Sql(sql: MigrationSchedules.SchedulesMigration);
            migrationBuilder.Sql("PRAGMA foreign_keys=\"0\"", true);
            // Select * with no column list fills the target by position: the first column of
            // BackupTasks_old goes into the first column of BackupTasks, and so on. Both tables
            // therefore need the same number of columns in the same order. A count mismatch fails
            // the insert, and a different order puts values into the wrong columns. Each row keeps
            // its ID.
            migrationBuilder.Sql("Insert Into BackupTasks Select * From BackupTasks_old", true);
            // This is the same positional copy for SQLServerBackups, so the column counts and
            // order of SQLServerBackups_old and SQLServerBackups must line up in the same way.
            migrationBuilder.Sql("Insert Into SQLServerBackups Select * From SQLServerBackups_old", true);
            // The old tables are dropped only after both inserts have read from them. Once
            // dropped, the pre-migration rows exist only in the new tables.
            migrationBuilder.Sql("Drop Table BackupTasks_old", true);
            migrationBuilder.Sql("Drop Table SQLServerBackups_old", true);
            // This turns enforcement back on for the connection. SQLite does not recheck rows
            // written while enforcement was off, so every copied row stays even if one of its
            // schedule references has no match.
            migrationBuilder.Sql("PRAGMA foreign_keys=\"1\"", true);
        }

        /// <summary>
        /// No rows are copied, converted or deleted here. For the restored constraints to hold,
        /// each ScheduleID and UpdateScheduleID value already in the two tables needs a matching
        /// ScheduleNames row.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped by name, so these strings have to match the names of the
            // constraints that exist after Up.
            migrationBuilder.DropForeignKey(
                name: "FK_BackupTasks_NewSchedule_ScheduleID",
                table: "BackupTasks");

            migrationBuilder.DropForeignKey(
                name: "FK_SQLServerBackups_NewSchedule_ScheduleID",
                table: "SQLServerBackups");

            // SQLServerBackups refers to a schedule twice, through ScheduleID and
            // UpdateScheduleID, so it takes two drops here and two adds below.
            migrationBuilder.DropForeignKey(
                name: "FK_SQLServerBackups_NewSchedule_UpdateScheduleID",
                table: "SQLServerBackups");

            // The restored keys cascade. Deleting a ScheduleNames row then deletes every
            // BackupTasks row whose ScheduleID refers to it.
            migrationBuilder.AddForeignKey(
                name: "FK_BackupTasks_ScheduleNames_ScheduleID",
                table: "BackupTasks",
                column: "ScheduleID",
                principalTable: "ScheduleNames",
                principalColumn: "ScheduleId",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_SQLServerBackups_ScheduleNames_ScheduleID",
                table: "SQLServerBackups",
                column: "ScheduleID",
                principalTable: "ScheduleNames",
                principalColumn: "ScheduleId",
                onDelete: ReferentialAction.Cascade);

            // Because UpdateScheduleID cascades as well, a SQLServerBackups row is removed when
            // either of the two ScheduleNames rows it references is deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_SQLServerBackups_ScheduleNames_UpdateScheduleID",
                table: "SQLServerBackups",
                column: "UpdateScheduleID",
                principalTable: "ScheduleNames",
                principalColumn: "ScheduleId",
                onDelete: ReferentialAction.Cascade);
        }

        /// <summary>
        /// EF Core migrations tooling reads this as the model state once this migration has been
        /// applied. It is metadata for the tooling and changes nothing in the database by itself.
        /// Entities and navigations are named by string, not by CLR type. Properties are listed for
        /// every entity first, and relationships follow in a second set of Entity calls near the
        /// end.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // This records the EF Core version that produced the model. It is an annotation only
            // and does not shape any column.
            modelBuilder.HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // BackupTaskOccurrenceId is nullable, so an event can be stored without an occurrence.
            // The index on that column supports looking up events by occurrence.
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

                b.ToTable("DatabaseBackupHistoryEvents");
            });

            // HasColumnName reconciles property names with the differently cased column names of
            // the existing tables, here Id with ID. The same pattern repeats throughout the model.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                // SQLite treats lengths such as VARCHAR(36) or VARCHAR(250) as declared types only
                // and does not enforce them, so longer strings are stored as given.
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

            // Server and DatabaseName together form a unique index, so a second task for the same
            // database on the same server is rejected by the database. ScheduleId is the required
            // reference to NewSchedule configured in the relationships below.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                b.Property<long>("BackupInfoIdOnServer")
                    .HasColumnType("INTEGER");

                // ValueGeneratedOnAdd combined with a SQL default makes EF Core leave the column
                // out of an INSERT while the property holds its CLR default. The database default
                // then applies. For example, a new task whose Compression is null is stored with
                // 0.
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

                // ForceFullBackup, LoginAuthorization and UseServerSchedule are string properties
                // over BOOL columns, so code handles them as text, not as bool values.
                b.Property<string>("ForceFullBackup")
                    .IsRequired()
                    .HasColumnType("BOOL");

                b.Property<string>("IbardPath")
                    .IsRequired()
                    .HasColumnName("IBardPath")
                    .HasColumnType("VARCHAR(250)");

                b.Property<long>("IncrementalBackups")
                    .HasColumnType("INTEGER");

                // LastBackupStartTime and LastBackupTime are strings over DATETIME columns, so the
                // model does no date conversion for them.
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

                // UseServerSchedule follows the same default rule as Compression. A new task whose
                // UseServerSchedule is null is inserted without the column and stored with 0.
                b.Property<string>("UseServerSchedule")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                b.HasKey("Id");

                b.HasIndex("CredentialsId");

                b.HasIndex("MultiDbTaskId");

                b.HasIndex("ScheduleId");

                b.HasIndex("Server", "DatabaseName")
                    .IsUnique();

                b.ToTable("BackupTasks");
            });

            // Credentials is the principal for BackupTasks, RootNodes and SqlserverBackups, and
            // each of those relationships cascades on delete, as configured below.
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

            // ExtensionFilter is required, while SqlserverExtensionFilter may be null. MultiDbTask
            // refers to this table through its optional FilterId.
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

            // Directories form a tree through ParentId, and a directory whose ParentId is null has
            // no parent directory. The two path indexes carry explicit names, so the model matches
            // the names of the indexes in the database.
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

                // A new directory whose LastTransferStatus is null is inserted without that column
                // and stored with 0.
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
                    .HasName("DirectoriesLocalPathIndex");

                b.HasIndex("ParentId");

                b.HasIndex("RemotePath")
                    .HasName("DriectoriesRemotePathIndex");

                b.ToTable("Directories");
            });

            // A file has the same shape as a directory plus HashSum. ParentId points at its
            // containing directory, and the file keeps its own explicitly named path indexes.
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

            // Active is a bool over an INTEGER column. SchedulesId is an optional reference to
            // NewSchedule with no OnDelete call below, so EF Core's default for optional
            // relationships applies to it.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<bool>("Active")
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

            // MultiDbTaskId is nullable, so an occurrence may exist without its task.
            // BackupTaskOccurences links back here through MultiDbTaskOccurrenceId.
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

            // The key property NewScheduleId is stored in the column Id. The schedule definition
            // is held as required JSON text in JsonSchedule.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewSchedule", b =>
            {
                b.Property<long>("NewScheduleId")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("Id")
                    .HasColumnType("INTEGER");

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

            // Each trigger belongs to exactly one NewSchedule through the required NewScheduleId,
            // and it stores its definition as required JSON text.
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

            // Several flags combine ValueGeneratedOnAdd with a SQL default, so on insert EF Core
            // omits each one while it holds its CLR default, and the database default is stored
            // instead. For example, a new RootNode with ForceVss false is written without that
            // column and stored with 1. One with BackupCounter 0 is stored with 50.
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

                b.Property<bool>("ForceVss")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ForceVSS")
                    .HasColumnType("INTEGER")
                    .HasDefaultValueSql("1");

                // IdFilter and IdSchedule are plain columns with no relationship configured below,
                // so the model enforces no link from them to Filters or any schedule table.
                b.Property<long>("IdFilter")
                    .HasColumnType("INTEGER");

                b.Property<long?>("IdSchedule")
                    .HasColumnType("INTEGER");

                b.Property<string>("LocalPath")
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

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

            // Schedules here are serialized as BLOBs. After Up, no backup relationship points at
            // this table any more, but ScheduleTriggers still cascades from it. Name is unique yet
            // optional, and a SQLite unique index allows several NULL names.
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

            // This schedule table has no relationship to any other entity in this model.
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

            // Each usage belongs to one snapshot through the required SnapshotId. Deleting the
            // snapshot cascades to its usages, as configured below.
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

                b.Property<byte[]>("SnapshotGuid")
                    .IsRequired()
                    .HasColumnType("BLOB");

                b.HasKey("Id");

                b.ToTable("Snapshots");
            });

            // The unique index on Server allows at most one row per server. ScheduleId and
            // UpdateScheduleId are two required references to NewSchedule, configured in the
            // relationships below.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
            {
                b.Property<long>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("ID")
                    .HasColumnType("INTEGER");

                // AutoAddDbs is required but has a default. A new row whose AutoAddDbs is null is
                // inserted without the column, so the NOT NULL column receives 0 instead of
                // failing.
                b.Property<string>("AutoAddDbs")
                    .ValueGeneratedOnAdd()
                    .HasColumnName("AutoAddDBs")
                    .IsRequired()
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

                // A new row whose MaxBackupsOnServer is 0, the CLR default, is inserted without
                // the column and stored with 1.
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

                b.HasIndex("Server")
                    .IsUnique();

                b.HasIndex("UpdateScheduleId");

                b.ToTable("SQLServerBackups");
            });

            // The key property here is named ID, the same as its column, where other entities use
            // Id plus HasColumnName.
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

            // Copies are identified by BLOB guids and hashes, and no relationship is configured
            // for this entity.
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

            // From here each entity is revisited only to declare relationships. A WithMany call
            // with no name means the principal has no collection navigation back to the dependent.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
            {
                b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                    .WithMany()
                    .HasForeignKey("BackupTaskOccurrenceId");
            });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
            {
                b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                    .WithMany()
                    .HasForeignKey("MultiDbTaskOccurrenceId");
            });

            // ScheduleId is required, so a task cannot be saved without a schedule. Deleting a
            // NewSchedule cascades to every task on it, and deleting a Credentials row cascades to
            // the tasks that use it.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
            {
                b.HasOne("SynchDb.Models.Credentials", "Credentials")
                    .WithMany("BackupTasks")
                    .HasForeignKey("CredentialsId")
                    .OnDelete(DeleteBehavior.Cascade);

                // This link carries no OnDelete call, unlike the credentials and schedule links
                // around it.
                b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                    .WithMany("BackupTasks")
                    .HasForeignKey("MultiDbTaskId");

                b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                    .WithMany("BackupTasks")
                    .HasForeignKey("ScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // This is a self-reference. Deleting a directory cascades to its child directories
            // through InverseParent, and the file relationship below cascades to its files.
            // Together they remove a directory's whole subtree.
            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
            {
                b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                    .WithMany("InverseParent")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
            {
                b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                    .WithMany("Files")
                    .HasForeignKey("ParentId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
            {
                b.HasOne("SynchDb.Models.Filter", "Filter")
                    .WithMany()
                    .HasForeignKey("FilterId");

                // Schedules is optional because SchedulesId is nullable. The inverse collection
                // MultiDbTasks on NewSchedule keeps this link apart from the backup-task links.
                b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                    .WithMany("MultiDbTasks")
                    .HasForeignKey("SchedulesId");
            });

            modelBuilder.Entity("SynchDb.Models.MultiDbTaskOccurrence", b =>
            {
                b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                    .WithMany()
                    .HasForeignKey("MultiDbTaskId");
            });

            // Deleting a NewSchedule deletes all of its triggers.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
            {
                b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                    .WithMany("NewTriggers")
                    .HasForeignKey("NewScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
            {
                b.HasOne("SynchDb.Models.Credentials", "Credentials")
                    .WithMany("RootNodes")
                    .HasForeignKey("CredentialsId")
                    .OnDelete(DeleteBehavior.Cascade);
            });

            // This pre-existing link from triggers to ScheduleName is kept alongside the new
            // schedule tables.
            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
            {
                b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                    .WithMany("ScheduleTriggers")
                    .HasForeignKey("ScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
            {
                b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                    .WithMany("SnapshotUsages")
                    .HasForeignKey("SnapshotId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // Two relationships lead from here to the same NewSchedule entity. Their distinct
            // inverse collections, SqlserverBackupsSchedule and SqlserverBackupsUpdateSchedule,
            // tell EF Core which foreign key each collection belongs to.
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

                // Both schedule links cascade, so deleting a NewSchedule used as either the main
                // schedule or the update schedule deletes the SQLServerBackups row that uses it.
                b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "UpdateSchedule")
                    .WithMany("SqlserverBackupsUpdateSchedule")
                    .HasForeignKey("UpdateScheduleId")
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });
        }
    }
}
