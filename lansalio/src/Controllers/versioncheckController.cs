using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class versioncheckController : ControllerBase
    {
        [HttpGet("v4")]
        public IActionResult checkversion([FromQuery] string v)
        {
            if (v == Environment.device_info)
            {
                string json = System.IO.File.ReadAllText("data/versioncheck.json");
                return Ok(json);
            }
            else
            {
                return StatusCode(462);
            }
        }
    }
}
