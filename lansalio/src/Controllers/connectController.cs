using lansalio.data;
using lansalio.VerificationModels;
using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;
using System.Text.Json;
using System.Web;

namespace lansalio.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class connectController : ControllerBase
    {
        /// <summary>
        /// Bound from the posted form. Only dinfo, ver, account_id, platform, platform_id and
        /// platform_auth are read below.
        /// </summary>
        public class LoginRequest
        {
            public String grant_type { get; set; }
            public long account_id { get; set; }
            public String client_id { get; set; }
            public String client_secret { get; set; }
            public String platform { get; set; }
            public String platform_id { get; set; }
            public String device_id { get; set; }
            public String device_class { get; set; }
            public String time { get; set; }
            public String ver { get; set; }
            public String cid { get; set; }
            public String build_key { get; set; }
            public String asid { get; set; }
            public String locale { get; set; }
            public String isInitialLogin { get; set; }
            public String dinfo { get; set; }
            public String eac_challenge { get; set; }
            public String eac_response { get; set; }

            public String platform_auth { get; set; }
        }
        public class PlatformAuth
        {
            public String Ticket { get; set; }
            public String AppId { get; set; }
        }

        [HttpPost("token")]
        public async Task<IActionResult> connecttoken([FromForm] LoginRequest request, [FromServices] SteamAuth steamAuth)
        {
            // Both version checks return 462 before any database lookup, so a client with another
            // device_info or build version never reaches the account checks.
            if (request.dinfo != Environment.device_info) {
                return StatusCode(462);
            }

            if (request.ver != Environment.build_db_version) {
                return StatusCode(462);
            }

            // account_id comes straight from the form; the Steam ticket check below is what ties
            // it to the caller.
            var account = await LoginSession.checkifusernamevalid(request.account_id);
        
            if (account == null) {
                return BadRequest(System.IO.File.ReadAllText("data/errors/user_not_found.json"));
            }

            // platform_auth is the client's Steam ticket as JSON: { "Ticket": ..., "AppId": ... }.
            PlatformAuth? auth = null;
            // Malformed JSON is caught and leaves auth null, so it ends in 401 like a ticket that
            // fails verification.
            try { auth = JsonSerializer.Deserialize<PlatformAuth>(request.platform_auth, new JsonSerializerOptions { PropertyNameCaseInsensitive = true }); }
            catch (JsonException) { }
            if (auth is null || !await steamAuth.VerifySteamTicket(auth.Ticket, auth.AppId, request.account_id)) {
                return Unauthorized();
            }
            // The session is created only after the ticket passes, and its token is what
            // access_token carries back.
            var session = LoginSession.createsession(account);
            string json = System.IO.File.ReadAllText("data/connect/token.json");
            JsonDocument jsonDoc = JsonDocument.Parse(json); // Parse the JSON

            JsonElement root = jsonDoc.RootElement;
            var resultObject = new Dictionary<string, object>();

            // Every key of token.json is kept in file order. Four are overwritten with request or
            // session values, so a new key added to the file needs no code change.
            foreach (var property in root.EnumerateObject())
            {
                var propertyName = property.Name;

                if (propertyName == "platform_id")
                {
                    resultObject[propertyName] = request.platform_id;
                }
                else if (propertyName == "platform")
                {
                    resultObject[propertyName] = request.platform;
                }
                else if (propertyName == "account_id") {
                    resultObject[propertyName] = request.account_id;
                }
                else if (propertyName == "access_token") {
                    resultObject[propertyName] = session.Token;
                }
                else
                {
                    // Other values are JsonElements from the file and serialize back unchanged.
                    resultObject[propertyName] = property.Value;
                }
            }
            // Dictionary keys are not renamed by a property naming policy, so the reply keeps the
            // file's key names exactly.
            string resultObjectJson = JsonSerializer.Serialize(resultObject, new JsonSerializerOptions { WriteIndented = true });
            return Ok(resultObjectJson);
        }
    }
}
