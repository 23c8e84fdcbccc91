/*
 * File-system cache sections with explicit values 0 to 3; bookCovers is the default.
 */
namespace IxveTec.Providers
{
    public enum FileSystemCacheSection
    {
        bookCovers = 0,
        bookStorage = 1,
        tempDownloads = 2,
        tempContent = 3
    }
}
