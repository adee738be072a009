using lansalio.Data;

namespace lansalio.data
{
    // The controllers' view of the accounts: each account joined to its platform row,
    // read through the project's own AppDbContext.
    public class DatabaseContext : IDisposable
    {
        private readonly AppDbContext db = new AppDbContextFactory().CreateDbContext([]);

        public IQueryable<user> users =>
            from a in db.Accounts
            join p in db.PlatformDatas on a.account_platform_id equals p.Id
            select new user { account_id = a.Id, platform_id = p.platformId, platform = p.platform, username = a.account_nickname };

        public void Dispose() => db.Dispose();
    }

    public class user
    {
        public long account_id { get; set; }
        public required string platform_id { get; set; }
        public int platform { get; set; }
        public required string username { get; set; }
    }
}
