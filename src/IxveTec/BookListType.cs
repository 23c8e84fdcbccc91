/*
 * Book list kinds: briefcase is 0 and so is the enum default; bookshelf is 1.
 */
namespace IxveTec
{
    public enum BookListType
    {
        bookshelf = 1,
        briefcase = 0
    }
}
