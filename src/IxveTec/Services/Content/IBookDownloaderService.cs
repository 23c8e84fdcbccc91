using System;

namespace IxveTec.Services.Content
{
    /// <summary>
    /// Downloads one course at a time. Its state and progress come through EventsObservable.
    /// </summary>
    public interface IBookDownloaderService
    {
        /// <summary>
        /// Идентификатор обрабатываемого курса
        /// </summary>
        /// <value></value>
        string CurrentCourseId { get; }

        BookDownloaderServiceStatesEnum State { get; }

        /// <summary>
        /// Признак работы сервиса
        /// </summary>
        /// <value></value>
        bool IsServiceRunning { get; }

        /// <summary>
        /// Оповещения о событиях сервиса
        /// </summary>
        /// <value></value>
        IObservable<Models.Events.BookDownloaderServiceEventArgs> EventsObservable { get; }

        void StartBookDownload(string courseId);

        void Stop();
    }
}
