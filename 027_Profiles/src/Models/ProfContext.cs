/*
 * EF Core context for the local profile database: nine table sets, a SQLite file used only when
 * the caller passed no configured options, model rules that set the keys, and one seeded Settings
 * row.
 */
using Microsoft.EntityFrameworkCore;

namespace Profiles.Models
{
    /// <summary>
    /// The local profile database (SQLite at CoreSettings.ProfDbPath), in the shape of the model
    /// snapshot under Migrations.
    /// </summary>
    public class ProfContext : DbContext
    {
        public ProfContext() { }

        public ProfContext(DbContextOptions<ProfContext> options) : base(options) { }

        public DbSet<Users> Users { get; set; }
        public DbSet<Groups> Groups { get; set; }
        public DbSet<RememberedUsers> RememberedUsers { get; set; }
        public DbSet<AutoLogGui> AutoLogGui { get; set; }
        public DbSet<Tokens> Tokens { get; set; }
        public DbSet<ClientTokens> ClientTokens { get; set; }
        public DbSet<UserDirMappings> UserDirMappings { get; set; }
        public DbSet<UserPins> UserPins { get; set; }
        public DbSet<Settings> Settings { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A context built through the options constructor with a provider keeps that provider;
            // otherwise the parameterless path falls back to the SQLite file at
            // CoreSettings.ProfDbPath.
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlite($"Data Source={CoreSettings.ProfDbPath}");
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<Users>().HasKey(x => x.UserId);
            modelBuilder.Entity<Groups>().HasKey(x => x.GroupId);
            modelBuilder.Entity<AutoLogGui>().HasKey(x => x.Sid);
            modelBuilder.Entity<Tokens>().HasKey(x => x.Token);
            // The composite key lets one user be remembered under several Sids, while each
            // (UserId, Sid) pair can appear only once.
            modelBuilder.Entity<RememberedUsers>().HasKey(x => new { x.UserId, x.Sid });
            modelBuilder.Entity<UserDirMappings>().HasKey(x => x.MappingId);
            // HasData puts this row into migrations, so the Settings table starts with Id 1 and
            // AutoUpdate off; the fixed Id is what EF uses to track the seed.
            modelBuilder.Entity<Settings>().HasData(new Settings { Id = 1, AutoUpdate = false });
        }
    }
}
