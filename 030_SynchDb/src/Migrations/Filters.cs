/*
 * Applies or reverts the schema change whose target model is in the BuildTargetModel half of this
 * partial class, a migration of SynchEntitiesDbContext. Up creates two filter tables and then runs
 * the FiltersMigration SQL script. Down removes those tables and the RootNodes.FilterId column,
 * and points MultiDbTasks.FilterId back at the Filters table. EF Core's migrator calls Up when
 * applying and Down when reverting.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    public partial class Filters : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Autoincrement annotation lets SQLite assign ID on insert. The key column is
            // spelled ID here but Id in FileBackupFilters, matching the column names in the target
            // model.
            migrationBuilder.CreateTable(
                name: "DatabaseBackupFilters",
                columns: table => new
                {
                    ID = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FilterType = table.Column<int>(nullable: false),
                    Mask = table.Column<string>(type: "VARCHAR(255)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DatabaseBackupFilters", x => x.ID);
                });

            // Unlike DatabaseBackupFilters, Mask may be null here. The three Skip flags are
            // non-nullable booleans.
            migrationBuilder.CreateTable(
                name: "FileBackupFilters",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    FilterType = table.Column<int>(nullable: false),
                    Mask = table.Column<string>(nullable: true),
                    SkipHiddenFiles = table.Column<bool>(nullable: false),
                    SkipSystemFiles = table.Column<bool>(nullable: false),
                    SkipTempFiles = table.Column<bool>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FileBackupFilters", x => x.Id);
                });

            // Both new tables exist by the time this script runs, because it comes after both
            // CreateTable calls.
            migrationBuilder.Sql(
                SchedulesMigrationScripts.MigrationSchedules.FiltersMigration);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Constraints on the two filter tables are dropped first, so nothing refers to them
            // when they are dropped. This one goes so it can be recreated after the column change
            // below.
            migrationBuilder.DropForeignKey(
                name: "FK_MultiDbTaskOccurrences_MultiDbTasks_MultiDbTaskId",
                table: "MultiDbTaskOccurrences");

            migrationBuilder.DropForeignKey(
                name: "FK_MultiDbTasks_DatabaseBackupFilters_FilterId",
                table: "MultiDbTasks");

            migrationBuilder.DropForeignKey(
                name: "FK_RootNodes_FileBackupFilters_FilterId",
                table: "RootNodes");

            migrationBuilder.DropTable(
                name: "DatabaseBackupFilters");

            migrationBuilder.DropTable(
                name: "FileBackupFilters");

            // The index is dropped before the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_RootNodes_FilterId",
                table: "RootNodes");

            migrationBuilder.DropColumn(
                name: "FilterId",
                table: "RootNodes");

            // Makes the column nullable again, whereas the target model declares this relation
            // required.
            migrationBuilder.AlterColumn<long>(
                name: "MultiDbTaskId",
                table: "MultiDbTaskOccurrences",
                type: "INTEGER",
                nullable: true,
                oldClrType: typeof(long));

            // Recreated with Restrict rather than the target model's Cascade, so deleting a task
            // that still has occurrences is refused instead of deleting them.
            migrationBuilder.AddForeignKey(
                name: "FK_MultiDbTaskOccurrences_MultiDbTasks_MultiDbTaskId",
                table: "MultiDbTaskOccurrences",
                column: "MultiDbTaskId",
                principalTable: "MultiDbTasks",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Points FilterId back at Filters.ID instead of DatabaseBackupFilters.
            migrationBuilder.AddForeignKey(
                name: "FK_MultiDbTasks_Filters_FilterId",
                table: "MultiDbTasks",
                column: "FilterId",
                principalTable: "Filters",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
