/*
 * Checks a Steam session ticket through the AuthenticateUserTicket method of the Steam Web API at
 * the configured base address, then compares the returned steamid with the platform id held for
 * the account. The steamroot, steamresponse and steamparams classes mirror the response JSON's
 * response and params nesting, so System.Text.Json can read result and steamid from it.
 * VerifySteamTicket turns every failure into false, whether from the network, the HTTP status,
 * parsing or a mismatch, and it logs the raw response or the error to the console.
 */
using System.Net.NetworkInformation;

namespace lansalio.VerificationModels;

using System.Net.Http;
using System.Text.Json;

public class steamroot
{
    [System.Text.Json.Serialization.JsonPropertyName("response")]
    public steamresponse? response { get; set; }
}

public class steamresponse
{
    [System.Text.Json.Serialization.JsonPropertyName("params")]
    public steamparams? @params { get; set; }
}

public class steamparams
{
    /// <summary>
    /// The string fields default to empty strings, so a field absent from the response reads as
    /// empty rather than null.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("result")]
    public string result { get; set; } = "";
    [System.Text.Json.Serialization.JsonPropertyName("steamid")]
    public string steamid { get; set; } = "";
    [System.Text.Json.Serialization.JsonPropertyName("ownersteamid")]
    public string ownersteamid { get; set; } = "";
    [System.Text.Json.Serialization.JsonPropertyName("vacbanned")]
    public bool vacbanned { get; set; }
    [System.Text.Json.Serialization.JsonPropertyName("publisherbanned")]
    public bool publisherbanned { get; set; }
}

// Asks Steam's Web API (the Steam:WebApi setting) whether a ticket is good and belongs to the account's platform id.
public class SteamAuth(IConfiguration configuration)
{
    /// <summary>
    /// Returns true only when the response parses, result is OK and steamid equals the platform_id
    /// from LoginSession.checkifusernamevalid for accountid; a null result from that call makes the
    /// comparison false.
    /// </summary>
    public async Task<bool> VerifySteamTicket(string ticket, string appid, long accountid)
    {
        string steamWebApiKey = "YOUR_STEAM_WEB_API_KEY";

        try
        {
            using var client = new HttpClient();
            var response = await client.GetAsync(
                $"{configuration["Steam:WebApi"]}/ISteamUserAuth/AuthenticateUserTicket/v1/?key={steamWebApiKey}&appid={appid}&ticket={ticket}"
            );

            // A non-success status throws here, and the catch below turns it into false.
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();

            Console.WriteLine($"[SteamAuth] Ticket verification response: {content}");

            var parsed = JsonSerializer.Deserialize<steamroot>(content);
            var steamparams = parsed?.response?.@params;

            // A missing response or params object also fails this test, because null is not equal
            // to "OK".
            if (steamparams?.result != "OK")
                return false;

            return (await LoginSession.checkifusernamevalid(accountid))?.platform_id == steamparams.steamid;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[SteamAuth] Error authenticating ticket: {ex.Message}");
            return false;
        }
    }
}
