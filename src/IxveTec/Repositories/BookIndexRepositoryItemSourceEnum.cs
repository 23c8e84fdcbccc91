/*
 * Source of an indexed book: webService is 0 and the default, fileSystem is 1.
 */
namespace IxveTec.Repositories
{
    public enum BookIndexRepositoryItemSourceEnum
    {
        webService,

        fileSystem
    }
}
