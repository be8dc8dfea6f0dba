/*
 * Adds soft-delete bookkeeping to ten tables: RootNodes, NewTrigger, NewSchedule, MultiFileTasks,
 * MultiDbTasks, Files, FileBackupFilters, Directories, DatabaseBackupFilters and BackupTasks. Up
 * gives each table a nullable DeletionDate column and a non-null IsDeleted column that defaults to
 * false, and Down drops exactly those twenty columns again. The class is partial, and its other
 * declaration carries the DbContext and Migration attributes that tie it to SynchEntitiesDbContext
 * and to the migration id. That declaration also holds BuildTargetModel, which records the full
 * model as it stands after Up, these columns included. Each call in Up or Down touches a separate
 * column, so their order carries no dependency.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace SynchDb.Migrations
{
    public partial class AddSoftDeleteEntities : Migration
    {
        /// <summary>
        /// Runs when the migration is applied. Each table gets DeletionDate first and then
        /// IsDeleted. No column type is passed, so the provider derives it from the CLR type, while
        /// the target model records IsDeleted as INTEGER and DeletionDate as TEXT.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable and has no default, so every row already in RootNodes gets
            // null; the same holds for each DeletionDate added below.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "RootNodes",
                nullable: true);

            // The column is non-nullable, so a default is required to fill rows that already
            // exist. With false, every existing RootNodes row starts out as not deleted, and each
            // IsDeleted added below follows the same rule.
            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "RootNodes",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "NewTrigger",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "NewTrigger",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "NewSchedule",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "NewSchedule",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "MultiFileTasks",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "MultiFileTasks",
                nullable: false,
                defaultValue: false);

            // In the target model, MultiDbTasks is also the table that holds the owned Auth,
            // DbRetention, Scope and Server columns, and the two new columns sit beside them.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "MultiDbTasks",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "MultiDbTasks",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "Files",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "Files",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "FileBackupFilters",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "FileBackupFilters",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "Directories",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "Directories",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "DatabaseBackupFilters",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "DatabaseBackupFilters",
                nullable: false,
                defaultValue: false);

            // The target model gives BackupTasks a unique index on Server and DatabaseName that
            // takes no account of IsDeleted, so a row flagged deleted still occupies its Server
            // and DatabaseName pair.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeletionDate",
                table: "BackupTasks",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "IsDeleted",
                table: "BackupTasks",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Reverts Up by dropping the same twenty columns in the same table order. Soft-delete
        /// state is kept nowhere else, so a row flagged IsDeleted before the rollback stays in its
        /// table with nothing left to mark it as deleted.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "RootNodes");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "RootNodes");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "NewTrigger");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "NewTrigger");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "NewSchedule");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "NewSchedule");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "MultiFileTasks");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "MultiFileTasks");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "MultiDbTasks");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "MultiDbTasks");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "Files");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "Files");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "FileBackupFilters");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "FileBackupFilters");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "Directories");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "Directories");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "DatabaseBackupFilters");

            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "DatabaseBackupFilters");

            migrationBuilder.DropColumn(
                name: "DeletionDate",
                table: "BackupTasks");

            // After this last drop, BackupTasks has no soft-delete columns, which matches its
            // schema before Up ran.
            migrationBuilder.DropColumn(
                name: "IsDeleted",
                table: "BackupTasks");
        }
    }
}
