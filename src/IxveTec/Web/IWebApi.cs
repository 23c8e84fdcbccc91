/*
 * Three synchronous web contracts whose calls return plain values rather than tasks. IWebApi
 * covers login, user profile and registration, course license checks, code activation, news,
 * customer ids, cover images and the bookshelf. IWebApiMoodle covers school, class and tarif
 * lookups, user tarifs and info, statistics dispatch, book download streams and diary data.
 * IWebDataProvider is the raw layer of string, byte and stream requests with optional headers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using IxveTec.Models;
using IxveTec.Models.Data;
using IxveTec.Models.Web;
using IxveTec.Models.Web.NormeviaWebService.V1;
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;

namespace IxveTec.Web
{
    public interface IWebApi
    {
        // -- Authentication & Authorization --

        /// <summary>
        /// Login user on system
        /// </summary>
        /// <param name="login">Email or phone number</param>
        /// <param name="password"></param>
        /// <returns></returns>
        AuthorizationToken Login(string login, string password);

        /// <summary>
        /// Requests user profile info
        /// </summary>
        /// <returns></returns>
        UserProfileResponse GetUser();

        /// <summary>
        /// Register new user
        /// </summary>
        /// <param name="login">User email or phone number</param>
        /// <param name="email"></param>
        /// <param name="name"></param>
        /// <param name="surname"></param>
        /// <param name="patronymic"></param>
        /// <param name="password"></param>
        /// <param name="customerId"></param>
        /// <returns></returns>
        void RegisterUser(string login, string email, string name, string surname, string patronymic, string password, int customerId);

        /// <summary>
        /// Верификация/активация курса
        /// </summary>
        /// <param name="courseId">Идентификатор курса МООДЛ</param>
        /// <param name="deviceId">Device Id</param>
        /// <returns></returns>
        CheckCourseActivationResponse CheckLicense(string courseId, string deviceId);

        /// <summary>
        /// Marked Obsolete, so callers get a compiler warning; ActivateCode below takes a code with
        /// no license or package split.
        /// </summary>
        [Obsolete]
        void ActivateLicense(string activationCode);

        [Obsolete]
        void ActivatePackage(string activationCode);

        void ActivateCode(string activationCode);

        AppNewsResponseModel GetAppNews();

        int CreateCustomerId();

        /// <summary>
        /// The two overloads pick the book by Guid or by course id string. Calling either with one
        /// argument passes BookCoverQuality.mid, value 2.
        /// </summary>
        byte[] GetBookCoverImage(Guid bookId, BookCoverQuality quality = BookCoverQuality.mid);

        byte[] GetBookCoverImage(string courseMoodleId, BookCoverQuality quality = BookCoverQuality.mid);

        /// <summary>
        /// Мои книги
        /// </summary>
        /// <returns></returns>
        List<BookItemWebModel> GetBookShelf();
    }

    /// <summary>
    /// A second web contract, separate from IWebApi; its registration and user calls take class,
    /// school and tarif ids.
    /// </summary>
    public interface IWebApiMoodle
    {
        /* ---------------------------------- PART_2 ---------------------------------- */
        /* ---------------------------------------------------------------------------- */
        /* -------- Функции регистрации пользователя через мобильное приложение ------- */
        /* ---------------------------------------------------------------------------- */

        IxveTec.Models.Web.SchoolListItem[] GetSchoolList();

        ClassListItem[] GetClassList(string schoolId);

        TarifListItem[] GetTarifList(string sid);

        string[] GetCourseListByTarif(string tarifId);

        string[] GetCourseListByUser(string userEmail);

        void AddUserTarif(string userEmail, string tarifId, string classId);

        UserInfoItem GetUserInfo(string userEmail, string password);

        /// <summary>
        /// Unlike IWebApi.RegisterUser, this registration takes class, school and tarif ids
        /// directly, the same trio that UpdateUser below takes.
        /// </summary>
        void RegisterUser(string userEmail, string pass, string classId, string schoolId, string tarifId);

        void UpdateUser(string userEmail, string classId, string schoolId, string tarifId);

        /// <summary>
        /// The grade is a string passed with isResultInPercent, the same pair that
        /// IContentReaderHandler.SubmitContentTaskResult takes.
        /// </summary>
        void DispatchTaskStatistics(string grade, string email, string testId, bool isResultInPercent, string classId);

        void DispatchCoursePageViewStatistics(string email, string epubId);

        /// <summary>
        /// Reading starts at a byte offset, and the length comes back through an out parameter; the
        /// caller owns the returned Stream and must dispose it.
        /// </summary>
        System.IO.Stream GetBookDownloadStream(string bookId, long offset, out long contentLength);

        DiaryDataResponce GetDiaryData(string userEmail, string classId);
    }

    public interface IWebDataProvider
    {
        /// <summary>
        /// Headers default to null, so a plain call sends no extra headers.
        /// </summary>
        string GetString(string url, WebHeaderCollection headers = null);

        string PostString(string url, string data, WebHeaderCollection headers = null);

        byte[] GetData(string url, WebHeaderCollection headers = null);

        /// <summary>
        /// Same offset and out-length shape as GetBookDownloadStream, but addressed by URL.
        /// </summary>
        System.IO.Stream GetStream(string url, long offset, out long contentLength);
    }
}
