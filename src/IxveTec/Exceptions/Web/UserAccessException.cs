/*
 * A web error fixed to HTTP 403 Forbidden, with the default text and an optional description.
 */
using System.Net;

namespace IxveTec.Exceptions.Web
{
    public class UserAccessException : BasicWebException
    {
        public const string DEFAULT_TEXT = "Запрещен доступ к объекту!";

        public UserAccessException(string description = null)
            : base(code: HttpStatusCode.Forbidden, text: DEFAULT_TEXT, description: description) 
        { 
        }
    }
}
