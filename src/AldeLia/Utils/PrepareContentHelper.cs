using System;
using System.Threading;
using System.Threading.Tasks;
using AldeLia.Models.Controllers;
using IxveTec.Handlers;
using IxveTec.Models.Data;

namespace AldeLia.Utils
{
    /// <summary>
    /// Prepares a book for the reader off the UI thread and reports the result (null or the
    /// exception, such as an expired trial) back on the calling thread.
    /// </summary>
    public static class PrepareContentHelper
    {
        public static void StartServiceByDefault(IContentReaderHandler reader, string courseId, Action<Exception> onComplete)
        {
            Start(reader, new PrepareContentData { CourseId = courseId ?? "" }, onComplete);
        }

        public static void StartServiceByBookmark(IContentReaderHandler reader, string bookmarkId, Action<Exception> onComplete)
        {
            Start(reader, new PrepareContentData { BookmarkId = bookmarkId ?? "" }, onComplete);
        }

        /// <summary>
        /// A diary task opens its page (content file or epub id) and scrolls to the task.
        /// </summary>
        public static void StartServiceByTaskId(IContentReaderHandler reader, DiaryTaskItemUiModel item, Action<Exception> onComplete)
        {
            Start(reader, new PrepareContentData
            {
                CourseId = item.CourseId ?? "",
                ContentFileId = item.ContentFileId ?? "",
                EpubId = item.EpubId ?? "",
                TargetDataTestId = item.TaskId ?? ""
            }, onComplete);
        }

        private static void Start(IContentReaderHandler reader, PrepareContentData data, Action<Exception> onComplete)
        {
            RunThenReport(() => reader.PrepareContent(data), onComplete);
        }

        /// <summary>
        /// Runs the work off the calling thread, then reports its exception (or null) on the
        /// calling thread's context, where the screens expect their callbacks.
        /// </summary>
        internal static void RunThenReport(Action work, Action<Exception> onComplete)
        {
            var context = SynchronizationContext.Current;
            Task.Run(work).ContinueWith(task =>
            {
                var error = task.Exception?.GetBaseException();
                SendOrPostCallback complete = _ => onComplete?.Invoke(error);
                if (context != null) context.Post(complete, null); else complete(null);
            });
        }
    }
}
