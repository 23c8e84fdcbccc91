using System;
using System.Windows.Forms;
using IxveTec.Models.Data;
using IxveTec.Models.UI;
using IxveTec.Providers;
using AldeLia.Models;
using AldeLia.UI;

namespace AldeLia
{
    /// <summary>
    /// The main window contract that handlers use to control the UI and receive user events.
    /// </summary>
    public interface IMainForm
    {
        /// <summary>
        /// Handle to call once when main activity is created
        /// </summary>
        /// <value></value>
        Action UiThread { set; }

        // -- UI Stuff --

        bool IsProgDlgVisible { get; set; }

        /// <summary>
        /// Show/hide reader navigation
        /// </summary>
        /// <value></value>
        bool IsReaderNavControlsVisible { get; set; }

        /// <summary>
        /// Shows or hides the reader zoom dialog.
        /// </summary>
        bool IsReaderZoomDlgVisible { get; set; }

        bool IsBackButtonVisible { get; set; }

        /// <summary>
        /// Reader page couner
        /// </summary>
        /// <value></value>
        string ReaderPageCounterText { set; }

        /// <summary>
        /// Get reference to view instance
        /// </summary>
        /// <returns></returns>
        Form GetHost();

        /// <summary>
        /// Get handle to webview
        /// </summary>
        /// <returns></returns>
        WebBrowser GetWebView();

        /// <summary>
        /// Set up toolbar title text
        /// </summary>
        /// <param name="title"></param>
        void SetToolbarTitle(string title);

        bool IsReaderSearchVisible { get; set; }

        // -- Events --

        /// <summary>
        /// On search form submit
        /// </summary>
        event Action<string> OnReaderSearchFormSubmit;

        event Action<string> OnReaderSearchNext;

        event Action<string> OnReaderSearchPrev;

        event Action OnReaderSearchClosed;

        /// <summary>
        /// Called when user clicks download cancel button
        /// </summary>
        /// <value></value>
        event Action OnDownloadCanceled;

        /// <summary>
        /// Events on navigation to next page requests
        /// </summary>
        event Action OnReaderNavNext;

        /// <summary>
        /// Events on navigation to previuos page requests
        /// </summary>
        event Action OnReaderNavPrev;

        event Action OnReaderZoomIn;

        event Action OnReaderZoomOut;

        /// <summary>
        /// The current zoom value is obtained from a subscriber.
        /// </summary>
        event Func<float> OnReaderRequestsZoomValue;

        event Action OnBackButtonClicked;

        /// <summary>
        /// Asks the user for a bookmark comment and passes it to onResult.
        /// </summary>
        void ShowBookmarkCommentForm(Action<string> onResult);

        /// <summary>
        /// Show Diary time period selection dialog
        /// </summary>
        /// <param name="onResult"></param>
        /// <returns>Action argument: Time range. Nulls if canceled</returns>
        void ShowDiaryDatePeriodDialog(Action<DateTime?, DateTime?> onResult);

        /// <summary>
        /// onResult receives the chosen file paths.
        /// </summary>
        void ShowOpenFilesDialog(string fileName, string fileMask, Action<string[]> onResult);

        void ShowBookLicenseExpiredDialog(string text, string link);

        void Close();
    }
}
