/*
 * Defines the SQLite-backed Entity Framework Core context for the sync store. A database file path
 * becomes a "Data Source=" connection string, which OnConfiguring applies unless a provider was
 * already set. OnModelCreating maps column names, types, defaults, indexes, relationships, owned
 * values and soft-delete query filters for the entity sets. The overridden SaveChanges and
 * SaveChangesAsync first call HandleRemoveAction, which turns tracked deletions of the listed
 * soft-deletable types into updates that set IsDeleted and a UTC DeletionDate. Because the query
 * filters then hide those rows, GetAllSoftDeletableEntities reads every SoftDeleteEntity set
 * through reflection with the filters ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SynchDb.Models;
using SynchDb.Models.NewSchedules;

namespace SynchDb
{
    public class SynchEntitiesDbContext : DbContext
    {
        internal static bool invokeInitialEfMigration;
        private readonly string _connectionString;
        /// <summary>
        /// Holds the file path exactly as given to the constructor; _connectionString is derived
        /// from it once, at construction, and is not rebuilt if anything else changes.
        /// </summary>
        public string DbPath { get; }

        public SynchEntitiesDbContext(string dbFilePath)
        {
            DbPath = dbFilePath;
            _connectionString = CreateConnectionString(dbFilePath);
        }

        /// <summary>
        /// Sets neither DbPath nor _connectionString, so both stay null; OnConfiguring reads
        /// _connectionString only when the options builder arrives without a provider.
        /// </summary>
        public SynchEntitiesDbContext()
        {
         
        }

        /// <summary>
        /// Prefixes the raw path without quoting or escaping, e.g. C:\data\synch.db becomes "Data
        /// Source=C:\data\synch.db", which the SQLite provider opens as a file.
        /// </summary>
        private string CreateConnectionString(string pathToDbFile)
        {
            return "Data Source=" + pathToDbFile;
        }

        /// <summary>
        /// Sets whose entity gets HasQueryFilter(!IsDeleted) in OnModelCreating return only live
        /// rows from ordinary LINQ queries; GetAllSoftDeletableEntities is the path that also
        /// returns the soft-deleted ones.
        /// </summary>
        public virtual DbSet<BackupTaskOccurences> BackupTaskOccurences { get; set; }
        public virtual DbSet<BackupTasks> BackupTasks { get; set; }
        public virtual DbSet<Credentials> Credentials { get; set; }
        public virtual DbSet<IbardDirectory> Directories { get; set; }
        public virtual DbSet<IbardFile> Files { get; set; }
        public virtual DbSet<Filter> Filters { get; set; }
        public virtual DbSet<DatabaseBackupFilter> DatabaseBackupFilters { get; set; }
        public virtual DbSet<FileBackupFilter> FileBackupFilters { get; set; }
        public virtual DbSet<RootNode> RootNodes { get; set; }
        public virtual DbSet<ScheduleName> ScheduleNames { get; set; }
        public virtual DbSet<ScheduleTriggers> ScheduleTriggers { get; set; }
        public virtual DbSet<Models.Schedules> Schedules { get; set; }
        public virtual DbSet<SnapshotUsages> SnapshotUsages { get; set; }
        public virtual DbSet<Snapshots> Snapshots { get; set; }
        public virtual DbSet<SqlserverBackups> SqlserverBackups { get; set; }
        public virtual DbSet<TrackedUsnjournals> TrackedUSNJournals { get; set; }
        public virtual DbSet<WorkingCopies> WorkingCopies { get; set; }
        public virtual DbSet<MultiFileTask> MultiFileTasks { get; set; }
        public virtual DbSet<MultiDbTask> MultiDbTasks { get; set; }
        public virtual DbSet<MultiDbTaskOccurrence> MultiDbTaskOccurrences { get; set; }
        public virtual DbSet<MultiFileTaskOccurrences> MultiFileTaskOccurrence { get; set; }
        public virtual DbSet<BackupHistoryEvent> DatabaseBackupHistoryEvents { get; set; }
        public virtual DbSet<NewTrigger> NewTriggers { get; set; }
        public virtual DbSet<NewSchedule> NewSchedules { get; set; }
        public virtual DbSet<ServerInfoPostgres> ServerInfoPostgres { get; set; }
        public virtual DbSet<ServerInfoSqlServer> ServerInfoSqlServers { get; set; }

        public virtual DbSet<PostgresConfig> PostgresConfigs { get; set; }

        public virtual DbSet<ExcludedFromBackupDatabases> ExcludedFromBackupDatabases { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Skips SQLite setup when options were already configured, so a provider chosen
            // elsewhere is not overwritten by the file-based connection string.
            if (!optionsBuilder.IsConfigured)
            {
                optionsBuilder.UseSqlite(_connectionString);
            }
        }

        /// <summary>
        /// By design all entities do not support hard delete, only soft delete<br />
        /// Since in from backup manager we need to access all entities, even the soft deleted ones, <br />
        /// this function was made.
        /// It iterates over the properties with type Dbset&lt;_&gt; that have the return type SoftDeleteEntity,
        /// and queries them for all entries contained, disregarding any filters
        /// </summary>
        /// <returns>
        /// Dictionary containing a list with SoftDeletableEntity for each Dbset that contains a
        /// subtype of SoftDeletableEntity
        /// </returns>
        public Dictionary<string, List<SoftDeleteEntity>> GetAllSoftDeletableEntities()
        {
            var results = new Dictionary<string, List<SoftDeleteEntity>>();


            // GetType() inspects the runtime type, so DbSet properties declared on a derived
            // context are included as well; only closed DbSet<T> properties pass the filter.
            var properties = GetType().GetProperties().Where(prop =>
                prop.PropertyType.IsGenericType &&
                prop.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>));

            foreach (var property in properties)
            {
                // The pattern match also drops a property whose getter returns null, so such a set
                // is skipped instead of throwing.
                if (!(property.GetValue(this) is IQueryable queryable))
                    continue;

                // The single generic argument of DbSet<T> is the entity type, e.g. RootNode for
                // the RootNodes property.
                var elementType = property.PropertyType.GenericTypeArguments[0];

                //check if base generic TValue of Dbset<in TValue>is a subclass of SoftDeletableEntity
                if (!typeof(SoftDeleteEntity).IsAssignableFrom(elementType))
                    continue;

                // Cast keeps the query on the database side, and IgnoreQueryFilters removes the
                // !IsDeleted filter so soft-deleted rows come back too. ToList runs one query per
                // qualifying set, so the cost grows with table sizes.
                var entries = queryable.Cast<SoftDeleteEntity>().IgnoreQueryFilters().ToList();

                // Keys are property names such as "RootNodes" or "MultiDbTasks". An empty table
                // still adds an entry with an empty list, so callers see every soft-deletable set.
                results.Add(property.Name, entries);
            }

            return results;
        }
        /// <summary>
        /// Override Save Changes method to intercept EntityState.Deleted in order to soft delete all of the entities<br />
        /// Because in from backup manager we need to access all entities, even the soft deleted ones, <br />
        /// soft delete was made to prevent hard deletion of database entries
        /// </summary>
        public override int SaveChanges()
        {
            // Must run before base.SaveChanges, because the base call writes whatever states the
            // tracker holds; without it, removed soft-deletable entities would be issued as SQL
            // DELETEs.
            HandleRemoveAction();
            return base.SaveChanges();
        }

        public override async Task<int> SaveChangesAsync(
            System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken())
        {
            // Runs synchronously before the await, so entry states are already rewritten when the
            // base async save starts; the default token is equivalent to CancellationToken.None.
            HandleRemoveAction();
            return await base.SaveChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Public, so it can also be called on its own to preview the rewrite without saving. It
        /// changes only tracked entries whose state is Deleted and leaves every other entry as it
        /// is.
        /// </summary>
        public void HandleRemoveAction()
        {
            // Materialised with ToList first so that changing entry states inside the loop does
            // not alter the sequence being walked.
            var removedEntries = ChangeTracker.Entries()
                .Where(e => e.State == EntityState.Deleted).ToList();
            if (!removedEntries.Any())
                return;

            foreach (var removedEntry in removedEntries)
            {
                // Type patterns are tried top to bottom. An entry whose IsDeleted is already true
                // fails the guarded cases for BackupTasks, IbardFile and IbardDirectory, and
                // unless a later case matches it keeps its Deleted state, so the base save removes
                // the row.
                switch (removedEntry.Entity)
                {
                    case BackupTasks backupTasks
                        when !backupTasks.IsDeleted: // mark BackupTasks as deleted but don't actually remove the row from DB
                        backupTasks.DatabaseName = $"{backupTasks.DatabaseName}_deleted_{Guid.NewGuid()}";
                        backupTasks.IsDeleted = true;
                        backupTasks.DeletionDate = DateTime.UtcNow;
                        // Switching Deleted to Modified makes EF write an UPDATE of the changed
                        // columns instead of a DELETE.
                        removedEntry.State = EntityState.Modified;
                        break;
                    case IbardFile ibardFile when !ibardFile.IsDeleted: // mark IbardFile as deleted but don't actually remove the row from DB
                        ibardFile.IsDeleted = true;
                        ibardFile.DeletionDate = DateTime.UtcNow;
                        // The same Status value is also written for soft-deleted IbardDirectory
                        // rows below.
                        ibardFile.Status = "I";
                        removedEntry.State = EntityState.Modified;
                        break;
                    case IbardDirectory ibardDirectory when !ibardDirectory.IsDeleted: // mark IbardDirectory as deleted but don't actually remove the row from DB
                        ibardDirectory.IsDeleted = true;
                        ibardDirectory.DeletionDate = DateTime.UtcNow;
                        ibardDirectory.Status = "I";
                        removedEntry.State = EntityState.Modified;
                        break;
                    // These cases share one body. The cast is sound only while each listed type
                    // derives from SoftDeleteEntity, which the shared cast requires.
                    case RootNode _:
                    case DatabaseBackupFilter _:
                    case FileBackupFilter _:
                    case MultiDbTask _:
                    case MultiFileTask _:
                    case NewTrigger _:
                    case NewSchedule _:
                    case ExcludedFromBackupDatabases _:
                        // all remaining entites are derived from SoftDeleteEntitiy parent class, which has a bool property IsDeleted
                        var softDeletedEntity = (SoftDeleteEntity)removedEntry.Entity;
                        // Here continue moves on to the next tracked entry and leaves this one in
                        // the Deleted state, so an entity that is already soft-deleted and is
                        // removed again is physically deleted by the base save.
                        if (softDeletedEntity.IsDeleted)
                            continue;

                        softDeletedEntity.IsDeleted = true;
                        softDeletedEntity.DeletionDate = DateTime.UtcNow;
                        removedEntry.State = EntityState.Modified;
                        break;
                    // Entries of these types are reset from Deleted to Unchanged, so nothing is
                    // written for them and their stored values stay in place. This keeps owned
                    // values such as a task's Scope and Retention intact next to an owner that the
                    // case above marks as soft-deleted.
                    case DbRetention _:
                    case Retention _:
                    case Auth _:
                    case Scope _:
                        removedEntry.State = EntityState.Unchanged;
                        break;

                    // Any other type, such as Credentials, Filter, Snapshots or ScheduleName,
                    // keeps the Deleted state and is hard-deleted by the base save.
                    default:
                        break;
                }
            }
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.HasAnnotation("ProductVersion", "2.2.6-servicing-10079");

            modelBuilder.Entity<BackupTaskOccurences>(entity =>
            {
                // Maps the Id property to an upper-case "ID" column; with SQLite, an integer key
                // generated on add is assigned by the database on insert.
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                // 36 characters fit a GUID in its hyphenated text form (32 hex digits plus 4
                // hyphens). SQLite does not enforce VARCHAR lengths, so these types mainly
                // document intent and shape migrations.
                entity.Property(e => e.BackupGuid)
                    .IsRequired()
                    .HasColumnType("VARCHAR(36)");

                entity.Property(e => e.BackupId)
                    .HasColumnName("BackupID");

                // The single-character columns here hold one-letter codes; the model does not
                // restrict which letters are allowed.
                entity.Property(e => e.BackupType)
                    .IsRequired()
                    .HasColumnType("VARCHAR(1)");

                entity.Property(e => e.EndTime)
                    .HasColumnType("DATETIME");

                entity.Property(e => e.Outcome).HasColumnType("VARCHAR(1)");

                entity.Property(e => e.StartTime).HasColumnType("DATETIME");

                entity.Property(e => e.Status)
                    .IsRequired()
                    .HasColumnType("VARCHAR(1)");

                
            });

            modelBuilder.Entity<BackupTasks>(entity =>
            {
                // At most one task per server and database name pair. Soft-deleted rows still
                // count toward this index, which is why HandleRemoveAction renames DatabaseName
                // before flagging the row.
                entity.HasIndex(e => new { e.Server, e.DatabaseName })
                    .IsUnique();

                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                // With a SQL default, EF leaves the column out of the INSERT when the property
                // holds its CLR default, so the database fills in 0.
                entity.Property(e => e.Compression).HasDefaultValueSql("0");

                entity.Property(e => e.DatabaseName)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.ForceFullBackup)
                    .IsRequired()
                    .HasColumnType("BOOL");

                entity.Property(e => e.IbardPath)
                    .IsRequired()
                    .HasColumnName("IBardPath")
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.LastBackupStartTime).HasColumnType("DATETIME");

                entity.Property(e => e.LastBackupTime).HasColumnType("DATETIME");

                entity.Property(e => e.LastCheckpointLsn)
                    .HasColumnName("LastCheckpointLSN")
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.Login).HasColumnType("VARCHAR(250)");

                entity.Property(e => e.LoginAuthorization)
                    .IsRequired()
                    .HasColumnType("BOOL");

                entity.Property(e => e.Password).HasColumnType("VARCHAR(1024)");

                entity.Property(e => e.ScheduleId).HasColumnName("ScheduleID");

                entity.Property(e => e.Server)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.TempPath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.UseServerSchedule).HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                // Cascade makes the database remove a Credentials row's BackupTasks rows when that
                // Credentials row is deleted. Credentials is not handled in HandleRemoveAction, so
                // such a delete reaches the database.
                entity.HasOne(d => d.Credentials)
                    .WithMany(p => p.BackupTasks)
                    .HasForeignKey(d => d.CredentialsId)
                    .OnDelete(DeleteBehavior.Cascade);

                entity.HasOne(d => d.Schedule)
                    .WithMany(p => p.BackupTasks)
                    .HasForeignKey(d => d.ScheduleId);

                // Hides soft-deleted tasks from every query, including navigation loads such as
                // Credentials.BackupTasks, unless IgnoreQueryFilters is used.
                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            modelBuilder.Entity<Credentials>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                // The property is named Credentials1 because the class itself is Credentials; it
                // is stored in a column named "Credentials".
                entity.Property(e => e.Credentials1)
                    .IsRequired()
                    .HasColumnName("Credentials");
            });

            modelBuilder.Entity<IbardDirectory>(entity =>
            {
                // Named indexes on both path columns speed lookups by local or remote path; they
                // are not unique, so duplicate paths are allowed.
                entity.HasIndex(e => e.LocalPath)
                    .HasName("DirectoriesLocalPathIndex");

                entity.HasIndex(e => e.RemotePath)
                    .HasName("DriectoriesRemotePathIndex");

                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.DatabaseId).HasColumnName("DatabaseID");

                entity.Property(e => e.LastChildRemovalDate).HasColumnType("DATETIME");

                entity.Property(e => e.LastTransferStatus).HasDefaultValueSql("0");

                entity.Property(e => e.LocalPath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.ModificationDate)
                    .IsRequired()
                    .HasColumnType("DATETIME");

                entity.Property(e => e.ParentId).HasColumnName("ParentID");

                entity.Property(e => e.RemotePath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.Status)
                    .IsRequired()
                    .HasColumnType("VARCHAR(1)");

                // Self-reference that forms the directory tree: each directory points to its
                // Parent, and InverseParent lists its children. A database-level delete of a
                // parent cascades to its descendants.
                entity.HasOne(d => d.Parent)
                    .WithMany(p => p.InverseParent)
                    .HasForeignKey(d => d.ParentId)
                    .OnDelete(DeleteBehavior.Cascade);

                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            modelBuilder.Entity<IbardFile>(entity =>
            {
                entity.HasIndex(e => e.LocalPath)
                    .HasName("FilesLocalPathIndex");

                entity.HasIndex(e => e.RemotePath)
                    .HasName("FilesRemotePathIndex");

                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.HashSum).HasColumnType("VARCHAR(250)");

                entity.Property(e => e.LastTransferStatus).HasDefaultValueSql("0");

                entity.Property(e => e.LocalPath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.ModificationDate)
                    .IsRequired()
                    .HasColumnType("DATETIME");

                entity.Property(e => e.ParentId).HasColumnName("ParentID");

                entity.Property(e => e.DatabaseId).HasColumnName("DatabaseID");

                entity.Property(e => e.RemotePath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.Status)
                    .IsRequired()
                    .HasColumnType("VARCHAR(1)");

                // Each file belongs to a Parent through ParentId and appears in that parent's
                // Files collection. The cascade applies only to database-level deletes; EF-tracked
                // removals are turned into soft deletes first.
                entity.HasOne(d => d.Parent)
                    .WithMany(p => p.Files)
                    .HasForeignKey(d => d.ParentId)
                    .OnDelete(DeleteBehavior.Cascade);
                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            modelBuilder.Entity<DatabaseBackupFilter>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.Mask)
                    .IsRequired()
                    .HasColumnType("VARCHAR(255)");

                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            // Only the soft-delete filter is configured here; column mapping for FileBackupFilter
            // follows EF conventions.
            modelBuilder.Entity<FileBackupFilter>(entity =>
            {
                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            // Filter has no query filter and is not handled in HandleRemoveAction, so removing a
            // Filter deletes its row outright.
            modelBuilder.Entity<Filter>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.ExtensionFilter)
                    .IsRequired()
                    .HasColumnType("VARCHAR(255)");

                entity.Property(e => e.HiddenDeny)
                    .IsRequired()
                    .HasColumnType("BOOL");

                entity.Property(e => e.IetempDeny)
                    .IsRequired()
                    .HasColumnName("IETempDeny")
                    .HasColumnType("BOOL");

                entity.Property(e => e.IsNamed)
                    .IsRequired()
                    .HasColumnType("BOOL");

                entity.Property(e => e.IsOwn)
                    .IsRequired()
                    .HasColumnType("BOOL");

                entity.Property(e => e.Name)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.SqlserverExtensionFilter)
                    .HasColumnName("SQLServerExtensionFilter")
                    .HasColumnType("VARCHAR(255)");

                entity.Property(e => e.SqlserverFilterType)
                    .HasColumnName("SQLServerFilterType");

                entity.Property(e => e.SystemDeny)
                    .IsRequired()
                    .HasColumnType("BOOL");
            });

            modelBuilder.Entity<RootNode>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.ActiveSyncNeeded)
                    .IsRequired()
                    .HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                // Because EF omits a property that holds its CLR default when a SQL default
                // exists, a RootNode inserted with BackupCounter 0 is stored with 50, and one
                // inserted with ForceVss false is stored with 1. Set such values with an update
                // after the insert.
                entity.Property(e => e.BackupCounter).HasDefaultValueSql("50");

                entity.Property(e => e.Compress).HasDefaultValueSql("0");

                entity.Property(e => e.DatabaseID).HasColumnName("DatabaseID");

                entity.Property(e => e.ForceHashsumRecalculation)
                    .IsRequired()
                    .HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                entity.Property(e => e.ForceVss)
                    .HasColumnName("ForceVSS")
                    .HasDefaultValueSql("1");

                entity.Property(e => e.LocalPath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.RemotePath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.TwoWaySync)
                    .IsRequired()
                    .HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                // A deleted Credentials row cascades in the database to its RootNodes, the same
                // way it does for BackupTasks and SqlserverBackups.
                entity.HasOne(d => d.Credentials)
                    .WithMany(p => p.RootNodes)
                    .HasForeignKey(d => d.CredentialsId)
                    .OnDelete(DeleteBehavior.Cascade);

                entity.HasQueryFilter(x => !x.IsDeleted);
            });

           

            modelBuilder.Entity<ScheduleName>(entity =>
            {
                // ScheduleId is the primary key instead of the conventional Id, and the database
                // generates its value on add.
                entity.HasKey(e => e.ScheduleId);

                // A unique index on Name stops two schedules from sharing a name. Name is not
                // required, and SQLite treats NULLs as distinct, so several unnamed rows can
                // coexist.
                entity.HasIndex(e => e.Name)
                    .IsUnique();

                entity.Property(e => e.ScheduleId)
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.Default).HasColumnType("CHAR");

                entity.Property(e => e.Name)
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.SerializedSchedule)
                    .IsRequired();
            });

            modelBuilder.Entity<ScheduleTriggers>(entity =>
            {
                entity.HasKey(e => e.TriggerId);

                entity.Property(e => e.TriggerId)
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.SerializedTrigger)
                    .IsRequired();

                // Each trigger row points to its schedule through ScheduleId and is listed in that
                // schedule's ScheduleTriggers collection.
                entity.HasOne(d => d.Schedule)
                    .WithMany(p => p.ScheduleTriggers)
                    .HasForeignKey(d => d.ScheduleId);
            });

            modelBuilder.Entity<Models.Schedules>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.IsNamed)
                    .IsRequired()
                    .HasColumnType("BOOL");

                entity.Property(e => e.IsOwn)
                    .IsRequired()
                    .HasColumnType("BOOL");

                entity.Property(e => e.Name)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                // ScheduleTable must be non-null on insert; the model places no constraint on its
                // content.
                entity.Property(e => e.ScheduleTable)
                    .IsRequired();
            });

            modelBuilder.Entity<SnapshotUsages>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.TransferGroupGuid)
                    .IsRequired();

                // Links each usage to its snapshot through SnapshotId, and Snapshot.SnapshotUsages
                // holds the reverse list.
                entity.HasOne(d => d.Snapshot)
                    .WithMany(p => p.SnapshotUsages)
                    .HasForeignKey(d => d.SnapshotId);
            });

            modelBuilder.Entity<Snapshots>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.CreationTime)
                    .IsRequired()
                    .HasColumnType("DATETIME");

                entity.Property(e => e.SnapshotGuid)
                    .IsRequired();
            });

            modelBuilder.Entity<SqlserverBackups>(entity =>
            {
                // Overrides the table name with explicit casing; without ToTable, EF would derive
                // the name from the entity set.
                entity.ToTable("SQLServerBackups");

                // Unique on Server: at most one SQL Server backup configuration per server string.
                entity.HasIndex(e => e.Server)
                    .IsUnique();

                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.AutoAddDbs)
                    .IsRequired()
                    .HasColumnName("AutoAddDBs")
                    .HasColumnType("BOOL")
                    .HasDefaultValueSql("0");

                entity.Property(e => e.Compression).HasDefaultValueSql("0");

                entity.Property(e => e.IbardPath)
                    .IsRequired()
                    .HasColumnName("IBardPath")
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.Login).HasColumnType("VARCHAR(250)");

                entity.Property(e => e.LoginAuthorization)
                    .IsRequired()
                    .HasColumnType("BOOL");

                // Like the other SQL defaults, the default of 1 also replaces an explicit 0 on
                // insert, because EF omits properties that hold their CLR default.
                entity.Property(e => e.MaxBackupsOnServer)
                    .HasDefaultValueSql("1");

                entity.Property(e => e.Password).HasColumnType("VARCHAR(1024)");

                entity.Property(e => e.ScheduleId).HasColumnName("ScheduleID");

                entity.Property(e => e.Server)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.UpdateFilterId).HasColumnName("UpdateFilterID");

                entity.Property(e => e.UpdateScheduleId).HasColumnName("UpdateScheduleID");

                entity.HasOne(d => d.Credentials)
                    .WithMany(p => p.SqlserverBackups)
                    .HasForeignKey(d => d.CredentialsId)
                    .OnDelete(DeleteBehavior.Cascade);

                // Two relationships to the same principal type each need their own inverse
                // collection, SqlserverBackupsSchedule and SqlserverBackupsUpdateSchedule, so EF
                // keeps ScheduleId and UpdateScheduleId as separate foreign keys.
                entity.HasOne(d => d.Schedule)
                    .WithMany(p => p.SqlserverBackupsSchedule)
                    .HasForeignKey(d => d.ScheduleId);

                entity.HasOne(d => d.UpdateSchedule)
                    .WithMany(p => p.SqlserverBackupsUpdateSchedule)
                    .HasForeignKey(d => d.UpdateScheduleId);

            });

            modelBuilder.Entity<TrackedUsnjournals>(entity =>
            {
                // The property is named ID, unlike the Id used elsewhere; the explicit column name
                // keeps the column as "ID".
                entity.ToTable("TrackedUSNJournals");

                entity.Property(e => e.ID)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                // Maps NextUsnrecord to the column "NextUSNRecord", which is spelled in capitals.
                entity.Property(e => e.NextUsnrecord).HasColumnName("NextUSNRecord");

                entity.Property(e => e.SynchronizationRoot)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");
            });

            modelBuilder.Entity<WorkingCopies>(entity =>
            {
                entity.Property(e => e.Id)
                    .HasColumnName("ID")
                    .ValueGeneratedOnAdd();

                // All listed columns are required, so inserting a working copy without any of
                // these values fails at the database.
                entity.Property(e => e.CopyGuid)
                    .IsRequired();

                entity.Property(e => e.CopyHashsum)
                    .IsRequired();

                entity.Property(e => e.CreationTime)
                    .IsRequired()
                    .HasColumnType("DATETIME");

                entity.Property(e => e.OriginalPath)
                    .IsRequired()
                    .HasColumnType("VARCHAR(250)");

                entity.Property(e => e.TransferGroup)
                    .IsRequired();

                entity.Property(e => e.UnderlyingSnapshot)
                    .IsRequired();
            });

            
            

            /**********************************NEW SCHEDULE**********************************/
            modelBuilder.Entity<NewTrigger>().ToTable("NewTrigger");

            modelBuilder.Entity<NewTrigger>(entity =>
            {
                // NewTriggerId is the key but is stored in a column named "Id"; the database
                // assigns it on add.
                entity.HasKey(e => e.NewTriggerId);

                entity.Property(e => e.NewTriggerId)
                    .HasColumnName("Id")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.JsonTrigger)
                    .IsRequired();

                // Each trigger belongs to one NewSchedule through NewScheduleId. Soft-deleting a
                // schedule does not flag its triggers; each NewTrigger is handled only when it is
                // removed itself.
                entity.HasOne(e => e.NewSchedule)
                    .WithMany(e => e.NewTriggers)
                    .HasForeignKey(e => e.NewScheduleId);

                // Both NewTrigger and NewSchedule filter out soft-deleted rows, so loading a
                // schedule's NewTriggers skips flagged triggers.
                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            modelBuilder.Entity<NewSchedule>().ToTable("NewSchedule");

            modelBuilder.Entity<NewSchedule>(entity =>
            {
                entity.HasKey(e => e.NewScheduleId);

                entity.Property(e => e.NewScheduleId)
                    .HasColumnName("Id")
                    .ValueGeneratedOnAdd();

                entity.Property(e => e.Name)
                    .IsRequired();

                entity.Property(e => e.JsonSchedule)
                    .IsRequired();

                entity.Property(e => e.Type)
                    .IsRequired();


                // HasDefaultValue(true) is applied when EF omits a false value on insert, so a new
                // schedule saved with IsAdvancedSchedule false is stored as true.
                // HasPredefinedName defaults to false, which is also its CLR default, so it is
                // unaffected.
                entity.Property(e => e.IsAdvancedSchedule)
                    .HasDefaultValue(true);

                entity.Property(e => e.ApiID)
                    .IsRequired();


                entity.Property(e => e.HasPredefinedName)
                    .HasDefaultValue(false);



                // Maps Default to a CHAR column, the same as ScheduleName.Default.
                entity.Property(e => e.Default).HasColumnType("CHAR");

                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            modelBuilder.Entity<MultiDbTask>(entity =>
            {
                entity.HasKey(e => e.Id);

                // Links each task to its schedule through SchedulesId, with Schedules.MultiDbTasks
                // as the inverse. The principal type here comes from the property type, not from
                // this line.
                entity.HasOne(e => e.Schedules)
                    .WithMany(e => e.MultiDbTasks)
                    .HasForeignKey(e => e.SchedulesId);

                // Owned types are stored in MultiDbTask's own table as extra columns and are
                // loaded with the task; HandleRemoveAction keeps their entries Unchanged when the
                // owner is removed.
                entity.OwnsOne(x => x.Server);

                entity.OwnsOne(x => x.Authentication);

                // Stores Scope.Type as its text name, not a number. Renaming a member of that type
                // then makes existing rows fail to convert back when read.
                entity.OwnsOne(x => x.Scope)
                    .Property(e => e.Type)
                    .HasConversion<string>();

                entity.OwnsOne(x => x.Retention)
                    .Property(r => r.Type)
                    .HasConversion<string>();

                // EnumToStringConverter stores the TaskSource member name, e.g. a value is saved
                // as its name, and parsing fails on read if that name no longer exists in the
                // enum.
                entity.Property(e => e.TaskSource).HasConversion(new EnumToStringConverter<TaskSource>());
                
                entity.HasQueryFilter(x => !x.IsDeleted);
            });

            modelBuilder.Entity<MultiFileTask>(entity =>
            {
                entity.HasKey(e => e.Id);

                entity.HasOne(e => e.Schedules)
                    .WithMany(e => e.MultiFileTasks)
                    .HasForeignKey(e => e.SchedulesId);

                // Only Retention is owned for file tasks. Its Type is stored as text, the same way
                // as for MultiDbTask.
                entity.OwnsOne(x => x.Retention)
                    .Property(r => r.Type)
                    .HasConversion<string>();


                entity.HasQueryFilter(x => !x.IsDeleted);
            });

        }

        /// <summary>
        /// Implements IEntityTypeConfiguration for ScheduleName with an empty Configure, so
        /// applying it leaves all of the ScheduleName mapping set in OnModelCreating unchanged.
        /// </summary>
        public class DefaultSchedulesConfiguration : IEntityTypeConfiguration<ScheduleName>
        {
            public void Configure(EntityTypeBuilder<ScheduleName> builder)
            {
            }
        }
    }
}
