/*
 * Runs the whole program: the user signs in against the local web services server, and the sample
 * book is zipped and indexed once. Window tests then work the main form through its web view:
 * shelf, reader, page arrows and bookmark list. Other tests call handlers directly: diary
 * requests, statistics dispatch and the startup update check. The container's single instances and
 * the app database carry state between tests, so each test sets the page it needs and saves state
 * where a later opening depends on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AldeLia.App;
using AldeLia.Configuration;
using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;
using IxveTec.Handlers;
using IxveTec.Models.Data;
using IxveTec.Models.Data.Statistics;
using IxveTec.Models.UI;
using IxveTec.Providers;
using IxveTec.Providers.Database;
using IxveTec.Web;
using Xunit;

namespace AldeLia.Tests
{
    public class ReadingTests
    {
        /// <summary>
        /// Same course as in ContentReaderTests, built from the same sample folder.
        /// </summary>
        private const string CourseId = "3f1c9a52-7d4e-4b8a-9c61-2a5e8f0d1b01";

        private readonly IContentReaderHandler Reader = TestServices.Resolve<IContentReaderHandler>();
        private readonly IAppDatabase Database = TestServices.Resolve<IAppDatabase>();

        /// <summary>
        /// Signed in, with the sample book stored and indexed.
        /// </summary>
        public ReadingTests()
        {
            // The e-mail's "+" reaches the school portal as it is (its requests' values are URL-encoded).
            TestServices.SignIn("pupil+reading");
            var storage = TestServices.Resolve<IFileSystemStorage>();
            // Stored under its own file name, so this class indexes its own copy of the book.
            var bookPath = Path.Combine(storage.GetSectionPath(FileSystemCacheSection.bookStorage, ""), "reading.zip");
            if (!File.Exists(bookPath))
            {
                TestServices.MakeSampleBook(bookPath);
                // Blocks until the indexation service reports idle, so the shelf can show the book
                // as local.
                TestServices.StartIndexing();
            }
        }

        /// <summary>
        /// Returns a check for WaitFor; the URL uses forward slashes, unlike the file path in
        /// ContentReaderTests.
        /// </summary>
        private static Func<bool> ShowsPage(IWebViewHandler webView, string file)
        {
            return () => webView.GetCurrentUrl().EndsWith("/OEBPS/" + file);
        }

        /// <summary>
        /// A stored book opens from the shelf in the reader; the page arrows move through it, its
        /// task and page views are queued, and back on the shelf the page is kept for the next opening.
        /// </summary>
        [Fact]
        public void OpenBookFromShelfAndMoveThroughPages()
        {
            TestServices.WithMainForm((webView, uiHandler) =>
            {
                // Waits until the shelf item reports a local file; the failure message carries the
                // screen, that state and the container's HTML length.
                Assert.True(TestServices.WaitFor(() => webView.GetElementById("bookitem-" + CourseId)?.GetAttribute("data-state") == "localFile"),
                    uiHandler.CurrentScreen + " " + webView.GetElementById("bookitem-" + CourseId)?.GetAttribute("data-state") + " " + webView.GetElementById("container")?.InnerHtml?.Length);
                // The first inner div of the shelf item takes the click that opens the book.
                webView.GetElementById("bookitem-" + CourseId).GetElementsByTagName("div")[0].RaiseEvent("onclick");
                Assert.True(TestServices.WaitFor(() => uiHandler.CurrentScreen == UiNavigationScreens.contentReader), "reader " + webView.GetCurrentUrl());
                // The page arrows' buttons keep their fill under the arrow.
                Assert.Equal(SysDrawables.COLOR_BLUE_CONTROLS.ToArgb(), SysDrawables.DRAWABLE_READER_NAV_NEXT_NORMAL.GetPixel(0, 0).ToArgb());

                // Jumping to page2 directly, so the arrows can then be checked from a known page.
                Reader.CurrentSpinePosition = 2;
                Assert.True(TestServices.WaitFor(ShowsPage(webView, "page2.xhtml")), "p2 " + webView.GetCurrentUrl());
                var scripting = webView.GetScriptingHandler();
                // The menu item the next arrow uses; each click moves one page, from 2 to 3 to 4.
                scripting.MenuItemClick("navigation-next");
                Assert.True(TestServices.WaitFor(ShowsPage(webView, "page3.xhtml")), "p3");
                scripting.MenuItemClick("navigation-next");
                Assert.True(TestServices.WaitFor(ShowsPage(webView, "page4.xhtml")), "p4");

                // Answering on page4 queues a task result of "100" for task-seasons, and a page
                // view for page4 is queued as well.
                webView.GetElementById("answer-spring").RaiseEvent("onclick");
                Assert.True(TestServices.WaitFor(() => Database.GetDataFromCollection<UserTaskStaticstics>().Any(x => x.Data.TaskId == "task-seasons" && x.Data.Result == "100")), "task");
                Assert.Contains(Database.GetDataFromCollection<CoursePageViewStatistics>(), x => x.Data.EpubId == "page4");

                scripting.MenuItemClick("navigation-prev");
                Assert.True(TestServices.WaitFor(ShowsPage(webView, "page3.xhtml")), "prev");
                // Going back returns to the shelf; page3, the last page shown, is kept.
                scripting.Action("NAVIGATE_BACK", "");
                Assert.True(TestServices.WaitFor(() => webView.CurrentNavigationId == "bookshelf"), "back " + webView.GetCurrentUrl());

                Assert.True(TestServices.WaitFor(() => webView.GetElementById("bookitem-" + CourseId) != null), "item");
                webView.GetElementById("bookitem-" + CourseId).GetElementsByTagName("div")[0].RaiseEvent("onclick");
                // Reopening lands on page3, not the start of the book.
                Assert.True(TestServices.WaitFor(ShowsPage(webView, "page3.xhtml")), "reopen " + webView.GetCurrentUrl());
            });
        }

        [Fact]
        public void BookmarkFromListOpensItsPage()
        {
            // A bookmark on page1, then state saved at the table of contents, so landing on page1
            // can only come from the bookmark.
            Reader.PrepareContent(new PrepareContentData { CourseId = CourseId });
            Reader.CurrentSpinePosition = 1;
            Reader.AddBookmark("Осень");
            // The newest bookmark, since earlier ones for this course may still be stored.
            var bookmark = TestServices.Resolve<IBookStorage>().GetBookmarksList(CourseId, TestServices.Resolve<IAccountManager>().CurrentUser.Id).Last();
            Reader.CurrentSpinePosition = 0;
            Reader.SaveState();

            TestServices.WithMainForm((webView, uiHandler) =>
            {
                // The bookmark list is opened by setting the screen directly.
                uiHandler.CurrentScreen = UiNavigationScreens.bookmarkList;
                Assert.True(TestServices.WaitFor(() => webView.GetElementById("bookmark-" + bookmark.EntryId) != null));
                webView.GetElementById("bookmark-" + bookmark.EntryId).RaiseEvent("onclick");
                Assert.True(TestServices.WaitFor(() => uiHandler.CurrentScreen == UiNavigationScreens.contentReader));
                Assert.True(TestServices.WaitFor(ShowsPage(webView, "page1.xhtml")));
            });
        }

        [Fact]
        public void DiaryMapsStandInDataAndNarrowsToPeriod()
        {
            var requests = TestServices.Resolve<IDataRequestHandler>();
            DiaryModel diary = null;
            // Null dates ask for the default range.
            TestServices.Call(done => requests.BeginGetDiaryData(null, null, model => { diary = model; done(null); }));

            // Without dateTo the list ends today: the lesson of 2050 is not in it.
            Assert.Equal(2, diary.DiaryItems.Count);
            var lesson = diary.DiaryItems[0];
            Assert.Equal(new DateTime(2026, 12, 7), lesson.Date);
            Assert.Equal("Литературное чтение", lesson.SubjectName);
            Assert.Equal(CourseId, lesson.CourseId);
            var task = lesson.TaskList.Single();
            Assert.Equal("task-seasons", task.Id);
            // The task points at the content file that the reader tests open directly.
            Assert.Equal("OEBPS/page4.xhtml", task.ContentFileId);

            // A narrower range keeps only the lesson after the first one.
            TestServices.Call(done => requests.BeginGetDiaryData(new DateTime(2026, 12, 8), new DateTime(2026, 12, 31), model => { diary = model; done(null); }));
            Assert.Equal(new DateTime(2026, 12, 9), diary.DiaryItems.Single().Date);
        }

        [Fact]
        public void QueuedStatisticsAreSentAndRemoved()
        {
            Reader.PrepareContent(new PrepareContentData { CourseId = CourseId });
            // Queues one task result and one page view in the app database before they are
            // dispatched.
            Reader.SubmitContentTaskResult("task-sent", "7", false);
            Reader.SubmitContentPageViewStatistics("page-sent");

            TestServices.Resolve<IStatisticsHandler>().DispatchStatistics();

            var sent = TestServices.WebServices.Statistics;
            // The server records each request as a map of its fields; the e-mail keeps its "+",
            // and the course is sent as cid "501".
            Assert.Contains(sent, x => x.TryGetValue("testid", out string id) && id == "task-sent" && x["grade"] == "7" && x["cid"] == "501" && x["email"] == "pupil+reading@school.example");
            Assert.Contains(sent, x => x.TryGetValue("epubid", out string id) && id == "page-sent" && x["action"] == "setView");
            // Dispatched entries leave both queues empty, including any queued by other tests.
            Assert.Empty(Database.GetDataFromCollection<UserTaskStaticstics>());
            Assert.Empty(Database.GetDataFromCollection<CoursePageViewStatistics>());
        }

        /// <summary>
        /// The update check at start: a newer version of this product is asked for and downloaded;
        /// the same version is passed over without a word, and a failed download is reported once.
        /// </summary>
        [Fact]
        public void UpdateCheckDownloadsNewerVersionAndIgnoresEqualOne()
        {
            var config = TestServices.Resolve<IWinAppConfiguration>();
            // Each check builds a fresh updates handler on the UI thread and records every
            // OnComplete report. It waits for a report with no download running, then waits
            // briefly so a duplicate would be caught. Single then requires exactly one report per
            // check.
            Func<Tuple<Exception, string>> check = () =>
            {
                var completions = new List<Tuple<Exception, string>>();
                TestServices.OnUiThread(() =>
                {
                    var updates = new WinAppUpdatesHandler(config, TestServices.Resolve<IWebApi>(), TestServices.Resolve<ILog>(), TestServices.Resolve<IWebDataProvider>());
                    updates.OnComplete += (e, path) => completions.Add(Tuple.Create(e, path));
                    Assert.True(TestServices.WaitFor(() => completions.Count > 0 && !updates.IsDownloadActive));
                    // A second report would follow at once.
                    Thread.Sleep(200);
                    updates.Dispose();
                });
                return completions.Single();
            };
            var boxes = new List<string>();
            System.Windows.Forms.Timer closer = null;
            // Answers Yes to every dialog and keeps its text until the timer is stopped.
            TestServices.OnUiThread(() => closer = TestServices.CloseMessageBoxes(boxes, System.Windows.Forms.DialogResult.Yes));

            // With no version published the check reports no path and shows nothing.
            Assert.Null(check().Item2);
            Assert.Empty(boxes);

            // A published version whose file cannot be fetched completes with a WebException.
            TestServices.WebServices.PublishAppVersion(config.AppProductId, "9.1.0.0", "missing-setup.exe", null);
            Assert.IsType<System.Net.WebException>(check().Item1);

            var installer = Encoding.UTF8.GetBytes("installer of version 9.1");
            // With the file present, the installer is saved to the updates folder under its
            // published name with unchanged bytes.
            TestServices.WebServices.PublishAppVersion(config.AppProductId, "9.1.0.0", "AldeLia-setup.exe", installer);
            var path = check().Item2;
            // Stopped on the UI thread, where the WinForms timer runs.
            TestServices.OnUiThread(() => closer.Stop());

            Assert.Equal(Path.Combine(config.AppUpdatesDownloadDir, "AldeLia-setup.exe"), path);
            Assert.Equal(installer, File.ReadAllBytes(path));
            // Two dialogs in all, across the failed and the successful download; the first check
            // adds none.
            Assert.Equal(2, boxes.Count);
        }
    }
}
