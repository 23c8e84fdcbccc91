/*
 * Reader view settings serialized under the camel-case keys epubId, targetDataTestId and
 * isSplitScreenMode.
 */
using Newtonsoft.Json;

namespace IxveTec.Models.Data {
  public class ContentReaderPageViewDataModel {
    [JsonProperty("epubId")]
    public string EpubId { get; set; }
    [JsonProperty("targetDataTestId")]
    public string TargetDataTestId { get; set; }
    [JsonProperty("isSplitScreenMode")]
    public bool IsSplitScreenMode { get; set; }
  }
}
