/*
 * Key-value and typed-collection storage on SQLite, opening one connection from the injected
 * provider per call and disposing it afterwards. Single models are stored as JSON in ValueStorage
 * under their runtime type's full name, so each type holds at most one value. Collection objects
 * become JSON rows in ObjectCollection, tagged with their runtime type name. GetDataFromCollection
 * filters rows by that tag and deserializes each one into a DatabaseCollectionItem. Entry ids are
 * either supplied by the caller or generated as GUIDs.
 */
using Newtonsoft.Json;
using IxveTec.Database;
using IxveTec.Models.Data;
using IxveTec.Providers.Database.Wrappers;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxveTec.Providers.Database
{
    public class SqliteAppDatabase : IAppDatabase
    {
        // DI
        private IAppDatabaseProvider DbProvider;

        public SqliteAppDatabase(IAppDatabaseProvider databaseProvider)
        {
            DbProvider = databaseProvider;
        }

        private string GetStorageValue(string key)
        {
            using (var con = DbProvider.GetConnection())
            {
                // A missing key falls back to a fresh wrapper, so the result is that wrapper's
                // default Value rather than an exception.
                var item = con.Table<ValueStorageWrapper>().Where(n => n.Key == key).FirstOrDefault() ?? new ValueStorageWrapper();
                return item.Value;
            }
        }

        /// <summary>
        /// Upsert: inserts a row for a new key, otherwise overwrites the value of the existing row.
        /// </summary>
        private void SetStorageValue(string key, string value)
        {
            using (var con = DbProvider.GetConnection())
            {
                var item = con.Table<ValueStorageWrapper>().Where(n => n.Key == key).FirstOrDefault();
                if (item == null)
                {
                    con.Insert(new ValueStorageWrapper { Key = key, Value = value });
                    return;
                }

                item.Value = value;
                con.Update(item);
            }
        }

        private void RemoveStorageValue(string key)
        {
            using (var con = DbProvider.GetConnection())
            {
                var item = con.Table<ValueStorageWrapper>().Where(n => n.Key == key).FirstOrDefault();
                if (item != null)
                {
                    con.Delete(item);
                }
            }
        }

        public void StoreDataModel(Object data)
        {
            var jsonData = data == null ? "" : JsonConvert.SerializeObject(data);
            // The key is the runtime type, so an instance of a subclass is filed under the
            // subclass name and GetDataModel of the base type will not find it.
            SetStorageValue(data.GetType().ToString(), jsonData);
        }

        public T GetDataModel<T>() where T: class
        {
            var jsonData = GetStorageValue(typeof(T).ToString());
            // A missing value and an empty string both count as nothing stored.
            if (jsonData == null || jsonData.Length == 0) return null;

            return JsonConvert.DeserializeObject<T>(jsonData);
        }

        public void RemoveDataModel<T>() where T : class
        {
            RemoveStorageValue(typeof(T).ToString());
        }


        /// <summary>
        /// A replace is done as delete then insert, so CreatedOn is reset to the current time on
        /// every replace. A null or empty id gets a new GUID.
        /// </summary>
        public void StoreDataToCollection(string entryId, Object data)
        {
            using (var con = DbProvider.GetConnection())
            {
                if (entryId != null && entryId.Length > 0)
                {
                    var itemForDelete = con.Table<ObjectCollectionWrapper>().Where(x => x.Id == entryId).FirstOrDefault();
                    if (itemForDelete != null)
                    {
                        con.Delete(itemForDelete);
                    }
                }

                con.Insert(new ObjectCollectionWrapper
                {
                    Id =  entryId == null || entryId.Length == 0 ? Guid.NewGuid().ToString() : entryId,
                    CollectionType = data.GetType().ToString(),
                    CreatedOn = DateTime.Now,
                    JsonData = JsonConvert.SerializeObject(data)
                });
            }
        }

        public void StoreDataToCollection(Object data)
        {
            StoreDataToCollection(null, data);
        }

        public List<DatabaseCollectionItem<T>> GetDataFromCollection<T>() where T: class
        {
            using (var con = DbProvider.GetConnection())
            {
                var typeName = typeof(T).ToString();
                // Matches the stored runtime type name exactly against T, so rows saved from
                // subclasses of T are not returned.
                var selected = con.Table<ObjectCollectionWrapper>().Where(x => x.CollectionType == typeName).ToList();
                if (selected == null) return null;

                return selected.Select(x => new DatabaseCollectionItem<T>
                {
                    Id = x.Id,
                    CreatedOn = x.CreatedOn,
                    Data = JsonConvert.DeserializeObject<T>(x.JsonData)
                }).ToList();
            }
        }

        public void RemoveEntryFromCollection(string entryId)
        {
            using (var con = DbProvider.GetConnection())
            {
                con.Delete<ObjectCollectionWrapper>(entryId);
            }
        }
    }
}
