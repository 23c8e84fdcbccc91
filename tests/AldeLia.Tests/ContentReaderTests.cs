/*
 * Drives the program's shared content reader handler against a small sample book of five spine
 * items: table of contents at position 0 and page1 to page4 at positions 1 to 4. The constructor
 * makes sure the book file is stored and indexed and sets the current user. It then subscribes to
 * OnNavigate and prepares the course, so every test starts with the book open. The handler is
 * resolved from the container and keeps its position, state and subscribers between test
 * instances. Each test therefore sets the spine position it starts from, and the license test puts
 * the first-opened date back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using IxveTec.Exceptions;
using IxveTec.Handlers;
using IxveTec.Models.Data;
using IxveTec.Providers;
using IxveTec.Services.Indexers;
using Xunit;

namespace AldeLia.Tests
{
    public class ContentReaderTests : IDisposable
    {
        /// <summary>
        /// The course the indexed sample book is found under; ReadingTests uses the same value.
        /// </summary>
        private const string CourseId = "3f1c9a52-7d4e-4b8a-9c61-2a5e8f0d1b01";

        /// <summary>
        /// A shared instance, so a position left by one test is still current in the next unless
        /// set again.
        /// </summary>
        private readonly IContentReaderHandler Reader = TestServices.Resolve<IContentReaderHandler>();
        /// <summary>
        /// Last URL reported by OnNavigate; null until the handler first navigates.
        /// </summary>
        private string NavigatedTo;

        /// <summary>
        /// The sample book stored and indexed, signed in as a test user, then opened by course.
        /// </summary>
        public ContentReaderTests()
        {
            var storage = TestServices.Resolve<IFileSystemStorage>();
            var bookPath = Path.Combine(storage.GetSectionPath(FileSystemCacheSection.bookStorage, ""), "reader-sample.zip");
            // The book is zipped and indexed only when its file is missing, so later constructors
            // reuse the stored copy; Wait blocks until indexing has finished.
            if (!File.Exists(bookPath))
            {
                TestServices.MakeSampleBook(bookPath);
                TestServices.Resolve<IBookStorageIndexer>().IndexFileStorageBooksAsync(CancellationToken.None, null, false).Wait();
            }
            // The user id set here is the one the bookmark list is later read for.
            TestServices.Resolve<IAccountManager>().CurrentUser = new UserModel { Id = "user-1", Email = "reader@school.example", UserLogin = "reader" };
            // Subscribed before PrepareContent, so a navigation raised while the book opens is
            // already caught.
            Reader.OnNavigate += OnNavigate;
            Reader.PrepareContent(new PrepareContentData { CourseId = CourseId });
        }

        private void OnNavigate(string url)
        {
            NavigatedTo = url;
        }

        /// <summary>
        /// The handler is the program's one instance: the reader screen keeps its own subscriber.
        /// </summary>
        public void Dispose()
        {
            // Without this the shared handler would keep calling into every earlier test instance.
            Reader.OnNavigate -= OnNavigate;
        }

        [Fact]
        public void OpeningBookGivesSpineTitleAndNavigation()
        {
            // Five spine items: table of contents plus four pages.
            Assert.Equal(5, Reader.SpineItemsCount);
            Assert.Equal("Родная природа", Reader.CurrentBookName);

            // Setting the position navigates at once; the reported value is a file on disk, so its
            // ending is built with the platform separator.
            Reader.CurrentSpinePosition = 0;
            Assert.EndsWith(Path.Combine("OEBPS", "toc.xhtml"), NavigatedTo);
            Assert.True(File.Exists(NavigatedTo));

            // Two steps from 0 reach position 2, page2.
            Reader.NavigateSpineNext();
            Reader.NavigateSpineNext();
            Assert.EndsWith("page2.xhtml", NavigatedTo);
            Assert.Equal("Зима", Reader.CurrentPageTitle);
            // One step back from 2 lands on page1 at position 1.
            Reader.NavigateSpinePrevious();
            Assert.EndsWith("page1.xhtml", NavigatedTo);
            Assert.Equal(1, Reader.CurrentSpinePosition);

            // The table of contents is spine position 0, whatever page was shown before.
            Reader.NavigateToTableOfContents();
            Assert.Equal(0, Reader.CurrentSpinePosition);
            Reader.NavigateToPageMarker("3");
            Assert.EndsWith("page3.xhtml", NavigatedTo);
        }

        [Fact]
        public void StateSavedOnPageIsRestoredOnReopen()
        {
            // Position 2 with scroll 120 is saved, then the position is moved to 0, so a restored
            // 2 can only come from the saved state.
            Reader.CurrentSpinePosition = 2;
            Reader.CurrentVerticalScroll = 120;
            Reader.SaveState();
            Reader.CurrentSpinePosition = 0;

            // Preparing the same course again reads back the saved page and scroll.
            Reader.PrepareContent(new PrepareContentData { CourseId = CourseId });

            Assert.Equal(2, Reader.CurrentSpinePosition);
            Assert.EndsWith("page2.xhtml", Reader.CurrentContentPath);
            Assert.Equal(120, Reader.CurrentVerticalScroll);
        }

        [Fact]
        public void BookmarkShowsOnItsPageAndIsRemoved()
        {
            // The bookmark belongs to spine position 3; IsPageHasBookmark follows whichever page
            // is current.
            Reader.CurrentSpinePosition = 3;
            Reader.AddBookmark("Про весну");
            Assert.True(Reader.IsPageHasBookmark);
            Reader.CurrentSpinePosition = 1;
            Assert.False(Reader.IsPageHasBookmark);

            // The stored bookmark takes its page title from page 3, not from the text passed to
            // AddBookmark; Single holds only because the test removes its bookmark at the end.
            Assert.Equal("Весна", TestServices.Resolve<IBookStorage>().GetBookmarksList(CourseId, "user-1").Single().PageTitle);

            Reader.CurrentSpinePosition = 3;
            // Removes the bookmark of the page now current, which is position 3 again.
            Reader.RemoveCurrentBookmark();
            Assert.False(Reader.IsPageHasBookmark);
            Assert.Empty(TestServices.Resolve<IBookStorage>().GetBookmarksList(CourseId, "user-1"));
        }

        /// <summary>
        /// A diary task opens its page (by content file or epub id) when the reader screen restores
        /// the state, and the page is asked to scroll to the task once.
        /// </summary>
        [Fact]
        public void TaskOpensItsPageAndScrollsToTask()
        {
            // State saved at position 1 shows that the task's content file wins over the saved
            // page when RestoreState runs.
            Reader.CurrentSpinePosition = 1;
            Reader.SaveState();
            string scrolledTo = null;
            Action<string> onScroll = id => scrolledTo = id;
            Reader.OnScrollToDataTestLink += onScroll;

            Reader.PrepareContent(new PrepareContentData { CourseId = CourseId, ContentFileId = "OEBPS/page4.xhtml", TargetDataTestId = "task-seasons" });
            Reader.RestoreState();
            // Reports the current page as loaded, with its file URI as the page would give it;
            // this is what triggers the scroll request.
            Reader.OnDocumentReadyEvent(new Uri(Reader.CurrentContentPath).AbsoluteUri);
            // Detached before the asserts so later tests never write into this local.
            Reader.OnScrollToDataTestLink -= onScroll;

            Assert.Equal(4, Reader.CurrentSpinePosition);
            Assert.EndsWith("page4.xhtml", Reader.CurrentContentPath);
            Assert.Equal("task-seasons", scrolledTo);

            // A task given by its epub id opens that page, also where the id has capitals ("Toc").
            Reader.PrepareContent(new PrepareContentData { CourseId = CourseId, EpubId = "Toc" });
            // The epub id "Toc" resolves to spine position 0.
            Assert.Equal(0, Reader.CurrentSpinePosition);
        }

        /// <summary>
        /// Sets the search text, starts the search and blocks up to ten seconds for its callback,
        /// which may run on another thread. The result is true when a match was found and the
        /// reader moved to it; an assert fails if no callback arrives.
        /// </summary>
        private bool Search(string text, TextSearchDirection direction)
        {
            bool? result = null;
            var done = new ManualResetEventSlim();
            Reader.SetSearchParams(text);
            Reader.BeginSearch(found => { result = found; done.Set(); }, direction);
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            return result.Value;
        }

        [Fact]
        public void SearchFindsLaterPageAndReportsAbsentWord()
        {
            // Searching forward from position 0 finds the word first on page 3.
            Reader.CurrentSpinePosition = 0;
            Assert.True(Search("подснежники", TextSearchDirection.forwardFromCurrent));
            Assert.Equal(3, Reader.CurrentSpinePosition);
            Assert.EndsWith("page3.xhtml", NavigatedTo);

            // Backward from the page before the current one: from 3 the search starts at 2 and
            // finds the word there.
            Assert.True(Search("снег", TextSearchDirection.backwardFromPrevious));
            Assert.Equal(2, Reader.CurrentSpinePosition);

            // A word in no page gives false and leaves the position at 2.
            Assert.False(Search("метель", TextSearchDirection.forwardFromCurrent));
            Assert.Equal(2, Reader.CurrentSpinePosition);
        }

        [Fact]
        public void BookFirstOpenedThirtyDaysAgoNeedsLicense()
        {
            // The license limit falls between 29 and 30 days after first opening: 30 throws with a
            // store link, 29 opens.
            var storage = TestServices.Resolve<IBookStorage>();
            var extra = storage.GetBookExtra(CourseId);
            extra.FirstOpenedDate = DateTime.Now.AddDays(-30);
            storage.StoreBookExtra(extra);
            try
            {
                var e = Assert.Throws<BookLicenseExpiredException>(() => Reader.PrepareContent(new PrepareContentData { CourseId = CourseId }));
                Assert.False(string.IsNullOrEmpty(e.BookStoreUrl));

                extra.FirstOpenedDate = DateTime.Now.AddDays(-29);
                storage.StoreBookExtra(extra);
                Reader.PrepareContent(new PrepareContentData { CourseId = CourseId });
            }
            finally
            {
                // Reset to now so the other tests, which open the same book, are not stopped by an
                // expired license.
                extra.FirstOpenedDate = DateTime.Now;
                storage.StoreBookExtra(extra);
            }
        }
    }
}
