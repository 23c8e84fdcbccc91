using System;
using System.Collections.Generic;
using IxveTec.Models.Data;
using IxveTec.Models.UI;

namespace IxveTec.Handlers
{
    /// <summary>
    /// Every Begin method runs asynchronously and reports its result through a callback. A null
    /// Exception means success, and CancelTasks stops the work that is still pending.
    /// </summary>
    public interface IDataRequestHandler
    {
        /// <summary>
        /// отмена асинхронных операций
        /// </summary>
        void CancelTasks();

        /// <summary>
        /// This is the asynchronous form of IAccountManager.AuthentificateUser, and failures come
        /// back as the exception argument.
        /// </summary>
        void BeginAuthentification(string login, string pwd, Action<Exception> onComplete);

        void BeginRegisterUser(string login, string email, string name, string surname, string patronymic,
            string pass, int customerId, Action<Exception> onComplete);

        void BeginUpdateUser(string userEmail, string classId, string schoolId, string tarifId, Action<Exception> onComplete);

        void BeginLogoutUser(Action onComplete);

        void BeginRefreshUserInfo(Action<bool> onComplete);

        /// <summary>
        /// Запрос списка организаций проекта
        /// </summary>
        /// <param name="onComplete"></param>
        void BeginGetSchoolList(Action<SchoolListItemModel[], Exception> onComplete);

        /// <summary>
        /// Запрос списка классов и тарифов в организации
        /// </summary>
        /// <param name="schoolId">идентификатор организации</param>
        /// <param name="onComplete"></param>
        void BeginGetSchoolInfo(string schoolId, Action<ClassListItemModel[], TarifListItemModel[], Exception> onComplete);

        /// <summary>
        /// Requests bookmarks list for specified book_id(CourseId)
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="OnComplete"></param>
        void BeginGetBookmarksList(string courseId, Action<List<BookmarkCollectionItem>> OnComplete);

        /// <summary>
        /// Delete bookmark
        /// </summary>
        /// <param name="entryId"></param>
        /// <param name="OnComplete"></param>
        void BeginDeleteBookmark(string entryId, Action OnComplete);

        /// <summary>
        /// State of "isAvailbeInBriefcase" flag for storedBook object.
        /// Set to true if book must be downloaded after receiving books list, false - otherwise
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="isAvailable"></param>
        void SetBookAvailabilityInBriefcase(string courseId, bool isAvailable);

        /// <summary>
        /// Request diary data. Null for dateFrom and dateTo arguments equals to minLastActionDateTime & current date&time respectively
        /// </summary>
        /// <param name="dateFrom"></param>
        /// <param name="dateTo"></param>
        /// <param name="OnComplete"></param>
        void BeginGetDiaryData(DateTime? dateFrom, DateTime? dateTo, Action<DiaryModel> OnComplete);

        /// <summary>
        /// Activates a code. The obsolete license and package calls in IWebApi are replaced by this
        /// single entry.
        /// </summary>
        void BeginActivateCode(string code, Action<Exception> OnComplete);


        /// <summary>
        /// The callback receives a new customer id, which RegisterUser then takes as customerId.
        /// </summary>
        void BeginCreateCustomerId(Action<int, Exception> OnComplete);
    }
}
