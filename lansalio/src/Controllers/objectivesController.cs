using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers {
    [Route("api/[controller]")]
    [ApiController]
    public class objectivesController : ControllerBase {
        [HttpGet("v1/myprogress")]
        public IActionResult GetMyProgress() {
            string json = System.IO.File.ReadAllText("data/progress/v1myprogress.json");
            return Ok(json);
        }


    }
}
