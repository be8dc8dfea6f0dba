/*
 * Adds multi-file backup tasks to the schema and lets each RootNodes row point to one through a
 * nullable MultiFileTaskId column. Up adds that column, then creates the MultiFileTasks table with
 * foreign keys to Credentials, FileBackupFilters and NewSchedule, and then indexes each of those
 * key columns. Down undoes this and removes the added column last. The designer partial supplies
 * the model snapshot that EF Core pairs with this migration.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    public partial class AddMultiFileTask : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing RootNodes rows get null here, so none of them is tied to a task after the
            // upgrade.
            migrationBuilder.AddColumn<long>(
                name: "MultiFileTaskId",
                table: "RootNodes",
                nullable: true);

            // Retention_Type and Retention_NumberOfBackups store the owned Retention value, which
            // the model maps into this same table. They are nullable so a task row can be stored
            // without a Retention. CredentialsId is int to match the int key of Credentials.
            migrationBuilder.CreateTable(
                name: "MultiFileTasks",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ApiID = table.Column<Guid>(nullable: false),
                    SpecificType = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Active = table.Column<bool>(nullable: false),
                    Description = table.Column<string>(nullable: true),
                    Encrypt = table.Column<bool>(nullable: false),
                    NetworkAddress = table.Column<string>(nullable: true),
                    Port = table.Column<long>(nullable: true),
                    Protocol = table.Column<int>(nullable: true),
                    ScopeType = table.Column<int>(nullable: false),
                    Retention_Type = table.Column<string>(nullable: true),
                    Retention_NumberOfBackups = table.Column<uint>(nullable: true),
                    ParentFolderCloudId = table.Column<long>(nullable: true),
                    SchedulesId = table.Column<long>(nullable: true),
                    CredentialsId = table.Column<int>(nullable: true),
                    FilterId = table.Column<long>(nullable: true)
                },
                constraints: table =>
                {
                    // Id uses SQLite AUTOINCREMENT, so the ids of deleted tasks are not handed out
                    // again.
                    table.PrimaryKey("PK_MultiFileTasks", x => x.Id);
                    // With Restrict, deleting a Credentials row that a task still references is
                    // refused rather than cascading or clearing the key.
                    table.ForeignKey(
                        name: "FK_MultiFileTasks_Credentials_CredentialsId",
                        column: x => x.CredentialsId,
                        principalTable: "Credentials",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_MultiFileTasks_FileBackupFilters_FilterId",
                        column: x => x.FilterId,
                        principalTable: "FileBackupFilters",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Points at the Id column of NewSchedule, which is the column name the model
                    // maps for NewScheduleId.
                    table.ForeignKey(
                        name: "FK_MultiFileTasks_NewSchedule_SchedulesId",
                        column: x => x.SchedulesId,
                        principalTable: "NewSchedule",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Speeds up finding the root nodes of a task, matching the RootNodes-to-MultiFileTask
            // relation in the model.
            migrationBuilder.CreateIndex(
                name: "IX_RootNodes_MultiFileTaskId",
                table: "RootNodes",
                column: "MultiFileTaskId");

            // Each foreign key column gets its own index, named the way the model snapshot
            // expects.
            migrationBuilder.CreateIndex(
                name: "IX_MultiFileTasks_CredentialsId",
                table: "MultiFileTasks",
                column: "CredentialsId");

            migrationBuilder.CreateIndex(
                name: "IX_MultiFileTasks_FilterId",
                table: "MultiFileTasks",
                column: "FilterId");

            migrationBuilder.CreateIndex(
                name: "IX_MultiFileTasks_SchedulesId",
                table: "MultiFileTasks",
                column: "SchedulesId");
            
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_RootNodes_MultiFileTasks_MultiFileTaskId",
                table: "RootNodes");

            migrationBuilder.DropTable(
                name: "MultiFileTasks");

            migrationBuilder.DropIndex(
                name: "IX_RootNodes_MultiFileTaskId",
                table: "RootNodes");

            // Runs after the index drop, so no index still refers to the column when it is
            // removed.
            migrationBuilder.DropColumn(
                name: "MultiFileTaskId",
                table: "RootNodes");
        }
    }
}
