    using Microsoft.AspNetCore.Mvc;

    namespace lansalio.Controllers
    {
        [Route("[controller]")]
        [ApiController]
        public class econController : ControllerBase
        {
            [HttpGet("customAvatarItems/v1/owned")]
            public IActionResult ownedavataritemscustom()
            {
                string json = System.IO.File.ReadAllText("data/customAvatarItems/v1_ownedcustomitems.json");
                return Ok(json);
            }

        }
    }
