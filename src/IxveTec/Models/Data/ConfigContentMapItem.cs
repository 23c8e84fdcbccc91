/*
 * Plain holder for one page of a book's content map: content id, spine position, content type, and
 * the task ids and number markers on that page.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxveTec.Models.Data
{
    public class ConfigContentMapItem
    {
        public string ContentId { get; set; }
        public int SpineIndex { get; set; }
        public string ContentType { get; set; }
        public List<string> TasksInPage { get; set; }
        public List<string> NumberMarkersInPage { get; set; }
    }
}
