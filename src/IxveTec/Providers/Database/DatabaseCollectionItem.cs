/*
 * Pairs a collection row's id and creation time with its deserialized payload.
 */
using SQLite;
using System;

namespace IxveTec.Providers.Database
{
    public class DatabaseCollectionItem<T>
    {
        public string Id { get; set; }
        public DateTime CreatedOn { get; set; }
        public T Data { get; set; }
    }
}
