/*
 * SQLite row of the Books table: one book with its ids, descriptive text, URLs, local file details
 * and source, plus its extra data rows.
 */
using IxveTec.Repositories;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;

namespace IxveTec.Models.Database.BookList
{
    [Table("Books")]
    public class BooksTableModel
    {
        [Unique]
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string BookId { get; set; }

        public string CourseId { get; set; }

        public string Title { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        public string CoverUrl { get; set; }

        public string ArchiveUrl { get; set; }

        public string BookStoreUrl { get; set; }

        public string BookFileName { get; set; }

        /// <summary>
        /// Nullable because only rows built from the file system have a file.
        /// </summary>
        public DateTime? BookFileCreatedOn { get; set; }

        public BookIndexRepositoryItemSourceEnum ItemSource { get; set; }

        /// <summary>
        /// Through SQLiteNetExtensions, the WithChildren methods insert, read and delete these
        /// child rows together with the book.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<BooksAdditionDataTable> AdditionData { get; set; }
    }
}
