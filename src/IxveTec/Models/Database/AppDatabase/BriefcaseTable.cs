/*
 * SQLite row of the Briefcase table: one saved book per row, with its owner's profile id.
 */
using SQLite;

namespace IxveTec.Models.Database.AppDatabase
{
    [Table("Briefcase")]
    public class BriefcaseTable
    {
        /// <summary>
        /// Generated by SQLite when the row is inserted.
        /// </summary>
        [Unique]
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string CourseId { get; set; }

        public string BookId { get; set; }

        public string Title { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        public string OwnerProfileId { get; set; }
    }
}
