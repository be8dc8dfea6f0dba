/*
 * Builds the profile database schema through EF Core migrations, choosing between two paths by
 * reading a version number straight from the SQLite file before any operation is queued. Up asks
 * GetDbVersion for that number. At 5 or above it adds nothing, from 1 to 4 it hands off to
 * executeScripts to run the remaining resource SQL scripts in order, and at 0 or below it creates
 * six tables and four indexes from scratch. BuildTargetModel describes the model EF treats as
 * current after this migration, using the same StringTable names as the tables Up creates. All
 * identifiers, several column types and the default expressions come from StringTable, so changing
 * an entry there affects both paths together.
 */
using System;
using System.Data.SQLite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Profiles.DTOs;
using Profiles.Models;
using StringResources;

namespace Profiles.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(ProfContext))]
    [Migration( "20190814070916_Migration1" )]
    public class Migration1 : Migration
    {
        /// <inheritdoc />
        protected override void Up( MigrationBuilder migrationBuilder )
        {
            // GetDbVersion opens its own connection and runs while EF is collecting operations,
            // not when the migration SQL executes. The decision therefore reflects the file at
            // ProfDbPath at that moment, and any failure to open or query it propagates out of Up.
            int dbVersion = GetDbVersion();
            // A database already at version 5 or later gets no operations, so the migration is
            // empty for it.
            if (5 <= dbVersion)
                return;
            // Versions 1 through 4 are upgraded in place by scripts. Any other value, including 0
            // and negative numbers, falls to the fresh-schema branch; for example, a version of 2
            // runs the version 3, 4 and 5 scripts.
            if (0 < dbVersion && 5 > dbVersion)
                executeScripts(migrationBuilder, dbVersion);
            else
            {
                // Fresh schema: principal tables are created before the tables whose foreign keys
                // name them. This first table's integer key carries the GetString95 annotation
                // with value true, as do the keys of the next two tables.
                migrationBuilder.CreateTable(
                    name: StringTable.GetString23(),
                    columns: table => new
                        {
                            MappingId = table.Column<int>(nullable: false)
                                .Annotation(StringTable.GetString95(), true),
                            Sid = table.Column<string>(nullable: false),
                            Uri = table.Column<string>(nullable: false),
                            ResourceResrUri = table.Column<string>(type: StringTable.GetString93(), nullable: true)
                        },
                    constraints: table => { table.PrimaryKey(StringTable.GetString96(), x => x.MappingId); });

                // This table is the principal for the foreign keys of the next two tables, so it
                // must exist before them. CreateDate gets the GetString94 SQL default when an
                // insert leaves it out.
                migrationBuilder.CreateTable(
                    name: StringTable.GetString24(),
                    columns: table => new
                        {
                            UserId = table.Column<int>(nullable: false)
                                .Annotation(StringTable.GetString95(), true),
                            ResrUri = table.Column<string>(nullable: false),
                            RescUri = table.Column<string>(nullable: false),
                            CreateDate = table.Column<long>(nullable: false,
                                defaultValueSql: StringTable.GetString94()),
                            SearchKeywords = table.Column<string>(nullable: true)
                        },
                    constraints: table => { table.PrimaryKey(StringTable.GetString97(), x => x.UserId); });

                // Each row points at one GetString24 row through UserId. Sortable and Seputc take
                // explicit column types from StringTable, and Seputc also has a database default.
                migrationBuilder.CreateTable(
                    name: StringTable.GetString25(),
                    columns: table => new
                        {
                            GroupId = table.Column<int>(nullable: false)
                                .Annotation(StringTable.GetString95(), true),
                            UserId = table.Column<long>(nullable: false),
                            Sid = table.Column<string>(nullable: true),
                            TitleDetail = table.Column<string>(nullable: true),
                            TitleType = table.Column<string>(nullable: true),
                            Sortable = table.Column<bool>(type: StringTable.GetString90(), nullable: false),
                            Seputc = table.Column<string>(type: StringTable.GetString91(), nullable: false,
                                defaultValueSql: StringTable.GetString92())
                        },
                    constraints: table =>
                    {
                        table.PrimaryKey( StringTable.GetString98(), x => x.GroupId );
                        // With Restrict on delete, deleting a GetString24 row fails while rows
                        // here still reference it; key updates get NoAction.
                        table.ForeignKey(
                            name: StringTable.GetString99(),
                            column: x => x.UserId,
                            principalTable: StringTable.GetString24(),
                            principalColumn: StringTable.GetString32(),
                            onUpdate: ReferentialAction.NoAction,
                            onDelete: ReferentialAction.Restrict );
                    } );

                // No surrogate key here: the UserId and Sid pair is the primary key, so the same
                // Sid can appear once per user.
                migrationBuilder.CreateTable(
                    name: StringTable.GetString26(),
                    columns: table => new
                    {
                        Sid = table.Column<string>( nullable: false ),
                        UserId = table.Column<long>( nullable: false ),
                    },
                    constraints: table =>
                    {
                        table.PrimaryKey( StringTable.GetString100(), x => new { x.UserId, x.Sid } );
                        table.ForeignKey(
                            name: StringTable.GetString101(),
                            column: x => x.UserId,
                            principalTable: StringTable.GetString24(),
                            principalColumn: StringTable.GetString32(),
                            onUpdate: ReferentialAction.NoAction,
                            onDelete: ReferentialAction.Restrict );
                    } );

                // Created after GetString25 because its foreign key references that table's
                // GetString30 column. Sid alone is the primary key, so each Sid maps to exactly
                // one GroupId.
                migrationBuilder.CreateTable(
                    name: StringTable.GetString27(),
                    columns: table => new
                        {
                            Sid = table.Column<string>(nullable: false),
                            GroupId = table.Column<long>(nullable: false),
                        },
                    constraints: table =>
                    {
                        table.PrimaryKey( StringTable.GetString102(), x => x.Sid );
                        table.ForeignKey(
                            name: StringTable.GetString103(),
                            column: x => x.GroupId,
                            principalTable: StringTable.GetString25(),
                            principalColumn: StringTable.GetString30(),
                            onUpdate: ReferentialAction.NoAction,
                            onDelete: ReferentialAction.Restrict );
                    } );

                // Token is the primary key, so each token appears once. Word is required, and
                // every row is tied to one GetString25 row with Restrict on delete.
                migrationBuilder.CreateTable(
                    name: StringTable.GetString28(),
                    columns: table => new
                        {
                            Token = table.Column<string>(nullable: false),
                            GroupId = table.Column<long>(nullable: false),
                            Word = table.Column<string>(nullable: false),
                        },
                    constraints: table =>
                    {
                        table.PrimaryKey( StringTable.GetString104(), x => x.Token );
                        table.ForeignKey(
                            name: StringTable.GetString105(),
                            column: x => x.GroupId,
                            principalTable: StringTable.GetString25(),
                            principalColumn: StringTable.GetString30(),
                            onUpdate: ReferentialAction.NoAction,
                            onDelete: ReferentialAction.Restrict );
                    } );

                // Indexes are added only after every table exists. The non-unique ones each cover
                // a foreign key column used to find the rows that reference a parent.
                migrationBuilder.CreateIndex(
                    name: StringTable.GetString29(),
                    table: StringTable.GetString27(),
                    column: StringTable.GetString30());

                migrationBuilder.CreateIndex(
                    name: StringTable.GetString31(),
                    table: StringTable.GetString25(),
                    column: StringTable.GetString32());

                // Unique index over the two names that BuildTargetModel also declares as this
                // table's key, and it gives the index the same GetString33 name through HasName.
                migrationBuilder.CreateIndex(
                    name: StringTable.GetString33(),
                    table: StringTable.GetString26(),
                    columns: new[] { StringTable.GetString32(), StringTable.GetString34() },
                    unique: true);

                migrationBuilder.CreateIndex(
                    name: StringTable.GetString35(),
                    table: StringTable.GetString28(),
                    column: StringTable.GetString30());
            }
        }

        /// <summary>
        /// Queues the stored upgrade scripts from the version after dbVersion up to version 5, in
        /// ascending order, through migrationBuilder.Sql, so they run with the migration rather
        /// than immediately. Each case lists its scripts explicitly instead of falling through, so
        /// a later script would have to be appended to every case.
        /// </summary>
        private static void executeScripts( MigrationBuilder migrationBuilder, int dbVersion )
        {
            switch (dbVersion)
            {
                case 1:
                    migrationBuilder.Sql( Resource.profilesVersion2 );
                    migrationBuilder.Sql( Resource.profilesVersion3_IBARD );
                    migrationBuilder.Sql( Resource.profilesVersion4 );
                    migrationBuilder.Sql( Resource.profilesVersion5 );
                    break;
                case 2:
                    migrationBuilder.Sql( Resource.profilesVersion3_IBARD );
                    migrationBuilder.Sql( Resource.profilesVersion4 );
                    migrationBuilder.Sql( Resource.profilesVersion5 );
                    break;
                // Example: a database at version 3 gets only the version 4 and 5 scripts.
                case 3:
                    migrationBuilder.Sql( Resource.profilesVersion4 );
                    migrationBuilder.Sql( Resource.profilesVersion5 );
                    break;
                case 4:
                    migrationBuilder.Sql( Resource.profilesVersion5 );
                    break;
                // Unreachable from Up, which only passes 1 to 4. Any other value adds no
                // operations.
                default:
                    break;
            }
        }

        /// <summary>
        /// Reads the schema version from the profile database file directly with
        /// System.Data.SQLite, outside EF's connection. The connection string is built from two
        /// StringTable pieces around CoreSettings.ProfDbPath.
        /// </summary>
        private static int GetDbVersion()
        {
            int result;
            string connectionDsn = StringTable.GetString36() + CoreSettings.ProfDbPath + StringTable.GetString37();
            using ( SQLiteConnection conn = new SQLiteConnection( connectionDsn ) )
            {
                conn.Open();
                SQLiteCommand cmd = conn.CreateCommand();
                // The query text comes from StringTable, and its single scalar result is taken as
                // the version.
                cmd.CommandText = StringTable.GetString38();
                // ExecuteScalar returns a boxed object that must be exactly a long to unbox. A
                // null result throws NullReferenceException and another numeric type throws
                // InvalidCastException; the long is then narrowed to int.
                result = (int)(long)cmd.ExecuteScalar();
            }

            return result;
        }

        /// <inheritdoc />
        protected override void BuildTargetModel( ModelBuilder modelBuilder )
        {
            // Describes the model as it stands after this migration, whichever branch Up took.
            // HasAnnotation sets a model-wide annotation from two StringTable values.
            modelBuilder
                .HasAnnotation( StringTable.GetString21(), StringTable.GetString22() );

            // Each entity is declared by a StringTable name and mapped with ToTable to a table
            // created in Up. This one maps to GetString27, with a string key and an indexed long
            // GetString30 column matching the index Up creates there.
            modelBuilder.Entity( StringTable.GetString39(),
                b =>
                {
                    b.Property<string>( StringTable.GetString34() );

                    b.Property<long>( StringTable.GetString30() );

                    b.HasKey( StringTable.GetString34() );

                    b.HasIndex( StringTable.GetString30() );

                    b.ToTable( StringTable.GetString27() );
                } );

            modelBuilder.Entity( StringTable.GetString40(),
                b =>
                {
                    b.Property<long>( StringTable.GetString30() );

                    // Required bool with the same GetString90 column type that Up gives Sortable.
                    b.Property<bool>( StringTable.GetString106() )
                        .IsRequired()
                        .HasColumnType( StringTable.GetString90() );

                    b.Property<string>( StringTable.GetString107() );

                    b.Property<string>( StringTable.GetString108() );

                    b.Property<string>( StringTable.GetString109() );

                    // With ValueGeneratedOnAdd and a default SQL, EF leaves this column out of an
                    // INSERT while the property holds false, its CLR default, and the GetString92
                    // default fills it instead.
                    b.Property<bool>( StringTable.GetString110() )
                        .IsRequired()
                        .ValueGeneratedOnAdd()
                        .HasColumnType( StringTable.GetString91() )
                        .HasDefaultValueSql( StringTable.GetString92() );

                    b.Property<long>( StringTable.GetString32() );

                    b.HasKey( StringTable.GetString30() );

                    b.HasIndex( StringTable.GetString32() );

                    b.ToTable( StringTable.GetString25() );
                } );

            modelBuilder.Entity( StringTable.GetString41(),
                b =>
                {
                    b.Property<long>( StringTable.GetString32() );

                    b.Property<string>( StringTable.GetString34() );

                    // Composite key on two properties, plus a unique index over the same pair
                    // named GetString33 to match the index Up creates.
                    b.HasKey( StringTable.GetString32(), StringTable.GetString34() );

                    b.HasIndex( StringTable.GetString32(), StringTable.GetString34() )
                        .IsUnique()
                        .HasName( StringTable.GetString33() );

                    b.ToTable( StringTable.GetString26() );
                } );

            modelBuilder.Entity( StringTable.GetString42(),
                b =>
                {
                    b.Property<string>( StringTable.GetString111() );

                    b.Property<string>( StringTable.GetString112() )
                        .IsRequired();

                    b.Property<long>( StringTable.GetString30() );

                    b.HasKey( StringTable.GetString111() );

                    b.HasIndex( StringTable.GetString30() );

                    b.ToTable( StringTable.GetString28() );
                } );

            // Mapped to GetString23, the first table Up creates. It takes part in none of the
            // relationships declared below.
            modelBuilder.Entity( StringTable.GetString43(),
                b =>
                {
                    b.Property<long>( StringTable.GetString113() );

                    b.Property<string>( StringTable.GetString114() )
                        .IsRequired();

                    b.Property<string>( StringTable.GetString115() )
                        .HasColumnType( StringTable.GetString93() );

                    b.Property<string>( StringTable.GetString116() )
                        .IsRequired();

                    b.HasKey( StringTable.GetString113() );

                    b.ToTable( StringTable.GetString23() );
                } );

            modelBuilder.Entity( StringTable.GetString44(),
                b =>
                {
                    b.Property<long>( StringTable.GetString32() );

                    b.Property<string>( StringTable.GetString117() )
                        .IsRequired();

                    b.Property<string>( StringTable.GetString118() )
                        .IsRequired();

                    // Like CreateDate in Up, this long gets the GetString94 default SQL when EF
                    // leaves it out of an insert.
                    b.Property<long>( StringTable.GetString119() )
                        .ValueGeneratedOnAdd()
                        .HasDefaultValueSql( StringTable.GetString94() );

                    b.Property<string>( StringTable.GetString120() );

                    b.HasKey( StringTable.GetString32() );

                    b.ToTable( StringTable.GetString24() );
                } );

            // Relationships are declared in a second pass, after every entity exists. HasOne names
            // the principal entity and a navigation, WithMany names the collection on the
            // principal, and HasForeignKey names the dependent column. Here GetString39 (table
            // GetString27) depends on GetString40 (table GetString25) through GetString30,
            // mirroring Up's foreign key.
            modelBuilder.Entity( StringTable.GetString39(),
                b =>
                {
                    b.HasOne( StringTable.GetString40(), StringTable.GetString121() )
                        .WithMany( StringTable.GetString27() )
                        .HasForeignKey( StringTable.GetString30() );
                } );

            modelBuilder.Entity( StringTable.GetString40(),
                b =>
                {
                    // GetString40 rows belong to GetString44, the entity mapped to GetString24,
                    // matching the foreign key on the third table Up creates.
                    b.HasOne( StringTable.GetString44(), StringTable.GetString122() )
                        .WithMany( StringTable.GetString25() )
                        .HasForeignKey( StringTable.GetString32() );
                } );

            modelBuilder.Entity( StringTable.GetString41(),
                b =>
                {
                    b.HasOne( StringTable.GetString44(), StringTable.GetString122() )
                        .WithMany( StringTable.GetString26() )
                        .HasForeignKey( StringTable.GetString32() );
                } );

            // GetString42 rows depend on GetString40 through GetString30, as the foreign key on
            // the last table in Up does.
            modelBuilder.Entity( StringTable.GetString42(),
                b =>
                {
                    b.HasOne( StringTable.GetString40(), StringTable.GetString121() )
                        .WithMany( StringTable.GetString28() )
                        .HasForeignKey( StringTable.GetString30() );
                } );
        }
    }
}
