using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class playersController : ControllerBase
    {

        [HttpGet("v2/progression/bulk")]
        public async Task<IActionResult> progressionbulk([FromQuery] List<int> id) {
            string json = System.IO.File.ReadAllText("data/playerprogression/bulk.json");
            return Ok(json);
        }


    }
}
