using System.Text;
using System.Text.Json;
using lansalio.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lansalio.Tests;

// The real Program against the sr23 database that setup-db.sh prepares, its Steam:WebApi on the stand-in in stubs/.
public class ServerFixture : WebApplicationFactory<Program>
{
    private HttpClient? http;
    public HttpClient Http => http ??= CreateClient();

    private readonly WebApplication steam = SteamWebApi.SteamStandIn.Build(["--urls", "http://127.0.0.1:0"]);

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        steam.StartAsync().GetAwaiter().GetResult();
        builder.UseSetting("Steam:WebApi", steam.Urls.First());
    }

    // The platform_auth that connect/token takes: a ticket the stand-in issued for this Steam id.
    public async Task<string> PlatformAuth(string steamId)
    {
        var ticket = await (await new HttpClient().PostAsync($"{steam.Urls.First()}/tickets?steamid={steamId}", null)).Content.ReadAsStringAsync();
        return JsonSerializer.Serialize(new { Ticket = ticket, AppId = "1" });
    }

    public record Account(long Id, string Token, string RefreshToken, string PlatformId);

    public async Task<Account> NewAccount(string? platformId = null, string param = "token")
    {
        platformId ??= Guid.NewGuid().ToString();
        var body = await GetJson($"/v2/accounts/platform?{param}={platformId}");
        return new Account(body.GetProperty("accountId").GetInt64(), body.GetProperty("token").GetString()!,
            body.GetProperty("refreshToken").GetString()!, platformId);
    }

    public static async Task<JsonElement> Json(HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    public async Task<JsonElement> GetJson(string url) => await Json(await Http.GetAsync(url));

    public Task<HttpResponseMessage> PostText(string url, string body) =>
        Http.PostAsync(url, new StringContent(body, Encoding.UTF8, "text/plain"));

    public Task<HttpResponseMessage> GetWithToken(string url, string token) =>
        Http.SendAsync(new HttpRequestMessage(HttpMethod.Get, url) { Headers = { { "Authorization", "token " + token } } });

    public T Db<T>(Func<AppDbContext, T> query)
    {
        using var scope = Services.CreateScope();
        return query(scope.ServiceProvider.GetRequiredService<AppDbContext>());
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture>;
