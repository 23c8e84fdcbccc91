/*
 * Checks for a newer application build as soon as it is constructed and, if the user agrees,
 * downloads the update file with a cancellable progress notification. Start captures the
 * constructing thread's dispatcher and runs CheckForUpdates on the thread pool. Whatever the
 * outcome, Start then resets state, disposes the notification on that dispatcher and raises
 * OnComplete once. The worker only stores byte counts, and a 100 ms timer copies them into the
 * notification on the main thread. Cancel, attached to the notification's OnCancel, cancels the
 * token that the download loop checks before each read.
 */
using IxveTec.Models.Web;
using IxveTec.Providers;
using IxveTec.Utils;
using IxveTec.Web;
using System;
using System.IO;
using System.Timers;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using AldeLia.Configuration;
using AldeLia.Forms.Download;
using AldeLia.Services;
using AldeLia.UI.Components.Dialogs;
using Timer = System.Timers.Timer;

namespace AldeLia.Handlers
{
    public class WinAppUpdatesHandler : IAppUpdatesHandler, IDisposable
    {
        public const int REFRESH_TIMEOUT = 100;

        public event Action<Exception, string> OnComplete;
        public event Func<bool> OnCheckIfApplicationBusy;

        private IWinAppConfiguration AppConfig;
        private IWebApi WebApi;
        private ILog Log;
        private IWebDataProvider WebDataProvider;
        private Dispatcher MainThreadDispatcher;
        private CancellationTokenSource TokenSource;
        private IDownloaderNotification Notification;
        private Timer RefreshTimer;

        /// <summary>
        /// Setter-only property used as a call: assigning a lambda runs it synchronously on the
        /// captured dispatcher through Dispatcher.Invoke. Exceptions from the lambda are swallowed,
        /// and nothing runs if no dispatcher has been captured yet.
        /// </summary>
        private Action RunInMainThread
        {
            set
            {
                MainThreadDispatcher?.Invoke(() =>
                {
                    try
                    {
                        value?.Invoke();
                    }
                    catch (Exception e)
                    { }
                });
            }
        }

        /// <summary>
        /// True from the moment Start creates the token source until its finally block clears it.
        /// </summary>
        public bool IsDownloadActive
        {
            get { return TokenSource != null; }
        }

        // байты: общий размер и скачиваемо на текущий момент
        private long TotalDownloadBytes = -1;
        private long CurrentDownloadBytes = -1;

        public WinAppUpdatesHandler(IWinAppConfiguration appConfig, IWebApi webApi, ILog log, IWebDataProvider webDataProvider)
        {
            AppConfig = appConfig;
            WebApi = webApi;
            Log = log;
            WebDataProvider = webDataProvider;

            RefreshTimer = new Timer(REFRESH_TIMEOUT);
            RefreshTimer.Elapsed += RefreshOnTimer;
            RefreshTimer.Enabled = false;

            // The check begins inside the constructor, and Start is async void, so the constructor
            // returns once Start reaches its first incomplete await.
            Start();
        }

