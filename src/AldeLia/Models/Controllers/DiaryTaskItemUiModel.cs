namespace AldeLia.Models.Controllers
{
    /// <summary>
    /// Identifies a diary task. Which id fields are filled depends on whether a test task is being
    /// created.
    /// </summary>
    public class DiaryTaskItemUiModel
    {
        public string CourseId      { get; set; }

        // не используется при создании тестового задания
        public string TaskId        { get; set; }

        // не используется при создании тестового задания
        public string ContentFileId { get; set; }

        // используется при создании тестового задания
        public string EpubId        { get; set; }
    }
}
