/*
 * Manages stored book archives and per-course data. Archives are found through file-system entries
 * in the book index and the book storage section. PrepareContent then unpacks the entries listed
 * in a book's manifest into a per-course folder of the temp content section, and IsContentReady
 * checks that folder. Book extras and bookmarks are kept as JSON entries in the app database's
 * typed collections, keyed by course id or by generated entry id.
 */
using HtmlAgilityPack;
using Newtonsoft.Json;
using IxveTec.Configuration;
using IxveTec.Database;
using IxveTec.Exceptions;
using IxveTec.Models.Data;
using IxveTec.Models.Data.Compression;
using IxveTec.Models.Database.BookList;
using IxveTec.Providers.Database;
using IxveTec.Repositories;
using IxveTec.Services.Compression;
using IxveTec.Utils;
using SQLite;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IxveTec.Providers
{
    public class BookStorage : IBookStorage
    {
        // DI
        ILog Log;
        IFileSystemStorage FileSystemStorage;
        IAppDatabase AppDatabase;
        IBookIndexRepository BookIndex;
        IAppConfiguration AppConfig;
        ICompressionFactory CompressionFactory;  

        public BookStorage(ILog log, IFileSystemStorage fileSystemStorage, IAppDatabase appDatabase, IBookIndexRepository bookIndex, IAppConfiguration appConfig, ICompressionFactory compressionFactory)
        {
            Log = log;
            FileSystemStorage = fileSystemStorage;
            AppDatabase = appDatabase;
            BookIndex = bookIndex;
            AppConfig = appConfig;
            CompressionFactory = compressionFactory;
        }

        /// <summary>
        /// Only index entries whose source is the file system are searched, and the first one with
        /// this course id wins. Returns null when there is no index entry or when the named file is
        /// missing from the book storage section.
        /// </summary>
        public BookStorageItem FindItemByCourseId(string id)
        {
            // Find book archive from the index
            var bookIndexItem = BookIndex.GetAllByItemSource(BookIndexRepositoryItemSourceEnum.fileSystem).Where(x => x.CourseId == id).FirstOrDefault();
            if (bookIndexItem == null) return null;

            // If the archive is found look for it in the filesystem
            var fileSystemItem = FileSystemStorage.FindStorageItemByFullName(bookIndexItem.BookFileName, FileSystemCacheSection.bookStorage);
            if (fileSystemItem == null) return null;

            // In case everything okay return the item as a storage item model
            return new BookStorageItem(fileSystemItem.Length, fileSystemItem, CompressionFactory, AppConfig);
        }

        /// <summary>
        /// Per-course folder under the temp content section; for example, course id "42" gives
        /// "content-42". PrepareContent writes there and IsContentReady looks there, so both depend
        /// on this name.
        /// </summary>
        public static string GetBookSectionName(string courseId)
        {
            return String.Format("content-{0}", courseId);
        }

        /// <summary>
        /// The root gets a trailing separator before the prefix check, so for root "/tmp/content"
        /// the sibling path "/tmp/content2/x" fails. The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folderFullPath, string fullPath)
        {
            var root = folderFullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void PrepareContent(BookStorageItem item)
        {
            // Manifest hrefs and archive keys are compared after slashes become backslashes and
            // all text is lowercased, so "Text/Ch1.xhtml" matches "text\ch1.xhtml".
            Func<string, string> normalize = (string txt) => {
                return txt.Replace("/", "\\").ToLower();
            };

            try
            {
                // Find book archive
                using (var archive = CompressionFactory.OpenArchive(item.FileSystemItem, AppConfig.BookContentPassword))
                {
                    // find only content items
                    var archiveItems = archive.GetItems()
                        .Where(arcItem => {

                            // An archive entry is kept only if some manifest href matches it, so
                            // entries outside the manifest are never unpacked.
                            return item.Content.ManifestItems.Exists(m => normalize(m.Href) == normalize(arcItem.Key));
                        })
                        .ToList()
                    ;

                    // Unpack content items
                    var tempContentPath = FileSystemStorage.GetSectionPath(FileSystemCacheSection.tempContent, "");
                    // An empty section path falls back to the current directory, because
                    // Path.GetFullPath rejects an empty string.
                    var tempContentFullPath = Path.GetFullPath(String.IsNullOrEmpty(tempContentPath) ? "." : tempContentPath);
                    foreach (var archItem in archiveItems)
                    {
                        var contentItemPath = Path.Combine(GetBookSectionName(item.Config.CourseId), TextFormatHelper.NormalizePathString(archItem.Key));
                        var destinationPath = Path.Combine(tempContentPath, contentItemPath);

                        // Skip entries that would be placed outside the temp content folder
                        if (!IsInsideFolder(tempContentFullPath, Path.GetFullPath(Path.Combine(tempContentFullPath, contentItemPath)))) continue;

                        var destinationDir = Path.GetDirectoryName(destinationPath);

                        // Create directory
                        if (!Directory.Exists(destinationDir)) Directory.CreateDirectory(destinationDir);

                        // File.Create overwrites an earlier copy. The zero-size check comes after
                        // it, so an empty entry still leaves an empty file.
                        using (var outStream = File.Create(destinationPath))
                        {
                            if (archItem.Size == 0) continue;

                            using (var inStream = archive.OpenItemStream(archItem))
                            {
                                StreamHelper.CopyStream(inStream, outStream);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure clears the whole temp content section, not only this course's
                // folder, before the error is logged and rethrown.
                FileSystemStorage.PurgeSection(FileSystemCacheSection.tempContent);
                Log.Error("PrepareContent", ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns false when no stored archive is found. Otherwise the return inside the loop
        /// means only the first spine item's file is checked, and a book with no spine items counts
        /// as ready.
        /// </summary>
        public bool IsContentReady(string id)
        {
            // Check if there are any content for the current course within temp folder
            var courseItem = FindItemByCourseId(id);
            if (courseItem == null) return false;

            foreach (var spineItem in courseItem.Content.SpineItems)
            {
                var manifestItem = courseItem.Content.ManifestItems.Find(x => x.Id == spineItem.idref);
                return FileSystemStorage.IsFileExistsInStorage(Path.Combine(GetBookSectionName(id), manifestItem.Href), FileSystemCacheSection.tempContent);
            }

            return true;
        }

        public BookExtraData GetBookExtra(string courseId)
        {
            var collectionEntry = AppDatabase.GetDataFromCollection<BookExtraData>().Find(item => item.Data.CourseId == courseId);
            if (collectionEntry == null) return null;

            return collectionEntry.Data;
        }

        public void StoreBookExtra(BookExtraData data)
        {
            // Reusing the found entry id makes the store replace that course's record; with no
            // match, the null id makes the database generate a new id.
            var collectionEntry = AppDatabase.GetDataFromCollection<BookExtraData>().Find(item => item.Data.CourseId == data.CourseId);
            AppDatabase.StoreDataToCollection(collectionEntry?.Id, data);
        }

        public void StoreBookmark(string courseId, BookmarkCollectionItem item)
        {
            // Store new entry
            var entryId = Guid.NewGuid().ToString();
            // Each call adds a new entry. The generated id is also written into the item, so the
            // stored JSON carries the same id that FindBookmarkByEntryId and DeleteBookmark look
            // up.
            item.EntryId = entryId;
            AppDatabase.StoreDataToCollection(entryId, item);
        }

        public List<BookmarkCollectionItem> GetBookmarksList(string courseId, string userId)
        {
            var allBookmarks = AppDatabase.GetDataFromCollection<BookmarkCollectionItem>();
            if (allBookmarks == null) return null;

            // Because && binds tighter than ||, this keeps the user's bookmarks for the given
            // course, or all of the user's bookmarks when courseId is empty. A null courseId
            // throws on Length.
            var onlySelectedCourseId = allBookmarks
                .Where(x =>
                    (x.Data.UserId == userId && courseId.Length == 0) ||
                    (x.Data.CourseId == courseId) && (x.Data.UserId == userId)
                )
                .Select(x => x.Data).ToList();

            return onlySelectedCourseId;
        }

        public BookmarkCollectionItem FindBookmarkByEntryId(string entryId)
        {
            var allBookmarks = AppDatabase.GetDataFromCollection<BookmarkCollectionItem>();
            if (allBookmarks == null) return null;

            return allBookmarks.Where(x => x.Id == entryId).Select(x => x.Data).FirstOrDefault();
        }

        public void DeleteBookmark(string entryId)
        {
            AppDatabase.RemoveEntryFromCollection(entryId);
        }
    }
}
