/*
 * Downloads one book archive at a time into a temporary storage file, then renames it to the
 * course id. A download resumes where an earlier temp file stopped, because writing starts at its
 * current length and the web request asks for the bytes from that offset. State changes, progress
 * and errors all go to subscribers as events through one subject. The token source marks a
 * download as running and lets Stop cancel it between chunks.
 */
using System;
using System.IO;
using System.Linq;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Web;
using System.Threading;
using System.Threading.Tasks;
using IxveTec.Configuration;
using IxveTec.Exceptions;
using IxveTec.Models.Events;
using System.Reactive.Subjects;

namespace IxveTec.Services.Content.Impl
{
    public class BookDownloaderServiceImpl : IBookDownloaderService
    {
        /// <summary>
        /// Set for the length of a download, so state and progress events carry the course id;
        /// cleared before the final idle event.
        /// </summary>
        public string CurrentCourseId { get; private set; }

        public bool IsServiceRunning
        {
            get { return this.TokenSource != null; }
        }

        /// <summary>
        /// Number of bytes read from the web stream per chunk.
        /// </summary>
        public const int BUFFER_SIZE = 4096;

        private IAppConfiguration AppConfig;
        private IFileSystemStorage FileSystemStorage;
        private ILog Log;
        private IWebDataProvider WebProvider;
        private IBookIndexRepository IndexRepo;
        private CancellationTokenSource TokenSource;
        private BookDownloaderServiceStatesEnum _state;
        private Subject<BookDownloaderServiceEventArgs> ServiceEventsSubject;

        public IObservable<BookDownloaderServiceEventArgs> EventsObservable 
            => this.ServiceEventsSubject;

        /// <summary>
        /// Every assignment emits a state event with the current course id, even if the value has
        /// not changed.
        /// </summary>
        public BookDownloaderServiceStatesEnum State
        {
            get
            {
                return _state;
            }
            set
            {
                this._state = value;
                this.ServiceEventsSubject.OnNext
                (
                    new BookDownloaderServiceEventArgs(this._state, this.CurrentCourseId)
                );
            }
        }

        /// <summary>
        /// For id abc and extension part this gives ~abc.part, so a partial file is kept apart from
        /// the finished file named after the id.
        /// </summary>
        private string GetTempDownloadFileName(string fileId)
        {
            return "~" + fileId + "." + this.AppConfig.DownloadTempFileExt;
        }

        /// <summary>
        /// Calls onProgress with (total, stored). With 1000 bytes already stored and 4000
        /// remaining, it reports (5000, 1000) first, then 5000 with the growing stored length after
        /// each chunk. Cancellation is checked before each read and throws
        /// BookDownloadingTerminatedException, leaving the temp file for a later resume.
        /// </summary>
        private void DownloadFile(CancellationToken token, string url, FileSystemStorageItem tempEntry, Action<long, long> onProgress)
        {
            byte[] buffer = new byte[BUFFER_SIZE];
            long remainingLength;
                       
            using (Stream tempOutStream = tempEntry.OpenFileStream())
            {
                tempOutStream.Seek(tempEntry.Length, SeekOrigin.Begin);
                // The current length is passed as the start offset and remainingLength receives
                // the rest; total size is remainingLength plus what is already stored.
                using (Stream inputStream = this.WebProvider.GetStream(url, tempEntry.Length, out remainingLength))
                {
                    onProgress?.Invoke(remainingLength + tempEntry.Length, tempEntry.Length);
                    int count = 0;
                    do
                    {
                        if (token.IsCancellationRequested)
                        {
                            throw new BookDownloadingTerminatedException();
                        }
                        // The loop ends when a read returns 0; writing that empty chunk adds
                        // nothing.
                        count = inputStream.Read(buffer, 0, buffer.Length);
                        tempOutStream.Write(buffer, 0, count);
                        onProgress?.Invoke(remainingLength + tempEntry.Length, tempOutStream.Length);
                    }
                    while (count > 0);
                }
            }
        }

