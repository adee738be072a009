using System.Net;
using System.Text.Json;
using lansalio.Data;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;

namespace lansalio.Tests;

// The client posts its JSON bodies as text/plain.
[Collection("server")]
public class EndpointTests(ServerFixture server)
{
    private async Task<JsonElement> PostJson(string url, string body = "[]")
    {
        var response = await server.PostText(url, body);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await ServerFixture.Json(response);
    }

    private static JsonElement First(JsonElement body) => body.GetProperty("responses")[0];

    [Fact]
    public async Task AccountsQuery_AnswersEachSectionItIsAskedFor()
    {
        Assert.Equal(7, First(await PostJson("/v2/accounts/query/7", "[\"info\"]")).GetProperty("accountId").GetInt64());
        Assert.Equal("7", First(await PostJson("/v2/accounts/query/7", "[\"profile\"]")).GetProperty("accountId").GetString());
        Assert.Equal(9, First(await PostJson("/v2/accounts/query/7", "[\"equipment\"]")).GetProperty("outfitSelections").GetArrayLength());
        Assert.Empty((await PostJson("/v2/accounts/query/7", "[\"settings\"]")).GetProperty("responses").EnumerateArray());
    }

    [Fact]
    public async Task NicknameSet_ChangesTheTokensAccount_AndRefusesAMissingOrUnverifiedToken()
    {
        var account = await server.NewAccount();

        await PostJson($"/v2/accounts/{account.Id}/avatar/nickname/set?token={account.Token}&version=1", "\"Ranger\"");
        var missing = await ServerFixture.Json(await server.PostText($"/v2/accounts/{account.Id}/avatar/nickname/set?version=1", "\"X\""));
        var forged = await ServerFixture.Json(await server.PostText($"/v2/accounts/{account.Id}/avatar/nickname/set?token=abc&version=1", "\"X\""));

        Assert.Equal("Ranger", server.Db(db => db.Accounts.Single(a => a.Id == account.Id).account_nickname));
        Assert.Equal("InvalidToken", missing.GetProperty("errorCode").GetString());
        Assert.Equal("AccountNotFound", forged.GetProperty("errorCode").GetString());
    }

    [Fact]
    public async Task Settings_SetChangesAndDeleteRemovesTheRow_UnknownKeyAndAnotherAccountsTokenAreRefused()
    {
        var account = await server.NewAccount();
        var other = await server.NewAccount();
        server.Db(db =>
        {
            db.PlayerSettings.Add(new playersetting { accountId = account.Id, Key = "volume", Value = "1" });
            return db.SaveChanges();
        });
        var url = $"/v2/accounts/{account.Id}/setting/volume";

        foreach (var token in new[] { "", "?token=abc", "?token=" + other.Token })
            foreach (var action in new[] { "set", "delete" })
            {
                var refused = await server.PostText($"{url}/{action}{token}", "\"9\"");
                Assert.Equal("InvalidToken", (await ServerFixture.Json(refused)).GetProperty("errorCode").GetString());
            }
        Assert.Equal("1", server.Db(db => db.PlayerSettings.Single(s => s.accountId == account.Id).Value));

        await PostJson($"{url}/set?token={account.Token}", "\"7\"");
        Assert.Equal("7", server.Db(db => db.PlayerSettings.Single(s => s.accountId == account.Id).Value));
        await PostJson($"{url}/delete?token={account.Token}");
        Assert.False(server.Db(db => db.PlayerSettings.Any(s => s.accountId == account.Id)));

        foreach (var action in new[] { "set", "delete" })
        {
            var response = await server.PostText($"{url}/{action}?token={account.Token}", "\"7\"");
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            Assert.Equal("InvalidSettingKey", (await ServerFixture.Json(response)).GetProperty("errorCode").GetString());
        }
    }

    [Fact]
    public async Task Audit_AnswersWithAndWithoutAStage()
    {
        Assert.Equal("initialising", (await PostJson("/v2/accounts/audit")).GetProperty("status").GetString());
        Assert.Equal("initialising", (await PostJson("/v2/accounts/audit/login")).GetProperty("status").GetString());
    }

    [Fact]
    public async Task AccountQueries_AnswerWhatTheirHandlersBuild()
    {
        Assert.Equal(0, First(await PostJson("/v2/playerbankaccount/query")).GetProperty("playerBalance").GetProperty("hardCurrency").GetInt32());
        Assert.Equal(1, (await PostJson("/v2/stats/7/query")).GetProperty("version").GetInt32());
        Assert.Equal(0, (await PostJson("/v2/events/sessions/query", "{}")).GetProperty("version").GetInt32());
        Assert.Equal(0, (await PostJson("/v2/events/details/query/7", "[\"a\"]")).GetProperty("version").GetInt32());
        Assert.Empty((await PostJson("/v2/itemDefinitions/query", "[\"a\"]")).EnumerateArray());
        Assert.Empty((await PostJson("/v2/enumerations/query", "[\"a\"]")).EnumerateArray());
    }

