/*
 * JSON shape of one content item in a version 3 book config, read with Newtonsoft.Json. It holds
 * an id, a file path, a MIME type and optional properties. The properties cover printed page
 * numbers, task ids, page size and whether the page holds an interactive task.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace IxveTec.Models.Content.Book.V3
{
    public class BookConfigContentItem
    {
        [JsonProperty(PropertyName = "id")]
        public Guid EntryId { get; set; }

        [JsonProperty(PropertyName = "filePath")]
        public string FilePath { get; set; }

        [JsonProperty(PropertyName = "mimeType")]
        public string MimeType { get; set; }

        /// <summary>
        /// A missing or null properties object leaves this null, so readers must check it before
        /// use.
        /// </summary>
        [JsonProperty(PropertyName = "properties", NullValueHandling = NullValueHandling.Ignore)]
        public ConfigContentItemProperties Properties { get; set; }
    }

    public class ConfigContentItemProperties
    {
        [JsonProperty(PropertyName = "bookPrintedPageNumbers", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> BookPrintedPageNumbers { get; set; }

        [JsonProperty(PropertyName = "bookTaskIdList", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> BookTaskIdList { get; set; }

        [JsonProperty(PropertyName = "bookPageSize", NullValueHandling = NullValueHandling.Ignore)]
        public int[] BookPageSize { get; set; }

        /// <summary>
        /// A JSON null here is skipped, so the flag stays false instead of failing to convert.
        /// </summary>
        [JsonProperty(PropertyName = "isInteractiveTaskPage", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsInteractiveTaskPage { get; set; }
    }
}
