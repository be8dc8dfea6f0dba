/*
 * Adds a SQLite table of database names, each optionally linked to a multi-database task, and
 * records the entity model as it stands once that table exists. Up creates the table with an
 * auto-incrementing key, a nullable link to MultiDbTasks and an index on that link. Down drops the
 * table, and its index, constraints and rows go with it. BuildTargetModel touches no data. It
 * describes the entities, column types, indexes, relationships and owned types that the EF Core
 * migrations tooling treats as the model this migration ends at.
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
    /// The DbContext attribute ties the migration to SynchEntitiesDbContext, and the Migration
    /// attribute gives its ID. EF Core orders migrations by comparing these ID strings, so the
    /// leading digits decide which migrations must already be applied before Up runs.
    /// </summary>
    [DbContext(typeof(SynchEntitiesDbContext))]
    [Migration("20250623062614_AddExcludeFromBackupDatabases")]
    public class AddExcludeFromBackupDatabases : Migration
    {
        /// <summary>
        /// Runs when the migration is applied. The table must exist before the index that names its
        /// column, and MultiDbTasks must already exist because the new foreign key points at its Id
        /// column.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Id is a non-null long with the Sqlite:Autoincrement annotation, so SQLite creates it
            // as INTEGER PRIMARY KEY AUTOINCREMENT and does not hand out the key of a deleted row
            // again. IsDeleted is the only other non-null column. DeletionDate, DatabaseName and
            // MultiDbTaskId accept null, so a row can exist without a task or a name. No unique
            // constraint covers DatabaseName, alone or together with MultiDbTaskId, so one task
            // can hold the same name twice.
            migrationBuilder.CreateTable(
                name: "ExcludedFromBackupDatabases",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IsDeleted = table.Column<bool>(nullable: false),
                    DeletionDate = table.Column<DateTime>(nullable: true),
                    DatabaseName = table.Column<string>(nullable: true),
                    MultiDbTaskId = table.Column<long>(nullable: true)
                },
                constraints: table =>
                {
                    // Id alone is the key. The task link and the name play no part in a row's
                    // identity, so two rows with equal values still get distinct keys.
                    table.PrimaryKey("PK_ExcludedFromBackupDatabases", x => x.Id);
                    // Links MultiDbTaskId to MultiDbTasks.Id. With Restrict, and with foreign-key
                    // enforcement on for the connection, SQLite refuses to delete a MultiDbTasks
                    // row while any row here still points at it. Those rows must first be removed
                    // or have MultiDbTaskId set to null. A null MultiDbTaskId is not checked
                    // against MultiDbTasks at all.
                    table.ForeignKey(
                        name: "FK_ExcludedFromBackupDatabases_MultiDbTasks_MultiDbTaskId",
                        column: x => x.MultiDbTaskId,
                        principalTable: "MultiDbTasks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Indexes the foreign-key column. A lookup such as WHERE MultiDbTaskId = 5, and the
            // Restrict check run when a task row is deleted, then need not scan the whole table.
            // The index is not unique, so many rows may share one task.
            migrationBuilder.CreateIndex(
                name: "IX_ExcludedFromBackupDatabases_MultiDbTaskId",
                table: "ExcludedFromBackupDatabases",
                column: "MultiDbTaskId");
        }

        /// <summary>
        /// Runs when this migration is reverted and undoes exactly what Up created, leaving the
        /// other tables as they were.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its index and foreign key, so no separate DropIndex
            // call is needed. Any stored rows are lost, and running Up again brings back an empty
            // table.
            migrationBuilder.DropTable(
                name: "ExcludedFromBackupDatabases");

        }

        /// <summary>
        /// Describes the model as it stands after Up has run, and issues no SQL. The first group of
        /// Entity blocks declares each entity's properties with their SQLite column types, its key,
        /// its indexes and its table name. The second group revisits entities by the same name
        /// strings to add relationships and owned types, which refer to entities declared in the
        /// first group. Entity and property names are plain strings, so they must match the model
        /// classes character for character.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Stores an EF Core version string as a model annotation. It changes no table or
            // column.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            // Events tied to a backup occurrence, keyed by BackupHistoryId and stored in table
            // DatabaseBackupHistoryEvents rather than in a table named after the class. EventDate
            // is a DateTime kept in a TEXT column, so SQL comparisons on it compare the stored
            // text.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // ValueGeneratedOnAdd on an integer key means that when a row is inserted with
                    // the key still at 0, EF Core leaves the column out and uses the value SQLite
                    // assigns. The same rule holds for each key marked this way below.
                    b.Property<long>("BackupHistoryId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Nullable, so an event may exist without an occurrence. The index below
                    // serves the relationship added for this column in the second group.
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

            // Occurrences of single backups. Property Id is stored in column ID and BackupId in
            // BackupID, so raw SQL must use the column names.
            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // SQLite does not enforce the length in VARCHAR(n), so a longer string is
                    // stored as given unless calling code checks it. This holds for every VARCHAR
                    // column in this model.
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

                    // Nullable, so an occurrence can stand alone or belong to one multi-database
                    // occurrence through the relationship declared further down.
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

            // Per-database backup tasks. Each one can belong to a MultiDbTask, must have a
            // NewSchedule, and may use a Credentials row, as the relationships further down set
            // out.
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

                    // Compression carries a database default of 0. Because ValueGeneratedOnAdd is
                    // set and the CLR default of long? is null, an insert with Compression left
                    // null omits the column and SQLite stores 0, while an explicit 2 is written as
                    // 2.
                    b.Property<long?>("Compression")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("0");

                    // int? rather than long? because the Credentials key it points at is an int.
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

                    b.Property<string>("IbardPath")
                        .IsRequired()
                        .HasColumnName("IBardPath")
                        .HasColumnType("VARCHAR(250)");

                    b.Property<long>("IncrementalBackups")
                        .HasColumnType("INTEGER");

                    // A bool stored as INTEGER, so SQLite holds 0 or 1. The same mapping is used
                    // for the other bool properties typed INTEGER below.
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

                    b.Property<string>("UseServerSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("BOOL")
                        .HasDefaultValueSql("0");

                    b.HasKey("Id");

                    // Each foreign-key column listed here gets a plain, non-unique index that
                    // speeds lookups from the parent row.
                    b.HasIndex("CredentialsId");

                    b.HasIndex("MultiDbTaskId");

                    b.HasIndex("ScheduleId");

                    // At most one task per server and database: inserting the pair (srv1, db1) a
                    // second time violates this index and fails, while (srv1, db2) is accepted.
                    // Both columns are required, so no NULL can slip past the check.
                    b.HasIndex("Server", "DatabaseName")
                        .IsUnique();

                    b.ToTable("BackupTasks");
                });

            // The only entity here keyed by int instead of long, which is why the CredentialsId
            // columns that point at it are int? on BackupTasks, MultiFileTask, RootNode and
            // SqlserverBackups.
            modelBuilder.Entity("SynchDb.Models.Credentials", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

                    // Property Credentials1 is stored in column Credentials as a required BLOB. C#
                    // forbids a member named like its enclosing type, so the property cannot
                    // simply be called Credentials.
                    b.Property<byte[]>("Credentials1")
                        .IsRequired()
                        .HasColumnName("Credentials")
                        .HasColumnType("BLOB");

                    b.HasKey("Id");

                    b.ToTable("Credentials");
                });

            // Filters referenced by MultiDbTask.FilterId. No inverse collection is declared, so a
            // filter has no navigation back to the tasks that use it.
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

            // Model entry for the table Up creates. The column types and nullability match Up, and
            // the index on MultiDbTaskId is the one Up adds.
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

            // Filters referenced by FilterId on both MultiFileTask and RootNode. Its key column
            // keeps the name Id, unlike the entities that rename theirs to ID.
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

            // Stored in table Filters. No relationship in this model points at it.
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

                    // IetempDeny and SqlserverExtensionFilter are stored in columns cased
                    // differently, IETempDeny and SQLServerExtensionFilter, and
                    // SqlserverFilterType likewise in SQLServerFilterType.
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

            // Directory rows form a tree through ParentId, a nullable reference to another
            // directory. A row with ParentId null has no parent directory.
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

                    // Nullable with a database default of 0: an insert that leaves
                    // LastTransferStatus null omits the column and SQLite stores 0. An explicit
                    // value, including an explicit null after the insert, is written as given.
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

                    // Named indexes on LocalPath and RemotePath. Neither is unique, so two
                    // directory rows may carry the same path.
                    b.HasIndex("LocalPath")
                        .HasName("DirectoriesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("DriectoriesRemotePathIndex");

                    b.ToTable("Directories");
                });

            // File rows, stored in table Files. ParentId points at the directory that holds the
            // file, as the relationship further down declares.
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

                    // Named, non-unique path indexes like those on Directories, so equal paths on
                    // two file rows are allowed.
                    b.HasIndex("LocalPath")
                        .HasName("FilesLocalPathIndex");

                    b.HasIndex("ParentId");

                    b.HasIndex("RemotePath")
                        .HasName("FilesRemotePathIndex");

                    b.ToTable("Files");
                });

            // Multi-database tasks. Besides these columns, the owned values Authentication,
            // Retention, Scope and Server declared further down are kept in the same MultiDbTasks
            // rows.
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

                    // No relationship is set up for this column in the model, so it has no index
                    // and no foreign-key link to Credentials.
                    b.Property<long?>("CredentialsId")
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

                    b.Property<string>("Name")
                        .HasColumnType("TEXT");

                    b.Property<long?>("PostgresConfigId")
                        .HasColumnType("INTEGER");

                    // Non-null long, so a task row always carries a RemoteId, with 0 when none was
                    // assigned.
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

            // Each occurrence must name its MultiDbTask, because MultiDbTaskId is a non-null long.
            // That makes the relationship declared further down required.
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

            // Multi-file tasks. Credentials, filter and schedule links are optional, and a
            // Retention value owned by the task shares its row.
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

            // The class name is plural but the table is MultiFileTaskOccurrence, so raw SQL must
            // use the singular name.
            modelBuilder.Entity("SynchDb.Models.MultiFileTaskOccurrences", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewSchedule", b =>
                {
                    // Property NewScheduleId is stored in a column named Id. NewTrigger,
                    // BackupTasks, MultiDbTask, MultiFileTask and SqlserverBackups all point at
                    // this key.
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

                    // HasDefaultValue(false) on a non-null bool: inserting false omits the column,
                    // and the database default gives the same false, so the stored value always
                    // matches what was set.
                    b.Property<bool>("HasPredefinedName")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(false);

                    // Nullable bool with database default true. An insert that leaves it null
                    // omits the column and stores true, while an explicit false is sent and kept.
                    // A row read back after insert therefore never holds null unless null is
                    // written later by an update.
                    b.Property<bool?>("IsAdvancedSchedule")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER")
                        .HasDefaultValue(true);

                    b.Property<bool>("IsDeleted")
                        .HasColumnType("INTEGER");

                    // JsonSchedule and Name are required TEXT. EF Core rejects a null for either
                    // before it reaches the database.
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

            // Triggers of a NewSchedule, keyed by NewTriggerId, which is stored in column Id like
            // the schedule's own key.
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

            // Postgres backup settings, referenced optionally by MultiDbTask.PostgresConfigId with
            // no navigation back.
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

            // Synchronization roots. Several flags carry database defaults that apply only when
            // the inserted value equals the CLR default.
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

                    // BackupCounter is a non-null long with a database default of 50. Inserting a
                    // row with BackupCounter = 0 omits the column, so SQLite stores 50. Inserting
                    // 10 stores 10. A stored 0 can only come from an update after insert.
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

                    // ForceVss is stored in column ForceVSS with default 1. On insert EF Core
                    // treats false as unset and leaves the column out, so the row gets 1.
                    // Inserting true also gives 1, and false can be stored only by a later update.
                    b.Property<bool>("ForceVss")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ForceVSS")
                        .HasColumnType("INTEGER")
                        .HasDefaultValueSql("1");

                    // IdFilter and IdSchedule have no relationship set up in this model, unlike
                    // FilterId, so they are plain columns with no index.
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

            // Named schedules with a serialized body in a required BLOB. Name has a unique index
            // but is nullable. SQLite treats NULLs as distinct in a unique index, so many rows may
            // have no name while two rows named "Daily" cannot coexist.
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

            // Triggers of a ScheduleName. ScheduleId is a non-null long, so each trigger must
            // belong to a schedule, and the relationship further down deletes triggers with their
            // schedule.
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

            // No relationship in this model points at Schedules. BackupTasks and SqlserverBackups
            // point their ScheduleId at NewSchedule instead.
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

            // Postgres server address and port, referenced optionally by
            // MultiDbTask.ServerInfoPostgresId.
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

            // SQL Server name, referenced optionally by MultiDbTask.ServerInfoSqlServerId.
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

            // Uses of a snapshot, with a required BLOB TransferGroupGuid. SnapshotId is non-null
            // and indexed for the cascading relationship to Snapshots declared further down.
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

            // Snapshots keyed by ID with a required BLOB SnapshotGuid. Deleting one cascades to
            // its SnapshotUsages.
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

            // Per-server SQL Server backup settings, stored in table SQLServerBackups. It points
            // at NewSchedule twice, once for ScheduleId and once for UpdateScheduleId.
            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    b.Property<long>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnName("ID")
                        .HasColumnType("INTEGER");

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

                    // MaxBackupsOnServer is a non-null long with a database default of 1. An
                    // insert with 0 omits the column and stores 1, and an insert with 3 stores 3.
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

                    // UpdateFilterId has no relationship or index in this model, so it is an
                    // unchecked long.
                    b.Property<long>("UpdateFilterId")
                        .HasColumnName("UpdateFilterID")
                        .HasColumnType("INTEGER");

                    b.Property<long>("UpdateScheduleId")
                        .HasColumnName("UpdateScheduleID")
                        .HasColumnType("INTEGER");

                    b.HasKey("Id");

                    b.HasIndex("CredentialsId");

                    b.HasIndex("ScheduleId");

                    // Unique on Server alone, so each server name can have only one
                    // SQLServerBackups row. A second insert for the same name fails.
                    b.HasIndex("Server")
                        .IsUnique();

                    b.HasIndex("UpdateScheduleId");

                    b.ToTable("SQLServerBackups");
                });

            // The key property is spelled ID in the class itself, not mapped from Id, and
            // NextUsnrecord is stored in column NextUSNRecord.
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

            // Working copies keyed by ID, with several required BLOB columns. No index beyond the
            // key and no relationships are declared for it.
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

            // From here each block adds relationships to entities declared above. WithMany() with
            // no argument gives the principal no collection navigation back. An optional link with
            // no OnDelete uses EF Core's default for optional relationships, which sets the
            // foreign key to null on tracked dependents when their principal is deleted.
            modelBuilder.Entity("SynchDb.Models.BackupHistoryEvent", b =>
                {
                    // Optional, since BackupTaskOccurrenceId is nullable. Deleting an occurrence
                    // does not delete its events.
                    b.HasOne("SynchDb.Models.BackupTaskOccurences", "BackupTaskOccurrence")
                        .WithMany()
                        .HasForeignKey("BackupTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTaskOccurences", b =>
                {
                    // Optional link whose inverse collection is
                    // MultiDbTaskOccurrence.BackupTaskOccurrences. An occurrence with
                    // MultiDbTaskOccurrenceId null is simply absent from every such collection.
                    b.HasOne("SynchDb.Models.MultiDbTaskOccurrence", "MultiDbTaskOccurrence")
                        .WithMany("BackupTaskOccurrences")
                        .HasForeignKey("MultiDbTaskOccurrenceId");
                });

            modelBuilder.Entity("SynchDb.Models.BackupTasks", b =>
                {
                    // Cascade: deleting a Credentials row also deletes the BackupTasks that use
                    // it. Tasks with CredentialsId null are unaffected.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("BackupTasks")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // Optional link to the owning MultiDbTask with no OnDelete, so deleting that
                    // task leaves these rows in place rather than deleting them.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("BackupTasks")
                        .HasForeignKey("MultiDbTaskId");

                    // Required link with Cascade. Every BackupTasks row needs a NewSchedule, and
                    // deleting a schedule deletes its tasks. That same delete also cascades to its
                    // NewTriggers and its SqlserverBackups rows, while MultiDbTask and
                    // MultiFileTask rows using it are not deleted with it.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("BackupTasks")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.ExcludedFromBackupDatabases", b =>
                {
                    // Matches the foreign key Up creates. With no OnDelete, the optional link uses
                    // EF Core's default, which nulls MultiDbTaskId on tracked rows when their task
                    // is deleted and corresponds to the Restrict action written in Up. The inverse
                    // collection is MultiDbTask.ExcludedFromBackupDatabases.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("ExcludedFromBackupDatabases")
                        .HasForeignKey("MultiDbTaskId");
                });

            modelBuilder.Entity("SynchDb.Models.IbardDirectory", b =>
                {
                    // Self-reference with Cascade: a directory's children are in InverseParent. If
                    // B.ParentId points at A and C.ParentId points at B, deleting A removes A, B
                    // and C, along with the files in each through the next block.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("InverseParent")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.IbardFile", b =>
                {
                    // Files hang off directories through ParentId, gathered in the directory's
                    // Files collection, and go with their directory on delete. A file with
                    // ParentId null belongs to no directory and is never removed this way.
                    b.HasOne("SynchDb.Models.IbardDirectory", "Parent")
                        .WithMany("Files")
                        .HasForeignKey("ParentId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("SynchDb.Models.MultiDbTask", b =>
                {
                    // Optional links with no collection on the other side. Filter, PostgresConfig,
                    // ServerInfoPostgres and ServerInfoSqlServer rows cannot list the tasks that
                    // use them.
                    b.HasOne("SynchDb.Models.DatabaseBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    b.HasOne("SynchDb.Models.PostgresConfig", "PostgresConfig")
                        .WithMany()
                        .HasForeignKey("PostgresConfigId");

                    // Optional link from the task to its NewSchedule, with inverse collection
                    // MultiDbTasks. No Cascade is set, so a schedule delete does not remove the
                    // task.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiDbTasks")
                        .HasForeignKey("SchedulesId");

                    b.HasOne("SynchDb.Models.ServerInfoPostgres", "ServerInfoPostgres")
                        .WithMany()
                        .HasForeignKey("ServerInfoPostgresId");

                    b.HasOne("SynchDb.Models.ServerInfoSqlServer", "ServerInfoSqlServer")
                        .WithMany()
                        .HasForeignKey("ServerInfoSqlServerId");

                    // Owned type stored in MultiDbTasks itself: ToTable names the owner's table
                    // and the key is the owner's MultiDbTaskId, so each task row holds at most one
                    // Auth value in extra columns rather than in another table. By EF Core
                    // convention these columns take the navigation name as a prefix, such as
                    // Authentication_Login.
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

                            // WithOwner makes MultiDbTaskId both the key and the link to the
                            // owner. In the shared row it is the task's own key, so an Auth value
                            // cannot exist apart from its task or move to another one.
                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Retention settings owned by the task, split into the same MultiDbTasks row
                    // under the same keying as Authentication.
                    b.OwnsOne("SynchDb.Models.DbRetention", "Retention", b1 =>
                        {
                            b1.Property<long>("MultiDbTaskId")
                                .HasColumnType("INTEGER");

                            // uint covers 0 to 4294967295, which fits in SQLite's 64-bit INTEGER,
                            // so any NumberOfBackups value round-trips without loss.
                            b1.Property<uint>("NumberOfBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfBackupsWithTransactionLogBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfDifferentialBackups")
                                .HasColumnType("INTEGER");

                            b1.Property<int?>("NumberOfFullBackups")
                                .HasColumnType("INTEGER");

                            // Required inside the owned value: whenever a task has a Retention,
                            // its Type must be non-null, while the nullable counts may stay empty.
                            b1.Property<string>("Type")
                                .IsRequired()
                                .HasColumnType("TEXT");

                            b1.HasKey("MultiDbTaskId");

                            b1.ToTable("MultiDbTasks");

                            b1.WithOwner()
                                .HasForeignKey("MultiDbTaskId");
                        });

                    // Scope owned by the task in the same row, holding a required Type and a
                    // non-null AutomaticallyAddNewDatabases flag.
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

                    // Owned Server value with a single Name, stored in the task's row like the
                    // other owned values.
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
                    // Required with Cascade: deleting a MultiDbTask deletes its Occurrences.
                    // BackupTaskOccurences that point at those occurrences are linked optionally
                    // without Cascade, so they are not deleted along with them.
                    b.HasOne("SynchDb.Models.MultiDbTask", "MultiDbTask")
                        .WithMany("Occurrences")
                        .HasForeignKey("MultiDbTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.MultiFileTask", b =>
                {
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany()
                        .HasForeignKey("CredentialsId");

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    // Optional link from a multi-file task to its NewSchedule, gathered in the
                    // schedule's MultiFileTasks collection. A schedule delete does not remove the
                    // task.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedules")
                        .WithMany("MultiFileTasks")
                        .HasForeignKey("SchedulesId");

                    // Retention for file tasks, owned and stored in MultiFileTasks rows. It has
                    // the same shape as DbRetention except for the transaction-log count.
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
                    // Required with Cascade and no collection on MultiFileTask, so deleting a task
                    // deletes its occurrences even though the task class cannot list them.
                    b.HasOne("SynchDb.Models.MultiFileTask", "MultiFileTask")
                        .WithMany()
                        .HasForeignKey("MultiFileTaskId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.NewSchedules.NewTrigger", b =>
                {
                    // Triggers are required to have a NewSchedule and are deleted with it.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "NewSchedule")
                        .WithMany("NewTriggers")
                        .HasForeignKey("NewScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.RootNode", b =>
                {
                    // Cascade from Credentials, so removing a Credentials row removes the
                    // RootNodes that use it, as it does for BackupTasks and SqlserverBackups.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("RootNodes")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    b.HasOne("SynchDb.Models.FileBackupFilter", "Filter")
                        .WithMany()
                        .HasForeignKey("FilterId");

                    // Optional link into MultiFileTask.RootNodes. Deleting the task does not
                    // delete its root nodes.
                    b.HasOne("SynchDb.Models.MultiFileTask", "MultiFileTask")
                        .WithMany("RootNodes")
                        .HasForeignKey("MultiFileTaskId");
                });

            modelBuilder.Entity("SynchDb.Models.ScheduleTriggers", b =>
                {
                    // Required with Cascade: deleting a ScheduleName deletes its ScheduleTriggers.
                    b.HasOne("SynchDb.Models.ScheduleName", "Schedule")
                        .WithMany("ScheduleTriggers")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SnapshotUsages", b =>
                {
                    // Required with Cascade: deleting a snapshot deletes its usage rows.
                    b.HasOne("SynchDb.Models.Snapshots", "Snapshot")
                        .WithMany("SnapshotUsages")
                        .HasForeignKey("SnapshotId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });

            modelBuilder.Entity("SynchDb.Models.SqlserverBackups", b =>
                {
                    // Cascade from Credentials into the SqlserverBackups collection. Rows with
                    // CredentialsId null are untouched.
                    b.HasOne("SynchDb.Models.Credentials", "Credentials")
                        .WithMany("SqlserverBackups")
                        .HasForeignKey("CredentialsId")
                        .OnDelete(DeleteBehavior.Cascade);

                    // The first of two required links to NewSchedule, collected in
                    // SqlserverBackupsSchedule on the schedule side.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "Schedule")
                        .WithMany("SqlserverBackupsSchedule")
                        .HasForeignKey("ScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // The second link has its own inverse collection, so one schedule can be the
                    // main schedule of some rows and the update schedule of others. Both links
                    // cascade: if schedule 7 is row A's ScheduleId and row B's UpdateScheduleId,
                    // deleting schedule 7 deletes both A and B.
                    b.HasOne("SynchDb.Models.NewSchedules.NewSchedule", "UpdateSchedule")
                        .WithMany("SqlserverBackupsUpdateSchedule")
                        .HasForeignKey("UpdateScheduleId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                });
        }
    }
}
