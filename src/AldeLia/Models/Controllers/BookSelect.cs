/*
 * Pairs a book id with a settable briefcase-availability flag.
 */
namespace AldeLia.Models.Controllers
{
    public class BookSelect
    {
        public string BookId { get; set; }

        public bool IsAvailableInBriefcase { get; set; }
    }
}
