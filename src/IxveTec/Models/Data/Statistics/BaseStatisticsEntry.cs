/*
 * Common fields of a statistics record: id, user email and login, a type string and a creation
 * time.
 */
using System;

namespace IxveTec.Models.Data.Statistics
{
    public class BaseStatisticsEntry
    {
        public const string TYPE_USER_TASK_RESULT = "taskResult";

        public string Id { get; set; }
        public string Email { get; set; }
        public string Login { get; set; }
        public string Type { get; set; }
        public DateTime CreatedOn { get; set; }
    }
}
