/*
 * A key, tag and value string triple, each bound from the lowercase JSON field of the same name.
 */
using Newtonsoft.Json;

namespace IxveTec.Models.Web.NormeviaWebService.V2.Responses
{
    public class BookAdditionDataItem
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("tag")]
        public string Tag { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
