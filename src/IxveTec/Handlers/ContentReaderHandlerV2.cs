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

namespace IxveTec.Handlers
{
    public class ContentReaderHandlerV2
    {
        public const int BOOK_TRIAL_PERIOD_DAYS = 30;

        private ILog Log;
        private IBookStorage BookStorage;
        private IFileSystemStorage FileSystemStorage;
        private IStatisticsHandler StatisticsHandler;
        private IAccountManager AccountManager;
        private IAppDatabase Database;
        private string _currentCourseId="";

        public ContentReaderHandlerV2(ILog log,
            IBookStorage bookStorage,
            IFileSystemStorage fileSystemStorage,
            IStatisticsHandler statisticsHandler,
            IAccountManager accountManager,
            IAppDatabase appDatabase)
        {
            Log = log;
            BookStorage = bookStorage;
            FileSystemStorage = fileSystemStorage;
            StatisticsHandler = statisticsHandler;
            AccountManager = accountManager;
            Database = appDatabase;
            CurrentContentPath = "";            
        }

        /// <summary>
        /// True only when the book has an extra record, no activation time, and at least 30 whole
        /// days have passed since it was first opened.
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
                    // Activation is stamped once, the first time the current user's available
                    // courses include this course, and never cleared afterwards.
                    if (!bookExtra.ActivationTime.HasValue && 
                        AccountManager.CurrentUser.AvailableCoursesList.ToList()
                        .Exists(x => x.CourseId == courseId))
                    {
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
                    // TimeSpan.Days counts whole days only, so 29 days 23 hours still passes, and
                    // day 30 blocks.
                    if ((DateTime.Now - bookExtra.FirstOpenedDate.Value).Days >= BOOK_TRIAL_PERIOD_DAYS)
                    {
                        return true;
                    }
                }
            }

            // A book with no extra record is never blocked.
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
                throw new BookLicenseExpiredException();
            }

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
                throw new BookLicenseExpiredException();
            }

            BookStorageItem archiveItem = BookStorage.FindItemByCourseId(id);
            if (archiveItem == null)
            {
                throw new Exception(string.Format("Книга с идентификатором {0} не обнаружена!", id));
            }
            else
            {
                BookStorage.PrepareContent(archiveItem);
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
                var bookExtra = BookStorage.GetBookExtra(bookmark.CourseId);
                if (bookExtra != null)
                {
                    bookExtra.LastPage = bookmark.PageUrl;
                    bookExtra.VerticallScroll = bookmark.VerticalScroll;
                    BookStorage.StoreBookExtra(bookExtra);
                }
            }
        }

        // Композитная подготовка контента. Вначале распаковка изданников
        public void PrepareContent(string courseId, string bookmarkEntryId)
        {
            var bookmark = BookStorage.FindBookmarkByEntryId(bookmarkEntryId);
            if (bookmark != null)
            {
                courseId = bookmark.CourseId;
                SetStateFromBookmark(bookmark);
            }

            // если не найдена запись ни по курсу, ни по закладке - игнорируем вызов.
            if (courseId.Length == 0)
            {
                return;
            }

            // готовим контент
            if (!IsBookReady(courseId))
            {
                ExtractContent(courseId);
            }
        }

        // Восстановить состояние
        public void RestoreState()
        {
            var bookExtra = BookStorage.GetBookExtra(_currentCourseId);
        }

        // Выполнить навигацию по запрошенному адресу (!полному!)
        public Action<string> OnNavigate { get; set; }

        public int SpineItemsCount { get { return 2; } }

        // Получить текущий путь (полный)

        public string CurrentContentPath { get; set; }

        // получить текущий раздел
        public int CurrentSpinePosition { get; set; }

        // получить имя текущей книги
        public string CurrentBookName { get { return ""; } }

        // Получить текущее название страницы
        public string CurrentPageTitle { get { return ""; } }

        // получить текущее вертикальное смещение.
        public int CurrentVerticalScroll { get; set; }

        // найти указанный текст
        public string SearchText { get { return ""; } }

        public bool IsPageHasBookmark { get { return false; } }

        // Переход в раздел назад
        public void NavigateSpinePrevious()
        {
        }

        // Переход в раздел вперед
        public void NavigateSpineNext()
        {

        }

        // Навигация по сгенерированной ссылке
        public void NavigateToUrl(string url)
        {
        }

        public void NavigateToTableOfContents()
        {
        }

        // Отправка результата выполнения задания
        public void SubmitContentTaskResult(string taskId, string result)
        {
        }

        public void AddBookmark(string comment)
        {
        }

        public void RemoveCurrentBookmark()
        {
        }

        // Сохранение состояния
        public void SaveState()
        {
        }

        // выполнить предварительные операции с поиском и инициализацией поиска
        public void SetSearchParams(int index, string text)
        {
        }

        // Найти следующее вхождение
        public void BeginSearch(Action<bool> OnComplete, TextSearchDirection direction)
        {
        }

        /// <summary>
        /// Остановка поиска
        /// </summary>
        public void CancelTasks()
        {
        }
    }
}
