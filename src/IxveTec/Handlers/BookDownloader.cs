/*
 * Adapts the event stream of IBookDownloaderService to the three callbacks of IBookDownloader and
 * forwards start and stop requests to the service. The constructor subscribes once for the
 * object's lifetime. A status change to preparing raises OnBeginDownload with zero sizes. Both a
 * finished status and an error end in OnComplete, with a null exception on success.
 */
using System;
using IxveTec.Models.Events;
using IxveTec.Services.Content;

namespace IxveTec.Handlers
{
    /// <summary>
    /// The older downloader surface over IBookDownloaderService, which does the download work.
    /// </summary>
    public class BookDownloader : IBookDownloader
    {
        public enum States
        {
            idle = 0,
            downloading = 1
        }

        private readonly IBookDownloaderService DownloaderService;

        public string CurrentBookId => DownloaderService.CurrentCourseId;

        /// <summary>
        /// Derived from the service on every read rather than stored, so it cannot fall out of
        /// step.
        /// </summary>
        public States CurrentState => DownloaderService.IsServiceRunning ? States.downloading : States.idle;

        public Action<string, long, long> OnBeginDownload { get; set; }
        public Action<string, long, long> OnProgress { get; set; }
        public Action<string, Exception> OnComplete { get; set; }

        public BookDownloader(IBookDownloaderService downloaderService)
        {
            DownloaderService = downloaderService;
            DownloaderService.EventsObservable.Subscribe(OnServiceEvent);
        }

        private void OnServiceEvent(BookDownloaderServiceEventArgs e)
        {
            switch (e.Type)
            {
                case BookDownloaderServiceEventTypeEnum.onProgress:
                    // The order is total bytes, then current bytes.
                    OnProgress?.Invoke(e.CourseId, e.TotalBytes, e.CurrentBytes);
                    break;
                case BookDownloaderServiceEventTypeEnum.onError:
                    OnComplete?.Invoke(e.CourseId, e.Exception);
                    break;
                case BookDownloaderServiceEventTypeEnum.onStatusChanged:
                    // Status values other than preparing and finished produce no callback.
                    if (e.State == BookDownloaderServiceStatesEnum.preparing)
                    {
                        OnBeginDownload?.Invoke(e.CourseId, 0, 0);
                    }
                    else if (e.State == BookDownloaderServiceStatesEnum.finished)
                    {
                        OnComplete?.Invoke(e.CourseId, null);
                    }
                    break;
            }
        }

        public void RequestTermination()
        {
            DownloaderService.Stop();
        }

        public bool RequestDownload(string bookId)
        {
            // Requests are refused rather than queued. While the service runs, another request
            // returns false and the running download goes on.
            if (DownloaderService.IsServiceRunning)
            {
                return false;
            }
            DownloaderService.StartBookDownload(bookId);
            return true;
        }
    }
}
