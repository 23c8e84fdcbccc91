/*
 * Statistics record for a user's task result, with course and class ids and a flag for whether
 * Result is a percentage.
 */
namespace IxveTec.Models.Data.Statistics
{
    public class UserTaskStaticstics : BaseStatisticsEntry
    {
        public string TaskId { get; set; }
        public string Result { get; set; }
        public string CourseId { get; set; }
        public string UserClassId { get; set; }
        public bool IsResultInPercent { get; set; }
    }
}
