/*
 * Lets the EF Core command-line tools build an AppDbContext without starting the web host; the
 * server version is fixed at 8.0.0, so no database connection is needed to detect it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace lansalio.Data
{
    public class AppDbContextFactory : IDesignTimeDbContextFactory<AppDbContext>
    {
        public AppDbContext CreateDbContext(string[] args)
        {
            var options = new DbContextOptionsBuilder<AppDbContext>()
                .UseMySql("server=127.0.0.1;port=3306;database=sr23;user=root;password=;",
                    new MySqlServerVersion(new Version(8, 0, 0)))
                .Options;

            return new AppDbContext(options);
        }
    }
}
