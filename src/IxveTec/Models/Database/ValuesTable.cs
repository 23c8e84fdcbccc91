/*
 * Key-value table in which Key is the primary key, so each key has at most one row.
 */
using SQLite;

namespace IxveTec.Models.Database
{
    [Table("Values")]
    public class ValuesTable
    {
        [Unique, PrimaryKey]
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
