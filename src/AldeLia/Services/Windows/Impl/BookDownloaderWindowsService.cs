/*
 * Connects the book download service to a progress notification window. The constructor captures
 * the creating thread's dispatcher, subscribes to download events and starts a one-second timer.
 * Events only record byte counts or change state, and the timer pushes the latest counts to the
 * notification. All UI work runs synchronously on the captured dispatcher, and exceptions from it
 * are discarded. A finished download starts book indexation, and an error closes the notification
 * and shows a message box.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Forms;
using System.Windows.Threading;
using IxveTec;
using IxveTec.Models.Events;
using IxveTec.Services.Background;
using IxveTec.Exceptions;
using IxveTec.Providers;
using IxveTec.Services.Content;

using AldeLia.Configuration;
using AldeLia.Forms.Download;
using AldeLia.UI.Components.Dialogs;

namespace AldeLia.Services.Windows.Impl
{
    public class BookDownloaderWindowsService : IBookDownloaderWindows, IDisposable
    {
        /// <summary>
        /// Interval for pushing progress, so the notification updates at most once a second
        /// whatever the event rate.
        /// </summary>
        public const int REFRESH_TIMEOUT = 1000; //ms
        
        IWinAppConfiguration         AppConfig;
        ILog                         Log;
        IBookDownloaderService       Downloader;
        CompositeDisposable          Disposables;
        IDownloaderNotification      Notification;
        IBooksIndexationService      IndexationService;
        private System.Timers.Timer         RefreshTimer;
        private Dispatcher MainThreadDispatcher;

        /// <summary>
        /// A write-only hook: assigning an action runs it at once through Dispatcher.Invoke and
        /// blocks the caller until it finishes. Exceptions from the action are discarded, and
        /// nothing runs if no dispatcher was captured.
        /// </summary>
        private Action RunInMainThread
        {
            set
            {
                MainThreadDispatcher?.Invoke
                (
                    () =>
                    {
                        try
                        {
                            value?.Invoke();
                        }
                        catch { }
                    }
                );
            }
        }
        
        /// <summary>
        /// Minus one means no progress is known; the timer does nothing until an onProgress event
        /// sets both values.
        /// </summary>
        long TotalDownloadBytes   = -1,
             CurrentDownloadBytes = -1;
        
        public BookDownloaderWindowsService(IWinAppConfiguration appConfig, ILog log, IBookDownloaderService downloaderService, IBooksIndexationService indexationService)
        {
            AppConfig         = appConfig;
            Log               = log;
            Downloader        = downloaderService;
            IndexationService = indexationService;
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so the object must be
            // built on the thread that should own the notification.
            MainThreadDispatcher = Dispatcher.CurrentDispatcher;

            Disposables = new CompositeDisposable();
            
            // The timer runs from construction onward, on thread-pool threads, even while no
            // download is active.
            RefreshTimer = new System.Timers.Timer(REFRESH_TIMEOUT);
            RefreshTimer.Elapsed += RefreshOnTimer;
            RefreshTimer.Enabled = true;
            
            Disposables.Add(RefreshTimer);
            
            Disposables.Add
            (
                Downloader
                    .EventsObservable
                    .Subscribe(OnNextEvent)
            );
        }
        
        /// <summary>
        /// Example: after an onProgress event reporting 250 of 1000 bytes, each tick calls
        /// UpdateProgress(250, 1000) until OnCompleted resets the counts.
        /// </summary>
        void RefreshOnTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (TotalDownloadBytes < 0 || CurrentDownloadBytes < 0)
            {
                return;
            }
            
            RunInMainThread = () =>
            {
                Notification?.UpdateProgress(CurrentDownloadBytes, TotalDownloadBytes);
            };
        }
        
        public void Dispose()
        {
            // Stops the download before disposing the timer and the event subscription, then
            // closes the notification on the dispatcher thread.
            Stop();
            
            Disposables.Dispose();
            RefreshTimer = null;
            
            RunInMainThread = () =>
            {
                Notification?.Dispose();
            };
        }
        
        public void Start(string courseId)
        {
            // A second Start while a download is running is ignored.
            if (Downloader.IsServiceRunning)
            {
                return;
            }
            
            // Because Invoke is synchronous, the notification exists before the download starts
            // raising events; its cancel action stops the download.
            RunInMainThread = () =>
            {
                Notification = BookDownloadingNotification.NewInstance();
                Notification.OnCancel += () =>
                {
                    Downloader?.Stop();
                };
            };
            
            Downloader.StartBookDownload(courseId);
        }
        
        public void Stop() => Downloader.Stop();
        
        void OnCompleted()
        {
            // Resetting both values to -1 stops the timer from pushing further progress.
            TotalDownloadBytes   = -1;
            CurrentDownloadBytes = -1;
            
            RunInMainThread = () =>
            {
                Notification?.Dispose();
                Notification = null;
            };
        }
        
        void OnNextEvent(BookDownloaderServiceEventArgs args)
        {
            switch (args.Type)
            {
                case BookDownloaderServiceEventTypeEnum.onStatusChanged:
                {
                    switch (args.State)
                    {
                        case BookDownloaderServiceStatesEnum.processing:
                            break;
                            
                        // Shows the notification with zero progress; if Notification is null,
                        // RunInMainThread absorbs the resulting exception.
                        case BookDownloaderServiceStatesEnum.preparing:
                            RunInMainThread = () =>
                            {
                                Notification.IsVisible = true;
                            };
                            RunInMainThread = () =>
                            {
                                Notification.UpdateProgress(0, 0);
                            };
                            break;

                        case BookDownloaderServiceStatesEnum.idle: //при ошибке
                            OnCompleted();                         //и при отмене без ошибки
                            break;

                        case BookDownloaderServiceStatesEnum.finished:
                            // Indexation is started before the counts are reset and the
                            // notification is closed.
                            IndexationService.Start(false);
                            
                            OnCompleted();
                            break;
                    }

                    break;
                }

                case BookDownloaderServiceEventTypeEnum.onProgress:

                    // Only stored here; the timer forwards these values to the UI.
                    TotalDownloadBytes   = args.TotalBytes;
                    CurrentDownloadBytes = args.CurrentBytes;
                    
                    break;
                
                case BookDownloaderServiceEventTypeEnum.onError:
                    
                    // The notification is disposed synchronously before the modal box below
                    // appears.
                    OnCompleted();
                    
                    // These two exception types show their own message; any other error shows a
                    // generic resource text.
                    if (args.Exception is BookDownloadingTerminatedException || args.Exception is BookNotFoundException)
                    {
                        MessageBox.Show(args.Exception?.Message, Properties.Resources.string_common_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    
                    MessageBox.Show(Properties.Resources.string_service_book_downloader_common_error, Properties.Resources.string_common_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    break;
            }
        }
    }
}
