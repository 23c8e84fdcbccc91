/*
 * Drives the book reader. It checks a book's trial or activation state, unpacks the book through
 * the storage when needed, and keeps the open book, its spine page paths and the reading position.
 * PrepareContent is the entry point: it resolves the course from a bookmark or from the data, runs
 * IsBookReady or ExtractContent (both end in RestoreState, which loads CurrentBook and
 * SpinePaths), then applies a task's page. The navigation members move CurrentSpinePosition and
 * raise OnNavigate, while OnDocumentReadyEvent syncs the position back from the shown page.
 * SaveState and RestoreState persist the page path, index and scroll in the book's extra data.
 */
using System;
using IxveTec.Providers;
using IxveTec.Models.Data;
using IxveTec.Utils;
using System.Linq;
using IxveTec.Exceptions;
using IxveTec.Models.Data.Statistics;
using HtmlAgilityPack;
using IxveTec.Providers.Database;
using Newtonsoft.Json;
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;
using IxveTec.Configuration;
using IxveTec.Repositories;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace IxveTec.Handlers
{
    public class ContentReaderHandler : IContentReaderHandler
    {
        /// <summary>
        /// The count is in whole elapsed days, so a book first opened 30 days and 2 hours ago gives
        /// 30, which already ends the trial.
        /// </summary>
        public const int BOOK_TRIAL_PERIOD_DAYS = 30;

        private ILog Log;
        private IBookStorage BookStorage;
        private IFileSystemStorage FileSystemStorage;
        private IStatisticsHandler StatisticsHandler;
        private IAccountManager AccountManager;
        private IAppDatabase Database;
        private IBookIndexRepository BookIndex;
        private IAppConfiguration AppConfig;
        /// <summary>
        /// Empty means no book is open; RestoreState and SaveState then do nothing.
        /// </summary>
        private string _currentCourseId="";

        // Открытая книга и её страницы в порядке spine (полные пути распакованных файлов)
        private BookStorageItem CurrentBook;
        /// <summary>
        /// Entry i is the full unpacked path of spine item i. A spine item with no matching
        /// manifest item falls back to an empty href.
        /// </summary>
        private List<string> SpinePaths = new List<string>();
        /// <summary>
        /// Stays -1 until a page is known.
        /// </summary>
        private int _currentSpinePosition = -1;
        /// <summary>
        /// Set from a task and cleared after the page is asked to scroll to it, so the scroll
        /// happens once.
        /// </summary>
        private string _targetDataTestId = "";
        private string _searchText = "";
        /// <summary>
        /// Only the latest search's source is kept, so CancelTasks can stop it.
        /// </summary>
        private CancellationTokenSource SearchTokenSource;

        public ContentReaderHandler(ILog log,
            IBookStorage bookStorage,
            IFileSystemStorage fileSystemStorage,
            IStatisticsHandler statisticsHandler,
            IAccountManager accountManager,
            IAppDatabase appDatabase,
            IBookIndexRepository bookIndex,
            IAppConfiguration appConfig)
        {
            Log = log;
            BookStorage = bookStorage;
            FileSystemStorage = fileSystemStorage;
            StatisticsHandler = statisticsHandler;
            AccountManager = accountManager;
            Database = appDatabase;
            BookIndex = bookIndex;
            AppConfig = appConfig;
            CurrentContentPath = "";            
        }

        /// <summary>
        /// The store link of the book from the catalogue, or the default store.
        /// </summary>
        private BookLicenseExpiredException LicenseExpired(string courseId)
        {
            // Only catalogue entries from the web service are searched for a store link. A missing
            // entry or link falls back to the configured default store.
            var webItem = BookIndex.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.webService).FirstOrDefault(x => x.CourseId == courseId);
            return new BookLicenseExpiredException(webItem?.BookStoreUrl ?? AppConfig.BookStoreDefaultUrl);
        }

        /// <summary>
        /// Returns true only for a book with stored extra data that has no activation time and
        /// whose first opening lies at least BOOK_TRIAL_PERIOD_DAYS ago. As side effects, it
        /// records the activation time once the user's course list holds the course, and records
        /// the first opening time when it is missing. A book without extra data is never blocked
        /// here.
        /// </summary>
        private bool IsBookNeedsActivation(string courseId)
        {
            var bookExtra = BookStorage.GetBookExtra(courseId);
            if (bookExtra != null)
            {
                // ищем запись об активации данного курса
                if (AccountManager.CurrentUser!=null 
                    && AccountManager.CurrentUser.AvailableCoursesList!=null)
                {
                    if (!bookExtra.ActivationTime.HasValue && 
                        AccountManager.CurrentUser.AvailableCoursesList.ToList()
                        .Exists(x => x.CourseId == courseId))
                    {
                        // Recorded once; after that ActivationTime has a value and the trial check
                        // below is skipped for good.
                        bookExtra.ActivationTime = DateTime.Now;
                        BookStorage.StoreBookExtra(bookExtra);
                    }
                }

                // задаем первый момент открытия книжки
                if (!bookExtra.FirstOpenedDate.HasValue)
                {
                    bookExtra.FirstOpenedDate = DateTime.Now;
                    BookStorage.StoreBookExtra(bookExtra);
                }

                // если книжка не активирована (002, 004 , и т.д. - требуется покупка), но пора, вылетает исключение пробного периода
                if (!bookExtra.ActivationTime.HasValue)
                {
                    if ((DateTime.Now - bookExtra.FirstOpenedDate.Value).Days >= BOOK_TRIAL_PERIOD_DAYS)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Проверка готовности книги - распаковки, и т.д.
        /// </summary>
        /// <returns></returns>
        public bool IsBookReady(string id)
        {
            // Если это не учебник (тестовый), и он не активирован, просим обновить его, а не читать.
            if (IsBookNeedsActivation(id))
            {
                throw LicenseExpired(id);
            }

            // Only ready content makes this book current, and RestoreState then loads its spine
            // and last position. When the content is not ready, the current course is left as it
            // was.
            if (BookStorage.IsContentReady(id))
            {
                _currentCourseId = id;
                RestoreState();
                return true;
            }

            return false;
        }


        /// <summary>
        /// Распаковка всех данных книги
        /// </summary>
        private void ExtractContent(string id)
        {
            // Если это не учебник (тестовый), и он не активирован, просим обновить его, а не распаковывать
            if (IsBookNeedsActivation(id))
            {
                throw LicenseExpired(id);
            }

            BookStorageItem archiveItem = BookStorage.FindItemByCourseId(id);
            if (archiveItem == null)
            {
                // An unknown id throws rather than returning, so PrepareContent fails instead of
                // going on without a book.
                throw new Exception(string.Format("Книга с идентификатором {0} не обнаружена!", id));
            }
            else
            {
                // The content is unpacked before RestoreState, which tests whether the stored last
                // page file exists.
                BookStorage.PrepareContent(archiveItem);
                _currentCourseId = id;
                RestoreState();
            }
        }

        /// <summary>
        /// Установка состояния из закладки - раздела и смещения
        /// </summary>
        private void SetStateFromBookmark(BookmarkCollectionItem bookmark)
        {
            if (bookmark != null)
            {
                // The bookmark's page and scroll go into the book's extra data, where the later
                // RestoreState picks them up. With no stored extra data, the bookmark position is
                // not applied.
                var bookExtra = BookStorage.GetBookExtra(bookmark.CourseId);
                if (bookExtra != null)
                {
                    bookExtra.LastPage = bookmark.PageUrl;
                    bookExtra.VerticallScroll = bookmark.VerticalScroll;
                    BookStorage.StoreBookExtra(bookExtra);
                }
            }
        }

        /// <summary>
        /// Страница задания (файл содержимого, epub id или номер в spine) и цель прокрутки
        /// </summary>
        private void SetStateFromTask(PrepareContentData data)
        {
            // The content file href comes first, then the epub id, then the plain SpineIndex.
            // ContentFileId and EpubId must not be null; the callers pass empty strings. An index
            // outside 0..Count-1 leaves the stored page unchanged, but the scroll target below is
            // still taken.
            int index = data.SpineIndex;
            if (data.ContentFileId.Length > 0)
            {
                index = CurrentBook.GetSpineIndexByHref(data.ContentFileId);
            }
            else if (data.EpubId.Length > 0)
            {
                index = CurrentBook.GetSpineIndexByItemId(data.EpubId);
            }
            // Kept as the book's last page, since the reader screen restores the state when it opens.
            if (index >= 0 && index < SpinePaths.Count)
            {
                var bookExtra = GetOrCreateBookExtra();
                bookExtra.LastPage = SpinePaths[index];
                bookExtra.LastPageIndex = index;
                bookExtra.VerticallScroll = 0;
                BookStorage.StoreBookExtra(bookExtra);
                // Reloads the position from what was just stored, so memory and storage agree.
                RestoreState();
            }
            _targetDataTestId = data.TargetDataTestId;
        }

        [Obsolete]
        public void PrepareContent(PrepareContentData data, ContentPrepareMode mode)
        {
            // The mode is ignored.
            PrepareContent(data);
        }

        // Композитная подготовка контента. Вначале распаковка изданников
        public void PrepareContent(PrepareContentData data)
        {
            var courseId = data.CourseId;
            // A matching bookmark overrides data.CourseId.
            var bookmark = BookStorage.FindBookmarkByEntryId(data.BookmarkId);
            if (bookmark != null)
            {
                courseId = bookmark.CourseId;
                SetStateFromBookmark(bookmark);
            }

            // если не найдена запись ни по курсу, ни по закладке - игнорируем вызов.
            if (courseId.Length == 0)
            {
                // Data with neither a course nor a known bookmark does nothing and reports no
                // error.
                return;
            }

            // готовим контент
            if (!IsBookReady(courseId))
            {
                // Both branches end in RestoreState, so SetStateFromTask sees a loaded CurrentBook
                // and SpinePaths.
                ExtractContent(courseId);
            }
            SetStateFromTask(data);
        }

        /// <summary>
        /// Full path of the unpacked file of a manifest item.
        /// </summary>
        private string GetContentFilePath(string href)
        {
            // Pages live in the temp content section named after the current course, so
            // _currentCourseId must be set before this call.
            var section = FileSystemStorage.GetSectionPath(FileSystemCacheSection.tempContent, Providers.BookStorage.GetBookSectionName(_currentCourseId));
            return Path.Combine(section, TextFormatHelper.NormalizePathString(href));
        }

        /// <summary>
        /// The spine position of a page given by its path or file URL, or -1.
        /// </summary>
        private int FindSpineIndex(string url)
        {
            var path = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile ? uri.LocalPath : url;
            return SpinePaths.FindIndex(x => String.Equals(x, path, StringComparison.OrdinalIgnoreCase));
        }

        private BookStorageItemContentOpf.ManifestItem CurrentManifestItem
        {
            get
            {
                // Null when no page is current, which is why callers use ?. on it.
                if (_currentSpinePosition < 0 || _currentSpinePosition >= SpinePaths.Count) return null;
                var idref = CurrentBook.Content.SpineItems[_currentSpinePosition].idref;
                return CurrentBook.Content.ManifestItems.Find(x => x.Id == idref);
            }
        }

        private BookExtraData GetOrCreateBookExtra()
        {
            // Created lazily with LastPageIndex -1 and FirstOpenedDate set to now, and stored at
            // once so later reads find the same record.
            var bookExtra = BookStorage.GetBookExtra(_currentCourseId);
            if (bookExtra == null)
            {
                bookExtra = new BookExtraData
                {
                    CourseId = _currentCourseId,
                    Name = CurrentBookName,
                    Author = CurrentBook?.Config?.Author,
                    LastPageIndex = -1,
                    FirstOpenedDate = DateTime.Now
                };
                BookStorage.StoreBookExtra(bookExtra);
            }
            return bookExtra;
        }

        // Восстановить состояние
        public void RestoreState()
        {
            if (_currentCourseId.Length == 0) return;
            // The book and spine are reloaded only when the course changes; otherwise the cached
            // lists are reused.
            if (CurrentBook == null || CurrentBook.Config?.CourseId != _currentCourseId)
            {
                CurrentBook = BookStorage.FindItemByCourseId(_currentCourseId);
                SpinePaths = CurrentBook?.Content == null ? new List<string>() : CurrentBook.Content.SpineItems
                    .Select(spine => GetContentFilePath(CurrentBook.Content.ManifestItems.Find(x => x.Id == spine.idref)?.Href ?? ""))
                    .ToList();
            }
            var bookExtra = GetOrCreateBookExtra();
            var lastPage = bookExtra.LastPage ?? "";
            int index = FindSpineIndex(lastPage);
            // The stored path wins. When the path is not in the spine, the stored index is used as
            // long as it is below the page count. For example, index 3 in a 10-page spine gives
            // position 3.
            _currentSpinePosition = index >= 0 ? index : (bookExtra.LastPageIndex < SpinePaths.Count ? bookExtra.LastPageIndex : -1);
            // When the stored file does not exist, CurrentContentPath is empty even if a position
            // was found from the index.
            CurrentContentPath = File.Exists(lastPage) ? lastPage : "";
            CurrentVerticalScroll = bookExtra.VerticallScroll;
        }

        // Выполнить навигацию по запрошенному адресу (!полному!)
        public Action<string> OnNavigate { get; set; }

        public Action<ContentReaderPageViewDataModel> OnInitializeContentData { get; set; }

        public Action<string> OnScrollToDataTestLink { get; set; }

        public int SpineItemsCount { get { return SpinePaths.Count; } }

        // Получить текущий путь (полный)

        public string CurrentContentPath { get; set; }

        // получить текущий раздел
        public int CurrentSpinePosition
        {
            get { return _currentSpinePosition; }
            set
            {
                // Out-of-range values are ignored without notice, which is how NavigateSpineNext
                // stops at the last page.
                if (value < 0 || value >= SpinePaths.Count) return;
                _currentSpinePosition = value;
                CurrentContentPath = SpinePaths[value];
                // A new page starts at its top.
                CurrentVerticalScroll = 0;
                OnNavigate?.Invoke(CurrentContentPath);
            }
        }

        // получить имя текущей книги
        public string CurrentBookName { get { return CurrentBook?.Content?.Title ?? CurrentBook?.Config?.Name ?? ""; } }

        private static HtmlDocument LoadPage(string path)
        {
            if (!File.Exists(path)) return null;
            var doc = new HtmlDocument();
            doc.Load(path);
            return doc;
        }

        // Получить текущее название страницы
        public string CurrentPageTitle
        {
            get
            {
                var doc = LoadPage(CurrentContentPath);
                if (doc == null) return "";
                var title = HtmlEntity.DeEntitize(doc.DocumentNode.SelectSingleNode("//title")?.InnerText ?? "").Trim();
                // A page with no title, or a blank one, shows its file name without the extension.
                return title.Length > 0 ? title : Path.GetFileNameWithoutExtension(CurrentContentPath);
            }
        }

        // получить текущее вертикальное смещение.
        public int CurrentVerticalScroll { get; set; }

        // найти указанный текст
        public string SearchText { get { return _searchText; } }

        private string CurrentUserId => AccountManager.CurrentUser?.Id ?? "";

        /// <summary>
        /// These are the bookmarks of the open book and user whose page path equals the current
        /// path, ignoring case. They are re-read from storage on each access.
        /// </summary>
        private List<BookmarkCollectionItem> CurrentPageBookmarks =>
            BookStorage.GetBookmarksList(_currentCourseId, CurrentUserId)
                .Where(x => String.Equals(x.PageUrl, CurrentContentPath, StringComparison.OrdinalIgnoreCase))
                .ToList();

        /// <summary>
        /// The course check skips the storage query when no book is open.
        /// </summary>
        public bool IsPageHasBookmark { get { return _currentCourseId.Length > 0 && CurrentPageBookmarks.Count > 0; } }

        public bool IsSplitScreenModeActive { get; set; }

        /// <summary>
        /// A page of fixed size (its body style gives the width in px) can stand beside another.
        /// </summary>
        public bool IsPageSupportsSplitScreenMode
        {
            get
            {
                var style = LoadPage(CurrentContentPath)?.DocumentNode.SelectSingleNode("//body")?.GetAttributeValue("style", "") ?? "";
                // For example, a style with width: 768px gives true, while a percentage or a
                // missing width gives false.
                return ContentPageBuilder.GetHtmlAttributeValue(style, "width").EndsWith("px");
            }
        }

        public int ScreenWidth { get; set; }

        public int ScreenHeight { get; set; }

        // Переход в раздел назад
        public void NavigateSpinePrevious()
        {
            // Stops at the first page.
            if (_currentSpinePosition > 0) CurrentSpinePosition = _currentSpinePosition - 1;
        }

        // Переход в раздел вперед
        public void NavigateSpineNext()
        {
            // Past the last page, the setter ignores the value.
            CurrentSpinePosition = _currentSpinePosition + 1;
        }

        // Навигация по сгенерированной ссылке
        public void NavigateToUrl(string url)
        {
            int index = FindSpineIndex(url);
            if (index >= 0)
                CurrentSpinePosition = index;
            else
                OnNavigate?.Invoke(url);
        }

        /// <summary>
        /// The contents page is the manifest item marked "nav"; a book without one opens at its start.
        /// </summary>
        public void NavigateToTableOfContents()
        {
            // Properties is a space-separated list, so "nav" must appear as a whole token.
            var nav = CurrentBook?.Content?.ManifestItems.Find(x => (x.Properties ?? "").Split(' ').Contains("nav"));
            int index = nav == null ? -1 : CurrentBook.GetSpineIndexByItemId(nav.Id);
            CurrentSpinePosition = index >= 0 ? index : 0;
        }

        /// <summary>
        /// Opens the page whose content map lists the printed page number.
        /// </summary>
        public void NavigateToPageMarker(string markerId)
        {
            var item = CurrentBook?.Config?.ContentMap?.Find(x => x.NumberMarkersInPage != null && x.NumberMarkersInPage.Contains(markerId));
            // SpineIndex goes through the setter, so an out-of-range index is ignored.
            if (item != null) CurrentSpinePosition = item.SpineIndex;
        }

        private T NewStatisticsEntry<T>() where T : BaseStatisticsEntry, new()
        {
            // Every entry gets a fresh id, the user's email and login (null when signed out) and
            // the current time.
            var user = AccountManager.CurrentUser;
            return new T
            {
                Id = Guid.NewGuid().ToString(),
                Email = user?.Email,
                Login = user?.UserLogin,
                CreatedOn = DateTime.Now
            };
        }

        // Отправка результата выполнения задания
        public void SubmitContentTaskResult(string taskId, string result, bool isResultInPercent)
        {
            var entry = NewStatisticsEntry<UserTaskStaticstics>();
            entry.Type = BaseStatisticsEntry.TYPE_USER_TASK_RESULT;
            entry.TaskId = taskId;
            entry.Result = result;
            entry.CourseId = _currentCourseId;
            // Only the user's first class is recorded.
            entry.UserClassId = AccountManager.CurrentUser?.ClassList?.FirstOrDefault()?.MoodleId;
            entry.IsResultInPercent = isResultInPercent;
            StatisticsHandler.AddStatisticsEntry(entry);
        }

        public void SubmitContentPageViewStatistics(string epubId)
        {
            var entry = NewStatisticsEntry<CoursePageViewStatistics>();
            entry.EpubId = epubId;
            StatisticsHandler.AddStatisticsEntry(entry);
        }

        public void AddBookmark(string comment)
        {
            // The full page path and the current scroll are stored here, and SetStateFromBookmark
            // later restores exactly these.
            BookStorage.StoreBookmark(_currentCourseId, new BookmarkCollectionItem
            {
                UserId = CurrentUserId,
                CourseId = _currentCourseId,
                Name = CurrentBookName,
                Author = CurrentBook?.Config?.Author,
                CommentText = comment,
                PageTitle = CurrentPageTitle,
                PageUrl = CurrentContentPath,
                VerticalScroll = CurrentVerticalScroll
            });
        }

        public void RemoveCurrentBookmark()
        {
            // Deletes every bookmark on the current page, not just one.
            foreach (var bookmark in CurrentPageBookmarks)
            {
                BookStorage.DeleteBookmark(bookmark.EntryId);
            }
        }

        // Сохранение состояния
        public void SaveState()
        {
            if (_currentCourseId.Length == 0) return;
            var bookExtra = GetOrCreateBookExtra();
            // Both the path and the index are saved, so RestoreState can look up the path first
            // and fall back to the index.
            bookExtra.LastPage = CurrentContentPath;
            bookExtra.LastPageIndex = _currentSpinePosition;
            bookExtra.VerticallScroll = CurrentVerticalScroll;
            BookStorage.StoreBookExtra(bookExtra);
        }

        // выполнить предварительные операции с поиском и инициализацией поиска
        public void SetSearchParams(int index, string text)
        {
            // The result index within the page is kept by the page's script; only the text matters here.
            SetSearchParams(text);
        }

        public void SetSearchParams(string text)
        {
            _searchText = text ?? "";
        }

        private bool IsPageContainsText(int index, string text)
        {
            // Reads the unpacked file from disk. Entities are decoded before matching, and the
            // match ignores case in the current culture.
            var doc = LoadPage(SpinePaths[index]);
            if (doc == null) return false;
            var body = doc.DocumentNode.SelectSingleNode("//body") ?? doc.DocumentNode;
            return HtmlEntity.DeEntitize(body.InnerText).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        // Найти следующее вхождение
        public void BeginSearch(Action<bool> OnComplete, TextSearchDirection direction)
        {
            // Starting a search cancels the earlier one, so only the latest search can move the
            // page or call back.
            CancelTasks();
            var tokenSource = SearchTokenSource = new CancellationTokenSource();
            var token = tokenSource.Token;
            var context = SynchronizationContext.Current;
            var text = _searchText.Trim();
            int step = direction == TextSearchDirection.backwardFromPrevious ? -1 : 1;
            // forwardFromCurrent includes the current page, and the other directions start one
            // page away. At page 4, forward from current checks 4, 5 and on, backward from
            // previous checks 3 down to 0, and any other direction checks 5 and on. With no page
            // (-1), forward from current starts at 0.
            int start = direction == TextSearchDirection.forwardFromCurrent ? Math.Max(_currentSpinePosition, 0) : _currentSpinePosition + step;

            Task.Run(() =>
            {
                int found = -1;
                // An empty trimmed text finds nothing and reports false.
                for (int i = start; text.Length > 0 && i >= 0 && i < SpinePaths.Count && found < 0; i += step)
                {
                    token.ThrowIfCancellationRequested();
                    if (IsPageContainsText(i, text)) found = i;
                }
                return found;
            }, token).ContinueWith(task =>
            {
                // A cancelled search never calls back.
                if (task.IsCanceled || token.IsCancellationRequested) return;
                int found = task.IsFaulted ? -1 : task.Result;
                // A failure is logged and reported as not found.
                if (task.IsFaulted) Log.Error("BeginSearch", task.Exception.GetBaseException().Message);
                SendOrPostCallback complete = _ =>
                {
                    if (token.IsCancellationRequested) return;
                    // Moving to the found page raises OnNavigate before OnComplete runs.
                    if (found >= 0) CurrentSpinePosition = found;
                    OnComplete?.Invoke(found >= 0);
                };
                if (context != null) context.Post(complete, null); else complete(null);
            });
        }

        /// <summary>
        /// The page reports that it is shown: the position follows the address, then the page gets
        /// its data and, for a task, the scroll to the task's link.
        /// </summary>
        public void OnDocumentReadyEvent(string url)
        {
            int index = FindSpineIndex(url);
            if (index >= 0)
            {
                // The position is set without the setter, so a page already shown raises no
                // OnNavigate and keeps its scroll.
                _currentSpinePosition = index;
                CurrentContentPath = SpinePaths[index];
            }

            // The page gets its data before the scroll request below.
            OnInitializeContentData?.Invoke(new ContentReaderPageViewDataModel
            {
                EpubId = CurrentManifestItem?.Id ?? "",
                TargetDataTestId = _targetDataTestId,
                IsSplitScreenMode = IsSplitScreenModeActive && IsPageSupportsSplitScreenMode
            });

            if (_targetDataTestId.Length > 0)
            {
                OnScrollToDataTestLink?.Invoke(_targetDataTestId);
                // Cleared so that only the first page shown after a task scrolls to it.
                _targetDataTestId = "";
            }
        }

        /// <summary>
        /// Остановка поиска
        /// </summary>
        public void CancelTasks()
        {
            // A search whose callback is already posted checks the token again before it acts.
            SearchTokenSource?.Cancel();
            SearchTokenSource = null;
        }
    }
}
