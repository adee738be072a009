using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class playerController : ControllerBase
    {
            [HttpPost("login")]
        public IActionResult LoginUser() { 
                String json = System.IO.File.ReadAllText("data/login.json");
                return Ok(json);
            }
    }
}
