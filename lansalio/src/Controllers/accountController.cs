using lansalio.data;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json;

namespace lansalio.Controllers {
    [Route("[controller]")]
    [ApiController]
    public class accountController : ControllerBase {
        [HttpGet("bulk")]
        public async Task<IActionResult> getbulkuserdata([FromQuery] List<long> id) {
            string json = System.IO.File.ReadAllText("data/account/bulk.json");
            JsonDocument jsonDoc = JsonDocument.Parse(json); // Parse the JSON

            JsonElement root = jsonDoc.RootElement;
            JsonElement template = root[0];

            using (var db = new DatabaseContext()) {
                var users = db.users.Where(u => id.Contains(u.account_id)).ToList();
                var result = new List<JsonElement>();

                foreach (var user in users) {
                    var resultObject = new Dictionary<string, object>();

                    foreach (var property in template.EnumerateObject()) {
                        var propertyName = property.Name;

                        if (propertyName == "platform_id") {
                            resultObject[propertyName] = user.platform_id;
                        } else if (propertyName == "account_id") {
                            resultObject[propertyName] = user.account_id;
                        } else if (propertyName == "fullname") {
                            resultObject[propertyName] = user.username;
                        } else if (propertyName == "platform") {
                            resultObject[propertyName] = user.platform;
                        } else if (propertyName == "email") {
                            resultObject[propertyName] = $"{user.username}@players.example";
                        } else
                        {
                            resultObject[propertyName] = property.Value;
                        }
                    }
                    string resultObjectJson = JsonSerializer.Serialize(resultObject, new JsonSerializerOptions { WriteIndented = true });
                    JsonDocument jsonDocRO = JsonDocument.Parse(resultObjectJson); // Parse the JSON
                    JsonElement rootRO = jsonDocRO.RootElement;
                    result.Add(rootRO);

                }
                return Ok(result);
            }
        }

        [HttpGet("me")]
        public async Task<IActionResult> getmyaccountdetails([FromHeader] String Authorization) {
            if (!Authorization.StartsWith("token ", StringComparison.OrdinalIgnoreCase)) {
                return Unauthorized("Unauthorized.");

            }
            string token = Authorization.Substring("token ".Length).Trim();
            var session = await LoginSession.checkifintokensessions(token);
            if (session == null) { return StatusCode(StatusCodes.Status404NotFound); }
            using (var db = new DatabaseContext()) {
                var account = (from p in db.users where p.account_id == session.Account_ID select p).FirstOrDefault();

                if (account == null) {
                    return BadRequest(System.IO.File.ReadAllText("data/errors/user_not_found.json"));
                }
                string json = System.IO.File.ReadAllText("data/account/me.json");
                JsonDocument jsonDoc = JsonDocument.Parse(json); // Parse the JSON

                JsonElement root = jsonDoc.RootElement;
                                    var resultObject = new Dictionary<string, object>();

                    foreach (var property in root.EnumerateObject()) {
                        var propertyName = property.Name;

                        if (propertyName == "platform_id") {
                            resultObject[propertyName] = account.platform_id;
                        } else if (propertyName == "account_id") {
                            resultObject[propertyName] = account.account_id;
                        } else if (propertyName == "fullname") {
                            resultObject[propertyName] = account.username;
                        } else if (propertyName == "platform") {
                            resultObject[propertyName] = account.platform;
                        } else if (propertyName == "email") {
                            resultObject[propertyName] = $"{account.username}@players.example";
                        }
                        else if (propertyName == "username") {
                            resultObject[propertyName] = account.username;
                        }
                        else
                        {
                            resultObject[propertyName] = property.Value;
                        }
                    }
                    string resultObjectJson = JsonSerializer.Serialize(resultObject, new JsonSerializerOptions { WriteIndented = true });
                    JsonDocument jsonDocRO = JsonDocument.Parse(resultObjectJson); // Parse the JSON
                    JsonElement rootRO = jsonDocRO.RootElement;
                   var data = new {
                    url = "/account/me",
                    content = rootRO
                   };
                                   return Ok(data);

            }
        }
    }
}
