/*
 * Holds a single bookmark id string, with no checks or defaults.
 */
namespace AldeLia.Models.Controllers
{
    public class BookmarkSelect
    {
        public string BookmarkId { get; set; }
    }
}
