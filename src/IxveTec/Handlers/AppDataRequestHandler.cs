/*
 * Serves the screens' account, school, bookmark, briefcase, diary and activation requests over the
 * account manager, two web APIs, the book storage, the app database and the repositories. Every
 * Begin method wraps its work in the private generic Begin, which hands it to BeginTask together
 * with a cancellation token. An exception from the work is caught and passed to the callback as
 * the error, with the result left at its default. SetBookAvailabilityInBriefcase is the only
 * public request that skips Begin and works on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IxveTec.Models.Data;
using IxveTec.Models.UI;
using IxveTec.Models.Web;
using IxveTec.Providers;
using IxveTec.Providers.Database;
using IxveTec.Repositories;
using IxveTec.Web;

namespace IxveTec.Handlers
{
    /// <summary>
    /// Runs each request off the calling thread and hands its result back on the calling thread's
    /// context (the UI thread), as the screens expect. A cancelled request never calls back.
    /// </summary>
    public class AppDataRequestHandler : BasicAsyncHandler, IDataRequestHandler
    {
        private readonly IAccountManager AccountManager;
        private readonly IWebApi WebApi;
        private readonly IWebApiMoodle MoodleWebApi;
        private readonly IBookStorage BookStorage;
        private readonly IAppDatabase AppDatabase;
        private readonly IBookIndexRepository BookIndex;
        private readonly IBriefcaseRepository Briefcase;

        public AppDataRequestHandler(IAccountManager accountManager, IWebApi webApi, IWebApiMoodle moodleWebApi,
            IBookStorage bookStorage, IAppDatabase appDatabase, IBookIndexRepository bookIndex, IBriefcaseRepository briefcase)
        {
            AccountManager = accountManager;
            WebApi = webApi;
            MoodleWebApi = moodleWebApi;
            BookStorage = bookStorage;
            AppDatabase = appDatabase;
            BookIndex = bookIndex;
            Briefcase = briefcase;
        }

        /// <summary>
        /// The context is read here, before BeginTask moves the work to another thread. Read inside
        /// the task, it would not be the caller's context.
        /// </summary>
        private void Begin<T>(Func<T> work, Action<T, Exception> onComplete)
        {
            var context = SynchronizationContext.Current;
            BeginTask(token =>
            {
                T result = default(T);
                Exception error = null;
                try
                {
                    result = work();
                }
                catch (Exception e)
                {
                    // Every exception is caught, so a request never throws into the task; callers
                    // learn of failures only through the error argument.
                    error = e;
                }
                // The token is checked both before posting and inside the posted callback, since
                // cancellation can arrive while the callback waits in the context's queue.
                if (token.IsCancellationRequested) return;
                SendOrPostCallback complete = _ => { if (!token.IsCancellationRequested) onComplete?.Invoke(result, error); };
                // With no context, for instance when the request comes from a thread-pool thread,
                // the callback runs directly on the worker thread.
                if (context != null) context.Post(complete, null); else complete(null);
            });
        }

        private void Begin(Action work, Action<Exception> onComplete)
        {
            // Adapts void work to the generic path by returning null and dropping that result.
            Begin<object>(() => { work(); return null; }, (_, e) => onComplete?.Invoke(e));
        }

        public void BeginAuthentification(string login, string pwd, Action<Exception> onComplete)
        {
            Begin(() => AccountManager.AuthentificateUser(login, pwd), onComplete);
        }

        public void BeginRegisterUser(string login, string email, string name, string surname, string patronymic,
            string pass, int customerId, Action<Exception> onComplete)
        {
            Begin(() => AccountManager.RegisterUser(login, email, name, surname, patronymic, pass, customerId), onComplete);
        }

        public void BeginUpdateUser(string userEmail, string classId, string schoolId, string tarifId, Action<Exception> onComplete)
        {
            Begin(() => AccountManager.UpdateUser(userEmail, classId, schoolId, tarifId), onComplete);
        }

        /// <summary>
        /// Forgets the user together with the stored credentials and token.
        /// </summary>
        public void BeginLogoutUser(Action onComplete)
        {
            // The steps run in this order on the worker thread. The callback takes no error, so it
            // is called whether or not they succeeded.
            Begin(() =>
            {
                AccountManager.CurrentUser = null;
                AppDatabase.RemoveDataModel<Credentials>();
                AppDatabase.RemoveDataModel<AuthorizationToken>();
            }, _ => onComplete?.Invoke());
        }

        public void BeginRefreshUserInfo(Action<bool> onComplete)
        {
            // Reports true only when RefreshUserInfo returned true without throwing; an exception
            // gives false.
            Begin(() => AccountManager.RefreshUserInfo(), (result, e) => onComplete?.Invoke(e == null && result));
        }

        public void BeginGetSchoolList(Action<SchoolListItemModel[], Exception> onComplete)
        {
            // Each web model is converted to a screen item on the worker thread, so the callback
            // gets a finished array.
            Begin(() => MoodleWebApi.GetSchoolList().Select(SchoolListItemModel.CreateFromWebModel).ToArray(), onComplete);
        }

        public void BeginGetSchoolInfo(string schoolId, Action<ClassListItemModel[], TarifListItemModel[], Exception> onComplete)
        {
            // Both lists are fetched one after the other in the same task. If either call throws,
            // the tuple is null and both arrays reach the callback as null together with the
            // error.
            Begin(() => Tuple.Create(
                    MoodleWebApi.GetClassList(schoolId).Select(ClassListItemModel.CreateFromWebModel).ToArray(),
                    MoodleWebApi.GetTarifList(schoolId).Select(TarifListItemModel.CreateFromWebModel).ToArray()),
                (result, e) => onComplete?.Invoke(result?.Item1, result?.Item2, e));
        }

        /// <summary>
        /// The signed-in user's bookmarks of one course, or of all courses for an empty id.
        /// </summary>
        public void BeginGetBookmarksList(string courseId, Action<List<BookmarkCollectionItem>> OnComplete)
        {
            // A null course id becomes empty, and with no signed-in user the user id is empty. A
            // failure or null result gives the callback an empty list, and the error itself is
            // dropped.
            Begin(() => BookStorage.GetBookmarksList(courseId ?? "", AccountManager.CurrentUser?.Id ?? ""),
                (result, e) => OnComplete?.Invoke(result ?? new List<BookmarkCollectionItem>()));
        }

        public void BeginDeleteBookmark(string entryId, Action OnComplete)
        {
            // The callback takes no error, so it runs after a failed delete too.
            Begin(() => BookStorage.DeleteBookmark(entryId), _ => OnComplete?.Invoke());
        }

        /// <summary>
        /// Marks the catalogue book for the briefcase of the signed-in user, or takes the mark away.
        /// </summary>
        public void SetBookAvailabilityInBriefcase(string courseId, bool isAvailable)
        {
            // Runs on the caller's thread: the catalogue lookup is synchronous, and SetItemAsync
            // is started without waiting for it. When no indexed book has this course id, the row
            // carries only the course id and owner, and the book fields are null.
            var book = BookIndex.GetAll().FirstOrDefault(x => x.CourseId == courseId);
            Briefcase.SetItemAsync(new Models.Database.AppDatabase.BriefcaseTable
            {
                CourseId = courseId,
                BookId = book?.BookId,
                Title = book?.Title,
                Author = book?.Author,
                Description = book?.Description,
                OwnerProfileId = AccountManager.CurrentUser?.Id
            }, isAvailable);
        }

        /// <summary>
        /// The diary of the user's class from the school portal: one entry a lesson, its day counted
        /// from 1970-01-01 (daynum) and its place in the day (sortorder), kept between the two dates
        /// (from the first lesson without dateFrom, up to today without dateTo).
        /// </summary>
        public void BeginGetDiaryData(DateTime? dateFrom, DateTime? dateTo, Action<DiaryModel> OnComplete)
        {
            Begin(() =>
            {
                var user = AccountManager.CurrentUser;
                // Only the user's first class is sent. With no user or no classes, both arguments
                // are null.
                var response = MoodleWebApi.GetDiaryData(user?.Email, user?.ClassList?.FirstOrDefault()?.MoodleId);
                // DayNum counts whole days from this midnight, so DayNum 0 is this day itself and
                // each unit adds one day.
                var epoch = new DateTime(1970, 1, 1);
                // Days are flattened and then sorted by DayNum and SortOrder, so the order of days
                // in the response does not matter. A null Data gives an empty list.
                return new DiaryModel
                {
                    UserId = user?.Id ?? "",
                    UserName = response?.Username ?? "",
                    DiaryItems = (response?.Data ?? new List<DiaryDataListItem[]>())
                        .SelectMany(day => day)
                        .OrderBy(item => item.DayNum).ThenBy(item => item.SortOrder)
                        .Select(item => new DiaryListItem
                        {
                            CourseId = item.CourseId,
                            Date = epoch.AddDays(item.DayNum),
                            SubjectName = item.DisciplineName ?? item.Discipline,
                            Comment = item.Comment,
                            LessonMark = item.Mark,
                            TaskList = (item.Doms ?? new Models.Web.DiaryTaskListItem[0]).Select(task => new Models.Data.DiaryTaskListItem
                            {
                                Id = task.TestId,
                                Name = task.Name,
                                Mark = task.Grade,
                                ContentFileId = task.FileUrl,
                                EpubId = task.Id
                            }).ToList()
                        })
                        .Where(item => (!dateFrom.HasValue || item.Date >= dateFrom.Value.Date) && item.Date <= (dateTo ?? DateTime.Now).Date)
                        .ToList()
                };
            }, (result, e) => OnComplete?.Invoke(result ?? new DiaryModel()));
        }

        /// <summary>
        /// Any exception from the activation call reaches the callback as the error.
        /// </summary>
        public void BeginActivateCode(string code, Action<Exception> OnComplete)
        {
            Begin(() => WebApi.ActivateCode(code), OnComplete);
        }

        public void BeginCreateCustomerId(Action<int, Exception> OnComplete)
        {
            // The new id reaches the callback as the result, or 0 with the error when the call
            // fails.
            Begin(() => WebApi.CreateCustomerId(), OnComplete);
        }
    }
}
