/*
 * Adds a MultiFileTaskOccurrence table that records each run of a multi-file task, with its start
 * time, an optional end time and an outcome. Up creates the table and its index, and Down undoes
 * both by dropping the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    public partial class CreateMultiFileTaskOccurencesTable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "MultiFileTaskOccurrence",
                columns: table => new
                {
                    Id = table.Column<long>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    MultiFileTaskId = table.Column<long>(nullable: false),
                    StartTime = table.Column<DateTime>(nullable: false),
                    EndTime = table.Column<DateTime>(nullable: true),
                    Outcome = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MultiFileTaskOccurrence", x => x.Id);
                    // Deleting a MultiFileTasks row cascades to that task's occurrence rows, so no
                    // occurrence is left pointing at a missing task.
                    table.ForeignKey(
                        name: "FK_MultiFileTaskOccurrence_MultiFileTasks_MultiFileTaskId",
                        column: x => x.MultiFileTaskId,
                        principalTable: "MultiFileTasks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes the foreign key so that lookups and cascade deletes by task id avoid
            // scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_MultiFileTaskOccurrence_MultiFileTaskId",
                table: "MultiFileTaskOccurrence",
                column: "MultiFileTaskId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its index and foreign key, so Down needs no separate
            // steps for them.
            migrationBuilder.DropTable(
                name: "MultiFileTaskOccurrence");
        }
    }
}
