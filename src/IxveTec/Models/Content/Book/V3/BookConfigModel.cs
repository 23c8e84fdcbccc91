/*
 * Root of a version 3 book config JSON document. It holds format and type markers, course id,
 * title, author, description, version and creation time, plus the content items and the navigation
 * map that refers to them by id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;

namespace IxveTec.Models.Content.Book.V3
{
    public class BookConfigModel
    {
        [JsonProperty(PropertyName = "formatVersion")]
        public string FormatVersion { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "courseId")]
        public string CourseId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string BookTitle { get; set; }

        [JsonProperty(PropertyName = "author")]
        public string BookAuthor { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string BookDescription { get; set; }

        [JsonProperty(PropertyName = "version")]
        public string BookVersion { get; set; }

        /// <summary>
        /// Parsed as DateTimeOffset, so any time zone offset in the text is kept.
        /// </summary>
        [JsonProperty(PropertyName = "createdOn")]
        public DateTimeOffset CreatedOn { get; set; }

        /// <summary>
        /// Without a contentItems key this stays null rather than empty.
        /// </summary>
        [JsonProperty(PropertyName = "contentItems")]
        public List<BookConfigContentItem> ContentItems { get; set; }

        [JsonProperty(PropertyName = "navigationMap")]
        public List<BookConfigNavigationMapItem> NavigationMap { get; set; }
    }
}