    [Fact]
    public async Task Ugc_AnswersContentListsAndPlaylists()
    {
        Assert.Empty((await PostJson("/v2/accounts/7/ugc/AuthorLevel/get-content-list?status=1")).EnumerateArray());
        Assert.Equal(7, (await PostJson("/v2/accounts/7/ugc/AuthorLevel/get-playlist-detail", "{}")).GetProperty("authorAccountId").GetInt64());
        Assert.Equal(1, (await PostJson("/v2/accounts/7/ugc/playlists", "{}")).GetProperty("numberOfRecords").GetInt32());
    }

    [Fact]
    public async Task ReputationAndAvatarSaves_AreAccepted()
    {
        Assert.Empty((await PostJson("/v2/accounts/7/account_reputation/calculate", "[\"a\"]")).EnumerateArray());
        Assert.Empty((await PostJson("/v2/accounts/7/account_reputation/query", "[\"a\"]")).EnumerateArray());
        Assert.Equal(200, (await PostJson("/v2/accounts/7/account_reputation/set", "{}")).GetProperty("status").GetInt32());
        Assert.Equal(200, (await PostJson("/v2/accounts/7/avatar/body_part/load_out/save", "{}")).GetProperty("status").GetInt32());
        Assert.Equal(200, (await PostJson("/v2/accounts/7/avatar/skin/save", "[\"a\"]")).GetProperty("status").GetInt32());
    }

    [Fact]
    public async Task DiscoveryRoutes_AnswerHealthy()
    {
        Assert.Equal(200, (await server.GetJson("/1/info.json")).GetProperty("status").GetInt32());
        Assert.Equal("OK", (await server.GetJson("/rest/status")).GetProperty("status").GetString());
        Assert.Equal("OK", (await server.GetJson("/discovery/v1/status")).GetProperty("status").GetString());
        foreach (var url in new[] { "/rest/advertisements", "/gateway/rest/advertisements" })
            Assert.Equal("<playlistAdvertisements></playlistAdvertisements>", await server.Http.GetStringAsync(url));
    }

    [Fact]
    public async Task RulesRoutes_AnswerForTheNamedRules()
    {
        const string rules = "/v1/game/rules/AK-12";
        Assert.Equal("AK-12", (await server.GetJson("/v1/game/rules.json")).GetProperty("rulesFile").GetProperty("name").GetString());
        Assert.Equal("AK-12", (await server.GetJson($"{rules}/manifest.json")).GetProperty("rulesFile").GetProperty("name").GetString());
        Assert.Equal("v24.0.0", (await server.GetJson($"{rules}/app.json")).GetProperty("version").GetString());
        Assert.Equal("Home", (await server.GetJson($"{rules}/app/rules/Home.json")).GetProperty("name").GetString());
        Assert.Equal("Weapons", (await server.GetJson($"{rules}/app/rules/Weapons")).GetProperty("name").GetString());
        Assert.Equal(100.0, (await server.GetJson($"{rules}/app/rules/Home/3.json")).GetProperty("health").GetDouble());
        Assert.Equal("Weapons", (await server.GetJson($"{rules}/app/rules/Weapons/3.json")).GetProperty("_category").GetString());
        Assert.Equal("/* rules server js */", await server.Http.GetStringAsync($"{rules}/js/rules/App.js"));
    }

    [Fact]
    public async Task AccountsQueryByToken_NeedsAToken_AndRankingAnswers()
    {
        var noToken = await server.Http.GetAsync("/v2/accounts/query?customerType=1");

        Assert.Equal(HttpStatusCode.BadRequest, noToken.StatusCode);
        Assert.Equal("InvalidToken", (await ServerFixture.Json(noToken)).GetProperty("errorCode").GetString());
        Assert.Single((await server.GetJson("/v2/accounts/query?token=abc&customerType=1")).EnumerateArray());
        Assert.Single((await server.GetJson("/v2/accounts/ranking")).EnumerateArray());
    }

    [Fact]
    public async Task GameQueries_AnswerWhatTheirHandlersBuild()
    {
        Assert.Empty((await server.GetJson("/v2/events")).EnumerateArray());
        Assert.Equal(1, (await server.GetJson("/v2/game/appversions")).GetProperty("appVersion").GetProperty("major").GetInt32());
        Assert.Empty((await server.GetJson("/v1/rules/query?items=a")).EnumerateArray());
        Assert.Empty((await server.GetJson("/v2/accounts/7/inventory/query")).EnumerateArray());
        Assert.Equal(1, (await server.GetJson("/v2/accounts/7/ugc/AuthorLevel/get-playlists-list")).GetProperty("numberOfRecords").GetInt32());
        Assert.Equal(JsonValueKind.Object, (await server.GetJson("/v2/gw/mode/7/token")).ValueKind);
    }

    [Fact]
    public async Task SRHub_TakesAClientThatConnectsAndDisconnects()
    {
        _ = server.Http;
        var hub = new HubConnectionBuilder()
            .WithUrl(new Uri(server.Server.BaseAddress, "SRHub"), options =>
            {
                options.HttpMessageHandlerFactory = _ => server.Server.CreateHandler();
                options.Transports = HttpTransportType.LongPolling;
            })
            .Build();

        await hub.StartAsync();
        Assert.Equal(HubConnectionState.Connected, hub.State);
        await hub.StopAsync();
        Assert.Equal(HubConnectionState.Disconnected, hub.State);
    }
}
