/*
 * Holds one settable query string, QueryText, with no checks.
 */
namespace AldeLia.Models.Controllers
{
    public class BookSearchQuery
    {
        public string QueryText { get; set; }
    }
}
