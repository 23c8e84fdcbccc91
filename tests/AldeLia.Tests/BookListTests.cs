/*
 * Tests the bookshelf end to end: the shelf page's listing and search, downloading and resuming a
 * book, delete mode, stopping the indexation service, list ordering with the briefcase mark, and
 * adding book files from disk. xUnit builds a new instance per test, so the constructor signs in
 * and reindexes before each one. Downloads go through the Download helper, which blocks until the
 * downloader reports an error or a finished state. Book files in storage outlive a test:
 * StoreSecondBook downloads the second course only when its file is missing, and tests that remove
 * files reindex afterwards. To make list queries fail, some tests open their own index connection
 * and hold an exclusive transaction on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using AldeLia.Configuration;
using AldeLia.Handlers;
using AldeLia.Services;
using AldeLia.Utils;
using IxveTec.Database;
using IxveTec.Handlers;
using IxveTec.Interactors.Briefcase;
using IxveTec.Models.Data.Queries;
using IxveTec.Models.Events;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Services.Background;
using IxveTec.Services.Background.Impl;
using IxveTec.Services.Indexers;
using IxveTec.Services.Content;
using Xunit;

namespace AldeLia.Tests
{
    public class BookListTests
    {
        /// <summary>
        /// Two course ids from the indexed catalogue; most download and delete tests work on the
        /// second.
        /// </summary>
        private const string SampleCourseId = "3f1c9a52-7d4e-4b8a-9c61-2a5e8f0d1b01";
        private const string SecondCourseId = "8c2d4e6f-1a3b-4c5d-9e7f-0a1b2c3d4e02";

        private readonly IFileSystemStorage Storage = TestServices.Resolve<IFileSystemStorage>();
        private readonly IBookIndexRepository Index = TestServices.Resolve<IBookIndexRepository>();

        /// <summary>
        /// Signed in, with the catalogue of the stand-in indexed.
        /// </summary>
        public BookListTests()
        {
            // Every test starts signed in as "reader" with the index rebuilt from the current
            // storage contents.
            TestServices.SignIn("reader");
            TestServices.StartIndexing();
        }

        /// <summary>
        /// The last list query has ended ("Загрузка…" hidden): the controller drops a request made
        /// while one runs.
        /// </summary>
        private static bool IsIdle(IWebViewHandler webView) => webView.GetElementById("loading").Style.Contains("none");

        /// <summary>
        /// A stored book lives in the root of the bookStorage section as "&lt;courseId&gt;.entry",
        /// e.g. SecondCourseId + ".entry".
        /// </summary>
        private string StoredBookPath(string courseId) => Path.Combine(Storage.GetSectionPath(FileSystemCacheSection.bookStorage, ""), courseId + ".entry");

        /// <summary>
        /// Downloads through the program's downloader and waits for the event that ends it.
        /// </summary>
        private BookDownloaderServiceEventArgs Download(string courseId, Action<BookDownloaderServiceEventArgs> onProgress = null)
        {
            var downloader = TestServices.Resolve<IBookDownloaderService>();
            BookDownloaderServiceEventArgs end = null;
            var done = new ManualResetEventSlim();
            // Disposing the subscription at the end of the using keeps this handler from seeing a
            // later test's download events.
            using (downloader.EventsObservable.Subscribe(e =>
            {
                // Progress events are forwarded so the caller can act mid-download, as the cancel
                // test does.
                if (e.Type == BookDownloaderServiceEventTypeEnum.onProgress) onProgress?.Invoke(e);
                // Either an error event or a finished state ends the wait, and that event is what
                // the helper returns.
                if (e.Type == BookDownloaderServiceEventTypeEnum.onError || e.State == BookDownloaderServiceStatesEnum.finished)
                {
                    end = e;
                    done.Set();
                }
            }))
            {
                downloader.StartBookDownload(courseId);
                // The download must end within 20 s or the test fails here.
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            }
            // The end event can come before the service stops running; waiting up to 10 s for that
            // lets the next download or file change meet an idle service.
            Assert.True(SpinWait.SpinUntil(() => !downloader.IsServiceRunning, 10000));
            return end;
        }

        /// <summary>
        /// The shelf page lists the catalogue with covers; its search narrows the list and an empty
        /// search brings it back, also after a failed query.
        /// </summary>
        [Fact]
        public void ShelfPageShowsCatalogueWithCoversAndSearches()
        {
            TestServices.WithMainForm((webView, uiHandler) =>
            {
                // Returns null when the book is not in the current list, which the search checks
                // below rely on.
                Func<string, System.Windows.Forms.HtmlElement> item = courseId => webView.GetElementById("bookitem-" + courseId);
                Func<bool> idle = () => IsIdle(webView);
                Assert.True(TestServices.WaitFor(() => item(SampleCourseId) != null && item(SecondCourseId) != null && idle()));
                // The second course's cover must be rendered inline as a base64 JPEG data URI on
                // its image element.
                Assert.True(TestServices.WaitFor(() => item(SecondCourseId).GetElementsByTagName("image")[0].GetAttribute("src").StartsWith("data:image/jpeg;base64,")));

                // A query that fails (the index database locked) ends the wait like one that answers.
                using (var locked = TestServices.Resolve<IAppBookStorageIndexDatabaseProvider>().GetConnection())
                {
                    // The exclusive transaction holds the index locked until the connection is
                    // disposed at the end of the using, so the search query fails meanwhile.
                    locked.Execute("BEGIN EXCLUSIVE");
                    webView.GetElementById("search").SetAttribute("value", "загадки");
                    webView.GetElementById("btn-search").RaiseEvent("onclick");
                    Assert.True(TestServices.WaitFor(idle));
                }
                // The failed search leaves the earlier list on the page.
                Assert.NotNull(item(SampleCourseId));

                webView.GetElementById("search").SetAttribute("value", "пословицы");
                webView.GetElementById("btn-search").RaiseEvent("onclick");
                // Only the second book, titled "Загадки и пословицы", matches, so the first item
                // must disappear.
                Assert.True(TestServices.WaitFor(() => item(SampleCourseId) == null && item(SecondCourseId) != null && idle()));

                webView.GetElementById("search").SetAttribute("value", "");
                webView.GetElementById("btn-search").RaiseEvent("onclick");
                // An empty search brings back the whole catalogue.
                Assert.True(TestServices.WaitFor(() => item(SampleCourseId) != null && item(SecondCourseId) != null && idle()));
            });
        }

        [Fact]
        public void DownloadLandsAsStoredBookAndCancelLeavesResumablePartialFile()
        {
            // Removing the stored file makes the download start from nothing.
            File.Delete(StoredBookPath(SecondCourseId));
            var downloader = TestServices.Resolve<IBookDownloaderService>();
            // The partial download sits beside the stored books as "~<courseId>.tempdownload".
            var partialPath = Path.Combine(Storage.GetSectionPath(FileSystemCacheSection.bookStorage, ""), "~" + SecondCourseId + ".tempdownload");

            var boxes = new List<string>();
            System.Windows.Forms.Timer closer = null;
            // A WinForms timer fires only on a thread with a message loop, so it is created on the
            // UI thread; it closes any message box the cancel raises and records its text in
            // boxes.
            TestServices.OnUiThread(() => closer = TestServices.CloseMessageBoxes(boxes));
            // Stopping on the first progress event with bytes received makes sure some data was
            // written before the cancel.
            var cancelled = Download(SecondCourseId, e => { if (e.CurrentBytes > 0) downloader.Stop(); });
            TestServices.OnUiThread(() => closer.Stop());
            // A cancel ends with an error event that carries BookDownloadingTerminatedException.
            Assert.IsType<IxveTec.BookDownloadingTerminatedException>(cancelled.Exception);
            var partialLength = new FileInfo(partialPath).Length;

            // The next download of the same course resumes, and when it finishes the partial file
            // is gone.
            var finished = Download(SecondCourseId);
            Assert.Equal(BookDownloaderServiceStatesEnum.finished, finished.State);
            Assert.False(File.Exists(partialPath));
            var archiveLength = new FileInfo(StoredBookPath(SecondCourseId)).Length;
            // The partial file must be neither empty nor whole: for a 1000-byte archive its length
            // must fall between 1 and 999.
            Assert.InRange(partialLength, 1, archiveLength - 1);

            // Reindexing picks up the new file, and its row takes the title from the book's
            // contents.
            TestServices.StartIndexing();
            var row = Index.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem).Single(x => x.BookFileName == SecondCourseId + ".entry");
            Assert.Equal("Загадки и пословицы", row.Title);
        }

        private void StoreSecondBook()
        {
            // Skips the download when an earlier test left the file in place.
            if (!File.Exists(StoredBookPath(SecondCourseId)))
            {
                Download(SecondCourseId);
                TestServices.StartIndexing();
            }
        }

        /// <summary>
        /// More → "Удалить книгу", a click on the stored book and "OK" delete its file and index
        /// row; the mode ends with that click, so the next click downloads the book again, and the
        /// finished download shows it as stored even when no list query can answer (index locked).
        /// </summary>
        [Fact]
        public void DeleteModeRemovesTheClickedBookOnce()
        {
            StoreSecondBook();
            TestServices.WithMainForm((webView, uiHandler) =>
            {
                // data-state shows whether the item is stored ("localFile") or can be downloaded
                // ("readyToDownload").
                Func<string> state = () => webView.GetElementById("bookitem-" + SecondCourseId)?.GetAttribute("data-state");
                Func<bool> idle = () => IsIdle(webView);
                // The click goes to the item's first div, the element whose handler opens, deletes
                // or downloads the book.
                Action click = () => webView.GetElementById("bookitem-" + SecondCourseId).GetElementsByTagName("div")[0].RaiseEvent("onclick");
                Assert.True(TestServices.WaitFor(() => state() == "localFile" && idle()));
                var boxes = new List<string>();
                // Already on the UI thread inside WithMainForm, so the timer is created directly;
                // it must end having closed exactly one box.
                var closer = TestServices.CloseMessageBoxes(boxes);

                // The menu action id switches the shelf into delete mode for the next book click.
                TestServices.Resolve<IAppMenu>().OnMoreMenuAction("MMI_BOOKSHELF_ON_MENU_DELETE_BOOK_CLICK");
                // The test expects this click to show exactly one box, the one the timer closes.
                click();
                Assert.True(TestServices.WaitFor(() => state() == "readyToDownload" && idle()));
                Assert.False(File.Exists(StoredBookPath(SecondCourseId)));
                Assert.DoesNotContain(Index.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem), x => x.CourseId == SecondCourseId);

                var receiving = false;
                // Any event reporting received bytes proves the second click started a new
                // download rather than another delete.
                using (TestServices.Resolve<IBookDownloaderService>().EventsObservable.Subscribe(e => receiving |= e.CurrentBytes > 0))
                {
                    click();
                    Assert.True(TestServices.WaitFor(() => receiving, 20));
                }
                using (var locked = TestServices.Resolve<IAppBookStorageIndexDatabaseProvider>().GetConnection())
                {
                    // With the index locked no list query can answer, so the item must turn
                    // "localFile" from the finished download alone.
                    locked.Execute("BEGIN EXCLUSIVE");
                    Assert.True(TestServices.WaitFor(() => state() == "localFile", 20));
                }
                // After the lock is released the list query must finish as well.
                Assert.True(TestServices.WaitFor(idle));
                closer.Stop();
                Assert.Single(boxes);
            });
        }

        /// <summary>
        /// Disposing the service while it indexes lets the run end.
        /// </summary>
        [Fact]
        public void IndexationDisposedWhileRunningEndsItsRun()
        {
            // A separate instance built from the shared parts, so disposing it leaves the resolved
            // service untouched.
            var indexation = new BooksIndexationService(TestServices.Resolve<ILog>(), TestServices.Resolve<IBookStorageIndexer>(), TestServices.Resolve<IBookCoversIndexer>());
            indexation.Start();
            indexation.Dispose();
            // Dispose must let the running pass end within 20 s rather than leave IsServiceRunning
            // true.
            Assert.True(SpinWait.SpinUntil(() => !indexation.IsServiceRunning, 20000));
        }

        [Fact]
        public void ListPutsStoredBooksFirstAndMarksBriefcase()
        {
            StoreSecondBook();
            var repository = TestServices.Resolve<IBookshelfRepository>();
            // Wait blocks for the query's result, the list.
            var list = repository.Find(new BookshelfRepositorySearchQuery(), true).Wait();
            var stored = list.First(x => x.CourseId == SecondCourseId);
            Assert.True(stored.IsInBookStorage);
            // The stored book must come first in the list.
            Assert.Equal(0, list.IndexOf(stored));

            var useCase = TestServices.Resolve<SetToBriefcaseUseCase>();
            var marked = new ManualResetEventSlim();
            // The test waits on the third callback, so the mark must be saved before the list is
            // queried again.
            useCase.Execute(new SetToBriefcaseUseCase.Params { CourseId = SecondCourseId, Title = stored.Name, Enabled = true }, _ => { }, marked.Set);
            Assert.True(marked.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(repository.Find(new BookshelfRepositorySearchQuery(), true).Wait().Single(x => x.CourseId == SecondCourseId).IsInFavorites);
        }

        [Fact]
        public void AddedBookFilesAreCopiedAndIndexed()
        {
            var source = Path.Combine(Path.GetTempPath(), "added-" + Guid.NewGuid().ToString("N") + ".zip");
            TestServices.MakeSampleBook(source);
            var notBook = Path.ChangeExtension(source, ".txt");
            File.WriteAllText(notBook, "не книга");
            var done = new ManualResetEventSlim();
            var indexation = TestServices.Resolve<IBooksIndexationService>();
            // Subscribing before the copy starts keeps the idle event that follows the copy from
            // being missed.
            using (indexation.EventsObservable.Where(e => e.State == BooksIndexationServiceStates.idle).Subscribe(_ => done.Set()))
            {
                // Both files are handed to the copy; only the zip is a book.
                Assert.Null(TestServices.Call(callback => BookStorageHelper.BeginCopyContentIntoStorage(
                    TestServices.Resolve<IWinAppConfiguration>().AppDocumentsDir, new[] { source, notBook }, callback)));
                Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            }

            var rows = Index.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem);
            // The copy keeps its file name, and its index row carries the sample book's course id.
            Assert.Contains(rows, x => x.BookFileName == Path.GetFileName(source) && x.CourseId == SampleCourseId);
            // The text file must not get an index row.
            Assert.DoesNotContain(rows, x => x.BookFileName == Path.GetFileName(notBook));
            var copy = Path.Combine(Storage.GetSectionPath(FileSystemCacheSection.bookStorage, ""), Path.GetFileName(source));
            Assert.True(File.Exists(copy));
            // Removing the copies and reindexing must drop the row, so the catalogue is as it was
            // for later tests.
            File.Delete(copy);
            File.Delete(Path.ChangeExtension(copy, ".txt"));
            TestServices.StartIndexing();
            Assert.DoesNotContain(Index.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem), x => x.BookFileName == Path.GetFileName(source));
        }
    }
}
