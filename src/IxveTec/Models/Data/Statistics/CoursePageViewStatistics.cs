/*
 * Statistics record for a course page view, adding the viewed EPUB's id.
 */
namespace IxveTec.Models.Data.Statistics
{
    public class CoursePageViewStatistics : BaseStatisticsEntry
    {
        public string EpubId { get; set; }  
    }
}
