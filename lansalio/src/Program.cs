/*
 * Builds and runs the game server's HTTP host with ASP.NET Core minimal APIs. It registers JSON
 * options, a CORS policy that admits any origin, SignalR, controllers, the MySQL AppDbContext and
 * the JwtService and SteamAuth services, checks the database once, maps every endpoint and then
 * blocks in Run. Most endpoints answer with fixed JSON in the shape the game client expects; only
 * poweron, the platform login, the nickname setter and the two setting endpoints touch the
 * database. The platform login issues the JWT that the nickname and setting endpoints later verify
 * through JwtService, reading the token query parameter case-insensitively.
 */
using System.Security.Claims;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Primitives;
using lansalio.Data;
using lansalio.VerificationModels;
using lansalio.Hubs;

namespace lansalio;

public class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);

        // ── JSON: camelCase on output, tolerant naming on input ───────────
        builder.Services.Configure<JsonOptions>(opts =>
        {
            // Example: a property named SelectedCheer is written as selectedCheer, and an incoming
            // key sent as SELECTEDCHEER or selectedcheer still binds to it. PropertyNamingPolicy
            // does not apply to dictionary keys, so the dictionaries built by the account query
            // endpoint keep keys such as lastRewardedMatchBucket exactly as typed.
            opts.JsonSerializerOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
            opts.JsonSerializerOptions.PropertyNameCaseInsensitive = true;
        });

        builder.Services.AddCors(options =>
        {
            // The predicate admits every origin, and the request's origin is echoed back in the
            // response. The CORS service refuses AllowAnyOrigin combined with AllowCredentials, so
            // a predicate is how any origin is allowed together with credentials. The policy takes
            // effect only through the UseCors call further down.
            options.AddPolicy("OpenCors", policy =>
                policy.SetIsOriginAllowed(_ => true)
                      .AllowAnyHeader()
                      .AllowAnyMethod()
                      .AllowCredentials());
        });

        // AddSignalR and AddControllers supply the services that MapHub and MapControllers need;
        // removing either one makes those mappings fail at startup.
        builder.Services.AddSignalR();
        builder.Services.AddControllers();

        // ── Database ──────────────────────────────────────────────────────
        var connectionString = builder.Configuration.GetConnectionString("DefaultConnection")!;
        // The null-forgiving operator only quiets the compiler, so a missing DefaultConnection
        // setting is not caught here. ServerVersion.AutoDetect connects to the server to read its
        // version, so the database must be reachable whenever these options are built.
        builder.Services.AddDbContext<AppDbContext>(options =>
            options.UseMySql(connectionString,
                Microsoft.EntityFrameworkCore.ServerVersion.AutoDetect(connectionString)));

        // ── Services ──────────────────────────────────────────────────────
        builder.Services.AddScoped<JwtService>();
        // Scoped lifetime gives each request its own instance; the endpoints fetch JwtService from
        // RequestServices rather than declaring it as a handler parameter.
        builder.Services.AddScoped<SteamAuth>();

        var app = builder.Build();

        // ── Startup DB connectivity check ─────────────────────────────────
        // Migrations are NOT auto-applied — run `dotnet ef database update`
        // manually after deploying a new build to avoid brownfield errors.
        using (var scope = app.Services.CreateScope())
        {
            // AppDbContext is scoped, so it is resolved from a temporary scope that is disposed
            // right after the check. CanConnect only reports reachability, and startup carries on
            // either way.
            var db = scope.ServiceProvider.GetRequiredService<AppDbContext>();
            if (db.Database.CanConnect())
                Console.WriteLine("[DB] Connected successfully.");
            else
                Console.WriteLine("[DB] WARNING: Cannot reach the database!");
        }

        // Accept any Content-Type on POST/PUT — the client sends text/plain for POST requests.
        // Form posts (connect/token) keep theirs. Routing comes after, so endpoints see the rewritten type.
        app.Use(async (context, next) =>
        {
            // Example: a POST with Content-Type text/plain and body ["info"] is relabelled
            // application/json, so the string[] parameter of the account query endpoint binds and
            // ReadFromJsonAsync accepts the body. A form-encoded post keeps its type because
            // HasFormContentType is true, and GET requests pass through untouched.
            if ((HttpMethods.IsPost(context.Request.Method) || HttpMethods.IsPut(context.Request.Method)) && !context.Request.HasFormContentType)
                context.Request.ContentType = "application/json";
            await next();
        });
        app.UseRouting();

        app.UseDeveloperExceptionPage();
        // UseCors sits after UseRouting, so CORS runs once the endpoint is matched and before it
        // executes; the OpenCors policy covers every endpoint, the hub included.
        app.UseCors("OpenCors");
        // SignalR clients negotiate and connect at this path, which is served by SRHub.
        app.MapHub<SRHub>("/SRHub");
        app.MapControllers();

        // ── Helper: resolve a query source key case-insensitively ────────
        static StringValues? GetQueryValue(IQueryCollection queries, string key)
        {
            // Returns the value of the first query key that equals key when case is ignored; for
            // example, ?Token=abc looked up as "token" yields ["abc"]. When nothing matches,
            // FirstOrDefault gives a default pair whose Key is null, and the IsNullOrEmpty test
            // turns that into null. Callers can therefore tell an absent parameter (null) from one
            // present but empty (?token= gives a single empty string).
            var match = queries.FirstOrDefault(
                q => string.Equals(q.Key, key, StringComparison.OrdinalIgnoreCase));
            return string.IsNullOrEmpty(match.Key) ? null : (StringValues?)match.Value;
        }

        // ── Helper: does the query's token belong to this account? ───────
        static bool IsAccountsOwnToken(HttpContext context, long accountId)
        {
            // An absent token becomes the empty string, which VerifyToken rejects by returning 0.
            var tokenAccountId = context.RequestServices.GetRequiredService<JwtService>().VerifyToken(GetQueryValue(context.Request.Query, "token")?.FirstOrDefault() ?? "");
            // The nonzero check keeps a failed verification from matching a route accountId of 0.
            // Example: a token whose sub is 42 passes for account 42 and fails for 43.
            return tokenAccountId != 0L && tokenAccountId == accountId;
        }

        // =====================================================================
        // REST ENDPOINTS
        // =====================================================================

        // -- Health / discovery endpoints ------------------------------------
        // The client's discovery fallback order is:
        //   1. GET /discovery/v1/status  (US production path — must respond 200)
        //   2. {tracking}/1/info.json   (UIMP fallback)
        //   3. {tracking}/rest/status   (last resort)

        // -- GET /v1/poweron  (game startup health check) -------------------
        app.MapGet("/v1/poweron", async (AppDbContext db) =>
        {
            // Takes the most recently inserted platform row, meaning the highest Id, whichever
            // player it belongs to. It reports that row's last login as Unix milliseconds, and an
            // empty table yields -1.
            var row = await db.PlatformDatas.OrderByDescending(p => p.Id).FirstOrDefaultAsync();
            var timestampMs = row is not null ? new DateTimeOffset(row.lastLoginTime).ToUnixTimeMilliseconds() : -1L;
            return Results.Ok(new
            {
                timestamp    = timestampMs,  // -1 = player unknown / first-run
                nameDuplicate = false,
            });
        });

        // -- GET /1/info.json  (lightweight tracking-server health ping) ----
        app.MapGet("/1/info.json", () =>
            Results.Json(new
            {
                ping   = 0,
                status = 200,
            }));

        // -- GET /rest/status  (older clients + external tools) ------------
        app.MapGet("/rest/status", () =>
            Results.Json(new
            {
                status        = "OK",
                assignedName  = string.Empty,
                nameDuplicate = false,
            }));

        // -- GET /discovery/v1/status  (US production discovery path) -------
        // The client probes this first.  Returning 200 here prevents the
        // client from falling through to the rest/status last-resort and
        // then hard-aborting the discovery cycle.
        app.MapGet("/discovery/v1/status", () =>
            Results.Json(new
            {
                status        = "OK",
                @internal     = 0,
                internalUrls  = Array.Empty<string>(),
                assignedName  = string.Empty,
                nameDuplicate = false,
            }));

        // -- GET /rest/advertisements  (the-ball client probes this) --------
        // UGC discovery hits these paths on the gateway host directly, not on
        // the tracking host. Without decoys the client sees 404,
        // interprets it as failure, and retries discovery forever.
        app.MapGet("/rest/advertisements", () => Results.Text("<playlistAdvertisements></playlistAdvertisements>", "text/xml"));

        // -- GET /{anything}/rest/advertisements  (fallback-host discovery)
        //    Client may append /rest/advertisements to a discovered host path
        //    such as https://example.com/some-path/rest/advertisements.
        app.MapGet("/{prefix}/rest/advertisements", () => Results.Text("<playlistAdvertisements></playlistAdvertisements>", "text/xml"));

        // ── Rules ─────────────────────────────────────────────────────────

        // -- GET /v1/game/rules.json -- master game rules (AK-12 ID mapping) --
        app.MapGet("/v1/game/rules.json", () => Results.Json(new
        {
            version = 1,
            rulesFile = new { name = "AK-12", hashCode = 0 },
        }));

        // -- GET /v1/game/rules/AK-12/manifest.json  (version-pin check) ---
        app.MapGet("/v1/game/rules/{rulesName}/manifest.json", (string rulesName) =>
            Results.Json(new
            {
                version = 1,
                rulesFile = new { name = rulesName, hashCode = 0 },
                lastModified = DateTime.UtcNow.ToString("O"),
                appVersion = new
                {
                    major = 1,
                    minor = 0,
                    revision = 0,
                },
            }));

        // -- GET /v1/game/rules/{rulesName}/app.json -- master game rules -----
        app.MapGet("/v1/game/rules/{rulesName}/app.json", (string rulesName) => Results.Json(new
        {
            version = "v24.0.0",
            rulesFile = new { name = rulesName, hashCode = 0 },
            appVersion = new
            {
                major = 1,
                minor = 0,
                revision = 0,
            },
        }));

        // app/rules/Home.json — GameRulesApi descriptor
        app.MapGet("/v1/game/rules/{rulesName}/app/rules/Home.json", (string rulesName) =>
            Results.Json(new
            {
                name  = "Home",
                attrs = new Dictionary<string, string> { { "id", "1" } },
            }));

        // app/rules/{category} — category list
        app.MapGet("/v1/game/rules/{rulesName}/app/rules/{category}", (string rulesName, string category) =>
            Results.Json(new
            {
                name  = category,
                attrs = new Dictionary<string, string> { { "id", "1" } },
            }));

        // app/rules/{category}/{id}.json — per-item rules
        app.MapGet("/v1/game/rules/{rulesName}/app/rules/{category}/{id}.json", (string rulesName, string category, string id) =>
        {
            // Literal route segments outrank parameters, so /app/rules/Home.json reaches the
            // Home.json route, while /app/rules/Home/3.json reaches this one with category Home
            // and id "3". The category is compared here ignoring case, so home/3.json also gets
            // the fixed gameplay values.
            if (category.Equals("Home", StringComparison.OrdinalIgnoreCase))
                return Results.Json(new
                {
                    Retail        = true,
                    Health        = 100.0,
                    Armor         = 0.0,
                    Spitfire      = true,
                    PiFrequency   = 0.4,
                    HitSoundRange = 4.0,
                    Squad         = new { MaxSize = 4, SizeIn1v1 = 2 },
                    Ballistics    = new { BulletSpeed = 750.0, BulletSpeedUnder = 2400.0 },
                    _rulesName    = rulesName,
                    _id           = id,
                });

            // Any other category only gets its route values echoed back; for example,
            // /app/rules/Weapons/7.json returns _category Weapons, the route's rules name and _id
            // "7" as a string.
            return Results.Json(new
            {
                _category = category,
                _rulesName = rulesName,
                _id       = id,
            });
        });

        // -- GET /v1/game/rules/{rulesName}/js/rules/App.js -- client entry point --
        // The client may request any *.js from this category; return a valid script.
        app.MapGet("/v1/game/rules/{rulesName}/js/rules/{jsFile}", () =>
            Results.Content("/* rules server js */", "application/javascript"));

        // =================================================================
        // ACCOUNT ENDPOINTS
        // =================================================================

        // -- GET /v2/accounts/platform?token=...  (GetAccountIdByPlatform) --
        app.MapGet("/v2/accounts/platform", async (HttpContext context, AppDbContext db) =>
        {
            var queries = context.Request.Query;

            // Client may send token, platformToken, AND/OR platformId as separate params.
            // All of them carry the same UUID value for Steam.
            var tokenValues      = GetQueryValue(queries, "token");
            var platformTokenVal = GetQueryValue(queries, "platformToken");
            var platformIdVal    = GetQueryValue(queries, "platformId");

            // At least one must be present to identify the player.
            if (tokenValues is null && platformTokenVal is null && platformIdVal is null)
                return Results.BadRequest(new { errorCode = "InvalidToken" });

            // Resolve the raw platform UUID — same value under any of the three params.
            var providerToken = (platformTokenVal ?? tokenValues ?? platformIdVal)!.Value.FirstOrDefault() ?? "";

            // The lookup uses providerToken, which takes the first value of platformToken, else
            // token, else platformId; for example, ?token=A&platformId=B resolves to A. A
            // parameter present with no value gives an empty string, which is looked up and stored
            // like any other id.
            var platformRow = await db.PlatformDatas
                .FirstOrDefaultAsync(p => p.platformId == providerToken);

            // The first time an id is seen, a platform row is created; for a returning id, only
            // its lastLoginTime is refreshed.
            if (platformRow is null)
            {
                // accountId keeps its default of 0, because accounts link to this row through
                // account_platform_id instead.
                platformRow = new PlatformData
                {
                    platform      = 0, // steam
                    platformId    = providerToken,
                    lastLoginTime = DateTime.UtcNow
                };
                db.PlatformDatas.Add(platformRow);
                // This save assigns the identity Id that the account lookup below matches on, so
                // it has to come before that lookup.
                await db.SaveChangesAsync();
            }
            else
            {
                platformRow.lastLoginTime = DateTime.UtcNow;
                // Logging in again only moves lastLoginTime forward, and /v1/poweron reports that
                // value for the newest row.
                await db.SaveChangesAsync();
            }

            // The first account whose account_platform_id equals the platform row's Id is used; if
            // there is none, one is created below.
            var account = await db.Accounts.FirstOrDefaultAsync(a => a.account_platform_id == platformRow.Id);

            if (account is null)
            {
                // A new account gets the fixed nickname SR·Player and zero or empty values for
                // every other field listed.
                account = new account
                {
                    account_platform_id = platformRow.Id,
                    account_nickname      = "SR·Player",
                    account_env           = 0,
                    account_agree_privacy = 0,
                    account_id_card       = 0,
                    account_mobile        = "",
                    account_cpf           = 0,
                    account_email         = "",
                    account_pwd           = ""
                };
                db.Accounts.Add(account);
                // Update marks every property of the platform row as modified, so the same save
                // rewrites that row alongside the new account insert.
                db.PlatformDatas.Update(platformRow);
                // After this save the account's identity Id is set, and the token steps below
                // depend on it.
                await db.SaveChangesAsync();
            }

            // Invalidate any stale refresh tokens before issuing a new one.
            var staleTokens = await db.refreshtables
                .Where(r => r.AccountId == account.Id)
                .ToListAsync();
            // Stale rows are found and deleted through this request's context and committed before
            // GenerateRefreshToken inserts the new row through its own separate context, so the
            // fresh token is never among the rows deleted.
            if (staleTokens.Count > 0)
            {
                db.refreshtables.RemoveRange(staleTokens);
                await db.SaveChangesAsync();
            }

            var jwtService   = context.RequestServices.GetRequiredService<JwtService>();
            // The refresh token is a random string stored for 30 days. The access token is a JWT
            // valid for one day whose sub claim is account.Id, which is what the nickname and
            // setting endpoints later recover through VerifyToken.
            var refreshToken = await jwtService.GenerateRefreshToken(account.Id);
            var token        = jwtService.GenerateToken(account.Id);

            // accountId is the account's primary key, the same value carried in the token's sub
            // claim.
            return Results.Ok(new
            {
                accountId     = account.Id,
                token         = token,
                refreshToken  = refreshToken,
            });
        });

        // -- POST /v2/accounts/query/{accountId} -- the main info the player receives at startup --
        app.MapPost("/v2/accounts/query/{accountId}", (long accountId, string[] payload) =>
        {
            // responses stays empty when the first payload element matches no case, and the reply
            // is then status 200 with an empty responses array.
            Dictionary<string, object?>[] responses = [];

            // accountId is sent as a number here but as a string in the profile below, and the
            // nickname is the fixed SR·Player for every account.
            var accountInfo = new Dictionary<string, object?>
            {
                { "accountId",        accountId },
                { "accountEnv",       0 },
                { "canChat",          1 },
                { "nickname",         "SR·Player" },
                { "nicknameItemId",   0 },
                { "status",           0 },
            };

            // Progression and reputation are constant defaults for any accountId: level 1 with 0
            // exp, cheerful true, every counter 0 and both blocking flags false.
            var profile = new Dictionary<string, object?>
            {
                { "status",        0 },
                { "accountId",     accountId.ToString() },
                { "accountEnv",    0 },
                { "nickname",      "SR·Player" },
                { "progression",   new Dictionary<string, object?>
                                    {
                                        { "level",                   1 },
                                        { "exp",                     0 },
                                        { "lastRewardedMatchBucket", 0 },
                                        { "lastMatchResult",         null },
                                    }
                },
                { "reputation",    new Dictionary<string, object?>
                                    {
                                        { "cheerful",         true },
                                        { "notoriety",        0 },
                                        { "cheerGreatHost",   0 },
                                        { "cheerSportsman",   0 },
                                        { "cheerGeneral",     0 },
                                        { "cheerCreative",    0 },
                                        { "cheerHelpful",     0 },
                                        { "cheerCredit",      0 },
                                        { "commsBlocked",     false },
                                        { "matchmakingBanned", false },
                                    }
                },
                { "subscribersCount",  0 },
                { "subscribedCount",   0 },
                { "selectedCheer",     0 },
            };

            // The equipment reply carries nine zero outfit selections, an empty faceFeatures
            // string and -1 for both colours.
            var equipment = new Dictionary<string, object?>
            {
                { "accountId",      accountId },
                { "outfitSelections", new[] { 0, 0, 0, 0, 0, 0, 0, 0, 0 } },
                { "faceFeatures",   "" },
                { "skinColor",      -1 },
                { "hairColor",      -1 },
            };

            // settings is empty, so a settings request returns an empty responses array; each
            // stored value would otherwise be wrapped as an object holding a value key by the
            // Select below.
            object?[] settings = [];

            // payload must contain at least one element. Only payload[0] selects the reply, and
            // matching is case-sensitive, so ["profile","info"] returns just the profile and
            // ["Info"] returns nothing.
            switch (payload[0])
            {
                case "info":
                    responses = [accountInfo];
                    break;

                case "profile":
                    responses = [profile];
                    break;

                case "equipment":
                    responses = [equipment];
                    break;

                case "settings":
                    responses = settings.Select(s => new Dictionary<string, object?> { ["value"] = s }).ToArray();
                    break;
            }

            // The envelope carries status 200 whichever case ran, even when responses is empty.
            var response = new
            {
                status = 200,
                responses,
            };

            return Results.Json(response);
        });


        // -- GET /v2/accounts/ranking -- the Top 10 players --
        app.MapGet("/v2/accounts/ranking", () =>
        {
            // Returns a single placeholder entry with accountId 0 and score 0.
            return Results.Json(new[] { new { accountId = 0, score = 0 } });
        });


        // -- GET /v2/events --
        app.MapGet("/v2/events", (HttpContext context) =>
        {
            // Answers with an empty JSON array for every request.
            return Results.Json(Array.Empty<object>());
        });

        // -- GET /v2/game/appversions -- version checker --
        app.MapGet("/v2/game/appversions", () =>
        {
            // Reports app version 1.0.0, the same triple that the rules manifest and app.json
            // endpoints send.
            return Results.Json(new
            {
                appVersion = new
                {
                    major    = 1,
                    minor    = 0,
                    revision = 0,
                },
            });
        });

        // -- GET /v2/accounts/query (equipment by platform)
        app.MapGet("/v2/accounts/query", (HttpContext context) =>
        {
            var queries      = context.Request.Query;
            var tokenValues  = GetQueryValue(queries, "token");
            var customerType = GetQueryValue(queries, "customerType");


            // Both token and customerType must be present, and token's first value must be
            // non-empty, while customerType may be empty. Only presence is checked, and every
            // accepted request gets the same zeroed entry.
            if (tokenValues is null || customerType is null || tokenValues.Value.Count == 0 || tokenValues.Value[0] == "")
                return Results.BadRequest(new { errorCode = "InvalidToken" });

            return Results.Json(new[]
            {
                new
                {
                    accountId    = 0,
                    accountEnv   = 0,
                    nickname     = "",
                    nicknameItemId = 0,
                    status       = 0,
                },
            });
        });

        // -- POST /v2/accounts/audit (ban/status check)
        app.MapPost("/v2/accounts/audit/{stage?}", (string? stage) =>
        {
            // Every stage, including none at all, gets the same reply with accountStatus 0.
            return Results.Json(new
            {
                status = "initialising",
                error  = "none",
                accountStatus = 0,  // active
            });
        });

        // -- Inventory endpoints --

        // POST /v2/itemDefinitions/query
        app.MapPost("/v2/itemDefinitions/query", (string[] payload) =>
        {
            // Returns an empty array whatever the body holds.
            return Results.Json(Array.Empty<object>());
        });

        // GET /v1/rules/query
        app.MapGet("/v1/rules/query", (string items) =>
        {
            // items is a required query parameter, so minimal-API binding rejects a request
            // without it with 400 before this handler runs.
            return Results.Json(Array.Empty<object>());
        });

        // POST /v2/events/sessions/query
        app.MapPost("/v2/events/sessions/query", (HttpContext context, AppDbContext db) =>
        {
            // Returns fixed zeroed event statistics and an empty lastSeenItems list for every
            // request.
            return Results.Json(new
            {
                version = 0,
                eventStats = new {
                    totalBucket = new {
                        account = 0,
                        eventSeriesLaunch = 0,
                    },
                    lastSeenBucket = new {
                        account = 0,
                        eventSeriesCheckIn = 0,
                    },
                    lastSeriesState = 0,
                },
                lastSeenItems = Array.Empty<object>(),
            });
        });

        app.MapPost("/v2/events/details/query/{uri_accountid}", (string uri_accountid, string[] items, HttpContext context, AppDbContext db) =>
        {
            // Returns the same fixed payload as sessions/query, whatever account or items are
            // sent.
            return Results.Json(new
            {
                version = 0,
                eventStats = new {
                    totalBucket = new {
                        account = 0,
                        eventSeriesLaunch = 0,
                    },
                    lastSeenBucket = new {
                        account = 0,
                        eventSeriesCheckIn = 0,
                    },
                    lastSeriesState = 0,
                },
                lastSeenItems = Array.Empty<object>(),
            });
        });

        // -- GET /v2/accounts/{accountId}/inventory/query
        app.MapGet("/v2/accounts/{accountId}/inventory/query", (long accountId) =>
        {
            // accountId must parse as a long or binding fails with 400; every account that parses
            // gets an empty inventory.
            return Results.Json(Array.Empty<object>());
        });

        // Enum getter
        app.MapPost("/v2/enumerations/query", (string[] payload) =>
        {
            // Returns an empty enumeration list for any payload.
            return Results.Json(Array.Empty<object>());
        });

        // Account stuff
        app.MapPost("/v2/accounts/{uri_accountId}/avatar/nickname/set", async (int version, HttpContext context, AppDbContext db) =>
        {
            // The body is read as a JSON string literal, for example "Ranger" in quotes, before
            // the token is checked, and a body of null leaves username null so the fallback name
            // below applies. version is a required int query parameter, so a missing or
            // non-numeric value fails with 400 before this runs.
            var username = await context.Request.ReadFromJsonAsync<string>();
            var queries   = context.Request.Query;
            // When no token key exists, FirstOrDefault returns a default pair whose Value has
            // Count 0, so the test below catches a missing token as well as ?token= with no value.
            var tokenValues = queries.FirstOrDefault(
                q => string.Equals(q.Key, "token", StringComparison.OrdinalIgnoreCase)).Value;

            if (tokenValues.Count == 0 || tokenValues[0] == "")
                return Results.BadRequest(new { errorCode = "InvalidToken" });

            var jwtService = context.RequestServices.GetRequiredService<JwtService>();
            // VerifyToken returns 0 for an invalid, expired or unparseable token. The route's
            // uri_accountId is not consulted, so the account changed is the one named in the
            // token.
            var accountId  = jwtService.VerifyToken(tokenValues[0] ?? "");

            if (accountId == 0L)
                return Results.BadRequest(new { errorCode = "AccountNotFound" });

            // FindAsync looks the id up by primary key, which is account.Id as issued by the
            // platform login.
            var account = await db.Accounts.FindAsync(accountId);
            if (account is null)
                return Results.BadRequest(new { errorCode = "AccountNotFound" });

            account.account_nickname = username ?? "SR·Longranger";
            // The entity is already tracked from FindAsync, and Update marks all of its columns
            // modified, so the save writes the new nickname.
            db.Accounts.Update(account);
            await db.SaveChangesAsync();

            // The reply carries version 0 and does not echo the new name.
            return Results.Json(new { version = 0 });
        });

        // Player bank account stuff
        app.MapPost("/v2/playerbankaccount/query", () =>
        {
            // Every balance is zero and the daily energy pack is unpaid, whatever the account.
            return Results.Json(new
            {
                status = 200,
                responses = new[]
                {
                    new
                    {
                        // diamondCurrencyCap is int.MaxValue, 2147483647.
                        playerBalance = new
                        {
                            softCurrency        = 0,
                            hardCurrency        = 0,
                            diamondCurrencyCap  = int.MaxValue,
                            energyBalance       = 0,
                        },
                        dailyEnergyPack = new
                        {
                            packItemId = 0,
                            price      = 0,
                            paid       = false,
                        },
                    },
                },
            });
        });

        // -- POST /v2/accounts/{id}/setting/{key}/set -- set player settings --
        app.MapPost("/v2/accounts/{accountId}/setting/{key}/set", async (long accountId, string key, HttpContext context, AppDbContext db) =>
        {
            // The token's sub claim must equal the route accountId, so a token for account 42
            // cannot change settings under /v2/accounts/43.
            if (!IsAccountsOwnToken(context, accountId))
                return Results.BadRequest(new { errorCode = "InvalidToken" });

            // The body is a JSON string literal, and a null body keeps the stored value.
            var value      = await context.Request.ReadFromJsonAsync<string>();

            // Only existing settings can change: no row is created for an absent key, and if
            // several rows share the account and key, the first one found is updated. This query
            // runs synchronously.
            var setting = db.PlayerSettings.FirstOrDefault(s => s.accountId == accountId && s.Key == key);
            if (setting is null)
                return Results.BadRequest(new { errorCode = "InvalidSettingKey" });
            else
            {
                setting.Value = value ?? setting.Value;
                db.PlayerSettings.Update(setting);
                await db.SaveChangesAsync();
            }

            return Results.Json(new { status = 200, uri = $"/v2/accounts/{accountId}/settings/{key}/set" });
        });

        // -- POST /v2/accounts/{id}/setting/{key}/delete -- delete player settings --
        app.MapPost("/v2/accounts/{accountId}/setting/{key}/delete", async (long accountId, string key, HttpContext context, AppDbContext db) =>
        {
            // The same ownership rule as the set endpoint applies: the token must belong to the
            // route's account.
            if (!IsAccountsOwnToken(context, accountId))
                return Results.BadRequest(new { errorCode = "InvalidToken" });

            // Only the first row matching account and key is removed, and an absent key returns
            // InvalidSettingKey rather than succeeding.
            var setting = db.PlayerSettings.FirstOrDefault(s => s.accountId == accountId && s.Key == key);
            if (setting is null)
                return Results.BadRequest(new { errorCode = "InvalidSettingKey" });
            else
            {
                db.PlayerSettings.Remove(setting);
                await db.SaveChangesAsync();
            }

            return Results.Json(new { status = 200, uri = $"/v2/accounts/{accountId}/settings/{key}/delete" });
        });

        // -- POST /v2/stats/{accountId}/query -- player stats query --
        app.MapPost("/v2/stats/{accountId}/query", (long accountId) =>
        {
            // Every accountId that parses as a long gets the same fixed statistics.
            return Results.Json(new { version = 1, mostRecentVersion = 0, clientDaysSinceLastContact = 0, daysSinceFirstContact = 0, daysSinceLastInstall = 999, clientSmack = 92, clientCapacity = 7.9297843, clientInstanceConfigs = 99, accuracyRecRifle = 82, accuracyRecSubmachineGun = 49, accuracyRecLightMachineGun = 10, accuracyRecSpecialWeapon = 39 });
        });


        // -- POST /v2/accounts/{id}/ugc/AuthorLevel/get-content-list?status=...-- player documents query --
        app.MapPost("/v2/accounts/{uri_accountId}/ugc/AuthorLevel/get-content-list", (long uri_accountId, string status) =>
        {
            // status is a required query parameter, so a call without it fails with 400; a call
            // that has it always gets an empty list.
            return Results.Json(Array.Empty<object>());
        });

        // -- GET /v2/accounts/{accountId}/ugc/AuthorLevel/get-playlists-list?status=...&offset=0&numRecords=30
        //    Returns the list of playlists visible to the player.
        app.MapGet("/v2/accounts/{accountId}/ugc/AuthorLevel/get-playlists-list", (long accountId) =>
        {
            // now is computed once per request, so lastUpdated is the time of this call.
            // creationDate is the Unix epoch in round-trip form,
            // 1970-01-01T00:00:00.0000000+00:00. The status, offset and numRecords query values
            // are not bound, so every call gets this single entry with numberOfRecords 1.
            var now = DateTime.UtcNow.ToString("O");
            return Results.Json(new
            {
                content = new[]
                {
                    new
                    {
                        authorAccountId = 3396012L,
                        canLike         = true,
                        contentId       = "1",
                        contentKey      = "SR23_running_man_duel_free_for_all",
                        creationDate    = DateTimeOffset.UnixEpoch.ToString("O"),
                        creatorId       = 90179980L,
                        description     = "",
                        detailsUri      = "",
                        environment     = 0,
                        hasLiked        = false,
                        lastUpdated     = now,
                        logoUri         = "",
                        name            = "[FFA Dev] Running man - Duel",
                        numberOfLikes   = 0,
                        playStats       = new[]
                        {
                            new
                            {
                                environment    = 0,
                                playCount      = 1,
                                playerCount    = 1,
                                versionRef     = 1,
                            },
                        },
                        playlistAuthor = new
                        {
                            accountId        = 3396012L,
                            creatorId        = 90179980L,
                            environment      = 0,
                            nickname         = "PlaylistCreator",
                            numberOfFollowers = 0,
                            accountPlatforms = new
                            {
                                platformGames = new
                                {
                                    game = new { name = "SR23", version = "1.0" },
                                    platformUsers = new[]
                                    {
                                        new { platformName = "Steam", platformUserId = "76561190000000002" },
                                    },
                                },
                            },
                        },
                        playlistFormat    = 6,
                        privilegeManifest = new[]
                        {
                            new
                            {
                                accountId         = 3396012L,
                                creatorId         = 90000000L,
                                creatorPlatformId = "76561190000000002",
                            },
                        },
                        sourceUri        = "",
                        startPositions   = new[] { "players red" },
                        startPositionsDescription = "Stand on blue dots",
                    },
                },
                numberOfRecords = 1,
                startNumber     = 1,
            });
        });

        // -- POST /v2/accounts/{targetAccId}/ugc/AuthorLevel/get-playlist-detail
        //    Detail call for an existing playlist content item.
        app.MapPost("/v2/accounts/{targetAccId}/ugc/AuthorLevel/get-playlist-detail", (long targetAccId) =>
        {
            // targetAccId is echoed into authorAccountId, detailsUri and playlistAuthor.accountId,
            // and every other field is fixed, including both timestamps. Unlike the list
            // endpoints, platformUsers here is a single object rather than an array.
            return Results.Json(new
            {
                authorAccountId          = targetAccId,
                canLike                   = true,
                contentId                 = "0",
                contentKey                = "playroom",
                creationDate              = "2024-10-16T20:43:06.838",
                creator                   = "Steam_76561190000000001",
                creatorId                 = 84113500,
                description               = "This group means to explore the core game and sport. This group means to explore the core game and sport,This group means to explore the core game and sport.",
                detailsUri                = $"http://ugc.example:80/v2/accounts/{targetAccId}/ugc/AuthorLevel/contents/0",
                environment               = 0,
                hasLiked                  = false,
                lastUpdated               = "2024-10-16T20:43:06.838",
                logoUri                   = "",
                name                      = "AK-12 Control Group",
                numberOfLikes             = 0,
                playStats                 = new[]
                {
                    new
                    {
                        environment    = 0,
                        playCount      = 1,
                        playerCount    = 1,
                        versionRef     = 1,
                    },
                },
                playlistAuthor = new
                {
                    accountId        = targetAccId,
                    creatorId        = 90179980L,
                    environment      = 0,
                    nickname         = "PlaylistCreator",
                    numberOfFollowers = 0,
                    accountPlatforms = new
                    {
                        platformGames = new
                        {
                            game = new { name = "SR23", version = "1.0" },
                            platformUsers = new
                            {
                                platformName = "Steam",
                                platformUserId = "76561190000000002",
                            },
                        },
                    },
                },
                playlistFormat    = 6,
                privilegeManifest = new[]
                {
                    new
                    {
                        accountId         = 3396012L,
                        creatorId         = 90000000L,
                        creatorPlatformId = "76561190000000002",
                    },
                },
                sourceUri     = "",
                startPositions = new[] { "players red" },
                startPositionsDescription = "Stand on blue dots",
            });
        });

        // -- POST /v2/accounts/{targetAccId}/ugc/playlists
        //    Client calls this after receiving a [Dev Server Not Found] error.
        //    Return 200 with a playlist so the client renders a server list
        //    instead of surfacing an error dialog.
        app.MapPost("/v2/accounts/{targetAccId}/ugc/playlists", (long targetAccId) =>
        {
            // Returns the same single playlist as get-playlists-list, with lastUpdated set to the
            // current time; targetAccId must parse as a long but does not change the content.
            var now = DateTime.UtcNow.ToString("O");
            return Results.Json(new
            {
                content         = new[]
                {
                    new
                    {
                        authorAccountId           = 3396012L,
                        canLike                   = true,
                        contentId                 = "1",
                        contentKey                = "SR23_running_man_duel_free_for_all",
                        creationDate              = DateTimeOffset.UnixEpoch.ToString("O"),
                        creatorId                 = 90179980L,
                        description               = "",
                        detailsUri                = "",
                        environment               = 0,
                        hasLiked                  = false,
                        lastUpdated               = now,
                        logoUri                   = "",
                        name                      = "[FFA Dev] Running man - Duel",
                        numberOfLikes             = 0,
                        playStats                 = new[]
                        {
                            new
                            {
                                environment    = 0,
                                playCount      = 1,
                                playerCount    = 1,
                                versionRef     = 1,
                            },
                        },
                        playlistAuthor            = new
                        {
                            accountId        = 3396012L,
                            creatorId        = 90179980L,
                            environment      = 0,
                            nickname         = "PlaylistCreator",
                            numberOfFollowers = 0,
                            accountPlatforms = new
                            {
                                platformGames = new
                                {
                                    game = new { name = "SR23", version = "1.0" },
                                    platformUsers = new[]
                                    {
                                        new { platformName = "Steam", platformUserId = "76561190000000002" },
                                    },
                                },
                            },
                        },
                        playlistFormat            = 6,
                        privilegeManifest         = new[]
                        {
                            new
                            {
                                accountId        = 3396012L,
                                creatorId        = 90000000L,
                                creatorPlatformId = "76561190000000002",
                            },
                        },
                        sourceUri                 = "",
                        startPositions            = new[] { "players red" },
                        startPositionsDescription = "Stand on blue dots",
                    },
                },
                numberOfRecords = 1,
                startNumber     = 1,
            });
        });

        // Returns an empty array for any account and payload.
        app.MapPost("/v2/accounts/{uri_accountId}/account_reputation/calculate", (long uri_accountId, string[] payload) =>
        {
            return Results.Json(Array.Empty<object>());
        });

        // The query also returns an empty list, so the client receives no reputation records.
        app.MapPost("/v2/accounts/{uri_accountId}/account_reputation/query", (long uri_accountId, string[] payload) =>
        {
            return Results.Json(Array.Empty<object>());
        });

        // Acknowledges with status 200 without reading the body or storing anything.
        app.MapPost("/v2/accounts/{uri_accountId}/account_reputation/set", (long uri_accountId, HttpContext context) =>
        {
            return Results.Json(new
            {
                status = 200,
            });
        });

        // Load-out saves are acknowledged with status 200, and nothing is stored.
        app.MapPost("/v2/accounts/{uri_accountId}/avatar/body_part/load_out/save", (long uri_accountId, HttpContext context) =>
        {
            return Results.Json(new
            {
                status = 200,
            });
        });

        // Skin saves are acknowledged the same way, and the payload is not kept.
        app.MapPost("/v2/accounts/{uri_accountId}/avatar/skin/save", (long uri_accountId, string[] payload) =>
        {
            return Results.Json(new
            {
                status = 200,
            });
        });

        // GET /v2/gw/mode/{accountId}/token
        app.MapGet("/v2/gw/mode/{accountId}/token", (long accountId) =>
        {
            // Returns an empty JSON object for any account id that parses as a long.
            return Results.Json(new
            {

            });
        });

        // Run blocks until shutdown, so every route must be mapped before this call.
        app.Run();
    }
}
