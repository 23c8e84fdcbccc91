/*
 * Indexation service states numbered 0 to 5: idle, then web items and their covers, storage items
 * and their covers, then finished.
 */
namespace IxveTec.Services.Background
{
    public enum BooksIndexationServiceStates
    {
        idle = 0,

        indexWebItems = 1,

        indexWebItemsCovers = 2,

        indexStorageItems = 3,

        indexStorageItemsCovers = 4,

        finished = 5
    }

}
