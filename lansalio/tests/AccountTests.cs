using lansalio.Data;
using lansalio.VerificationModels;
using System.Net;

namespace lansalio.Tests;

[Collection("server")]
public class AccountTests(ServerFixture server)
{
    [Fact]
    public async Task PowerOn_AnswersTheNewestPlatformRowsTimestamp()
    {
        await server.NewAccount();
        var newest = server.Db(db => db.PlatformDatas.OrderByDescending(p => p.Id).First());

        var body = await server.GetJson("/v1/poweron");

        Assert.Equal(new DateTimeOffset(newest.lastLoginTime).ToUnixTimeMilliseconds(), body.GetProperty("timestamp").GetInt64());
    }

    [Fact]
    public async Task Platform_MakesThePlatformRowAndAccountOnce_AndKeepsOneRefreshToken()
    {
        var first = await server.NewAccount();
        var second = await server.NewAccount(first.PlatformId);
        var byPlatformId = await server.NewAccount(first.PlatformId, "platformId");

        Assert.Equal(first.Id, second.Id);
        Assert.Equal(first.Id, byPlatformId.Id);
        var (platformRows, accountIds, refreshTokens) = server.Db(db =>
        {
            var rows = db.PlatformDatas.Where(p => p.platformId == first.PlatformId).Select(p => p.Id).ToList();
            return (rows, db.Accounts.Where(a => rows.Contains(a.account_platform_id)).Select(a => a.Id).ToList(),
                db.refreshtables.Where(r => r.AccountId == first.Id).Select(r => r.RefreshToken).ToList());
        });
        Assert.Single(platformRows);
        Assert.Equal([first.Id], accountIds);
        Assert.Equal([byPlatformId.RefreshToken], refreshTokens);
    }

    [Fact]
    public async Task Platform_WithoutAnyIdentifier_AnswersInvalidToken()
    {
        var response = await server.Http.GetAsync("/v2/accounts/platform?other=1");

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Equal("InvalidToken", (await ServerFixture.Json(response)).GetProperty("errorCode").GetString());
    }

    [Fact]
    public async Task RefreshToken_ValidatesToItsAccountUntilRevokedOrExpired()
    {
        var jwt = new JwtService();
        var token = await jwt.GenerateRefreshToken(4242);
        Assert.Equal(4242, await jwt.ValidateRefreshToken(token));

        await jwt.RevokeRefreshToken(token);
        Assert.Null(await jwt.ValidateRefreshToken(token));

        var expired = Guid.NewGuid().ToString();
        server.Db(db =>
        {
            db.refreshtables.Add(new refreshtable { RefreshToken = expired, AccountId = 4242, ExpiryTime = DateTime.UtcNow.AddDays(-1) });
            return db.SaveChanges();
        });
        Assert.Null(await jwt.ValidateRefreshToken(expired));
    }
}
