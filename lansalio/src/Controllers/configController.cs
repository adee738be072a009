using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class configController : ControllerBase
    {
        [HttpGet("v1/amplitude")]
        public IActionResult amplitudepls()
        {
            string json = System.IO.File.ReadAllText("data/amplitude.json");
            return Ok(json);
        }


    }
}
