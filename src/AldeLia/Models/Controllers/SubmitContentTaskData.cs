/*
 * Carries a test id, its result as text, and a percent flag.
 */
namespace AldeLia.Models.Controllers
{
    public class SubmitContentTaskData
    {
        public string TestResult { get; set; }

        public string TestId { get; set; }

        public bool IsPercent { get; set; }
    }
}
