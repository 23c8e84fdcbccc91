/*
 * A web error fixed to HTTP 401 Unauthorized, with the default text and no description.
 */
using System.Net;

namespace IxveTec.Exceptions.Web
{
    public class UserAuthorizationException : BasicWebException
    {
        public const string DEFAULT_TEXT = "Требуется авторизация пользователя!";

        public UserAuthorizationException()
            :base(code: HttpStatusCode.Unauthorized, text : DEFAULT_TEXT)
        {
        }
    }
}
