using IxveTec.Models.Data;
using IxveTec.Models.Data.Statistics;

namespace IxveTec.Handlers
{
    /// <summary>
    /// Entries are first queued with AddStatisticsEntry and later sent in a batch by
    /// DispatchStatistics.
    /// </summary>
    public interface IStatisticsHandler
    {
        /// <summary>
        /// Dispatch statistics to the MOODLE server
        /// </summary>
        void DispatchStatistics();

        /// <summary>
        /// Add entry to statisticcs queue
        /// </summary>
        /// <param name="entry"></param>
        void AddStatisticsEntry(BaseStatisticsEntry entry);
    }
}
