using System;
using System.Linq;
using IxveTec.Models.Data;
using IxveTec.Providers;
using IxveTec.Providers.Content;
using IxveTec.Services.Compression;

namespace IxveTec.Handlers
{
    /// <summary>
    /// Only the obsolete PrepareContent overload uses this mode. The numbers are explicit because
    /// values may be kept or compared.
    /// </summary>
    [Obsolete]
    public enum ContentPrepareMode
    {
        defaultMode = 0,
        fromBookmark = 1,
        fromDataTestId = 2
    }

    /// <summary>
    /// Controls the reader page: spine navigation, search, bookmarks, split screen and statistics.
    /// The hosting form forwards its events here and receives the model back through the callbacks.
    /// </summary>
    public interface IContentReaderHandler
    {
        /// <summary>
        /// Prepare viewer page for input request
        /// </summary>
        /// <param name="data">Model with necessary data</param>
        /// <param name="mode">
        ///   There are some content reader content modes: 
        ///     -- normal (passing only in <paramref name="data"/> argument without using a mode)
        ///     -- from bookmark
        ///     -- etc
        /// </param>
        [Obsolete]
        void PrepareContent(PrepareContentData data, ContentPrepareMode mode);

        /// <summary>
        /// Prepare viewer page for input request
        /// </summary>
        /// <param name="data">Model with necessary data</param>
        void PrepareContent(PrepareContentData data);

        /// <summary>
        /// Spine items count
        /// </summary>
        /// <value></value>
        int SpineItemsCount { get; }

        /// <summary>
        /// Current content path
        /// </summary>
        /// <value></value>
        string CurrentContentPath { get; set; }

        /// <summary>
        /// Current selected spine item id
        /// </summary>
        /// <value></value>
        int CurrentSpinePosition { get; set; }

        /// <summary>
        /// Current book name
        /// </summary>
        /// <returns></returns>
        string CurrentBookName { get; }

        /// <summary>
        /// Current content title
        /// </summary>
        /// <value></value>
        string CurrentPageTitle { get; }

        /// <summary>
        /// Рекомендумая позиция для прокрутки вверх при переходе на страницу
        /// </summary>
        /// <value></value>
        int CurrentVerticalScroll { get; set; }

        /// <summary>
        /// Search text
        /// </summary>
        /// <value></value>
        string SearchText { get; }

        /// <summary>
        /// Page has bookmark
        /// </summary>
        /// <value></value>
        bool IsPageHasBookmark { get; }

        // -- Split screen operations --

        /// <summary>
        /// Split screen mode
        /// </summary>
        bool IsSplitScreenModeActive { get; set; }

        /// <summary>
        /// Page supports split screen mode
        /// </summary>
        /// <value></value>
        bool IsPageSupportsSplitScreenMode { get; }

        /// <summary>
        /// Screen width
        /// </summary>
        /// <value></value>
        int ScreenWidth { get; set; }

        /// <summary>
        /// Screen height
        /// </summary>
        /// <value></value>
        int ScreenHeight { get; set; }

        /// <summary>
        /// Called when handler is requested to open an external link
        /// </summary>
        /// <value></value>
        Action<string> OnNavigate { get; set; }

        /// <summary>
        /// Called when handler need to fill controls with model data
        /// </summary>
        /// <value></value>
        Action<ContentReaderPageViewDataModel> OnInitializeContentData { get; set; }

        /// <summary>
        /// Gets a data-test id to scroll to once the page has loaded.
        /// </summary>
        Action<string> OnScrollToDataTestLink { get; set; }

        // -- Commands --

        /// <summary>
        /// Spine navigate to previous
        /// </summary>
        void NavigateSpinePrevious();

        /// <summary>
        /// Spine navigate to next item
        /// </summary>
        void NavigateSpineNext();

        /// <summary>
        /// Navigate directly to table of content
        /// </summary>
        void NavigateToTableOfContents();

        /// <summary>
        /// Navigation to internal book url
        /// </summary>
        /// <param name="url"></param>
        void NavigateToUrl(string url);

        /// <summary>
        /// Open link
        /// </summary>
        /// <param name="markerId"></param>
        void NavigateToPageMarker(string markerId);

        /// <summary>
        /// Sending of the user's task result
        /// </summary>
        void SubmitContentTaskResult(string taskId, string result, bool isResultInPercent);

        /// <summary>
        /// Sending viewing statistics
        /// </summary>
        /// <param name="epubId"></param>
        void SubmitContentPageViewStatistics(string epubId);

        /// <summary>
        /// Add/Update current page Bookmark
        /// </summary>
        void AddBookmark(string comment);

        /// <summary>
        /// Remove current page Bookmark
        /// </summary>
        void RemoveCurrentBookmark();

        /// <summary>
        /// Save current handler state
        /// </summary>
        void SaveState();

        /// <summary>
        /// Restore handler state
        /// </summary>
        void RestoreState();

        /// <summary>
        /// Set searh string from saved params
        /// </summary>
        void SetSearchParams(int index, string text);

        /// <summary>
        /// Set search string
        /// </summary>
        /// <param name="text"></param>
        void SetSearchParams(string text);

        /// <summary>
        /// Begin new search operation
        /// </summary>
        void BeginSearch(Action<bool> OnComplete, TextSearchDirection direction);

        /// <summary>
        /// Called by hosting Activity when controls was initialized and ready for manipulation
        /// </summary>
        void OnDocumentReadyEvent(string url);

        /// <summary>
        /// Cancel current tasks
        /// </summary>
        void CancelTasks();
    }
}
