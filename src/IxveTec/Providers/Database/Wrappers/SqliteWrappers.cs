using System;
using SQLite;

namespace IxveTec.Providers.Database.Wrappers
{
    /// <summary>
    /// SQLite-net table mappings: ValueStorage holds one string value per string key, and
    /// ObjectCollection holds a JSON payload with its type name and creation time, keyed by id.
    /// </summary>
    [Table("ValueStorage")]
    public class ValueStorageWrapper
    {
        [PrimaryKey, Unique]
        public string Key { get; set; }
        public string Value { get; set; }
    }

    [Table("ObjectCollection")]
    public class ObjectCollectionWrapper
    {
        [PrimaryKey, Unique]
        public string Id { get; set; }

        public string CollectionType { get; set; }

        public DateTime CreatedOn { get; set; }

        public string JsonData { get; set; }
    }
}
