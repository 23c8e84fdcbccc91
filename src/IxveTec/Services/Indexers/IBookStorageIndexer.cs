using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IxveTec.Configuration;
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Models.Events;
using IxveTec.Repositories;
using IxveTec.Services.Compression;
using IxveTec.Services.Graphics;

namespace IxveTec.Services.Indexers
{
   /// <summary>
   /// Builds the book index from the web service and from the local file storage.
   /// </summary>
   public interface IBookStorageIndexer
    {
        /// <summary>
        /// Индексация книг на сайте
        /// </summary>
        /// <returns></returns>
       Task IndexWebServiceBooksAsync(CancellationToken cancellationToken, bool forceRefresh);

        /// <summary>
        /// Индексация книг из локального хранилища
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="forceRefresh"></param>
        /// <returns></returns>
        Task IndexFileStorageBooksAsync(CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> OnProgress, bool forceRefresh);
    }
}
