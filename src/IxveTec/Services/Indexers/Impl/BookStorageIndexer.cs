/*
 * Keeps the book index repository in step with its two sources. Web-service entries are replaced
 * as a whole each time a bookshelf fetch succeeds. File-storage entries are reconciled against the
 * bookStorage section. Entries whose archive vanished or was re-created are removed first. Then
 * each archive without an entry is opened, its configuration JSON is parsed, and the mapped rows
 * are added in batches. Both public methods run on a thread-pool task and check the cancellation
 * token between steps.
 */
using IxveTec.Configuration;
using IxveTec.Mappers.Database;
using IxveTec.Models.Data;
using IxveTec.Models.Database.BookList;
using IxveTec.Models.Events;
using IxveTec.Models.Web.NormeviaWebService.V2.Responses;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Services.Compression;
using IxveTec.Utils;
using IxveTec.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IxveTec.Services.Indexers.Impl
{
    public class BookStorageIndexer : IBookStorageIndexer
    {
        /// <summary>
        /// Number of parsed entries gathered before one AddRange call. For example, 250 new
        /// archives are added as 100, 100 and then 50.
        /// </summary>
        public const int FILE_STORAGE_ADDING_CACHE_SIZE = 100;

        private IAppConfiguration AppConfig;
        private ILog Log;
        private IWebApi WebApi;
        private IFileSystemStorage FileStorage;
        private IBookIndexRepository BookListRepository;
        private ICompressionFactory CompressionFactory;
        public BookStorageIndexer(IAppConfiguration appConfig, ILog log, IWebApi webApi, IFileSystemStorage fileStorage, IBookIndexRepository bookListRepository, ICompressionFactory compressionFactory)
        {
            this.AppConfig = appConfig;
            this.Log = log;
            this.WebApi = webApi;
            this.FileStorage = fileStorage;
            this.BookListRepository = bookListRepository;
            this.CompressionFactory = compressionFactory;
        }

        /// <summary>
        /// The bookshelf is fetched only when the service answers. A BasicWebException is logged
        /// and leaves the list null, which keeps the current web entries; other exception types
        /// propagate. Cancellation is checked after the fetch, so nothing changes once the caller
        /// has cancelled.
        /// </summary>
        private void ReplaceEntriesFromWebService(CancellationToken cancellationToken)
        {
            List<BookItemWebModel> repositoryNewItems = null;
            if (WebConnectionHelper.IsNormeviaAvailable())
            {
                try
                {
                    repositoryNewItems = WebApi.GetBookShelf();
                }
                catch(IxveTec.Exceptions.Web.BasicWebException webException)
                {
                    Log.Error(GetType().Name, webException.StackTrace);
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            // A non-null list, even an empty one, replaces every web entry.
            if (repositoryNewItems != null)
            {
                var currentEntries = BookListRepository.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.webService);
                BookListRepository.RemoveRange(currentEntries);
                BookListRepository.AddRange(repositoryNewItems.Select(x => BooksTableModelMapper.Map(x)).ToList());
            }
        }

        /// <summary>
        /// Drops a file entry when its archive name is no longer listed or its stored creation time
        /// differs from the file's. A replaced archive is therefore parsed again by
        /// AddMissingEntriesFromFileStorage. The token is checked per entry while ToList runs the
        /// filter.
        /// </summary>
        private void RemoveUnusedFileStorageEntries(List<FileSystemStorageItem> fileItems, CancellationToken cancellationToken)
        {
            var entriesToRemove = BookListRepository.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem).Where(repositoryItem =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                var fileItem = fileItems.Where(x => x.Name == repositoryItem.BookFileName).FirstOrDefault();
                if (fileItem != null)
                {
                    return fileItem.CreatedOn != repositoryItem.BookFileCreatedOn;
                }
                return fileItem == null;
            }).ToList();
            cancellationToken.ThrowIfCancellationRequested();
            BookListRepository.RemoveRange( entriesToRemove );
        }
        /// <summary>
        /// Existing entries are read once, after removals, so only names with no remaining entry
        /// are parsed. A file that fails to open or parse is logged at info level and gets no
        /// entry, so it is tried again next run. If cancellation stops the loop, batches already
        /// added stay and the unsaved rest is picked up next time.
        /// </summary>
        private void AddMissingEntriesFromFileStorage(List<FileSystemStorageItem> filesItems, CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> OnProgress)
        {
            int progressValue = 0;
            var resolvedRepositoryItems = new List<BooksTableModel>();
            var fileSystemEntries = BookListRepository.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem);
            foreach (FileSystemStorageItem fileItem in filesItems)
            {
                progressValue++;
                OnProgress?.Invoke(new IndexServiceOnProgressEventArgs(filesItems.Count, progressValue, fileItem.Name));
                cancellationToken.ThrowIfCancellationRequested();

                if (fileSystemEntries.Exists(x => x.BookFileName == fileItem.Name))
                {
                    continue;
                }
                try
                {
                    using (var archiveReader = CompressionFactory.OpenArchive(fileItem, AppConfig.BookContentPassword))
                    {
                        // The StreamReader disposes this item stream along with itself.
                        var stream = archiveReader.OpenItemStream(AppConfig.BookConfigurationFileName);
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            var jsonConfig = reader.ReadToEnd();
                            if (jsonConfig != null)
                            {
                                var configObject = Newtonsoft.Json.JsonConvert.DeserializeObject<BookStorageItemConfig>(jsonConfig);
                                resolvedRepositoryItems.Add(BooksTableModelMapper.Map(configObject, fileItem.Name, fileItem.CreatedOn));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Info("Conversion", e.Message);
                }
                if (resolvedRepositoryItems.Count >= FILE_STORAGE_ADDING_CACHE_SIZE)
                {
                    BookListRepository.AddRange(resolvedRepositoryItems);
                    resolvedRepositoryItems.Clear();
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            // Flushes the last partial batch, which may be empty.
            BookListRepository.AddRange(resolvedRepositoryItems);
        }

        private void IndexWebServiceBooks(CancellationToken cancellationToken, bool forceRefresh)
        {
            // forceRefresh clears the web entries before the fetch. If the service is unreachable
            // or the fetch fails, none remain.
            if (forceRefresh)
            {
                var currentEntries = BookListRepository.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.webService);
                BookListRepository.RemoveRange(currentEntries);
            }
            ReplaceEntriesFromWebService(cancellationToken);
        }


        private void IndexFileStorageBooks(CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> OnProgress, bool forceRefresh)
        {
            // One listing is shared by removal and addition, so both steps see the same files.
            var filesItems = FileStorage.GetSectionItems(FileSystemCacheSection.bookStorage, "");
            if (forceRefresh)
            {
                var currentEntries = BookListRepository.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem);
                BookListRepository.RemoveRange(currentEntries);
            }
            // Removal must run first. AddMissingEntriesFromFileStorage skips names that still have
            // an entry, so a changed archive would otherwise keep its stale row and then lose it.
            RemoveUnusedFileStorageEntries(filesItems, cancellationToken);
            AddMissingEntriesFromFileStorage(filesItems, cancellationToken, OnProgress);
        }

        public Task IndexWebServiceBooksAsync(CancellationToken cancellationToken, bool forceRefresh)
        {
            return Task.Run(() => {IndexWebServiceBooks(cancellationToken, forceRefresh); });
        }

        public Task IndexFileStorageBooksAsync(CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> OnProgress, bool forceRefresh)
        {
            return Task.Run(() =>{ IndexFileStorageBooks(cancellationToken, OnProgress, forceRefresh); });
        }
    }
}
