/*
 * Builds cover thumbnails for indexed books. BeginIndex walks the repository entries of one item
 * source. Unless forceRefresh is set, it skips entries whose cover file exists and passes the
 * thumbnail check. For the rest it fetches raw image bytes, from the book's own archive or from
 * the web service, shrinks them with the graphics service and stores them in the bookCovers
 * section. A failure on one entry is logged and the loop goes on; only cancellation stops it
 * early.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using IxveTec.Providers;
using IxveTec.Web;
using IxveTec.Models.Database.BookList;
using System.IO;
using IxveTec.Configuration;
using IxveTec.Services.Compression;
using IxveTec.Repositories;
using IxveTec.Services.Graphics;
using System.Threading;
using IxveTec.Models.Events;
using IxveTec.Utils;

namespace IxveTec.Services.Indexers.Impl
{
    public class BookCoversIndexer : IBookCoversIndexer
    {
        private IAppConfiguration AppConfig;
        private ILog Log;
        private IBookIndexRepository IndexRepo;
        private IWebApi WebApi;
        private IFileSystemStorage FileStorage;
        private IGraphicsService GraphicsService;
        private ICompressionFactory CompressionFactory;
        public BookCoversIndexer(IAppConfiguration appConfiguration, ILog log, IWebApi webApi, IFileSystemStorage fileStorage, IBookIndexRepository indexRepo, IGraphicsService graphicsConverter, ICompressionFactory compressionFactory)
        {
            this.AppConfig = appConfiguration;
            this.Log = log;
            this.WebApi = webApi;
            this.FileStorage = fileStorage;
            this.IndexRepo = indexRepo;
            this.GraphicsService = graphicsConverter;
            this.CompressionFactory = compressionFactory;
        }

        /// <summary>
        /// Compares case-insensitively with the name MakeImageCoverFileName builds. A null file
        /// name never matches, and a null course id is formatted as an empty string.
        /// </summary>
        private bool IsCoverForBookEntity(string fileName, string courseId)
        {
            return fileName?.ToLower() == MakeImageCoverFileName(courseId ?? "").ToLower();
        }
        /// <summary>
        /// Returns null without calling the web API when there is no entry or no course id;
        /// otherwise asks for the mid-quality cover.
        /// </summary>
        private byte[] FetchImageBytesFromWebService(BooksTableModel entry)
        {
            if (entry == null || entry.CourseId == null)
            {
                return null;
            }
            return WebApi.GetBookCoverImage(entry.CourseId, IxveTec.Models.BookCoverQuality.mid);
        }
        /// <summary>
        /// Needs both the archive file name and the cover path; if either is null or the archive is
        /// not found, the result is null. A CoverUrl of "img/c.jpg" is read as
        /// "&lt;BookAdditionContentDirName&gt;/img/c.jpg" inside the archive, and the archive is
        /// closed once the bytes are read.
        /// </summary>
        private byte[] FetchImageBytesFromFileItem(BooksTableModel entry)
        {
            if (entry == null || entry.BookFileName == null || entry.CoverUrl == null)
            {
                return null;
            }

            var fileItem = FileStorage.FindStorageItemByFullName(entry.BookFileName, FileSystemCacheSection.bookStorage);
            if (fileItem == null)
            {
                return null;
            }
            string path = $"{AppConfig.BookAdditionContentDirName}/{(entry.CoverUrl ?? "")}";
            using (var archiveReader = CompressionFactory.OpenArchive(fileItem, AppConfig.BookContentPassword))
            {
                return archiveReader.ReadItemBytes(path);
            }
        }
        /// <summary>
        /// The configured template gets the course id as argument {0}. For example, a template
        /// "cover_{0}.png" with course "C12" gives "cover_C12.png".
        /// </summary>
        private string MakeImageCoverFileName(string courseId)
        {
            return string.Format(AppConfig.AppBookCoversFilenameTemplate, courseId);
        }
        /// <summary>
        /// Upper size for an existing cover file: 200 * 1024 = 204800 bytes. A larger file counts
        /// as invalid, so its cover is fetched again.
        /// </summary>
        public static int MAX_THUMBNAIL_READ_BUFFER_SIZE = 200 * 1024;

        /// <summary>
        /// Returns false for a null name, a file missing from bookCovers, an oversized file, or any
        /// exception, which is logged. Otherwise the graphics service judges the file's bytes.
        /// FileShare.ReadWrite lets the file open while another handle writes it.
        /// </summary>
        private bool IsCoverFileValid(string coverFileName)
        {
            if (coverFileName == null)
            {
                return false;
            }
            try
            {
                var fileItem = FileStorage.FindStorageItemByFullName(coverFileName,FileSystemCacheSection.bookCovers);
                if (fileItem == null || fileItem.Length > MAX_THUMBNAIL_READ_BUFFER_SIZE)
                {
                    return false;
                }
                using (FileStream fs = System.IO.File.Open(fileItem.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    var bytes = new byte[fileItem.Length];
                    fs.Read(bytes, 0, bytes.Length);
                    return GraphicsService.IsImageThumbnailValid(bytes);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message);
                return false;
            }
        }
        /// <summary>
        /// A null itemSource means every repository entry. Web availability is checked once, before
        /// the loop, so when the service was unreachable at the start no web request is made for
        /// any entry.
        /// </summary>
        private void BeginIndex(System.Threading.CancellationToken cancellationToken, BookIndexRepositoryItemSourceEnum? itemSource, Action<IndexServiceOnProgressEventArgs> onProgress, bool forceRefresh)
        {
            int progressValue = 0;
            bool isWebServiceOnline = WebConnectionHelper.IsNormeviaAvailable();
            // Cover names are listed once. Covers written during this run are appended below, so a
            // later entry with the same course id finds them.
            var fileSystemStorageCoverItems = FileStorage.GetSectionItems(FileSystemCacheSection.bookCovers, "").Select(x=>x.Name).ToList();
            var repositoryEntries = itemSource != null ? IndexRepo.GetAllByItemSource((BookIndexRepositoryItemSourceEnum)itemSource) : IndexRepo.GetAll();
            foreach (var repoItem in repositoryEntries)
            {
                progressValue++;
                // Progress is reported before the cancellation check. With 3 entries the events
                // carry (3, 1), (3, 2) and (3, 3), each with the course id.
                onProgress?.Invoke(new IndexServiceOnProgressEventArgs(repositoryEntries.Count, progressValue, repoItem.CourseId));
                // This check sits outside the per-entry try, so cancellation leaves BeginIndex and
                // ends the returned task instead of being logged.
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    var targetCoverFileName = fileSystemStorageCoverItems.Where(x => IsCoverForBookEntity(x, repoItem?.CourseId)).FirstOrDefault();
                    // Without forceRefresh, an entry is skipped when it has no course id or its
                    // cover is present and valid. With forceRefresh, every entry is fetched again.
                    if ((!forceRefresh && (repoItem.CourseId == null || IsCoverFileValid(targetCoverFileName))))
                    {
                        continue;
                    }
                    byte[] imageBytes = null;
                    try
                    {
                        switch (repoItem.ItemSource)
                        {
                            case BookIndexRepositoryItemSourceEnum.fileSystem:
                                {
                                    imageBytes = FetchImageBytesFromFileItem(repoItem);
                                    break;
                                }
                            default:
                                imageBytes = isWebServiceOnline ? FetchImageBytesFromWebService(repoItem) : null;
                                break;
                        }
                    }
                    catch (Exception fetchException)
                    {
                        // A fetch failure leaves imageBytes null, so nothing is written for this
                        // entry.
                        Log.Error("Image Fetching", fetchException.Message);
                    }

                    // image properly fetched
                    if (imageBytes != null)
                    {
                        imageBytes = GraphicsService.MakeImageThumbnail(imageBytes);
                        if (imageBytes != null)
                        {
                            // trying create thumbnail for target entry
                            string targetFile = MakeImageCoverFileName(repoItem.CourseId);
                            // The file is stored under the name IsCoverForBookEntity matches. An
                            // exception here is logged by the outer catch, and the loop continues.
                            FileStorage.AddSectionEntry(targetFile, imageBytes, FileSystemCacheSection.bookCovers);
                            fileSystemStorageCoverItems.Add(targetFile);
                        }
                    }
                }
                catch (Exception writeException)
                {
                    Log.Error("Book Covers Indexing", writeException.Message);
                }
            }
        }
        /// <summary>
        /// Runs BeginIndex on the thread pool, so onProgress is called on that worker thread, not
        /// the caller's.
        /// </summary>
        public Task IndexWebServiceCoversAsync(CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> onProgress, bool forceRefresh)
        {
            return Task.Run(() => { BeginIndex(cancellationToken, BookIndexRepositoryItemSourceEnum.webService, onProgress, forceRefresh); });
        }

        public Task IndexBookStorageCoversAsync(CancellationToken cancellationToken, Action<IndexServiceOnProgressEventArgs> onProgress, bool forceRefresh)
        {
            return Task.Run(() => { BeginIndex(cancellationToken, BookIndexRepositoryItemSourceEnum.fileSystem, onProgress, forceRefresh); });
        }
    }
}
