/*
 * An Entity Framework Core migration for ProfContext. Up creates a table with an identity-style
 * integer key and a non-null boolean column, then inserts one seed row. Down drops that table
 * again. BuildTargetModel records the whole model as it stands once this migration has run. EF
 * compares the next migration against that snapshot, so it must match the entity configuration in
 * ProfContext. Every table, column, type and annotation name is supplied by StringTable getters
 * rather than written inline.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Profiles.Models;
using StringTable = StringResources.StringTable;

namespace Profiles.Migrations {
    /// <summary>
    /// DbContext ties this migration to ProfContext, so it runs only for that context. Migration
    /// supplies the ID that EF writes to its history table after Up succeeds. Migrations are
    /// applied in the order of their IDs.
    /// </summary>
    [DbContext(typeof(ProfContext))]
    [Migration("20201001143314_AddAutoUpdateOption")]

    public class AddAutoUpdateOption : Migration {

        /// <summary>
        /// Runs when the database is migrated forward past this migration.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder) {
            // The property names of the anonymous type, Id and value, become the column names. The
            // key lambda in the constraints block refers to them through x.Id.
            migrationBuilder.CreateTable(
                name: StringTable.GetString51(),
                columns: c => new {
                    Id = c.Column<int>(nullable: false)
                                    .Annotation(StringTable.GetString95(), true),
                    value = c.Column<bool>(nullable: false, defaultValue: 1)
                },
                constraints: c => {
                    // Names the primary key constraint with GetString125 and puts it on the single
                    // Id column.
                    c.PrimaryKey(StringTable.GetString125(), x => x.Id);
                });

            // The column-name array and the value array are matched by position: the first column
            // receives 1 and the second receives true. The insert must follow CreateTable within
            // Up, because the table does not exist before that step.
            migrationBuilder.InsertData(StringTable.GetString51(), new[] { StringTable.GetString52(), StringTable.GetString53() }, new object[] { 1, true });
        }

        /// <summary>
        /// Reverses Up. Dropping the table also removes the seed row, so no separate delete step is
        /// needed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder) {
            migrationBuilder.DropTable(name: StringTable.GetString51());
        }

        /// <summary>
        /// Each Entity block declares the properties, keys, indexes and table mapping for one
        /// entity type. The relationships between these entities are declared in later blocks.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder) {
            modelBuilder
                .HasAnnotation(StringTable.GetString21(), StringTable.GetString22());

            // The string property is the key, and the integer property gets a non-unique index.
            // That integer becomes the foreign key in the first relationship block below.
            modelBuilder.Entity(StringTable.GetString39(), b => {
                b.Property<string>(StringTable.GetString34())
                    .HasColumnType(StringTable.GetString126());
                b.Property<int>(StringTable.GetString30())
                    .HasColumnType(StringTable.GetString127());
                b.HasKey(StringTable.GetString34());
                b.HasIndex(StringTable.GetString30());
                b.ToTable(StringTable.GetString27());
            });

            // Follows the same shape as the previous entity, but keys on a different string
            // property.
            modelBuilder.Entity(StringTable.GetString50(), b => {
                b.Property<string>(StringTable.GetString111())
                    .HasColumnType(StringTable.GetString126());
                b.Property<int>(StringTable.GetString30())
                    .HasColumnType(StringTable.GetString127());
                b.HasKey(StringTable.GetString111());
                b.HasIndex(StringTable.GetString30());
                b.ToTable(StringTable.GetString48());
            });

            // Both ValueGeneratedOnAdd properties get their values from the database when an
            // insert leaves them unset. For the boolean, the value comes from the default SQL
            // taken from GetString92.
            modelBuilder.Entity(StringTable.GetString40(), b => {
                b.Property<int>(StringTable.GetString30())
                    .ValueGeneratedOnAdd()
                    .HasColumnType(StringTable.GetString127());
                b.Property<long>(StringTable.GetString47())
                    .HasColumnType(StringTable.GetString127());
                b.Property<bool>(StringTable.GetString106())
                    .HasColumnType(StringTable.GetString90());
                b.Property<string>(StringTable.GetString107())
                    .HasColumnType(StringTable.GetString126());
                b.Property<string>(StringTable.GetString108())
                    .HasColumnType(StringTable.GetString126());
                b.Property<string>(StringTable.GetString109())
                    .HasColumnType(StringTable.GetString126());
                b.Property<bool>(StringTable.GetString110())
                    .ValueGeneratedOnAdd()
                    .HasColumnType(StringTable.GetString91())
                    .HasDefaultValueSql(StringTable.GetString92());
                // This integer is indexed and later serves as the foreign key to the entity
                // configured with GetString44.
                b.Property<int>(StringTable.GetString32())
                    .HasColumnType(StringTable.GetString127());
                b.HasKey(StringTable.GetString30());
                b.HasIndex(StringTable.GetString32());
                b.ToTable(StringTable.GetString25());
            });

            // The primary key is composite over two properties. A unique index with its own name,
            // taken from GetString33, covers the same pair.
            modelBuilder.Entity(StringTable.GetString41(), b => {
                b.Property<int>(StringTable.GetString32())
                    .HasColumnType(StringTable.GetString127());
                b.Property<string>(StringTable.GetString34())
                    .HasColumnType(StringTable.GetString126());
                b.HasKey(StringTable.GetString32(), StringTable.GetString34());
                b.HasIndex(StringTable.GetString32(), StringTable.GetString34())
                    .IsUnique()
                    .HasName(StringTable.GetString33());
                b.ToTable(StringTable.GetString26());
            });

            // Maps to the table that Up creates, using the same key and value column names passed
            // to InsertData. HasData records the seed row with Id 1, so later migrations can diff
            // the seed row instead of inserting it again.
            modelBuilder.Entity(StringTable.GetString54(), b => {
                b.Property<int>(StringTable.GetString52())
                    .ValueGeneratedOnAdd()
                    .HasColumnType(StringTable.GetString127());
                b.Property<bool>(StringTable.GetString53())
                    .HasColumnType(StringTable.GetString127());
                b.HasKey(StringTable.GetString52());
                b.ToTable(StringTable.GetString51());
                b.HasData(new { Id = 1, value = false });
            });

            // IsRequired makes the second string column NOT NULL.
            modelBuilder.Entity(StringTable.GetString42(), b => {
                b.Property<string>(StringTable.GetString111())
                    .HasColumnType(StringTable.GetString126());
                b.Property<string>(StringTable.GetString112())
                    .IsRequired()
                    .HasColumnType(StringTable.GetString126());
                b.Property<int>(StringTable.GetString30())
                    .HasColumnType(StringTable.GetString127());
                b.HasKey(StringTable.GetString111());
                b.HasIndex(StringTable.GetString30());
                b.ToTable(StringTable.GetString28());
            });

            // Has a generated integer key, two required string columns, and one optional string
            // column of a different column type.
            modelBuilder.Entity(StringTable.GetString43(), b => {
                b.Property<int>(StringTable.GetString113())
                    .ValueGeneratedOnAdd()
                    .HasColumnType(StringTable.GetString127());
                b.Property<string>(StringTable.GetString114())
                    .IsRequired()
                    .HasColumnType(StringTable.GetString126());
                b.Property<string>(StringTable.GetString115())
                    .HasColumnType(StringTable.GetString93());
                b.Property<string>(StringTable.GetString116())
                    .IsRequired()
                    .HasColumnType(StringTable.GetString126());
                b.HasKey(StringTable.GetString113());
                b.ToTable(StringTable.GetString23());
            });

            modelBuilder.Entity(StringTable.GetString44(), b => {
                b.Property<int>(StringTable.GetString32())
                    .ValueGeneratedOnAdd()
                    .HasColumnType(StringTable.GetString127());
                b.Property<string>(StringTable.GetString117())
                    .IsRequired()
                    .HasColumnType(StringTable.GetString126());
                b.Property<string>(StringTable.GetString118())
                    .IsRequired()
                    .HasColumnType(StringTable.GetString126());
                // The long property is filled on insert from the default SQL taken from
                // GetString94 whenever no value is given.
                b.Property<long>(StringTable.GetString119())
                    .ValueGeneratedOnAdd()
                    .HasColumnType(StringTable.GetString127())
                    .HasDefaultValueSql(StringTable.GetString94());
                b.Property<string>(StringTable.GetString120())
                    .HasColumnType(StringTable.GetString126());
                b.Property<long>(StringTable.GetString45())
                    .HasColumnType(StringTable.GetString127());
                b.Property<string>(StringTable.GetString46())
                    .HasColumnType(StringTable.GetString126());
                b.HasKey(StringTable.GetString32());
                b.ToTable(StringTable.GetString24());
            });

            // Relationships are configured after every entity has been declared, so both ends of
            // each relationship already exist. HasOne takes the principal entity name and a
            // navigation name, WithMany names the collection on the principal side, and
            // HasForeignKey names the dependent's key column.
            modelBuilder.Entity(StringTable.GetString39(), b => {
                b.HasOne(StringTable.GetString40(), StringTable.GetString121())
                    .WithMany(StringTable.GetString27())
                    .HasForeignKey(StringTable.GetString30())
                    .IsRequired();
            });

            // WithMany() with no argument means the principal has no collection navigation back to
            // these rows. OnDelete Cascade removes these rows when their principal row is deleted.
            modelBuilder.Entity(StringTable.GetString50(), b => {
                b.HasOne(StringTable.GetString40(), StringTable.GetString121())
                    .WithMany()
                    .HasForeignKey(StringTable.GetString30())
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // Deleting a row of the GetString44 entity cascades to its rows here through the
            // GetString32 foreign key.
            modelBuilder.Entity(StringTable.GetString40(), b => {
                b.HasOne(StringTable.GetString44(), StringTable.GetString122())
                    .WithMany(StringTable.GetString25())
                    .HasForeignKey(StringTable.GetString32())
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // Uses the same principal and the same cascade rule as the previous block. Here the
            // key is also part of the composite primary key.
            modelBuilder.Entity(StringTable.GetString41(), b => {
                b.HasOne(StringTable.GetString44(), StringTable.GetString122())
                    .WithMany(StringTable.GetString26())
                    .HasForeignKey(StringTable.GetString32())
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired();
            });

            // A required relationship to the GetString40 entity. It declares a collection
            // navigation but no explicit delete behaviour.
            modelBuilder.Entity(StringTable.GetString42(), b => {
                b.HasOne(StringTable.GetString40(), StringTable.GetString121())
                    .WithMany(StringTable.GetString28())
                    .HasForeignKey(StringTable.GetString30())
                    .IsRequired();
            });
        }
    }
}
