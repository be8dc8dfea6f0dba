/*
 * Defines the first Entity Framework Core migration: Up runs the dbcreate SQL script only when a
 * static flag on SynchEntitiesDbContext is set, and Down drops sixteen tables in a fixed order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Builds the first schema (the dbcreate script) on a new database file only: the migration
        /// manager sets invokeInitialEfMigration before it migrates a file it has just created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // When the flag is false, Up issues no SQL, so EF Core still records the migration as
            // applied on an existing database without changing its schema.
            if (SynchEntitiesDbContext.invokeInitialEfMigration)
                migrationBuilder.Sql(SynchDbMigrationScripts.dbcreate);
        }

        /// <summary>
        /// Down does not check the flag and drops every table, whether or not Up created them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable("BackupTaskOccurences");

            migrationBuilder.DropTable("BackupTasks");

            migrationBuilder.DropTable("DeferredSynchronizations");

            migrationBuilder.DropTable("Files");

            migrationBuilder.DropTable("Filters");

            migrationBuilder.DropTable("RootNodes");

            migrationBuilder.DropTable("Schedules");

            migrationBuilder.DropTable("ScheduleTriggers");

            migrationBuilder.DropTable("SnapshotUsages");

            migrationBuilder.DropTable("SQLServerBackups");

            migrationBuilder.DropTable("TrackedUSNJournals");

            migrationBuilder.DropTable("WorkingCopies");

            // Directories, Snapshots, Credentials and ScheduleNames are dropped after the
            // alphabetical group; keep them last if other tables hold foreign keys to them, since
            // dropping a referenced table first can fail.
            migrationBuilder.DropTable("Directories");

            migrationBuilder.DropTable("Snapshots");

            migrationBuilder.DropTable("Credentials");

            migrationBuilder.DropTable("ScheduleNames");
        }
    }
}
