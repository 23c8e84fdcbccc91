/*
 * Client for the app service's JSON API under two path prefixes, api/v1 and api/app/v2. Requests
 * that need a user go through MakeGetRequestForText, which reads the stored AuthorizationToken
 * from IAppDatabase, sends it as the Authorization header and turns a WebException into a
 * BasicWebException subtype chosen by HTTP status, carrying the server's JSON errors when the
 * error body is JSON. Login, registration, news, customer-id creation and cover images call
 * IWebDataProvider directly without a token, so their failures arrive as raw WebException. Most
 * parsed responses pass through ThrowIfError before Data is returned.
 */
using IxveTec.Models;
using IxveTec.Models.Data;
using IxveTec.Models.Web;
using IxveTec.Models.Web.NormeviaWebService.V1;
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;
using IxveTec.Providers.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using IxveTec.Exceptions.Web;
using System.Net;
using IxveTec.Repositories;
using IxveTec.Handlers;
using System.IO;

namespace IxveTec.Web
{
    public class NormeviaWebServiceApi : IWebApi
    {
        public const string NORMEVIA_HOST_NAME = "http://app-service.example";
        /// <summary>
        /// The v1 methods parse a CommonResponseModel envelope, while GetBookShelf on v2 parses
        /// ControllerCommonJsonResponseModel.
        /// </summary>
        private const string API_V1 = "api/v1";
        private const string API_V2 = "api/app/v2";
        private IWebDataProvider WebDataProvider;
        private IAppDatabase DatabaseProvider;

        /// <summary>
        /// For API_V1 and "user/get" this gives NORMEVIA_HOST_NAME + "/api/v1/user/get".
        /// </summary>
        public static string GetApiPath(string apiPath, string subPath)
        {
            return $"{NORMEVIA_HOST_NAME}/{apiPath}/{subPath}";
        }
        /// <summary>
        /// Builds the same pairs as a query, but the leading '&amp;' is trimmed so the text can
        /// follow '?' directly: {courseId: "a b", deviceId: "d"} gives
        /// "courseId=a%20b&amp;deviceId=d".
        /// </summary>
        private string FormatGetRequestParameters(Dictionary<string, string> parameters)
        {
            var sb = new StringBuilder();
            if (parameters != null)
            {
                foreach (var kvp in parameters)
                {
                    sb.Append("&");
                    sb.Append($"{kvp.Key}={Uri.EscapeDataString(kvp.Value ?? "")}");
                }
            }
            return sb.ToString().TrimStart('&');
        }

        private string FormatGetRequest(string apiPath, string subPath, Dictionary<string, string> parameters = null)
        {
            string parametersText = FormatGetRequestParameters(parameters);
            // The '?' is added only when parameter text is non-empty, so "user/get" yields a URL
            // with no query at all.
            return string.Format("{0}{1}{2}", GetApiPath(apiPath, subPath), parametersText.Length > 0 ? "?" : "", parametersText);
        }

        private ControllerCommonJsonResponseModel<T> GetResultFromJson<T>(string jsonText)
        {
            return JsonConvert.DeserializeObject<ControllerCommonJsonResponseModel<T>>(jsonText);
        }

        private ControllerCommonJsonResponseModel<object> GetResponseFromWebException(WebException webException)
        {
            // Returns the parsed error body only when the exception carries an HTTP response whose
            // Content-Type value starts with the JSON MIME type, and null otherwise; a JSON parse
            // failure propagates to the caller.
            if (webException.Response != null && webException.Response is HttpWebResponse)
            {
                var response = (HttpWebResponse)webException.Response;
                var contentTypeHeaders = response.Headers.GetValues(WebConsts.HTTP_HEADER_CONTENT_TYPE);
                if (contentTypeHeaders!=null && contentTypeHeaders.Any(x => x.StartsWith(WebConsts.MIME_TYPE_JSON)))
                {
                    using (var stream = new StreamReader(response.GetResponseStream()))
                    {
                        // The body is read to its end inside the using block, so the reader and
                        // its stream are disposed once parsing returns.
                        var responseBody = stream.ReadToEnd();
                        return GetResultFromJson<object>(responseBody);
                    }

                }
            }
            return null;
        }

