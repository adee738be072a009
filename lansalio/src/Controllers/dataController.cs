using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers {
    [Route("[controller]")]
    [ApiController]
    public class dataController : ControllerBase {
        /// <summary>
        /// Acknowledges any event with one fixed file; the posted body is never read.
        /// </summary>
        [HttpPost("event")]
        public IActionResult postevent() {
            string json = System.IO.File.ReadAllText("data/event.json");
            return Ok(json);
        }
    }
}
