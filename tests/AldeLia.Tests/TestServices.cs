using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using AldeLia.App;
using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;
using AldeLia.Services;
using IxveTec.Handlers;
using IxveTec.Services.Background;
using System.Reactive.Linq;
using TinyIoC;
using WebServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AldeLia.Tests
{
    /// <summary>
    /// The program as its own start path (AppInitializer) wires it. Its folders follow HOME, which
    /// .ci/run points at a fresh temporary folder for the test run.
    /// </summary>
    public static class TestServices
    {
        private static SynchronizationContext UiContext;

        /// <summary>
        /// Where the tests and their data (books/, data/) are.
        /// </summary>
        public static string TestDirectory => Path.GetDirectoryName(typeof(TestServices).Assembly.Location);

        /// <summary>
        /// The web services stand-in, on a free port of 127.0.0.1; the program reaches it as its
        /// HTTP proxy, as the start command sets it.
        /// </summary>
        public static readonly WebServicesServer WebServices = new WebServicesServer(TestDirectory);

        /// <summary>
        /// The program starts on one UI thread with a message loop, as Program.Main does; the
        /// window tests run there too.
        /// </summary>
        static TestServices()
        {
            var ready = new ManualResetEventSlim();
            SynchronizationContext context = null;
            var thread = new Thread(() =>
            {
                using (var control = new Control())
                {
                    control.CreateControl();
                    context = SynchronizationContext.Current;
                    ready.Set();
                    Application.Run();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            UiContext = context;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", WebServices.Start());
            OnUiThread(() => new AppInitializer().Init());
        }

        public static void OnUiThread(Action action)
        {
            Exception error = null;
            UiContext.Send(_ =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            }, null);
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// On the UI thread: handles window messages until the condition holds or the seconds pass.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 10)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(seconds)) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Runs a request of the program's IDataRequestHandler and waits for its answer.
        /// </summary>
        public static Exception Call(Action<Action<Exception>> begin)
        {
            Exception result = null;
            var done = new ManualResetEventSlim();
            begin(e => { result = e; done.Set(); });
            if (!done.Wait(TimeSpan.FromSeconds(20))) throw new TimeoutException();
            return result;
        }

        /// <summary>
        /// On the UI thread: answers every message box and dialog the program shows (OK unless told
        /// otherwise) and keeps its caption and text ("Ошибка: ..."), until the returned timer is stopped.
        /// </summary>
        public static System.Windows.Forms.Timer CloseMessageBoxes(List<string> shown, DialogResult answer = DialogResult.OK)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    var text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box)
                        ?? (box as AldeLia.Forms.BookLicenseExpiredForm)?.lbText.Text;
                    shown.Add(box.Text + ": " + text);
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Runs body on the UI thread with the program's main window shown, as Program.Main shows
        /// it; afterwards the indexing it started has ended, the window is closed (leaving its
        /// screen) and its statistics sender is stopped.
        /// </summary>
        public static void WithMainForm(Action<IWebViewHandler, IUiHandler> body)
        {
            OnUiThread(() =>
            {
                using (var form = new MainForm())
                {
                    try
                    {
                        form.Show();
                        body(Resolve<IWebViewHandler>(), Resolve<IUiHandler>());
                    }
                    finally
                    {
                        WaitFor(() => !Resolve<IBooksIndexationService>().IsServiceRunning);
                        form.Close();
                        Resolve<IStatisticsDispatcherService>().Stop();
                    }
                }
            });
        }

        /// <summary>
        /// Registers the user with the stand-in (once) and signs in through the program.
        /// </summary>
        public static void SignIn(string login)
        {
            var requests = Resolve<IDataRequestHandler>();
            if (WebServices.FindUser(login) == null)
            {
                Assert.Null(Call(done => requests.BeginRegisterUser(login, login + "@school.example", "Ольга", "Смирнова", "", "secret", -1, done)));
            }
            Assert.Null(Call(done => requests.BeginAuthentification(login, "secret", done)));
        }

        /// <summary>
        /// Indexes the catalogue and the stored books, as the program does, and waits for the end.
        /// </summary>
        public static void StartIndexing()
        {
            var indexation = Resolve<IBooksIndexationService>();
            var done = new ManualResetEventSlim();
            using (indexation.EventsObservable.Where(e => e.State == BooksIndexationServiceStates.idle).Subscribe(_ => done.Set()))
            {
                indexation.Start();
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            }
        }

        public static T Resolve<T>() where T : class
        {
            return TinyIoCContainer.Current.Resolve<T>();
        }

        /// <summary>
        /// Zips the sample book folder (stubs/WebServices/books/sample-book) into a book file.
        /// </summary>
        public static void MakeSampleBook(string bookPath)
        {
            var source = Path.Combine(TestDirectory, "books", "sample-book");
            Directory.CreateDirectory(Path.GetDirectoryName(bookPath));
            File.Delete(bookPath);
            ZipFile.CreateFromDirectory(source, bookPath);
        }
    }
}
