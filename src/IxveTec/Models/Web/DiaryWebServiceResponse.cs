/*
 * JSON shapes for a diary response: a user name, an integer offset and a data field of entries.
 * Each entry carries discipline, mark, notes and comment strings, ids for the course and teacher,
 * a day number and a sort order. It also nests its task records under doms, and each task has its
 * own name, grade, test id and URLs.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IxveTec.Models.Web
{
    public class DiaryDataResponce
    {
        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("offset")]
        public int Offset { get; set; }

        /// <summary>
        /// A list of arrays, so the data field must be a JSON array whose elements are themselves
        /// arrays of entries.
        /// </summary>
        [JsonProperty("data")]
        public List<DiaryDataListItem[]> Data { get; set; }
    }

    public class DiaryDataListItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("discipline")]
        public string Discipline { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("mark")]
        public string Mark { get; set; }

        [JsonProperty("cid")]
        public string Cid { get; set; }

        [JsonProperty("teacherid")]
        public string TeacherId { get; set; }

        [JsonProperty("daynum")]
        public int DayNum { get; set; }

        [JsonProperty("sortorder")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Held as an integer, not a bool.
        /// </summary>
        [JsonProperty("isdone")]
        public int IsDone { get; set; }

        /// <summary>
        /// Nested task records; Newtonsoft leaves this null when the field is absent.
        /// </summary>
        [JsonProperty("doms")]
        public DiaryTaskListItem[] Doms { get; set; }

        [JsonProperty("comment")]
        public string Comment { get; set; }

        [JsonProperty("courseid")]
        public string CourseId { get; set; }

        [JsonProperty("disciplinename")]
        public string DisciplineName { get; set; }
    }

    public class DiaryTaskListItem
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("grade")]
        public string Grade { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("testid")]
        public string TestId { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("fileurl")]
        public string FileUrl { get; set; }

        [JsonProperty("quizname")]
        public string QuizName { get; set; }
    }
}
