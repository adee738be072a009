using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class gamesightController : ControllerBase
    {
        /// <summary>
        /// Every posted event gets the same fixed reply; the body is neither read nor stored.
        /// </summary>
        [HttpPost("event")]
        public IActionResult postevent()
        {
            string json = System.IO.File.ReadAllText("data/gamesight/event.json");
            return Ok(json);
        }


    }
}
