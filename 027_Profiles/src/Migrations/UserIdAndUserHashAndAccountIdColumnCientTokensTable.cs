/*
 * Entity Framework Core migration that, when applied, gives cient_tokens an AccountID and a Token
 * column, gives accounts a UserID column, and creates a users table keyed by Token whose GroupId
 * refers to accounts.GroupId. The two attributes bind it to ProfContext and supply the identifier
 * that EF sorts and records applied migrations by. Up runs the schema operations in sequence,
 * adding the index only after the table it covers exists. BuildTargetModel describes the whole
 * model as it stands once this migration has run.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using System;
using Profiles.Models;

namespace Profiles.Migrations
{
    /// <summary>
    /// The leading digits of the migration id determine where this migration falls in the order EF
    /// applies them.
    /// </summary>
    [DbContext(typeof(ProfContext))]
    [Migration("20200127070322_UserIdAndUserHashAndAccountIdColumnCientTokensTable")]
    public class UserIdAndUserHashAndAccountIdColumnCientTokensTable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A non-nullable column added to a table that already has rows needs a default, so
            // every existing token row receives AccountID 0.
            migrationBuilder.AddColumn<long>(
                name: "AccountID",
                table: "cient_tokens",
                nullable: false,
                defaultValue: 0L);

            // Nullable, so existing rows simply get null and no default is required.
            migrationBuilder.AddColumn<string>(
                name: "Token",
                table: "cient_tokens",
                nullable: true);

            // Every existing accounts row receives UserID 0, for the same reason as AccountID
            // above.
            migrationBuilder.AddColumn<long>(
                name: "UserID",
                table: "accounts",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.CreateTable(
                name: "users",
                columns: table => new
                {
                    Token = table.Column<string>(nullable: false),
                    GroupId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    // Token is both non-null and the primary key, so each users row needs a
                    // distinct token.
                    table.PrimaryKey("PK_users", x => x.Token);
                    // Each GroupId must match an accounts.GroupId value, and deleting that
                    // accounts row deletes every users row pointing at it.
                    table.ForeignKey(
                        name: "FK_users_user_groups_GroupId",
                        column: x => x.GroupId,
                        principalTable: "accounts",
                        principalColumn: "GroupId",
                        onDelete: ReferentialAction.Cascade);
                });

            // Indexes the foreign key column so lookups and cascading deletes by GroupId avoid a
            // full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_users_GroupId",
                table: "users",
                column: "GroupId");
        }

        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // Records which EF Core version produced this model description.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.1.11-servicing-32099");

            // The users entity keeps its own table, AutoLogGui as in the model snapshot; the users
            // table that Up creates belongs to the user entity below.
            modelBuilder.Entity("Profiles.Models.users", b =>
                {
                    // This entity is keyed by the string AccountType instead of a generated id.
                    b.Property<string>("AccountType");

                    b.Property<int>("GroupId");

                    b.HasKey("AccountType");

                    b.HasIndex("GroupId");

                    b.ToTable("AutoLogGui");
                });

            modelBuilder.Entity("Profiles.Models.user", b =>
                {
                    b.Property<string>("Token")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("GroupId");

                    b.HasKey("Token");

                    b.HasIndex("GroupId");

                    b.ToTable("users");
                });

            modelBuilder.Entity("Profiles.Models.accounts", b =>
                {
                    // GroupId is the accounts key and is generated by the database on insert, so
                    // inserts leave it unset.
                    b.Property<int>("GroupId")
                        .ValueGeneratedOnAdd();

                    // Matches the UserID column that Up adds to accounts.
                    b.Property<long>("UserID");

                    b.Property<bool>("AccessConfirmed")
                        .HasColumnType("Bool");

                    b.Property<string>("ConfirmDate");

                    b.Property<string>("EnterToken");

                    b.Property<string>("EntranceDate");

                    // Because the property has a SQL default and is marked generated on add, an
                    // insert that leaves it at false lets the database default supply the value.
                    b.Property<bool>("EntranceMotivation")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("Bool")
                        .HasDefaultValueSql("False");

                    b.Property<int>("LibID");

                    b.HasKey("GroupId");

                    b.HasIndex("LibID");

                    b.ToTable("accounts");
                });

            modelBuilder.Entity("Profiles.Models.accounts_groups", b =>
                {
                    b.Property<int>("LibID");

                    b.Property<string>("AccountType");

                    // The composite key and the unique index named autoriz_type_libId cover the
                    // same two columns, so each LibID and AccountType pair appears once.
                    b.HasKey("LibID", "AccountType");

                    b.HasIndex("LibID", "AccountType")
                        .IsUnique()
                        .HasName("autoriz_type_libId");

                    b.ToTable("accounts_groups");
                });

            // This entity maps to a table named Tokens, while the cient_tokens table altered in Up
            // is mapped by message_for_users below.
            modelBuilder.Entity("Profiles.Models.cient_tokens", b =>
                {
                    b.Property<string>("Token");

                    b.Property<string>("CompName")
                        .IsRequired();

                    b.Property<int>("GroupId");

                    b.HasKey("Token");

                    b.HasIndex("GroupId");

                    b.ToTable("Tokens");
                });

            modelBuilder.Entity("Profiles.Models.user_groups", b =>
                {
                    b.Property<int>("WorkTypeId")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("GroupName")
                        .IsRequired();

                    b.Property<string>("GroupRules")
                        .HasColumnType("Text");

                    b.Property<string>("GroupTranscript")
                        .IsRequired();

                    b.HasKey("WorkTypeId");

                    b.ToTable("user_groups");
                });

            // Its AccountID and Token properties correspond to the two columns Up adds to
            // cient_tokens.
            modelBuilder.Entity("Profiles.Models.message_for_users", b =>
                {
                    b.Property<int>("LibID")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("AccountType")
                        .IsRequired();

                    b.Property<string>("UserMessage")
                        .IsRequired();

                    // When no Sender is given on insert, the database fills in -1.
                    b.Property<long>("Sender")
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql("(-1)");

                    b.Property<string>("SenderMessage");

                    b.Property<long>("AccountID");

                    b.Property<string>("Token");

                    b.HasKey("LibID");

                    b.ToTable("cient_tokens");
                });

            modelBuilder.Entity("Profiles.Models.users", b =>
                {
                    // GroupId on users refers to the accounts key, and accounts exposes these rows
                    // through its users collection.
                    b.HasOne("Profiles.Models.accounts", "Account")
                        .WithMany("users")
                        .HasForeignKey("GroupId");
                });

            modelBuilder.Entity("Profiles.Models.user", b =>
                {
                    // Mirrors the foreign key created in Up, including cascade delete, with no
                    // navigation back from accounts.
                    b.HasOne("Profiles.Models.accounts", "Account")
                        .WithMany()
                        .HasForeignKey("GroupId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Profiles.Models.accounts", b =>
                {
                    // Deleting a message_for_users row deletes every accounts row whose LibID
                    // refers to it.
                    b.HasOne("Profiles.Models.message_for_users", "Type")
                        .WithMany("accounts")
                        .HasForeignKey("LibID")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Profiles.Models.accounts_groups", b =>
                {
                    // LibID is also part of the accounts_groups key, so the cascade removes whole
                    // key rows along with their parent.
                    b.HasOne("Profiles.Models.message_for_users", "Type")
                        .WithMany("accounts_groups")
                        .HasForeignKey("LibID")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("Profiles.Models.cient_tokens", b =>
                {
                    // Tokens become reachable from an accounts row through its Tokens collection,
                    // joined on GroupId.
                    b.HasOne("Profiles.Models.accounts", "Account")
                        .WithMany("Tokens")
                        .HasForeignKey("GroupId");
                });
        }
    }
}