        private BasicWebException RemapWebException(WebException webException)
        {
            List<ControllerCommonJsonErrorItem> errors = null;
            // This generic exception with the original message is the result when there is no HTTP
            // response, as on a timeout or refused connection.
            BasicWebException result = new BasicWebException(webException.Message ?? "");

            // A failure reading or parsing the error body is swallowed and leaves errors null, so
            // a bad error body does not hide the status-based exception.
            try
            {
                var jsonValue = GetResponseFromWebException(webException);
                if (jsonValue != null)
                {
                    errors = jsonValue.Errors;
                }
            }
            catch
            {
                errors = null;
            }

            if (webException.Response != null && webException.Response is HttpWebResponse)
            {
                var response = (HttpWebResponse)webException.Response;

                switch (response.StatusCode)
                {
                    case HttpStatusCode.Unauthorized:
                        result = new UserAuthorizationException();
                        break;
                    case HttpStatusCode.Forbidden:
                        result = new UserAccessException(webException.Message);
                        break;
                    case HttpStatusCode.NotFound:
                        result = new BasicNotFoundWebException(BasicNotFoundWebException.DEFAULT_TEXT);
                        break;
                    default:
                        result = new BasicWebException(response.StatusCode, webException.Message ?? "");
                        break;
                }
                // Done with the error response: its connection goes back to the pool.
                response.Close();
            }
            // The server's error list is attached after the switch, so it survives whichever
            // exception type was chosen.
            result.WebServerErrors = errors;
            return result;
        }

        private string MakeGetRequestForText(string request)
        {
            try
            {
                // The token is read from local storage on each call; a missing token throws
                // UserAuthorizationException before any request is sent, and since only
                // WebException is caught, it leaves unchanged.
                var token = DatabaseProvider.GetDataModel<AuthorizationToken>();
                if (token == null || token.Token == null)
                {
                    throw new UserAuthorizationException();
                }

                var headers = new WebHeaderCollection();
                // The raw token string is the whole header value, with no scheme prefix added.
                headers.Add(HttpRequestHeader.Authorization, token.Token);
                return WebDataProvider.GetString(request, headers);
            }
            catch (WebException wex)
            {
                throw RemapWebException(wex);
            }
        }

        private ControllerCommonJsonResponseModel<T> MakeGetRequestForResult<T>(string request)
        {
            // Unlike the v1 methods, no error check is applied; the parsed envelope is returned as
            // is.
            return GetResultFromJson<T>(MakeGetRequestForText(request));
        }

        public NormeviaWebServiceApi(IWebDataProvider webDataProvider, IAppDatabase databaseProvider)
        {
            WebDataProvider = webDataProvider;
            DatabaseProvider = databaseProvider;
        }

        /// <summary>
		/// Выполняет авторизацию пользователя - входит в личный кабинет
		/// </summary>
		/// <param name="login">Логин пользователя</param>
		/// <param name="password">Пароль пользователя</param>
		public AuthorizationToken Login(string login, string password)
        {
            // Runs without a token and returns a new AuthorizationToken wrapping Data; Login does
            // not store it, so later authorized calls depend on the caller saving it.
            var requestPath = FormatGetRequest(API_V1, "user/login", new Dictionary<string, string>() { { "login", login }, { "pass", password } });
            var response = JsonConvert.DeserializeObject<CommonResponseModel<string>>(WebDataProvider.GetString(requestPath));
            response.ThrowIfError();

            return new AuthorizationToken(response.Data);
        }

		/// <summary>
		/// Получить профиль пользователя
		/// </summary>
		public UserProfileResponse GetUser()
        {
            var request = FormatGetRequest(API_V1, "user/get");
            // Needs a stored token; a 401 here surfaces as UserAuthorizationException through
            // RemapWebException.
            var response = JsonConvert.DeserializeObject<CommonResponseModel<UserProfileResponse>>(MakeGetRequestForText(request));
            response.ThrowIfError();

            return response.Data;
        }


        /// <summary>
        /// Регистрация пользователя
        /// </summary>
        /// <param name="login">Логин</param>
        /// <param name="email">Email</param>
        /// <param name="name">Имя</param>
        /// <param name="surname">Фамилия</param>
        /// <param name="patronymic">Отчество</param>
        /// <param name="password">Пароль</param>
        /// <param name="customerId">Идентификатор дистрибьютора</param>
        public void RegisterUser(string login, string email, string name, string surname, string patronymic, string password, int customerId)
        {
            // The only POST here: the fields are serialized to JSON as the request body, the URL
            // has no query, and no token is sent.
            var data = JsonConvert.SerializeObject(new RegisterUserRequest()
            {
                CustomerId = customerId,
                Email = email,
                Login = login,
                Name = name,
                Password = password,
                Patronymic = patronymic,
                Surname = surname
            });

            var request = FormatGetRequest(API_V1, "user/register");
            var response = JsonConvert.DeserializeObject<CommonResponseModel<string>>(WebDataProvider.PostString(request, data));
            response.ThrowIfError();
        }


        /// <summary>
        /// Проверить действительну ли лицензия книги
        /// </summary>
        /// <param name="courseId">Ид книги</param>
        /// <param name="deviceId">Ид устройства</param>
        /// <returns></returns>
		public CheckCourseActivationResponse CheckLicense(string courseId, string deviceId)
        {
            // Needs a stored token; the course and device ids travel as escaped query parameters.
            var request = FormatGetRequest(API_V1, "license/check", new Dictionary<string, string>() { { "courseId", courseId }, { "deviceId", deviceId } });
            var response = JsonConvert.DeserializeObject<CommonResponseModel<CheckCourseActivationResponse>>(MakeGetRequestForText(request));
            response.ThrowIfError();
            return response.Data;
        }


