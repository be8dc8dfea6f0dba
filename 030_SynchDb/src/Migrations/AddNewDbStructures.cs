/*
 * Schema migration that adds nullable links from the existing backup task and occurrence tables to
 * new multi-database task tables. It also creates tables for backup history events, schedules
 * stored as JSON, their triggers and multi-database task runs. Up creates each referenced table
 * before any table whose foreign key points at it: NewSchedule comes before MultiDbTasks and
 * NewTrigger, and MultiDbTasks comes before MultiDbTaskOccurrences. The Filters and
 * BackupTaskOccurences tables must already exist. Down reverses the work, dropping dependent
 * tables before the ones they reference and then removing the added indexes and columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations {
    public partial class AddNewDbStructures : Migration {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both added columns are nullable, so rows already in BackupTasks and
            // BackupTaskOccurences get null and no default value is needed. Only indexes are
            // created for these two columns further down; this migration declares no foreign key
            // on either.
            migrationBuilder.AddColumn<long>(
                name: "MultiDbTaskId",
                table: "BackupTasks",
                nullable: true);

            migrationBuilder.AddColumn<long>(
                name: "MultiDbTaskOccurrenceId",
                table: "BackupTaskOccurences",
                nullable: true);

            // Each new table's integer key carries the Sqlite:Autoincrement annotation, so the
            // SQLite provider generates the key on insert and does not reuse values of deleted
            // rows.
            migrationBuilder.CreateTable(
                name: "DatabaseBackupHistoryEvents",
                columns: table => new
                {
                    BackupHistoryId = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BackupTaskOccurrenceId = table.Column<long>(nullable: true),
                    EventType = table.Column<int>(nullable: false),
                    Severity = table.Column<int>(nullable: false),
                    Details = table.Column<string>(nullable: true),
                    EventDate = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DatabaseBackupHistoryEvents", x => x.BackupHistoryId);
                    // The link to an occurrence is optional, but Restrict makes the database
                    // refuse to delete an occurrence that still has history events, rather than
                    // removing or orphaning them.
                    table.ForeignKey(
                        name: "FK_DatabaseBackupHistoryEvents_BackupTaskOccurences_BackupTaskOccurrenceId",
                        column: x => x.BackupTaskOccurrenceId,
                        principalTable: "BackupTaskOccurences",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                });

            // Name and JsonSchedule are declared not nullable, so an insert that leaves either one
            // null is rejected.
            migrationBuilder.CreateTable(
                name: "NewSchedule",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Name = table.Column<string>(nullable: false),
                    JsonSchedule = table.Column<string>(nullable: false),
                    Type = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_NewSchedule", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "MultiDbTasks",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RemoteId = table.Column<long>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Active = table.Column<bool>(nullable: false),
                    FilterId = table.Column<long>(nullable: true),
                    SchedulesId = table.Column<long>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MultiDbTasks", x => x.Id);
                    // Both references from a multi-database task are optional. With Restrict, a
                    // filter or schedule still used by any task cannot be deleted until that task
                    // drops the reference.
                    table.ForeignKey(
                        name: "FK_MultiDbTasks_Filters_FilterId",
                        column: x => x.FilterId,
                        principalTable: "Filters",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_MultiDbTasks_NewSchedule_SchedulesId",
                        column: x => x.SchedulesId,
                        principalTable: "NewSchedule",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            migrationBuilder.CreateTable(
                name: "NewTrigger",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    JsonTrigger = table.Column<string>(nullable: false),
                    NewScheduleId = table.Column<long>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_NewTrigger", x => x.Id);
                    // This is the only cascading key in the migration. Deleting a NewSchedule row
                    // also deletes every NewTrigger row that points at it, and because
                    // NewScheduleId is required, a trigger cannot exist without a schedule.
                    table.ForeignKey(
                        name: "FK_NewTrigger_NewSchedule_NewScheduleId",
                        column: x => x.NewScheduleId,
                        principalTable: "NewSchedule",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Created after MultiDbTasks because its foreign key needs that table to exist.
            migrationBuilder.CreateTable(
                name: "MultiDbTaskOccurrences",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    RemoteId = table.Column<long>(nullable: false),
                    MultiDbTaskId = table.Column<long>(nullable: true),
                    StartTime = table.Column<DateTime>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MultiDbTaskOccurrences", x => x.Id);
                    // With Restrict, a task that still has recorded occurrences cannot be deleted.
                    // An occurrence whose MultiDbTaskId is null is allowed.
                    table.ForeignKey(
                        name: "FK_MultiDbTaskOccurrences_MultiDbTasks_MultiDbTaskId",
                        column: x => x.MultiDbTaskId,
                        principalTable: "MultiDbTasks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each foreign key column, plus the two columns added above, gets an index so that
            // looking up the child rows of a given parent does not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_BackupTasks_MultiDbTaskId",
                table: "BackupTasks",
                column: "MultiDbTaskId");

            migrationBuilder.CreateIndex(
                name: "IX_BackupTaskOccurences_MultiDbTaskOccurrenceId",
                table: "BackupTaskOccurences",
                column: "MultiDbTaskOccurrenceId");

            migrationBuilder.CreateIndex(
                name: "IX_DatabaseBackupHistoryEvents_BackupTaskOccurrenceId",
                table: "DatabaseBackupHistoryEvents",
                column: "BackupTaskOccurrenceId");

            migrationBuilder.CreateIndex(
                name: "IX_MultiDbTaskOccurrences_MultiDbTaskId",
                table: "MultiDbTaskOccurrences",
                column: "MultiDbTaskId");

            migrationBuilder.CreateIndex(
                name: "IX_MultiDbTasks_FilterId",
                table: "MultiDbTasks",
                column: "FilterId");

            migrationBuilder.CreateIndex(
                name: "IX_MultiDbTasks_SchedulesId",
                table: "MultiDbTasks",
                column: "SchedulesId");

            migrationBuilder.CreateIndex(
                name: "IX_NewTrigger_NewScheduleId",
                table: "NewTrigger",
                column: "NewScheduleId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Tables holding foreign keys go first. MultiDbTasks is dropped only after
            // MultiDbTaskOccurrences, which references it, and NewSchedule is dropped last because
            // both MultiDbTasks and NewTrigger reference it.
            migrationBuilder.DropTable(
                name: "DatabaseBackupHistoryEvents");

            migrationBuilder.DropTable(
                name: "MultiDbTaskOccurrences");

            migrationBuilder.DropTable(
                name: "NewTrigger");

            migrationBuilder.DropTable(
                name: "MultiDbTasks");

            migrationBuilder.DropTable(
                name: "NewSchedule");

            // Indexes on the two added columns are removed before the columns themselves.
            migrationBuilder.DropIndex(
                name: "IX_BackupTasks_MultiDbTaskId",
                table: "BackupTasks");

            migrationBuilder.DropIndex(
                name: "IX_BackupTaskOccurences_MultiDbTaskOccurrenceId",
                table: "BackupTaskOccurences");

            // Dropping these columns discards any values that link existing backup tasks and
            // occurrences to multi-database tasks, so rolling back loses that data.
            migrationBuilder.DropColumn(
                name: "MultiDbTaskId",
                table: "BackupTasks");

            migrationBuilder.DropColumn(
                name: "MultiDbTaskOccurrenceId",
                table: "BackupTaskOccurences");
        }
    }
}
