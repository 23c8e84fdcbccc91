using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using IxveTec.Configuration;
using IxveTec.Models.Events;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Services.Graphics;

namespace IxveTec.Services.Indexers
{
    /// <summary>
    /// Fetches covers for books listed by the web service and for books held in local storage.
    /// </summary>
    public interface IBookCoversIndexer
    {
        /// <summary>
        /// Индексация книг на сайте
        /// </summary>
        /// <returns></returns>
        Task IndexWebServiceCoversAsync(CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> onProgress, bool forceRefresh);

        /// <summary>
        /// Индексация книг из локального хранилища
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="forceRefresh"></param>
        /// <returns></returns>
        Task IndexBookStorageCoversAsync(CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> onProgress, bool forceRefresh);
    }
}
