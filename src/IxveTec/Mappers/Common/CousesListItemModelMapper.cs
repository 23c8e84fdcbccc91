/*
 * Turns a stored book row into a course list item, with the caller supplying the storage flag.
 */
using IxveTec.Models.Data;
using IxveTec.Models.Database.BookList;

namespace IxveTec.Mappers.Common
{
    public static class CousesListItemModelMapper
    {
        #region Factory
        public static CousesListItemModel Map(BooksTableModel model, bool isInStorage)
        {
            // A null row maps to null instead of throwing, so callers must handle a null result.
            // The row's Title becomes the item's Name.
            if (model != null)
                return new CousesListItemModel
                {
                    ArchiveUrl = model.ArchiveUrl,
                    Author = model.Author,
                    BookId = model.BookId,
                    BookStoreUrl = model.BookStoreUrl,
                    CourseId = model.CourseId,
                    CoverUrl = model.CoverUrl,
                    Description = model.Description,
                    Name = model.Title,
                    IsInBookStorage = isInStorage
                };
            return null;
        }
        #endregion
    }
}
