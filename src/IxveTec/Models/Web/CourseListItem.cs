/*
 * JSON shapes for a user-info payload, in which UserInfoItem groups arrays of schools, classes,
 * tariffs, course id strings and full course records. Each property is bound from a lowercase wire
 * name through Newtonsoft's JsonProperty attributes. The types hold no logic and are filled only
 * by deserialization. Renaming a C# property is therefore harmless, but the attribute names must
 * keep matching the payload.
 */
using Newtonsoft.Json;

namespace IxveTec.Models.Web
{
    public class ClassListItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("sid")]
        public string Sid { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// A raw numeric timestamp; nothing in these types converts it to a DateTime.
        /// </summary>
        [JsonProperty("timecreated")]
        public long TimeCreated { get; set; }

        [JsonProperty("cnum")]
        public string Cnum { get; set; }
    }

    public class CourseListItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("fullname")]
        public string FullName { get; set; }

        [JsonProperty("shortname")]
        public string ShortName { get; set; }

        [JsonProperty("author")]
        public string Author { get; set; }

        [JsonProperty("about")]
        public string About { get; set; }

        [JsonProperty("image")]
        public string CoverImageUrl { get; set; }

        /// <summary>
        /// The wire field zip binds here, just as image binds to CoverImageUrl above.
        /// </summary>
        [JsonProperty("zip")]
        public string BookArchiveUrl { get; set; }
    }

    public class SchoolListItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("timecreated")]
        public long TimeCreated { get; set; }
    }

    public class TarifListItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sid")]
        public string Sid { get; set; }

        [JsonProperty("datestart")]
        public long DateStart { get; set; }

        [JsonProperty("datefinish")]
        public long DateFinish { get; set; }

        [JsonProperty("maxusers")]
        public int MaxUsers { get; set; }

        /// <summary>
        /// Kept as an integer rather than a bool.
        /// </summary>
        [JsonProperty("active")]
        public int Active { get; set; }
    }

    public class UserInfoItem
    {
        [JsonProperty("schools")]
        public SchoolListItem[] Schools { get; set; }

        [JsonProperty("classes")]
        public ClassListItem[] Classes { get; set; }

        [JsonProperty("tarifs")]
        public TarifListItem[] Tarifs { get; set; }

        /// <summary>
        /// The wire name includes the trailing underscore. These are plain strings, while full
        /// course records arrive separately in coursesdata.
        /// </summary>
        [JsonProperty("courses_")]
        public string[] Courses { get; set; }

        [JsonProperty("coursesdata")]
        public CourseListItem[] CourseList { get; set; }
    }
}
