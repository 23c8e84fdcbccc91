/*
 * Newtonsoft.Json maps the JSON field epubId onto EpubId in both directions.
 */
using Newtonsoft.Json;

namespace AldeLia.Models.Controllers
{
    public class SubmitContentPageViewModel
    {
        [JsonProperty("epubId")]
        public string EpubId { get; set; }
    }
}
