using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class checklistController : ControllerBase
    {
        /// <summary>
        /// Serves the same file to every caller; no token or query value is read.
        /// </summary>
        [HttpGet("v1/current")]
        public IActionResult currentchecklist() {
            string json = System.IO.File.ReadAllText("data/badges/1707257433.json");
            return Ok(json);
        }


    }
}