        private async void Start()
        {
            string resultFilePath = null;
            Exception error = null;

            try
            {
                MainThreadDispatcher = Dispatcher.CurrentDispatcher;
                RefreshTimer.Enabled = true;

                Notification = UpdateDownloadingNotification.NewInstance();
                Notification.OnCancel += Cancel;
                TokenSource = new CancellationTokenSource();

                resultFilePath = await CheckForUpdatesAsync(TokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                // Returning from this catch still runs the finally block, so a cancelled check
                // reports OnComplete(null, null), the same as when no update was found or the user
                // declined.
                return;
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                RefreshTimer.Enabled = false;
                TotalDownloadBytes = -1;
                CurrentDownloadBytes = -1;

                Notification.OnCancel -= Cancel;
                RunInMainThread = () =>
                {
                    Notification?.Dispose();
                };
                Notification = null;
                TokenSource = null;

                // Outcomes are reported as (null, path) for a downloaded file and (null, null) for
                // no connection, no newer version, a declined prompt or a busy application. Any
                // other exception is reported as (exception, null).
                OnComplete?.Invoke(error, resultFilePath);
            }
        }

        /// <summary>
        /// Отменяем текущую операцию
        /// </summary>
        public void Cancel()
        {
            TokenSource?.Cancel();
        }

        /// <summary>
        /// Проверка наличия обновлений (async)
        /// </summary>
        /// <param name="token">Отмена операции</param>
        /// <returns></returns>
        public Task<string> CheckForUpdatesAsync(CancellationToken token)
        {
            return Task.Run(() => CheckForUpdates(token));
        }

        private string CheckForUpdates(CancellationToken token)
        {
            // Without a connection the check ends with null, which Start reports as neither an
            // error nor a file.
            if(!WebConnectionHelper.IsNormeviaAvailable())
            {
                return null;
            }

            long length = 0;
            var news = WebApi.GetAppNews();
            var link = news.CurrentAppVersions.Where(x => x.Id == AppConfig.AppProductId).FirstOrDefault();
            if (link != null && link.Version > AppConfig.AssemblyVersion && OnNewVersionAvailable(link.Version))
            {
                // Checked only after the user accepts; when the application is busy, a warning is
                // shown and the download is skipped.
                if (OnCheckIfApplicationBusy?.Invoke() ?? false)
                {
                    OnNotification(Properties.Resources.string_notification_app_update_wait_for_completion);
                    return null;
                }

                token.ThrowIfCancellationRequested();

                var stream = WebDataProvider.GetStream(link.DownloadPath, 0, out length);

                BeforeDownload();

                // Всегда в одну папку и не важно, что именно докачиваем - 
                // обновление приложения или обновление для книги, она, книга ведь знает сама что она.
                var fileName = Path.GetFileName(link.DownloadPath);
                var path = Path.Combine(AppConfig.AppUpdatesDownloadDir, fileName);
                var directory = Path.GetDirectoryName(path);

                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);
                if (File.Exists(path))
                    File.Delete(path);

                using (stream)
                using (var write = File.Create(path))
                {
                    var buffer = new byte[2048];
                    var read = 0;
                    var total = 0;
                    // The loop ends when Read returns 0; that last pass writes nothing.
                    do
                    {
                        // Cancellation is checked before every read, so Cancel stops the download
                        // within one 2048-byte chunk. The exception then lands in Start's
                        // cancellation catch.
                        token.ThrowIfCancellationRequested();
                        
                        read = stream.Read(buffer, 0, buffer.Length);
                        write.Write(buffer, 0, read);
                        total += read;

                        // Only records the counts. For example, after three full reads of a
                        // 10000-byte file, Progress(10000, 6144) is stored for the next timer
                        // tick.
                        Progress(length, total);

                        if (!IsDownloadActive)
                        {
                            throw new Exception(Properties.Resources.string_notification_download_canceled_by_user);
                        }
                    } while (read > 0);
                }

                return path;
            }

            return null;
        }

        private bool OnNewVersionAvailable(System.Version version)
        {
            return MessageBox.Show(Properties.Resources.string_notification_app_update_available, Properties.Resources.string_common_update, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>
        /// Показываем уведомления и подготавливаемся к работе
        /// </summary>
        private void BeforeDownload()
        {
            RefreshTimer.Enabled = true;
            RunInMainThread = () =>
            {
                Notification.IsVisible = true;
            };
        }

        private void OnNotification(string text)
        {
            MessageBox.Show(text, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // Передача информации об обновлении прогресса
        private void Progress(long total, long current)
        {
            TotalDownloadBytes = total;
            CurrentDownloadBytes = current;
        }

        private void RefreshOnTimer(object sender, ElapsedEventArgs e)
        {
            // Runs on a thread-pool thread every REFRESH_TIMEOUT milliseconds while enabled;
            // before the first chunk both counts are -1 and nothing is sent.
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
            // Stops the timer, then cancels any running check so it ends through Start's
            // cancellation path. The notification is disposed here on the calling thread.
            RefreshTimer?.Dispose();
            TokenSource?.Cancel();
            TokenSource?.Dispose();
            Notification?.Dispose();
        }
    }
}
