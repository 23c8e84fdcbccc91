/*
 * SQLite row holding one key, tag and value of extra data for a book.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace IxveTec.Models.Database.BookList
{
    [Table("BooksAdditionData")]
    public class BooksAdditionDataTable
    {
        [Unique]
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Holds the parent Books row's Id, which links this row to BooksTableModel.AdditionData.
        /// </summary>
        [ForeignKey(typeof(BooksTableModel))]
        public int BookEntryId { get; set; }

        public string Key { get; set; }

        public string Tag { get; set; }

        public string Value { get; set; }
    }
}
