/*
 * Adds a ParentFolderCloudId integer column to the RootNodes table when the migration is applied,
 * and drops it again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    public partial class RootNode_ParentFolderCloudId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Rows already in RootNodes get -1 through the column default, and the column also
            // accepts null.
            migrationBuilder.AddColumn<long>(
                name: "ParentFolderCloudId",
                table: "RootNodes",
                nullable: true,
                defaultValue: -1L);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any values stored in the column are lost when it is dropped.
            migrationBuilder.DropColumn(
                name: "ParentFolderCloudId",
                table: "RootNodes");
        }
    }
}
