// A stand-in for Steam's Web API, the sign-in service that SteamAuth asks about a client's ticket.
// It is not Steam: it knows only the tickets it issued itself. POST /tickets?steamid=... stands in
// for the game client's Steam library and answers a new ticket for that Steam id;
// GET /ISteamUserAuth/AuthenticateUserTicket/v1/ answers result OK and the Steam id for such a ticket.
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace SteamWebApi;

public static class SteamStandIn
{
    public static void Main(string[] args) => Build(args).Run();

    public static WebApplication Build(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        var tickets = new ConcurrentDictionary<string, string>();

        app.MapPost("/tickets", (string steamid) =>
        {
            var ticket = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
            tickets[ticket] = steamid;
            return ticket;
        });

        app.MapGet("/ISteamUserAuth/AuthenticateUserTicket/v1/", (string key, string appid, string ticket) =>
            tickets.TryGetValue(ticket, out var steamid)
                ? Results.Json(new { response = new { @params = new { result = "OK", steamid, ownersteamid = steamid, vacbanned = false, publisherbanned = false } } })
                : Results.Json(new { response = new { error = new { errorcode = 101, errordesc = "Invalid ticket" } } }));

        return app;
    }
}
