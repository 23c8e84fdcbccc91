/*
 * Exposes a COM-visible object that page script in the embedded browser calls to report user
 * actions, and names the identifiers used in both directions. Script calls Action with an action
 * id and a data string, or MenuItemClick with a menu item id. Each call is re-raised unchanged as
 * OnScriptAction or OnMenuItemClick, which UiEventsHandler subscribes to. The SCRIPT_ constants go
 * the other way: they name page functions that WebViewHandler calls through InvokeScript, such as
 * the body zoom setter.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace AldeLia.Handlers
{
    /// <summary>
    /// Интерфейсный класс, использующийся самим HTML документом
    /// Вызов методов из документа сопровождается параметром-идентификатором действия 
    /// Идентификаторные действия содержатся в классе <see cref="UiEventsHandler"/>
    /// List of available actions can be found there.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class ScriptingHandler
    {
        /// <summary>
        /// Raised with the action id and its raw data string for every Action call from script;
        /// UiEventsHandler re-raises it as OnControlAction.
        /// </summary>
        public event Action<string, string> OnScriptAction;
        /// <summary>
        /// Raised for every MenuItemClick call. UiEventsHandler matches the id against its MI_ ids
        /// and navigation button ids, and ignores ids that do not match.
        /// </summary>
        public event Action<string> OnMenuItemClick;

        // Действия с формами (формы взаимодействуют через js-код)
        public const string ACTION_SUBMIT                       = "SUBMIT";
        public const string ACTION_LOGOUT                       = "LOGOUT";
        public const string ACTION_REGISTRATION                 = "REGISTRATION";
        public const string ACTION_AUTHORIZATION                = "AUTHORIZATION";

        public const string ACTION_BOOK_CLICK = "BOOK_CLICK";
        public const string ACTION_BOOK_DELETE                  = "BOOK_DELETE";
        public const string ACTION_BOOK_DOWNLOAD                = "BOOK_DOWNLOAD";
        public const string ACTION_BOOK_CANCEL_DOWNLOADING      = "BOOK_CANCEL_DOWNLOADING";

        public const string ACTION_BOOKMARK_CLICK               = "BOOKMARK_CLICK";
        public const string ACTION_BOOKMARK_DELETE              = "BOOKMARK_DELETE";

        public const string ACTION_REQUEST_DATA                 = "REQUEST_DATA";
        /// <summary>
        /// Same string as UiEventsHandler.ACTION_BACK_BUTTON_CLICKED, so a back request from page
        /// script and one from the form's back button reach OnControlAction with the same id.
        /// </summary>
        public const string ACTION_NAVIGATE_BACK                = "NAVIGATE_BACK";

        public const string ACTION_DIARY_TASK_CLICK             = "DIARY_TASK_CLICK";
        public const string ACTION_DIARY_CHOOSE_PERIOD          = "DIARY_CHOOSE_PERIOD";
        public const string ACTION_SUBMIT_CONTENT_TASK          = "ACTION_SUBMIT_CONTENT_TASK";
        public const string ACTION_BOOK_LIST_SEARCH_SUBMIT      = "BOOK_LIST_SEARCH_SUBMIT";
        public const string ACTION_BOOK_LIST_SEARCH_TEXT_CHANGED = "BOOK_LIST_SEARCH_TEXT_CHANGED";

        public const string ACTION_READER_SET_SEARCH_RESULTS_COUNT = "READER_SET_SEARCH_RESULTS_COUNT";
        public const string ACTION_READER_CURSOR_MOVED          = "READER_CURSOR_MOVED";
        public const string ACTION_READER_CURSOR_REACHED_BORDER = "READER_CURSOR_REACHED_BORDER";

        #region SCRIPTS API
        /// <summary>
        /// Names of functions defined in the loaded page, passed as scriptName to
        /// WebViewHandler.InvokeScript. For example, SetBodyZoomValue calls
        /// SCRIPT_SET_BODY_ZOOM_VALUE with the clamped zoom as an invariant-culture string.
        /// </summary>
        public const string SCRIPT_HIGHLIGHT_SEARCH_TEXT                    = "normeviaAppReaderHighlightSearchText";
        public const string SCRIPT_SCROLL_TO_SEARCH_RESULT                  = "normeviaAppReaderScrollToSearchResult";
        public const string SCRIPT_RESET_SEARCH_MARKERS                     = "normeviaAppReaderResetSearchMarkers";
        public const string SCRIPT_GO_TO_NEXT_SEARCH_RESULT                 = "normeviaAppReaderGoToNextSearchResult";
        public const string SCRIPT_SET_READER_CONTROLS_VISIBILITY           = "normeviaAppSetReaderControlsVisibility";
        public const string SCRIPT_BOOKSHELF_SET_ITEM_STATE                 = "setItemState";
        public const string SCRIPT_SET_FORM_DATA                            = "setFormData";
        public const string SCRIPT_SET_DIARY_USER_INFO                      = "setDiaryUserInfo";
        public const string SCRIPT_BOOKSHELF_SET_ALL_ITEMS_DELETE_MODE      = "setAllItemsDeleteMode";
        public const string SCRIPT_BOOKSHELF_SET_ALL_ITEMS_ADD_TO_BRIEFCASE_MODE = "setAllItemsAddToBriefcaseMode";
        public const string SCRIPT_CONTENT_READER_SET_GRADE_LISTENER        = "setGradeListener";
        public const string SCRIPT_CONTENT_READER_SCROLL_TO_DATA_TEST_LINK  = "scrollToDataTestLink";
        public const string SCRIPT_GET_BODY_ZOOM_VALUE                      = "normeviaAppReaderGetBodyZoomValue";
        public const string SCRIPT_SET_BODY_ZOOM_VALUE                      = "normeviaAppReaderSetBodyZoomValue";
        public const string SCRIPT_INITIALIZE_CONTENT_PAGE_DATA             = "initializeContentPageData";
        public const string SCRIPT_SET_CONTENT_PAGE_SCROLL_LISTENER         = "setContentPageScrollListener";
        public const string SCRIPT_FUNC_SET_LOADING_INDICATOR_VISIBLE       = "setLoadingIndicatorVisible";
        #endregion

        /// <summary>
        /// Скрипт вызывает этот метод, устанавливая необходимое действие
        /// </summary>
        /// <param name="actionId">Действие контрола</param>
        /// <param name="data">Параметры действия</param>
        public void Action(string actionId, string data)
        {
            // With no subscriber the call from script is dropped silently. The data is passed on
            // as given, so its format is whatever the page and the handler of that action agree
            // on.
            OnScriptAction?.Invoke(actionId, data);
        }

        /// <summary>
        /// При нажатии на элемент меню, javascript код вызывает этот метод
        /// </summary>
        /// <param name="menuItemId">Идентификатор элемента в меню</param>
        public void MenuItemClick(string menuItemId)
        {
            // Same pass-through as Action, but with only the item id and no data.
            OnMenuItemClick?.Invoke(menuItemId);
        }
    }
}
