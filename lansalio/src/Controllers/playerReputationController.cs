using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers {
    [Route("api/[controller]")]
    [ApiController]
    public class playerReputationController : ControllerBase {
        [HttpGet("v2/bulk")]
        public async Task<IActionResult> GetBulkRep([FromQuery] List<int> id) {
            string json = System.IO.File.ReadAllText("data/playerreputation/bulk.json");
            return Ok(json);
        }
    }
}
