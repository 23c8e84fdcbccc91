using System.Collections.Generic;
using System.Linq;

namespace IxveTec.Providers.Database
{
    /// <summary>
    /// Stores single models by type, along with id-keyed collections of objects.
    /// </summary>
    public interface IAppDatabase
    {
        void StoreDataModel(object data);

        T GetDataModel<T>() where T : class;

        void RemoveDataModel<T>() where T : class;

        /// <summary>
        /// Add/Update data in storage entry with specified Id
        /// </summary>
        /// <param name="entryId">Collection entry id(must be unique)</param>
        /// <param name="data">Data object</param>
        void StoreDataToCollection(string entryId, object data);

        /// <summary>
        /// Add data to collection without entry Id
        /// </summary>
        /// <param name="data"></param>
        void StoreDataToCollection(object data);

        /// <summary>
        /// Returns the collection entries whose data is of type T.
        /// </summary>
        List<DatabaseCollectionItem<T>> GetDataFromCollection<T>() where T : class;

        /// <summary>
        /// Remove entry from collection by id
        /// </summary>
        /// <param name="entryId"></param>
        void RemoveEntryFromCollection(string entryId);
    }
}
