using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers {
    [Route("/")]
    [ApiController]
    public class NameServerController : ControllerBase {
        public String serverUrl;

        [HttpGet]
        public IActionResult NameServer() {
            string json = @"{
              ""amf"": {
                ""compress"": true,
                ""headerCompression"": true,
                ""restrictEvents"": true,
                ""statsKey"": ""amf_stats"",
                ""hasGameSight"": true,
                ""batch"": 5,
                ""address"": ""gateway-ds.marvelheroes.com"",
                ""host"": ""marvelheroes.com"",
                ""port"": 2052,
                ""format"": ""amf"",
                ""protocol"": ""amf""
              },
              ""config"": {
                ""host"": """ + HttpContext.Request.Host.Value + @""",
                ""statsHost"": ""metrics.marvelheroes.com"",
                ""statsPort"": 8125,
                ""gamesightCookie"": ""m3exp_visitorId"",
                ""port"": 80,
                ""gamesightDomain"": ""YOUR_GAMESIGHT_ID.s.gamesight.io"",
                ""ssl"": true,
                ""staticHost"": """ + HttpContext.Request.Host.Value + @""",
                ""hasB2LogoutButton"": false,
                ""gsCarriers"": [""AT&T"", ""familyworld"", ""footprint""],
                ""dataCenters"": [
                  ""ALL"",
                  ""NA-Alpha"",
                  ""NA-Bravo"",
                  ""LA-Charlie"",
                  ""US-Central"",
                  ""US-East"",
                  ""US-West""
                ],
                ""hasVivoxVoice"": false,
                ""hasGamesparks"": true,
                ""beep"": true,
                ""gamesightKey"": ""YOUR_GAMESIGHT_KEY"",
                ""appId"": ""YOUR_APP_ID"",
                ""commonsHost"": """ + HttpContext.Request.Host.Value + @""",
                ""hasFacebook"": true,
                ""gsKey"": ""YOUR_GS_KEY"",
                ""statsSampling"": 1,
                ""gsCampaign"": ""M3access"",
                ""wsPath"": ""/marvelheroes-omega/hubs/express"",
                ""appName"": ""Marvel Heroes Facebook"",
                ""unofficialServer"": true,
                ""useTelemetry"": false,
                ""hasAwsFiles"": false,
                ""usePlayerReporting"": true,
                ""staticFilters"": {
                  ""serverType"": ""launcher"",
                  ""platformId"": 3
                }
              }
            }";
            return Ok(json);
        }
    }
}
