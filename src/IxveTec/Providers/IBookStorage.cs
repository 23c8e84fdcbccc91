/*
 * Storage contract for books keyed by course id: it prepares content, checks whether it is ready,
 * and reads and writes per-book extra data. Bookmarks are stored and listed per course (and, when
 * listing, per user), but found and deleted by entry id alone.
 */
using System.Collections.Generic;
using IxveTec.Models.Data;
using IxveTec.Models.Web;

namespace IxveTec.Providers
{
    public interface IBookStorage
    {
        void PrepareContent(BookStorageItem item);

        BookStorageItem FindItemByCourseId(string id);

        bool IsContentReady(string id);

        BookExtraData GetBookExtra(string courseId);

        void StoreBookExtra(BookExtraData data);

        void StoreBookmark(string courseId, BookmarkCollectionItem item);

        List<BookmarkCollectionItem> GetBookmarksList(string courseId, string userId);

        BookmarkCollectionItem FindBookmarkByEntryId(string entryId);

        void DeleteBookmark(string entryId);
    }
}
