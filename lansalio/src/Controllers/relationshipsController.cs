using Microsoft.AspNetCore.Mvc;

namespace lansalio.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class relationshipsController : ControllerBase
    {
        [HttpGet("v2/get")]
        public IActionResult getRelationships() {
            string json = System.IO.File.ReadAllText("data/relationships.json");
            return Ok(json);
        }


    }
}
