/*
 * Exposes the stored entities as DbSets on a context configured entirely through injected options,
 * from Program at run time or from AppDbContextFactory for EF tooling; property names such as
 * Avatars double as the migrations' table names.
 */
using Microsoft.EntityFrameworkCore;

namespace lansalio.Data
{
    public class AppDbContext : DbContext
    {
        public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
        {
        }

        public DbSet<PlatformData>  PlatformDatas { get; set; }
        public DbSet<account>    Accounts { get; set; }
        public DbSet<refreshtable>  refreshtables { get; set; }
        public DbSet<avatar>        Avatars { get; set; }
        public DbSet<playersetting> PlayerSettings { get; set; }
        public DbSet<reputation>    Reputations { get; set; }
        public DbSet<progression>   Progressions { get; set; }
    }
}
