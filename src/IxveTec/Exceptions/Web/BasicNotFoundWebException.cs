/*
 * A web error fixed to HTTP 404 Not Found, with default text and an optional description, both of
 * which callers may replace.
 */
using System.Net;

namespace IxveTec.Exceptions.Web
{
    public class BasicNotFoundWebException : BasicWebException
    {
        public const string DEFAULT_TEXT = "Объект не найден!";

        public BasicNotFoundWebException(string text = DEFAULT_TEXT, string description = null)
            : base(code: HttpStatusCode.NotFound, text: text, description: description) 
        { 
        }
    }
}
