using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;

namespace lansalio.Controllers {
    [Route("[controller]")]
    [ApiController]
    public class cachedloginController : ControllerBase {
        [HttpGet("forplatformid/{platform}/{platformid}")]
        public async Task<IActionResult> findcachedaccounts([FromRoute] int platform, [FromRoute] String platformid) {
            // Only platform 3 is accepted; any other number is refused before the database is
            // opened.
            if (platform != 3) {
                return BadRequest(new { Message = "Platform must be steam!" });

            }
            using (var db = new lansalio.data.DatabaseContext()) {
                // Only platform_id is matched. A matching user only gates the reply, which is the
                // same file for every account.
                var account = db.users.Where(p => p.platform_id == platformid).FirstOrDefault();
                if (account == null) {
                    return BadRequest(new { Message = "could not find user!" });
                }
                string json = System.IO.File.ReadAllText("data/cachedlogin/findcachedaccounts.json");
                return Ok(json);
            }
        }
        /// <summary>
        /// Returns one fixed file whatever the body holds; the opened context is never queried.
        /// </summary>
        [HttpPost("forplatformids")]
        public async Task<IActionResult> findcachedaccountsforplatformids() {
                    using (var db = new lansalio.data.DatabaseContext()) {
                    string json = System.IO.File.ReadAllText("data/cachedlogin/findcachedaccounts_steamplaytestindex_90.json");
                    return Ok(json);
            }
        }
    }

    }
