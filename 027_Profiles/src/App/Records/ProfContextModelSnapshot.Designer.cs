using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Profiles.Models;

namespace App.Records
{
    [DbContext(typeof(ProfContext))]
    internal class ProfContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            modelBuilder.HasAnnotation(StringResources.StringTable.GetString21(), (object) StringResources.StringTable.GetString22());

            modelBuilder.Entity(StringResources.StringTable.GetString39(), b =>
            {
                b.Property<string>(StringResources.StringTable.GetString34()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<int>(StringResources.StringTable.GetString30()).HasColumnType(StringResources.StringTable.GetString127());
                b.HasKey(StringResources.StringTable.GetString34());
                b.HasIndex(StringResources.StringTable.GetString30());
                b.ToTable(StringResources.StringTable.GetString27());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString50(), b =>
            {
                b.Property<string>(StringResources.StringTable.GetString111()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<int>(StringResources.StringTable.GetString30()).HasColumnType(StringResources.StringTable.GetString127());
                b.HasKey(StringResources.StringTable.GetString111());
                b.HasIndex(StringResources.StringTable.GetString30());
                b.ToTable(StringResources.StringTable.GetString48());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString40(), b =>
            {
                b.Property<int>(StringResources.StringTable.GetString30()).ValueGeneratedOnAdd().HasColumnType(StringResources.StringTable.GetString127());
                b.Property<long>(StringResources.StringTable.GetString47()).HasColumnType(StringResources.StringTable.GetString127());
                b.Property<bool>(StringResources.StringTable.GetString106()).HasColumnType(StringResources.StringTable.GetString90());
                b.Property<string>(StringResources.StringTable.GetString107()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<string>(StringResources.StringTable.GetString108()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<string>(StringResources.StringTable.GetString109()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<bool>(StringResources.StringTable.GetString110()).ValueGeneratedOnAdd().HasColumnType(StringResources.StringTable.GetString91()).HasDefaultValueSql(StringResources.StringTable.GetString92());
                b.Property<int>(StringResources.StringTable.GetString32()).HasColumnType(StringResources.StringTable.GetString127());
                b.HasKey(StringResources.StringTable.GetString30());
                b.HasIndex(StringResources.StringTable.GetString32());
                b.ToTable(StringResources.StringTable.GetString25());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString41(), b =>
            {
                b.Property<int>(StringResources.StringTable.GetString32()).HasColumnType(StringResources.StringTable.GetString127());
                b.Property<string>(StringResources.StringTable.GetString34()).HasColumnType(StringResources.StringTable.GetString126());
                b.HasKey(StringResources.StringTable.GetString32(), StringResources.StringTable.GetString34());
                b.HasIndex(StringResources.StringTable.GetString32(), StringResources.StringTable.GetString34()).IsUnique(true).HasName(StringResources.StringTable.GetString33());
                b.ToTable(StringResources.StringTable.GetString26());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString54(), b =>
            {
                b.Property<int>(StringResources.StringTable.GetString52()).ValueGeneratedOnAdd().HasColumnType(StringResources.StringTable.GetString127());
                b.Property<bool>(StringResources.StringTable.GetString53()).HasColumnType(StringResources.StringTable.GetString127());
                b.HasKey(StringResources.StringTable.GetString52());
                b.ToTable(StringResources.StringTable.GetString51());
                b.HasData(new { Id = 1, IsEnabled = true });
            });

            modelBuilder.Entity(StringResources.StringTable.GetString42(), b =>
            {
                b.Property<string>(StringResources.StringTable.GetString111()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<string>(StringResources.StringTable.GetString112()).IsRequired(true).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<int>(StringResources.StringTable.GetString30()).HasColumnType(StringResources.StringTable.GetString127());
                b.HasKey(StringResources.StringTable.GetString111());
                b.HasIndex(StringResources.StringTable.GetString30());
                b.ToTable(StringResources.StringTable.GetString28());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString43(), b =>
            {
                b.Property<int>(StringResources.StringTable.GetString113()).ValueGeneratedOnAdd().HasColumnType(StringResources.StringTable.GetString127());
                b.Property<string>(StringResources.StringTable.GetString114()).IsRequired(true).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<string>(StringResources.StringTable.GetString115()).HasColumnType(StringResources.StringTable.GetString93());
                b.Property<string>(StringResources.StringTable.GetString116()).IsRequired(true).HasColumnType(StringResources.StringTable.GetString126());
                b.HasKey(StringResources.StringTable.GetString113());
                b.ToTable(StringResources.StringTable.GetString23());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString56(), b =>
            {
                b.Property<long>(StringResources.StringTable.GetString52()).ValueGeneratedOnAdd().HasColumnType(StringResources.StringTable.GetString127());
                b.Property<int?>(StringResources.StringTable.GetString129()).HasColumnType(StringResources.StringTable.GetString127());
                b.Property<string>(StringResources.StringTable.GetString130()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<string>(StringResources.StringTable.GetString131()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<int>(StringResources.StringTable.GetString132()).HasColumnType(StringResources.StringTable.GetString127());
                b.Property<long>(StringResources.StringTable.GetString45()).HasColumnType(StringResources.StringTable.GetString127());
                b.HasKey(StringResources.StringTable.GetString52());
                b.ToTable(StringResources.StringTable.GetString55());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString44(), b =>
            {
                b.Property<int>(StringResources.StringTable.GetString32()).ValueGeneratedOnAdd().HasColumnType(StringResources.StringTable.GetString127());
                b.Property<string>(StringResources.StringTable.GetString117()).IsRequired(true).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<string>(StringResources.StringTable.GetString118()).IsRequired(true).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<long>(StringResources.StringTable.GetString119()).ValueGeneratedOnAdd().HasColumnType(StringResources.StringTable.GetString127()).HasDefaultValueSql(StringResources.StringTable.GetString94());
                b.Property<string>(StringResources.StringTable.GetString120()).HasColumnType(StringResources.StringTable.GetString126());
                b.Property<long>(StringResources.StringTable.GetString45()).HasColumnType(StringResources.StringTable.GetString127());
                b.Property<string>(StringResources.StringTable.GetString46()).HasColumnType(StringResources.StringTable.GetString126());
                b.HasKey(StringResources.StringTable.GetString32());
                b.ToTable(StringResources.StringTable.GetString24());
            });

            modelBuilder.Entity(StringResources.StringTable.GetString39(), b =>
            {
                b.HasOne(StringResources.StringTable.GetString40(), StringResources.StringTable.GetString121())
                    .WithMany(StringResources.StringTable.GetString27())
                    .HasForeignKey(StringResources.StringTable.GetString30())
                    .IsRequired(true);
            });

            modelBuilder.Entity(StringResources.StringTable.GetString50(), b =>
            {
                b.HasOne(StringResources.StringTable.GetString40(), StringResources.StringTable.GetString121())
                    .WithMany()
                    .HasForeignKey(StringResources.StringTable.GetString30())
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired(true);
            });

            modelBuilder.Entity(StringResources.StringTable.GetString40(), b =>
            {
                b.HasOne(StringResources.StringTable.GetString44(), StringResources.StringTable.GetString122())
                    .WithMany(StringResources.StringTable.GetString25())
                    .HasForeignKey(StringResources.StringTable.GetString32())
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired(true);
            });

            modelBuilder.Entity(StringResources.StringTable.GetString41(), b =>
            {
                b.HasOne(StringResources.StringTable.GetString44(), StringResources.StringTable.GetString122())
                    .WithMany(StringResources.StringTable.GetString26())
                    .HasForeignKey(StringResources.StringTable.GetString32())
                    .OnDelete(DeleteBehavior.Cascade)
                    .IsRequired(true);
            });

            modelBuilder.Entity(StringResources.StringTable.GetString42(), b =>
            {
                b.HasOne(StringResources.StringTable.GetString40(), StringResources.StringTable.GetString121())
                    .WithMany(StringResources.StringTable.GetString28())
                    .HasForeignKey(StringResources.StringTable.GetString30())
                    .IsRequired(true);
            });
        }
    }
}
