/*
 * Builds Books table rows from two sources: a book config found on the file system and a book item
 * from the web service. Each source fills its own fields and leaves the other source's fields
 * null. ItemSource records which path produced the row. Id and BookEntryId stay 0 for the database
 * to assign.
 */
using IxveTec.Models.Data;
using IxveTec.Models.Database.BookList;
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;
using IxveTec.Repositories;
using System;
using System.Linq;

namespace IxveTec.Mappers.Database
{
    public static class BooksTableModelMapper
    {
        /// <summary>
        /// Copies key, tag and value unchanged; webModel must not be null.
        /// </summary>
        public static BooksAdditionDataTable MapAdditionData(BookAdditionDataItem webModel)
        {
            return new BooksAdditionDataTable
            {
                Key = webModel.Key,
                Tag = webModel.Tag,
                Value = webModel.Value
            };
        }
        #region Factory
        /// <summary>
        /// The file name and creation time come from the caller, not from config. The archive URL,
        /// store URL and addition data stay null.
        /// </summary>
        public static BooksTableModel Map(BookStorageItemConfig config, string fileName, DateTime fileCreatedOn)
        {
            return new BooksTableModel
            {
                BookId = config.Id,
                CourseId = config.CourseId,
                Title = config.Name,
                Author = config.Author,
                Description = config.Description,
                CoverUrl = config.Cover,
                AdditionData = null,
                ArchiveUrl = null,
                BookStoreUrl = null,
                BookFileCreatedOn = fileCreatedOn,
                BookFileName = fileName,
                ItemSource = BookIndexRepositoryItemSourceEnum.fileSystem
            };
        }

        public static BooksTableModel Map(BookItemWebModel webModel)
        {
            return new BooksTableModel
            {
                BookId = webModel.BookId.ToString(),
                CourseId = webModel.CourseId,
                Title = webModel.Title,
                Author = webModel.Author,
                Description = webModel.Description,
                CoverUrl = webModel.CoverUrl,
                AdditionData = webModel.AdditionItems != null ?
                    webModel.AdditionItems.Select(x => MapAdditionData(x)).ToList() : null,
                ArchiveUrl = webModel.ArchiveUrl,
                BookStoreUrl = webModel.BookStoreUrl,
                BookFileCreatedOn = null,
                BookFileName = null,
                ItemSource = BookIndexRepositoryItemSourceEnum.webService
            };
        }
        #endregion
    }
}
