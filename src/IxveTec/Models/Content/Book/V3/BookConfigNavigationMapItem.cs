/*
 * Navigation map entries of a version 3 book config. Each entry has a spine position and variants,
 * and every variant points to a content item by id.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IxveTec.Models.Content.Book.V3
{
    public class BookConfigNavigationMapItem
    {
        [JsonProperty(PropertyName = "id")]
        public Guid EntryId { get; set; }

        [JsonProperty(PropertyName = "spineIndex")]
        public int SpineIndex { get; set; }

        [JsonProperty(PropertyName = "variants")]
        public List<NavigationVariantItem> Variants { get; set; }
    }

    public class NavigationVariantItem
    {
        /// <summary>
        /// Matches BookConfigContentItem.EntryId, the content item's "id" field.
        /// </summary>
        [JsonProperty(PropertyName = "contentItemId")]
        public Guid ContentItemId { get; set; }

        [JsonProperty(PropertyName = "variantType")]
        public string VariantType { get; set; }
    }
}
