/*
 * Client for a school portal's JSON API: each call builds a GET URL carrying a fixed secret, an
 * action name and escaped parameters, fetches it through the injected IWebDataProvider and
 * deserializes the body into CommonResponseModel of the expected data type. The calls that return
 * nothing, and GetUserInfo, throw a plain Exception when the response's Error text is non-empty,
 * while the list getters return Data without looking at Error. Book archives and diary data use
 * separate URLs on the same host that carry no secret.
 */
using IxveTec.Models.Web;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IxveTec.Web
{
    public class MoodleWebApi : IWebApiMoodle
    {
        public static readonly string HostUri = "http://edu-portal.example";
        public static readonly string ApiHostUri = String.Format("{0}/local/school/api.php", HostUri);
        /// <summary>
        /// Book archives are fetched as {DownloadHostUri}/{bookId}.zip by GetBookDownloadStream.
        /// </summary>
        public static readonly string DownloadHostUri = string.Format("{0}/books/arhives", HostUri);

        /// <summary>
        /// Sent verbatim, unescaped, as the first query parameter of every request built by
        /// FormatGetRequest.
        /// </summary>
        public static readonly string WebApiSecretString = "<WEB_API_SECRET>";

        private IWebDataProvider WebDataProvider;

        /// <summary>
        /// Returns each pair as "&amp;key=value" with only the value escaped and a null value sent
        /// as empty; for {id: "5 a"} the result is "&amp;id=5%20a", and null or empty parameters
        /// give "".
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
            return sb.ToString();
        }

        private string FormatGetRequest(string actionName, Dictionary<string, string> parameters)
        {
            string parametersText = FormatGetRequestParameters(parameters);
            // For getClasses with id 7 this gives ApiHostUri + "?secret=" + secret +
            // "&action=getClasses&id=7". With an empty action name neither "action=" nor a name is
            // added, so the parameter text follows the separator directly.
            return string.Format("{0}?secret={1}&{2}{3}{4}", ApiHostUri, WebApiSecretString, actionName.Length > 0 ? "action=" : "", actionName, parametersText);
        }

        public MoodleWebApi(IWebDataProvider webDataProvider)
        {
            WebDataProvider = webDataProvider;
        }

        public SchoolListItem[] GetSchoolList()
        {
            var requestPath = FormatGetRequest("getSchools", null);
            // Error is not checked here, so the caller gets whatever Data was parsed.
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<SchoolListItem[]>>(WebDataProvider.GetString(requestPath));
            return response.Data;
        }

        public ClassListItem[] GetClassList(string schoolId)
        {
            var requestPath = FormatGetRequest("getClasses", new Dictionary<string, string>() { { "id", schoolId } });
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<ClassListItem[]>>(WebDataProvider.GetString(requestPath));
            return response.Data;
        }

        public TarifListItem[] GetTarifList(string sid)
        {
            var requestPath = FormatGetRequest("getTarifs", new Dictionary<string, string>() { { "sid", sid } });
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<TarifListItem[]>>(WebDataProvider.GetString(requestPath));
            return response.Data;
        }

        public string[] GetCourseListByTarif(string tarifId)
        {
            var requestPath = FormatGetRequest("getCourses", new Dictionary<string, string>() { { "tid", tarifId } });
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<string[]>>(WebDataProvider.GetString(requestPath));
            return response.Data;
        }

        public string[] GetCourseListByUser(string userEmail)
        {
            var requestPath = FormatGetRequest("getCoursesByUser", new Dictionary<string, string>() { { "email", userEmail } });
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<string[]>>(WebDataProvider.GetString(requestPath));
            return response.Data;
        }

        public void AddUserTarif(string userEmail, string tarifId, string classId)
        {
            var requestPath = FormatGetRequest("addUserTarif", new Dictionary<string, string>() { { "email", userEmail }, { "tid", tarifId }, { "cid", classId } });
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<string[]>>(WebDataProvider.GetString(requestPath));
            // The reply's Data is ignored; only a non-empty Error matters.
            if (response.Error != null && response.Error.Length > 0)
            {
                throw new Exception(response.Error);
            }
        }

        public UserInfoItem GetUserInfo(string userEmail, string password)
        {
            var requestPath = FormatGetRequest("getUserInfo", new Dictionary<string, string>() { { "email", userEmail }, { "password", password } });
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<UserInfoItem>>(WebDataProvider.GetString(requestPath));
            if (response.Error != null && response.Error.Length > 0)
            {
                throw new Exception(response.Error);
            }
            return response.Data;
        }

        public void RegisterUser(string userEmail, string pass, string classId, string schoolId, string tarifId)
        {
            // Only email is always sent; pass, cid, sid and tid are added when non-empty, and
            // Length is read on each, so callers pass "" rather than null to leave one out.
            var dictionary = new Dictionary<string, string>() { { "email", userEmail } };
            if (pass.Length > 0)
            {
                dictionary.Add("pass", pass);
            }
            if (classId.Length > 0)
            {
                dictionary.Add("cid", classId);
            }
            if (schoolId.Length > 0)
            {
                dictionary.Add("sid", schoolId);
            }
            if (tarifId.Length > 0)
            {
                dictionary.Add("tid", tarifId);
            }

            var requestPath = FormatGetRequest("registerUser", dictionary);
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<string[]>>(WebDataProvider.GetString(requestPath));
            // A Result of "error" in any letter case throws a fixed message before Error is looked
            // at, so the server's Error text only surfaces when Result is something else.
            if (response.Result.ToLower() == "error")
            {
                throw new Exception("Невозможно выполнить регистрацию!");
            }
            if (response.Error != null && response.Error.Length > 0)
            {
                throw new Exception(response.Error);
            }
        }

        public void UpdateUser(string userEmail, string classId, string schoolId, string tarifId)
        {
            // Same optional-field rule as RegisterUser, without a password and without the Result
            // check.
            var dictionary = new Dictionary<string, string>() { { "email", userEmail } };
            if (classId.Length > 0)
            {
                dictionary.Add("cid", classId);
            }
            if (schoolId.Length > 0)
            {
                dictionary.Add("sid", schoolId);
            }
            if (tarifId.Length > 0)
            {
                dictionary.Add("tid", tarifId);
            }

            var requestPath = FormatGetRequest("updateUser", dictionary);
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<string[]>>(WebDataProvider.GetString(requestPath));
            if (response.Error != null && response.Error.Length > 0)
            {
                throw new Exception(response.Error);
            }
        }

        public Stream GetBookDownloadStream(string bookId, long offset, out long totalLength)
        {
            // The offset is passed on as an HTTP range start so a partly downloaded archive can
            // resume; totalLength comes back from the response.
            string url = $"{DownloadHostUri}/{bookId}.zip";
            return WebDataProvider.GetStream(url, offset, out totalLength);
        }

        public DiaryDataResponce GetDiaryData(string userEmail, string classId)
        {
            var dictionary = new Dictionary<string, string>() { { "email", userEmail }, { "cid", classId } };
            // Goes to test1.php instead of the API script, without secret or action; since the
            // parameter text starts with '&', the URL reads "test1.php?&email=...&cid=...". The
            // whole body becomes a DiaryDataResponce with no Error check.
            string url = $"{HostUri}/test1.php?{FormatGetRequestParameters(dictionary)}";
            return Newtonsoft.Json.JsonConvert.DeserializeObject<DiaryDataResponce>(WebDataProvider.GetString(url));
        }

        public void DispatchTaskStatistics(string grade, string email, string testId, bool isResultInPercent, string classId)
        {
            // The grade goes under "percent" when isResultInPercent is true and under "grade"
            // otherwise, and the empty action name leaves the action parameter out.
            var dictionary = new Dictionary<string, string>() { { "email", email }, { "testid", testId }, { "cid", classId }, { isResultInPercent ? "percent" : "grade", grade } };
            var requestPath = FormatGetRequest("", dictionary);
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<string[]>>(WebDataProvider.GetString(requestPath));
            if (response.Error != null && response.Error.Length > 0)
            {
                throw new Exception(response.Error);
            }
        }


        public void DispatchCoursePageViewStatistics(string email, string epubId)
        {
            var dictionary = new Dictionary<string, string>() { { "email", email }, { "epubid", epubId } };
            var requestPath = FormatGetRequest("setView", dictionary);
            // The data type here is string, unlike the string[] used by the other calls that
            // return nothing.
            var response = Newtonsoft.Json.JsonConvert.DeserializeObject<CommonResponseModel<string>>(WebDataProvider.GetString(requestPath));
            if (response.Error != null && response.Error.Length > 0)
            {
                throw new Exception(response.Error);
            }
        }
    }
}