        /// <summary>
        /// Активация лицензии по коду ключа курса
        /// </summary>
        /// <param name="activationCode">Код ключа</param>
        /// <returns>В случае успеха, сообщение об успехе</returns>
		[Obsolete]
        public void ActivateLicense(string activationCode)
        {
            var request = FormatGetRequest(API_V1, "license/activate", new Dictionary<string, string>() { { "code", activationCode } });
            var response = JsonConvert.DeserializeObject<CommonResponseModel<string>>(MakeGetRequestForText(request));
            response.ThrowIfError();
        }


        /// <summary>
        /// Активация пакета по коду ключа
        /// </summary>
        /// <param name="activationCode">Код ключа</param>
        /// <returns>В случае успеха, сообщение об успехе</returns>
		[Obsolete]
        public void ActivatePackage(string activationCode)
        {
            var request = FormatGetRequest(API_V1, "package/activate", new Dictionary<string, string>() { { "code", activationCode } });
            var response = JsonConvert.DeserializeObject<CommonResponseModel<string>>(MakeGetRequestForText(request));
            response.ThrowIfError();
        }

        public void ActivateCode(string activationCode)
        {
            // Needs a stored token, like the two obsolete activation calls above it, and sends the
            // code as "code" on the user/activate/code path.
            var request = FormatGetRequest(API_V1, "user/activate/code", new Dictionary<string, string>() { { "code", activationCode } });
            var response = JsonConvert.DeserializeObject<CommonResponseModel<string>>(MakeGetRequestForText(request));
            response.ThrowIfError();
        }

        /// <summary>
        /// Возвращает новости для мобильного приложения (последние новости)
        /// </summary>
        public AppNewsResponseModel GetAppNews()
        {
            var request = FormatGetRequest(API_V1, "news/get");
            // Unauthenticated and unchecked: the body is deserialized straight into
            // AppNewsResponseModel with no envelope or ThrowIfError.
            return JsonConvert.DeserializeObject<AppNewsResponseModel>(WebDataProvider.GetString(request));
        }

        /// <summary>
        /// Создать идентификатор дистрибьютора
        /// </summary>
        public int CreateCustomerId()
        {
            // Unauthenticated; Data holds the new id once ThrowIfError passes.
            var request = FormatGetRequest(API_V1, "user/customerId/create");
            var response = JsonConvert.DeserializeObject<CommonResponseModel<int>>(WebDataProvider.GetString(request));
            response.ThrowIfError();
            return response.Data;
        }

        /// <summary>
        /// Возвращает картинку с обложкай книги по ид книги
        /// </summary>
        /// <param name="bookId">Ид книги</param>
        public byte[] GetBookCoverImage(Guid bookId, BookCoverQuality quality = BookCoverQuality.mid)
        {
            // Any quality value not listed, including mid, is sent as "mid". The Guid goes in its
            // default hyphenated form under entryId, and the raw image bytes are returned.
            string qual = "";
            switch (quality)
            {
                case BookCoverQuality.max:
                    qual = "max";
                    break;
                case BookCoverQuality.min:
                    qual = "min";
                    break;
                case BookCoverQuality.mid:
                default:
                    qual = "mid";
                    break;
            }
            var request = FormatGetRequest(API_V1, "book/cover/get", new Dictionary<string, string>()
            {
                { "entryId", bookId.ToString() },
                { "quality", qual}
            });
            return WebDataProvider.GetData(request);
        }


        /// <summary>
        /// Возвращает картинку с обложкай книги по ид курса
        /// </summary>
        /// <param name="courseMoodleId">Ид курса</param>
        public byte[] GetBookCoverImage(string courseMoodleId, BookCoverQuality quality = BookCoverQuality.mid)
        {
            // Same quality mapping as the Guid overload, but the course id is sent under courseId.
            string qual = "";
            switch (quality)
            {
                case BookCoverQuality.max:
                    qual = "max";
                    break;
                case BookCoverQuality.min:
                    qual = "min";
                    break;
                case BookCoverQuality.mid:
                default:
                    qual = "mid";
                    break;
            }
            var request = FormatGetRequest(API_V1, "book/cover/get", new Dictionary<string, string>()
            {
                { "courseId", courseMoodleId },
                { "quality", qual}
            });
            return WebDataProvider.GetData(request);
        }

        public List<BookItemWebModel> GetBookShelf()
        {
            // Goes to the v2 prefix with the token; Errors are not checked, and a null envelope,
            // as from an empty body, makes the method return null.
            var request = FormatGetRequest(API_V2, "bookshelf");
            var response = MakeGetRequestForResult<List<BookItemWebModel>>(request);
            return response?.Data;
        }
    }
}
