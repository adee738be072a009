using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class gameconfigsController : ControllerBase
    {
        [HttpGet("v1/all")]
        public IActionResult allconfig() {
            string json = System.IO.File.ReadAllText("data/gameconfig.json");
            return Ok(json);
        }


    }
}
