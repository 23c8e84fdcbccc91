/*
 * V2 book record. The JSON id must parse as a GUID, or deserialization fails.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxveTec.Models.Web.NormeviaWebService.V2.Responses {
  public class BookItemWebModel {
    [JsonProperty("id")]
    public System.Guid BookId { get; set; }
    [JsonProperty("courseId")]
    public string CourseId { get; set; }
    [JsonProperty("title")]
    public string Title { get; set; }
    [JsonProperty("author")]
    public string Author { get; set; }
    [JsonProperty("description")]
    public string Description { get; set; }
    [JsonProperty("coverUrl")]
    public string CoverUrl { get; set; }
    [JsonProperty("archiveUrl")]
    public string ArchiveUrl { get; set; }
    [JsonProperty("bookStoreUrl")]
    public string BookStoreUrl { get; set; }
    /// <summary>
    /// Left out of the output when null; a JSON null leaves the property unchanged when reading.
    /// </summary>
    [JsonProperty("additionItems", NullValueHandling = NullValueHandling.Ignore)]
    public List<BookAdditionDataItem> AdditionItems { get; set; }
  }
}
