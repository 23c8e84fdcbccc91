/*
 * Implements ITileHost as a dictionary of ExplorerTileItem objects keyed by course id, all sharing
 * one WebBrowser. AddItem creates one tile per new BookshelfListItem, routes its callbacks to the
 * host's own callback properties and copies the display fields. FindItem and SetItemStatus work
 * through the same dictionary, and Clear empties it.
 */
using IxveTec.Models.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AldeLia.UI.Components.Bookshelf
{
    public class ExplorerTileHost : ITileHost, IDisposable
    {
        private WebBrowser WebView;

        public ExplorerTileHost(WebBrowser webView)
        {
            WebView = webView;
        }

        public bool IsAddingToBriefcaseModeEnabled { get; set; } = false;

        public bool IsBookDeleteLayoutVisible { get; set; } = false;
        public Dictionary<string, ITileItem> Items => _items;

        public Action<string, bool> OnBookAddingToBriefcaseClick { get; set; }

        public Action<string> OnBookClick { get; set; }

        public Action<string> OnBookDeleteClick { get; set; }

        public Action<string> OnCancelDownloading { get; set; }

        public Action<string> OnDownloadClick { get; set; }

        private Dictionary<string, ITileItem> _items = new Dictionary<string, ITileItem>();

        public void AddItem(BookshelfListItem item)
        {
            // Null items and course ids already present are ignored, so the first tile for an id
            // stays and its fields are not refreshed.
            if (item == null)
            {
                return;
            }
            if (_items.ContainsKey(item.CourseId))
            {
                return;
            }

            var tile = new ExplorerTileItem(WebView);
            tile.Id = item.CourseId;
            // The lambdas read the host's callback when a click happens, so host callbacks
            // assigned after AddItem still take effect.
            tile.OnBookClick = (id) => { OnBookClick?.Invoke(id); };
            tile.OnDownloadClick = (id) => { OnDownloadClick?.Invoke(id); };
            tile.OnCancelDownloading = (id) => { OnCancelDownloading?.Invoke(id); };
            tile.OnBookDeleteClick = (id) => { OnBookDeleteClick?.Invoke(id); };
            tile.OnBookAddingToBriefcaseClick = (id, isChecked) => { OnBookAddingToBriefcaseClick?.Invoke(id, isChecked); };
            _items.Add(item.CourseId, tile);
            // Null text fields are stored as empty strings.
            tile.Author = item.Author ?? "";
            tile.BookName = item.Name ?? "";
            tile.Description = item.Description ?? "";
            tile.Status = item.Availability;
            tile.IsBookInBriefcase = item.IsInBriefcase;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public void Dispose()
        {
        }

        public ITileItem FindItem(string id)
        {
            // Unknown ids give null; a null id throws from ContainsKey, as Dictionary does.
            return _items.ContainsKey(id) ? _items[id] : null;
        }

        public void SetItemStatus(string id, BookshelfListItem.AvailabilityStatus status)
        {
            // Status updates for ids that were never added are silently dropped.
            var item = FindItem(id);
            if (item != null)
            {
                item.Status = status;
            }
        }
    }
}
