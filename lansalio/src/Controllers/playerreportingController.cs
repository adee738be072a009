using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers {
    [Route("api/[controller]")]
    [ApiController]
    public class PlayerReportingController : ControllerBase {
        [HttpGet("v1/moderationBlockDetails")]
        public IActionResult modblockdetails() {
            string json = System.IO.File.ReadAllText("data/playerreputation/details.json");
            return Ok(json);
        }


    }
}
