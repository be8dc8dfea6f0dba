/*
 * Moves the local SQLite database to a schema in which a MultiDbTask row can refer to a PostgreSQL
 * configuration, a PostgreSQL server entry and a SQL Server entry. Up drops the SynchTasks view
 * and creates the PostgresConfigs, ServerInfoPostgres and ServerInfoSqlServers tables. It then
 * runs a prepared SQL script and sets SQLite's foreign-key enforcement outside any transaction.
 * Down drops the three tables and removes the matching key columns from MultiDbTasks.
 * BuildTargetModel never touches the database: it describes the whole entity model as it stands
 * after this migration, and EF Core compares against it when the next migration is generated.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using SynchDb;
using System;

namespace SynchDb.Migrations
{
    /// <summary>
    /// Binds this migration to SynchEntitiesDbContext, so EF Core lists and applies it only for
    /// databases reached through that context.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20211123161649_UpdateMultiDbTask")]
    public class UpdateMultiDbTask : Migration
    {
        /// <summary>
        /// Each builder call queues an operation that EF Core turns into SQLite SQL when the
        /// migration runs, so the order of the calls below is the order of the statements.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {           

            // IF EXISTS lets the statement succeed on a database that has the SynchTasks view and
            // on one that never had it, so a fresh database does not fail here.
            migrationBuilder.Sql("DROP VIEW IF EXISTS SynchTasks;");

            // Each of the three new tables gets a 64-bit INTEGER key. The Sqlite:Autoincrement
            // annotation makes it INTEGER PRIMARY KEY AUTOINCREMENT, so SQLite hands out ids above
            // the largest ever issued for the table and never reuses the id of a deleted row.
            // Format, Encoding and PostgresBackupScope are int columns that cannot hold NULL, so
            // every insert must supply them.
            migrationBuilder.CreateTable(
                name: "PostgresConfigs",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Format = table.Column<int>(type: "INTEGER", nullable: false),
                    Encoding = table.Column<int>(type: "INTEGER", nullable: false),
                    PostgresBackupScope = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    // The key constraint is named after the table; the two tables below follow the
                    // same pattern.
                    table.PrimaryKey("PK_PostgresConfigs", x => x.Id);
                });

            // Address is the only nullable column here, so Port and ForceSslConnection must always
            // be given. The bool goes into an INTEGER column because SQLite has no boolean storage
            // class, so true and false are stored as 1 and 0.
            migrationBuilder.CreateTable(
                name: "ServerInfoPostgres",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Address = table.Column<string>(type: "TEXT", nullable: true),
                    Port = table.Column<int>(type: "INTEGER", nullable: false),
                    ForceSslConnection = table.Column<bool>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ServerInfoPostgres", x => x.Id);
                });

            // Holds only an autoincrement key and a nullable Name. The singular entity
            // ServerInfoSqlServer in BuildTargetModel maps to this plural table name.
            migrationBuilder.CreateTable(
                name: "ServerInfoSqlServers",
                columns: table => new
                {
                    Id = table.Column<long>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ServerInfoSqlServers", x => x.Id);
                });

            // Runs the SQL text held in SynchDbMigrationScripts.UpdateMultiDbTaskForPostgres only
            // after the three tables above exist, so statements in it can refer to them. Being raw
            // SQL, it gives EF Core nothing to reverse, and Down runs only the operations written
            // in it.
            migrationBuilder.Sql(SynchDbMigrationScripts.UpdateMultiDbTaskForPostgres);

            migrationBuilder.Sql("PRAGMA foreign_keys=\"0\"", suppressTransaction: true);
            // Being last of the pair, this leaves foreign-key checks switched on for the
            // connection that ran the migration, whatever state that connection had before.
            migrationBuilder.Sql("PRAGMA foreign_keys=\"1\"", suppressTransaction: true);
        }

        /// <summary>
        /// Reverses the schema change. The three new tables go first, then the three key columns on
        /// MultiDbTasks that BuildTargetModel ties to PostgresConfig, ServerInfoPostgres and
        /// ServerInfoSqlServer.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "PostgresConfigs");

            migrationBuilder.DropTable(
                name: "ServerInfoPostgres");

            migrationBuilder.DropTable(
                name: "ServerInfoSqlServers");

            // Each DropColumn removes one nullable key column. None of the three depends on
            // another, so their order among themselves does not matter.
            migrationBuilder.DropColumn(
                name: "PostgresConfigId",
                table: "MultiDbTasks");

            migrationBuilder.DropColumn(
                name: "ServerInfoPostgresId",
                table: "MultiDbTasks");

            migrationBuilder.DropColumn(
                name: "ServerInfoSqlServerId",
                table: "MultiDbTasks");
        }

        /// <summary>
        /// Describes the full model after this migration, not the change itself. EF Core reads it
        /// as the target model for the next comparison and never executes it against the database.
        /// Entities are named by string rather than by type, so this method does not depend on the
        /// model classes compiling.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The product version annotation is metadata about the tool that wrote the snapshot
            // and creates no schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // BackupHistoryEvent maps to DatabaseBackupHistoryEvents with BackupHistoryId as its
            // key. The nullable BackupTaskOccurrenceId is indexed because it is the foreign key
            // set up in the relationship section further down. EventDate is a DateTime kept in a
            // TEXT column, which the SQLite provider fills with a formatted date-time string.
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

            // Property Id maps to column "ID". SQLite compares column names without regard to
            // case, so ID and Id name the same column; the same holds for the other ID mappings
            // below.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // BackupGuid is a required VARCHAR(36). SQLite gives any declared type
                    // containing CHAR TEXT affinity and does not enforce the length, so a longer
                    // string would be stored whole.
                    b.Property<string>("BackupGuid")
                        .IsRequired()
                        .HasColumnType("VARCHAR(36)");

                    b.Property<long>("BackupId")
                        .HasColumnName("BackupID")
                        .HasColumnType("INTEGER");

                    // BackupType and Status are required one-character strings, while Outcome
                    // further down is not marked required, so Outcome is the only one of the three
                    // that may be NULL.
                    b.Property<string>("BackupType")
                        .IsRequired()
                        .HasColumnType("VARCHAR(1)");

                    b.Property<long>("DetailedStatus")
                        .HasColumnType("INTEGER");

                    // DATETIME is not a SQLite storage class: a declared type like this gets
                    // NUMERIC affinity. The provider writes DateTime values as text that does not
                    // parse as a number, so the column keeps them as text.
                    b.Property<DateTime>("EndTime")
                        .HasColumnType("DATETIME");

                    // MultiDbTaskOccurrenceId is nullable, so a row may have no parent
                    // MultiDbTaskOccurrence. The index below serves the relationship declared
                    // further down.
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

            // BackupTasks is keyed by Id on column "ID". Its foreign keys CredentialsId,
            // MultiDbTaskId and ScheduleId are each indexed, and the relationships for them are
            // declared further down.
            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("BackupInfoIdOnServer")
                        .HasColumnType("INTEGER");

                    // ValueGeneratedOnAdd together with a SQL default means EF Core leaves the
                    // column out of the INSERT when the property holds its CLR default. For this
                    // long? that default is null, so a new task saved with Compression null gets 0
                    // from the database.
                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    // CredentialsId is int? to match the int key of Credentials. It is optional,
                    // and the cascade declared further down deletes the task when its Credentials
                    // row is deleted.
                    b.Property<int?>("CredentialsId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("DatabaseName")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("Encrypt")
                        .HasColumnType("INTEGER");

                    // ForceFullBackup, LoginAuthorization and UseServerSchedule are string
                    // properties on BOOL columns. SQLite gives BOOL NUMERIC affinity, so a text
                    // value that reads as a number, such as "1", is stored as the integer 1.
                    b.Property<string>("ForceFullBackup")
                        .IsRequired()
                        .HasColumnType("BOOL");

                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("IncrementalBackups")
                        .HasColumnType("INTEGER");

                    // LastBackupStartTime and LastBackupTime are strings on DATETIME columns, so
                    // the text written by the program is stored as given rather than formatted by
                    // the provider.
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

                    // MultiDbTaskId is optional. A null value means no MultiDbTasks row is linked
                    // to this task.
                    b.Property<long?>("MultiDbTaskId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Password")
                        .HasColumnType("VARCHAR(1024)");

                    // ScheduleId is required and, per the relationship section, points at a
                    // NewSchedule row in table NewSchedule, not at ScheduleNames or Schedules.
                    b.Property<long>("ScheduleId")
                        .HasColumnName("ScheduleID")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Server")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    b.Property<string>("TempPath")
                        .IsRequired()
                        .HasColumnType("VARCHAR(250)");

                    // UseServerSchedule is a string with SQL default "0". EF Core omits it on
                    // insert only when it is null, and the row then gets 0.
                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // The pair Server plus DatabaseName is unique, so a second task for the same
                    // pair fails on insert. For example, (srv1, db1) twice conflicts, while (srv1,
                    // db2) is accepted. SQLite's default binary collation compares
                    // case-sensitively, so (SRV1, db1) also fits beside (srv1, db1).
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // Credentials has an int key, unlike the long keys of most tables here. Every
            // CredentialsId that has a declared relationship to it (BackupTasks, RootNodes,
            // SQLServerBackups) is int? to match. Property Credentials1 maps to column
            // "Credentials" and must hold a BLOB.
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

            // DatabaseBackupFilter is the target of MultiDbTask.FilterId. Its Mask is a required
            // VARCHAR(255), and FilterType is an int.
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

            // DeferredSynchronizations holds only an id and a required RemotePath, and no
            // relationship in this model points at it.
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

            // FileBackupFilter, the target of RootNode.FilterId, stores its three Skip flags as
            // INTEGER 0 or 1. Unlike DatabaseBackupFilter, it allows a NULL Mask.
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

            // Filter maps several properties to column names that differ in spelling or case, such
            // as IETempDeny and SQLServerFilterType. No relationship in this model refers to the
            // Filters table.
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

            // IbardDirectory forms a tree through ParentId, which refers to another row of
            // Directories. A row with a null ParentId has no parent row.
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

                    // LastTransferStatus is a long? with SQL default 0, so a directory inserted
                    // with null here is stored with 0.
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

                    // The two index names are given explicitly and are used as written, so they
                    // must match the names of the indexes already in the database.
                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.ToTable("Directories");
                });

            // IbardFile has the same columns as IbardDirectory plus HashSum. Its ParentId points
            // at Directories rather than Files, so every file with a parent hangs under a
            // directory.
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

            // MultiDbTask carries the three new nullable keys PostgresConfigId,
            // ServerInfoPostgresId and ServerInfoSqlServerId. Each is indexed and, in the
            // relationship section, refers to one of the tables created in Up; a null value means
            // no row is linked. CredentialsId has no relationship configured in this model.
            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Active")
                        .HasColumnType("INTEGER");

                    // ApiID is a Guid stored in a TEXT column, so the provider writes it as its
                    // string form.
                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    b.Property<int>("BackupsNb")
                        .HasColumnType("INTEGER");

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

            // MultiDbTaskId is a non-nullable long with a required relationship declared below.
            // Each occurrence therefore belongs to exactly one task and is deleted with it.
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

            // NewSchedule's key property NewScheduleId maps to column "Id". BackupTasks,
            // MultiDbTasks, SQLServerBackups and NewTrigger all refer to this table.
            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewSchedule", b =>
                {
                    b.Property<long>("NewScheduleId")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("Id")
                        .HasColumnType("INTEGER");

                    b.Property<Guid>("ApiID")
                        .HasColumnType("TEXT");

                    // Default is a string on a CHAR column. SQLite treats CHAR as TEXT affinity
                    // with no length limit.
                    b.Property<string>("Default")
                        .HasColumnType("CHAR");

                    // HasDefaultValue(false) gives the column a literal default rather than SQL
                    // text. A new schedule with HasPredefinedName false is inserted without the
                    // column and still ends up false, while true is sent explicitly.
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

            // NewTrigger's key property NewTriggerId maps to column "Id". The required
            // NewScheduleId ties each trigger to one schedule.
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

            // PostgresConfig matches the table created in Up column for column: an autoincrement
            // key and three non-null ints.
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

            // RootNode relies on several database defaults. With ValueGeneratedOnAdd, EF Core
            // omits a property from the INSERT whenever it holds its CLR default, so the database
            // value applies in that case.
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

                    // BackupCounter defaults to 50. A new node with BackupCounter 0 is inserted
                    // without the column and gets 50, while any non-zero value, such as 10, is
                    // written as given.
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

                    // ForceVss defaults to 1. Because false is the CLR default for bool, a new
                    // node saved with ForceVss false is inserted without the column and stored as
                    // 1; only true is written explicitly, and it also gives 1.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

                    // IdFilter is a plain required number with no relationship. The link to
                    // FileBackupFilter runs through FilterId instead.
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

            // ScheduleName's Name is nullable yet uniquely indexed. A SQLite unique index treats
            // each NULL as distinct, so several rows may have a null Name, while two equal
            // non-null names conflict.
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

            // ScheduleTriggers refers through ScheduleId to ScheduleNames, not NewSchedule. The
            // cascade declared further down removes triggers together with their schedule row.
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

            // Schedules stores IsOwn as a required string on a BOOL column but IsNamed as a bool.
            // No relationship in this model refers to the Schedules table.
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

            // ServerInfoPostgres matches the table created in Up. Only Address may be NULL.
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

            // SnapshotUsages requires SnapshotId, and the cascade declared further down deletes
            // usages when their snapshot is deleted.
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

            // SqlserverBackups maps to table SQLServerBackups. The unique index on Server allows
            // only one row per server name.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // AutoAddDbs is a required string on a BOOL column with SQL default "0". A
                    // null value on insert is left out, so the row gets 0.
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

                    // MaxBackupsOnServer defaults to 1. A new row saved with 0 is inserted without
                    // the column and stored as 1, while 5 is written as 5.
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

                    // UpdateFilterId is a required number with no relationship, unlike
                    // UpdateScheduleId below, which refers to NewSchedule.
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

            // TrackedUsnjournals names its key property ID explicitly. NextUsnrecord maps to
            // column NextUSNRecord.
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

            // WorkingCopies stores its GUIDs, hash sum, transfer group and snapshot reference as
            // required BLOBs. It has no relationships.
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

            // Relationships are declared by reopening entities by name after all properties exist.
            // Splitting the configuration this way does not change the resulting model.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // WithMany() without a name means BackupTaskOccurences has no collection of
                    // events. No OnDelete is set, so EF Core's default for an optional
                    // relationship applies: tracked dependents get their key set to null, and no
                    // ON DELETE action is added in the database.
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    // The occurrence side holds the collection BackupTaskOccurrences.
                    // MultiDbTaskOccurrenceId is optional, so the same default delete behaviour as
                    // above applies.
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany("BackupTaskOccurrences")
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // The cascade removes every BackupTasks row whose CredentialsId points at a
                    // deleted Credentials row. Rows with a null CredentialsId are not affected.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // This required cascade means deleting a NewSchedule row deletes every
                    // BackupTasks row that uses it as its schedule.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    // The self-reference cascades down the tree. Deleting directory A also deletes
                    // its child B, B's children and so on; through the Files relationship below,
                    // it removes their files as well.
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
                    // The five references from MultiDbTask are all optional and set no OnDelete,
                    // so deleting a referenced filter, configuration, schedule or server row
                    // leaves the task in place under EF Core's default for optional relationships.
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

                    // Auth is an owned type stored in the MultiDbTasks table itself. Its key
                    // MultiDbTaskId is the owner's Id, so each task has at most one Auth. By EF
                    // Core's naming convention, its columns carry the navigation name as a prefix,
                    // such as Authentication_Login.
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

                    // Retention is owned in the same way. NumberOfBackups is a uint kept in an
                    // INTEGER column, and Type is required, so a task holding a Retention must
                    // give it a Type.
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

                    // Scope, owned in the same table, keeps AutomaticallyAddNewDatabases as
                    // INTEGER 0 or 1 next to a required Type string.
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

                    // Server, owned in the same table, holds only a nullable Name column next to
                    // the owner's key.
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
                    // The required cascade deletes every MultiDbTaskOccurrences row of a task when
                    // the task is deleted.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("Occurrences")
                        .HasForeignKey("MultiDbTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // The required cascade removes all triggers of a NewSchedule row together with
                    // that row.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    // RootNode takes the same cascade from Credentials as BackupTasks. Its
                    // FileBackupFilter link is optional with the default delete behaviour.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("RootNodes")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");
                });

            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    // The required cascade deletes the ScheduleTriggers rows of a ScheduleNames
                    // row when that row is deleted.
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    // The required cascade deletes usages together with their Snapshots row.
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Both ScheduleId and UpdateScheduleId are required cascades from NewSchedule.
                    // Deleting a schedule that a row uses in either role deletes that
                    // SQLServerBackups row.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The second reference has its own inverse collection,
                    // SqlserverBackupsUpdateSchedule, so EF Core keeps the two links to
                    // NewSchedule apart.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "UpdateSchedule")
                        .WithMany("SqlserverBackupsUpdateSchedule")
                        .HasForeignKey("UpdateScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });
        }
    }
}
