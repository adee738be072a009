using lansalio.data;
using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers {
    [Route("[controller]")]
    [ApiController]
    public class playersettingsController : ControllerBase {


        [HttpGet]
        public async Task<IActionResult> GetSettings([FromHeader] String Authorization) {
            string json = System.IO.File.ReadAllText("data/playersettings.json");
            return Ok(json);
        }


    }
}
