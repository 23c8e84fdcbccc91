/*
 * Builds the bookshelf list by merging the book index's stored and web-service entries, flagging
 * books in the briefcase or being downloaded, and serves that list, a text search over it and
 * removal of stored copies. GetAllItemsFromRepository does the merge; GetAllItems keeps its result
 * behind a weak reference that the garbage collector may clear at any time; FindItems filters it.
 * The public methods run this work on a pool thread and hand results out through observables.
 * Removing a book deletes its files and index rows and returns the book's web-service entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

using IxveTec.Mappers.Common;
using IxveTec.Models.Data;
using IxveTec.Models.Data.Queries;
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Models.Database.BookList;
using IxveTec.Providers;
using IxveTec.Services.Content;
using IxveTec.Web;


namespace IxveTec.Repositories.Impl
{
    /// <summary>
    /// Bookshelf repository whose only state beyond its injected services is the weakly held cache
    /// of the last built list.
    /// </summary>
    public class BookshelfRepository : IBookshelfRepository
    {
        private ILog Log;
        private IWebApi WebApi;
        private IBookIndexRepository BookIndexRepo;
        private IBriefcaseRepository BriefcaseRepo;
        private IFileSystemStorage FileStorage;
        private IBookDownloaderService DownloaderService;

        /// <summary>
        /// Null until the first build; a forced refresh or a collected target makes GetAllItems
        /// rebuild it.
        /// </summary>
        private WeakReference<List<CousesListItemModel>> ItemsListCache  = null;

        /// <summary>
        /// Case-insensitive substring test where null on either side counts as empty text, e.g.
        /// author "Leo Tolstoy" matches query "TOLSTOY"; an empty query matches every field.
        /// </summary>
        private bool IsFieldMatchedQuery(string fieldValue, string queryText)
        {
            return (fieldValue ?? "")
                          .ToLower()
                          .Contains((queryText ?? "").ToLower());
        }


        public BookshelfRepository(
                                    ILog log,                                   
                                    IWebApi webApi, 
                                    IBookIndexRepository bookIndex, 
                                    IBriefcaseRepository briefcaseRepository,
                                    IFileSystemStorage fileStorage, 
                                    IBookDownloaderService downloaderService
                                   )
        {
            this.Log = log;
            this.WebApi = webApi;
            this.BookIndexRepo = bookIndex;
            this.BriefcaseRepo = briefcaseRepository;
            this.FileStorage = fileStorage;
            this.DownloaderService = downloaderService;
        }

        /// <summary>
        /// Stored entries come first, made unique by course id and sorted by title; web entries
        /// follow, sorted by title, dropping any course already stored. Union keeps that order, so
        /// local books A and B with web books A and C yield A and B as local, then C as online.
        /// </summary>
        private List<CousesListItemModel> GetAllItemsFromRepository()
        {
            List<string> downloadingList = new List<string>();
            // Course ids of briefcase entries, used to set IsInFavorites.
            List<string> booksInBriefcase =
                                (from archiveModel in this.BriefcaseRepo.GetAll()
                                 select archiveModel.CourseId).ToList();                                  

            // Only the one course the downloader is fetching right now can be flagged as planned
            // for download.
            if (this.DownloaderService.CurrentCourseId != null)
            {
                downloadingList.Add(this.DownloaderService.CurrentCourseId);
            }

            var fileStorageItems =(from fsi in this.BookIndexRepo.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem)
                                  .Distinct(new BookIndexRepoComparer())
                                   orderby fsi.Title
                                   select fsi).ToList();
                                   

            // The inner query is materialized so the title ordering is done before the stored-copy
            // filter runs.
            var webServiceItems = (from wsi in
                                    (from wsi in this.BookIndexRepo.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.webService)
                                     orderby wsi.Title
                                     select wsi
                                    ).ToList()
                                  where (!fileStorageItems.Exists(fsi => fsi.CourseId == wsi.CourseId))


                                   select wsi).ToList();

            // The mapper's second argument marks the item as a locally stored book.
            var allItems = (from resultItem in fileStorageItems.Union(webServiceItems)
                            select CousesListItemModelMapper.Map(resultItem, resultItem.ItemSource == BookIndexRepositoryItemSourceEnum.fileSystem)).ToList();

            allItems.ForEach(
               (resultItem) =>
               {
                   if (downloadingList.Contains(resultItem.CourseId))
                   {
                       resultItem.IsPlannedForDownload = true;
                   }
                   if (booksInBriefcase.Contains(resultItem.CourseId))
                   {
                       resultItem.IsInFavorites = true;
                   }
               }
            );

            return allItems;
        }

        /// <summary>
        /// Returns the cached list unless forceRefresh is set or the cache is empty or collected; a
        /// rebuilt list replaces the cache, so all callers share one list instance.
        /// </summary>
        private List<CousesListItemModel> GetAllItems(bool forceRefresh = false)
        {       
            List<CousesListItemModel> allItems;
            if (forceRefresh || this.ItemsListCache == null ||
                                !(this.ItemsListCache.TryGetTarget(out allItems)))
            {
                allItems = this.GetAllItemsFromRepository();
                this.ItemsListCache = new WeakReference<List<CousesListItemModel>>(allItems);
            }
          
            return allItems;
        }

        /// <summary>
        /// Defaults to a forced refresh, so the cache is reused only when a caller passes false. A
        /// null query or an empty text returns the whole list; otherwise an item stays when its
        /// name, author or description contains the text.
        /// </summary>
        private List<CousesListItemModel> FindItems(BookshelfRepositorySearchQuery query, bool forceRefresh = true)
        {

            var items = this.GetAllItems(forceRefresh);
            if (query != null && query.TextQuery != null && query.TextQuery.Length > 0)
            {
                items = items.Where(item =>
                            {
                                var isNameMatched = this.IsFieldMatchedQuery(item.Name, query.TextQuery);
                                var isAuthorMatched = this.IsFieldMatchedQuery(item.Author, query.TextQuery);
                                var isDescriptionMatched = this.IsFieldMatchedQuery(item.Description, query.TextQuery);
                                return (isNameMatched || isAuthorMatched || isDescriptionMatched);
                            })
                             .ToList();
            }              
                 
            return items;
        }

        /// <summary>
        /// Deletes the stored files and their index rows, and returns the web-service entry for the
        /// same course, so the shelf can show the book as online again.
        /// </summary>
        private CousesListItemModel RemoveItemByCourseId(string courseId)
        {
            var targetItems = this.BookIndexRepo.GetAll()
                                .Where(x => x.CourseId == courseId).ToList();

            // A course can have several stored entries, which is why the loop below handles them
            // all.
            var fsItems = targetItems.Where(x => x.ItemSource == BookIndexRepositoryItemSourceEnum.fileSystem);

            var wsItem = targetItems.Where(x => x.ItemSource == BookIndexRepositoryItemSourceEnum.webService)
                                     .FirstOrDefault();

            // Web entries are never removed here; every stored entry of the course that has a file
            // name is deleted, as the shelf shows them as one book.
            foreach (var fsItem in fsItems.Where(x => x.BookFileName != null))
            {               
                // A missing file is skipped, but its index row is still removed.
                this.FileStorage
                    .FindStorageItemByFullName(fsItem.BookFileName, FileSystemCacheSection.bookStorage)?
                    .Delete();

                this.BookIndexRepo.RemoveById(fsItem.Id);
            }
            return CousesListItemModelMapper.Map(wsItem, false);
        }

        /// <summary>
        /// Builds a fresh list on a pool thread without reading or updating the cache.
        /// </summary>
        public Task<List<CousesListItemModel>> GetAllItemsFromRepositoryAsync()
        {
            return Task.Run(() => GetAllItemsFromRepository());
        }

        /// <summary>
        /// Each subscription runs the build on a pool thread and emits one list, an empty one if
        /// the build gives null; a failure is passed to OnError.
        /// </summary>
        public IObservable<List<CousesListItemModel>> GetAll(bool forceRefresh = true)
        {
            
            return Observable.Create<List<CousesListItemModel>>(subscriber =>
            {
                return Task.Run(() =>
                {
                    try
                    {
                        subscriber.OnNext(this.GetAllItems(forceRefresh) ?? (new List<CousesListItemModel>()));
                    }
                    catch (Exception ex)
                    {
                        subscriber.OnError(ex);
                    }
                    finally
                    {
                        subscriber.OnCompleted();
                    }
                    
                });
            });
        }

        /// <summary>
        /// Same delivery as GetAll, with the list filtered by FindItems.
        /// </summary>
        public IObservable<List<CousesListItemModel>> Find(BookshelfRepositorySearchQuery query, bool forceRefresh = true)
        {
            return Observable.Create<List<CousesListItemModel>>(subscriber =>
            {
                return Task.Run(() =>
                {
                    try
                    {
                        subscriber.OnNext(this.FindItems(query, forceRefresh) ?? (new List<CousesListItemModel>()));
                    }
                    catch (Exception ex)
                    {
                        subscriber.OnError(ex);
                    }
                    finally
                    {
                        subscriber.OnCompleted();
                    }

                });
            });
        }

        /// <summary>
        /// Emits one value per subscription: the book's web entry, or null when removal throws, so
        /// failures never reach OnError.
        /// </summary>
        public IObservable<CousesListItemModel> RemoveByCourseId(string courseId)
        {
            return Observable.Create<CousesListItemModel>(subscriber =>
            {
                return Task.Run(() =>
                {
                    try
                    {
                        subscriber.OnNext(this.RemoveItemByCourseId(courseId));
                    }
                    catch (Exception)
                    {
                        subscriber.OnNext(null);
                    }

                });
            });
        }


        /// <summary>
        /// Treats index rows as equal when their course ids match; a null course id hashes like an
        /// empty one, so it matches other null ids.
        /// </summary>
        private class BookIndexRepoComparer : IEqualityComparer<BooksTableModel>
        {
            public bool Equals(BooksTableModel x, BooksTableModel y)
            {
                return ((x.CourseId == y.CourseId));
            }

            public int GetHashCode(BooksTableModel obj)
            {
                return (obj.CourseId ?? "").GetHashCode();
            }
        }
    }
}
