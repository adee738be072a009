using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class threadController : ControllerBase
    {
        [HttpGet]
        public IActionResult getThreads() {
            String json = System.IO.File.ReadAllText("data/threadjj.json");
            return Ok(json);
        }
    }
}
