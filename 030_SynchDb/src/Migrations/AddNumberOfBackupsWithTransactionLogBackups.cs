/*
 * Entity Framework Core migration that adds a nullable integer retention column to the
 * MultiDbTasks table on upgrade and removes it on downgrade.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using SynchDb;

namespace SynchDb.Migrations
{
    public partial class AddNumberOfBackupsWithTransactionLogBackups : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get null and need no default value.
            migrationBuilder.AddColumn<int>(
                name: "Retention_NumberOfBackupsWithTransactionLogBackups",
                table: "MultiDbTasks",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "Retention_NumberOfBackupsWithTransactionLogBackups",
                table: "MultiDbTasks");
        }
    }
}
