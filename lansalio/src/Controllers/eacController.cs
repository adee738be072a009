using Microsoft.AspNetCore.Mvc;
using System.Reflection.PortableExecutable;

namespace lansalio.Controllers {
    [Route("[controller]")]
    [ApiController]
    public class eacController : ControllerBase {

        [HttpGet("challenge")]
        public IActionResult challengeEAC() { 
            string json = System.IO.File.ReadAllText("data/eaccchallenge.json");
            return Ok(json);
        }
        [HttpGet("challenge/patch")]
        public IActionResult challengeEACPATCH()
        {
            string json = System.IO.File.ReadAllText("data/eaccchallenge.json");
            return Ok(json);
        }
    }
}
