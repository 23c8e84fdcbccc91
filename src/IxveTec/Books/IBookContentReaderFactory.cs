using System.Net.Http;
using Newtonsoft.Json;
using IxveTec.Components.Moodle;
using IxveTec.Helpers.Services;
using IxveTec.Logging;
using IxveTec.Models.Data;
using IxveTec.Models.Data.LessonTemplates.Lesson;

namespace IxveTec.Books
{
    /// <summary>
    /// Produces one content reader for each course id.
    /// </summary>
    public interface IBookContentReaderFactory
    {
        IBookContentReader CreateReader(string courseId);
    }
}