        /// <summary>
        /// Needs a web-service index entry for the course, or throws BookNotFoundException. Any
        /// finished copy found for the course id is deleted first. An existing temp file is reused
        /// so the download resumes, and the rename runs only after DownloadFile returns without
        /// throwing.
        /// </summary>
        private void DownloadBook(CancellationToken token, string courseId, Action<long, long> onProgress)
        {
            token.ThrowIfCancellationRequested();       
            var bookInfo = this.IndexRepo.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.webService)
                              .Where(x => x.CourseId == courseId)
                              .FirstOrDefault();
            if (bookInfo == null)
            {
                throw new BookNotFoundException();
            }

            FileSystemStorageItem storageBookEntry = this.FileSystemStorage.FindStorageItemById(courseId, FileSystemCacheSection.bookStorage, "");
            if (storageBookEntry != null)
            {
                storageBookEntry.Delete();
            }

            string tempFileName = this.GetTempDownloadFileName(courseId);
            storageBookEntry = this.FileSystemStorage
                                    .FindStorageItemByFullName(tempFileName, FileSystemCacheSection.bookStorage);
            if (storageBookEntry == null)
            {
                storageBookEntry = this.FileSystemStorage
                                        .CreateStorageItem(tempFileName, FileSystemCacheSection.bookStorage);
            }

            this.DownloadFile(token, bookInfo.ArchiveUrl, storageBookEntry, onProgress);

            storageBookEntry.Rename(courseId);
        }

        public BookDownloaderServiceImpl
        (
            IAppConfiguration appConfig,
            ILog log,
            IFileSystemStorage fileSystemStorage,
            IWebDataProvider webDataProvider,
            IBookIndexRepository indexRepo
        )
        {
            this.AppConfig = appConfig;
            this.Log = log;
            this.FileSystemStorage = fileSystemStorage;
            this.WebProvider = webDataProvider;
            this.IndexRepo = indexRepo;
            this.ServiceEventsSubject = new Subject<BookDownloaderServiceEventArgs>();
        }

        /// <summary>
        /// Runs DownloadFile on a pool thread without touching the service's state, token source or
        /// events.
        /// </summary>
        public Task DownloadFileAsync(CancellationToken token, Action<long, long> onProgress, string url, FileSystemStorageItem tempEntry)
        {
            return Task.Run(() => 
            {
                this.DownloadFile(token, url, tempEntry, onProgress);
            });
        }

        private Task DownloadBookAsync(CancellationToken token, string courseId, Action<long, long> onProgress)
        {
            return Task.
                    Run(() => 
                    {
                        this.DownloadBook(token, courseId, onProgress);
                    });
        }

        /// <summary>
        /// Ignored while a download is running. Being async void, it throws nothing to the caller:
        /// a failure, including cancellation, goes out as an error event carrying the exception.
        /// Whatever the outcome, the service then returns to idle.
        /// </summary>
        public async void StartBookDownload(string courseId)
        {           
            if (this.IsServiceRunning)
            {
                return;
            }
            
            try
            { 
                this.TokenSource = new CancellationTokenSource();
                // Set before the first state change so the preparing event already names the
                // course.
                this.CurrentCourseId = courseId;
                this.State = BookDownloaderServiceStatesEnum.preparing;
                await this.DownloadBookAsync(this.TokenSource.Token, courseId, 
                                                (long total, long current) =>
                                                {
                                                    // Progress events carry total and current byte
                                                    // counts as DownloadFile reports them.
                                                    this.ServiceEventsSubject.OnNext(
                                                        new BookDownloaderServiceEventArgs(total, current, courseId));
                                                });
                this.State = BookDownloaderServiceStatesEnum.finished;
            }
            catch (Exception ex)
            {                
                this.ServiceEventsSubject.OnNext(new BookDownloaderServiceEventArgs(ex, courseId));
            }
            finally
            {
                // Clearing these before the idle event makes IsServiceRunning false by the time
                // subscribers see idle.
                this.TokenSource = null;
                this.CurrentCourseId = null;
                this.State = BookDownloaderServiceStatesEnum.idle;
            }          
        }

        /// <summary>
        /// Requests cancellation only; the running download stops at its next chunk check.
        /// </summary>
        public void Stop()
        {
            this.TokenSource?.Cancel();
        }
    }
}
