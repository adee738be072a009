using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class avatarController : ControllerBase
    {
        [HttpGet("v2")]
        public async Task<IActionResult> GetAvatar([FromHeader] String Authorization){
            // Only the "token " scheme is accepted, in any letter case; any other scheme, such as
            // Bearer, gets 401.
            if (!Authorization.StartsWith("token ", StringComparison.OrdinalIgnoreCase)) {
                return Unauthorized("Unauthorized.");
            }
            string token = Authorization.Substring("token ".Length).Trim();
            var session = await LoginSession.checkifintokensessions(token);
            // A token that fails verification, or names an account that no longer exists, gets 404
            // rather than 401.
            if (session == null) { return StatusCode(StatusCodes.Status404NotFound); }
            // The file is read on every request, so edits to it take effect without a restart.
            string json = System.IO.File.ReadAllText("data/avatar/v2.json");
            return Ok(json);
        }

        /// <summary>
        /// Unlike v2, the endpoints from here on need no token.
        /// </summary>
        [HttpGet("v1/defaultunlocked")]
        public IActionResult defaultunlocked()
        {
            string json = System.IO.File.ReadAllText("data/avatar/defaultunlocked.json");
            return Ok(json);
        }
        [HttpGet("v4/items")]
        public IActionResult getMyUnlockedItems()
        {
            string json = System.IO.File.ReadAllText("data/avatar/items_v4.json");
            return Ok(json);
        }

                [HttpGet("v1/defaultbaseavataritems")]
        public IActionResult defaultbaseavataritems()
        {
            string json = System.IO.File.ReadAllText("data/avatar/v1_defaultbaseavataritems.json");
            return Ok(json);
        }
    }
}
