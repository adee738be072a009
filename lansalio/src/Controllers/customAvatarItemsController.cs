using lansalio.data;
using Microsoft.AspNetCore.Mvc;
using System.Text.Json.Serialization;

namespace lansalio.Controllers {
    [Route("api/[controller]")]
    [ApiController]
    public class customAvatarItemsController : ControllerBase {

        /// <summary>
        /// The action below returns the file text directly; these attributes fix the wire names as
        /// lower case.
        /// </summary>
        public class iscreationallowedforaccountresponse {

            [JsonPropertyName("success")]
            public bool success { get; set; }

            [JsonPropertyName("value")]
            public string value { get; set; }
        }

        [HttpGet("v1/isCreationAllowedForAccount")]
        public IActionResult iscreationallowedforaccount() {
            // Same answer for every account; no account or token is read.
            string json = System.IO.File.ReadAllText("data/customAvatarItems/v1_isotw.json");
            return Ok(json);
        }
    }
}
