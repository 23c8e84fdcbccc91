/*
 * Holds one tile's book data, availability status and click callbacks as plain settable
 * properties, which ExplorerTileHost fills when it creates the tile. The WebBrowser passed to the
 * constructor is kept in a field.
 */
using IxveTec.Models.UI;
using System;
using System.Windows.Forms;

namespace AldeLia.UI.Components.Bookshelf
{
    public class ExplorerTileItem : ITileItem
    {
        private WebBrowser WebView;
        /// <summary>
        /// The host sets this to the course id it also uses as the tile's dictionary key.
        /// </summary>
        public string Id { get; set; }

        public string Author { get; set; }

        public string BookName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Size is reported as 0 by 0.
        /// </summary>
        public int Width => 0;

        public int Height => 0;

        public bool IsBookInBriefcase { get; set; }

        public BookshelfListItem.AvailabilityStatus Status { get; set; }

        public Action<string> OnBookClick { get; set; }

        public Action<string> OnDownloadClick { get; set; }

        public Action<string> OnCancelDownloading { get; set; }

        public Action<string> OnBookDeleteClick { get; set; }

        public Action<string, bool> OnBookAddingToBriefcaseClick { get; set; }

        public void SetCover(byte[] imageBytes)
        {
        }

        public void SetDeleteLayoutVisible(bool value)
        {
        }

        public void SetAddingToBriefcaseMode(bool value)
        {
        }

        public ExplorerTileItem(WebBrowser webView)
        {
            WebView = webView;
        }
    }
}
