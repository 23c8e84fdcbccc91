/*
 * Holds four integer values; IsReachedEnd is also typed int, not bool.
 */
namespace AldeLia.Models.Controllers
{
    public class ReaderSearch
    {
        public int ResultsCount { get; set; }

        public int Cursor { get; set; }

        public int ScrollTop { get; set; }

        public int IsReachedEnd { get; set; }
    }
}
