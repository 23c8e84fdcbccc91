/*
 * Generic V2 response envelope: data holds the payload of type T, errors a list of error items and
 * meta free-form data. Each one is left out when null on writing and skipped when null on reading.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxveTec.Models.Web.NormeviaWebService.V2.Responses {
  public class ControllerCommonJsonErrorItem {
    [JsonProperty("id")]
    public string Id { get; set; }
    [JsonProperty("title")]
    public string Title { get; set; }
    [JsonProperty("detail")]
    public string Detail { get; set; }
    [JsonProperty("status")]
    public string HttpStatus { get; set; }
    [JsonProperty("code")]
    public string SpecificCode { get; set; }
    /// <summary>
    /// Typed as object, so Newtonsoft reads nested JSON here as a JToken rather than as a specific
    /// class.
    /// </summary>
    [JsonProperty("meta")]
    public object MetaData { get; set; }
  }

  public class ControllerCommonJsonResponseModel<T> {
    [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
    public T Data { get; set; }
    [JsonProperty("errors", NullValueHandling = NullValueHandling.Ignore)]
    public List<ControllerCommonJsonErrorItem> Errors { get; set; }
    [JsonProperty("meta", NullValueHandling = NullValueHandling.Ignore)]
    public object Meta { get; set; }
  }
}
