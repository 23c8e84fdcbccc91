/*
 * Collects user actions from three sources, the page script through ScriptingHandler, the
 * application menu and the main form, and re-raises them as one set of events for the rest of the
 * application. Menu clicks from script are mapped by id to parameterless events. Script actions,
 * more-menu actions, and the form's reader navigation and back button all funnel into
 * OnControlAction as an id plus optional data. The constructor wires the script handler and the
 * menu; Init must then be called with the main form to wire the form's reader controls.
 */
using System;
using System.Windows.Threading;
using AldeLia.Forms;

namespace AldeLia.Handlers
{
    /// <summary>
    /// Обработчик событий UI контролов
    /// Событием считаем как сообщения от контролов, могущих содержать как
    /// свои внутренние сообщения так и устанавливать действия из готового списка
    /// Реагируем на контрол, который прислал сообщение
    /// </summary>
    public class UiEventsHandler
    {
        public event Action OnUserProfileClick;
        public event Action OnDiaryClick;
        public event Action OnShelfClick;
        public event Action OnBriefcaseClick;
        public event Action OnBookmarkClick;
        public event Action OnAboutClick;
        public event Action OnNavigationPrevious;
        public event Action OnNavigationNext;
        public event Action<string> OnReaderSearchFormSubmit;
        public event Action<string> OnReaderSearchNext;
        public event Action<string> OnReaderSearchPrev;
        public event Action OnReaderSearchClosed;
        public event Action OnReaderZoomIn;
        public event Action OnReaderZoomOut;
        public event Func<float> OnReaderRequestsZoomValue;
        /// <summary>
        /// Carries an action id and data. Data is null for ids coming from the menu or the form,
        /// and holds the script's string for page actions, so handlers must tolerate null data.
        /// </summary>
        public event Action<string, string> OnControlAction;

        //
        // MENU 
        // Menu events ids
        public const string MI_USER_PROFILE = "menu-profile";
        public const string MI_DIARY        = "menu-diary";
        public const string MI_SHELF        = "menu-shelf";
        public const string MI_BRIEFCASE    = "menu-briefcase";
        public const string MI_BOOKMARK     = "menu-bookmark";
        public const string MI_ABOUT        = "menu-about";

        // Menu events handlers
        public const string MMI_BOOKSHELF_ON_MENU_DELETE_BOOK_CLICK = "MMI_BOOKSHELF_ON_MENU_DELETE_BOOK_CLICK";
        public const string MMI_BOOKSHELF_ON_MENU_ADD_TO_BRIEFCASE  = "MMI_BOOKSHELF_ON_MENU_ADD_TO_BRIEFCASE";
        public const string MMI_BOOKSHELF_ON_MENU_REFRESH           = "MMI_BOOKSHELF_ON_MENU_REFRESH";
        public const string MMI_BOOKSHELF_ON_MENU_ACTIVATE_CODE     = "MMI_BOOKSHELF_ON_MENU_ACTIVATE_CODE";
        public const string MMI_BOOKSHELF_ON_MENU_ADD_BOOKS         = "MMI_BOOKSHELF_ON_MENU_ADD_BOOKS";

        //
        // READER
        // User actions ids
        public const string ACTION_BACK_BUTTON_CLICKED      = "NAVIGATE_BACK";
        public const string READER_MI_FULLSCREEN            = "READER_MI_FULLSCREEN";
        public const string READER_MI_ADD_BOOKMARK          = "READER_MI_ADD_BOOKMARK";
        public const string READER_MI_GOTO_HOME             = "READER_MI_GOTO_HOME";
        public const string READER_MI_GOTO_TOC              = "READER_MI_GOTO_TOC";
        public const string READER_MI_FIND_TEXT             = "READER_MI_FIND_TEXT";
        public const string READER_MI_GOTO_PAGE_MARKER      = "READER_MI_GOTO_PAGE_MARKER";
        public const string READER_NAV_NEXT                 = "READER_NAV_NEXT";
        public const string READER_NAV_PREVIOUS             = "READER_NAV_PREVIOUS";
        public const string READER_SHOW_ZOOM_DLG            = "READER_SHOW_ZOOM_DLG";
        public const string READER_SUBMIT_CONTENT_PAGE_VIEW = "READER_SUBMIT_CONTENT_PAGE_VIEW";


        // Nav buttons
        private const string NAV_PREV = "navigation-prev";
        private const string NAV_NEXT = "navigation-next";

        private IWebViewHandler WebView;
        private IMainForm MainForm;
        private IAppMenu AppMenu;
        private Dispatcher MainThreadDispatcher;

        public UiEventsHandler(IWebViewHandler webView, IAppMenu appMenu)
        {
            WebView = webView;
            AppMenu = appMenu;
            // Dispatcher of the thread that constructs the handler; Dispatcher.CurrentDispatcher
            // creates one for that thread if it had none.
            MainThreadDispatcher = Dispatcher.CurrentDispatcher;

            WebView.GetScriptingHandler().OnMenuItemClick += OnMenuItemClickEvent;
            WebView.GetScriptingHandler().OnScriptAction += OnControlActionEvent;

            // Attach main menu events
            AppMenu.OnMainMenuBookmarksClick = () => OnBookmarkClick?.Invoke();
            AppMenu.OnMainMenuBookshelfClick = () => OnShelfClick?.Invoke();
            AppMenu.OnMainMenuBriefcaseClick = () => OnBriefcaseClick?.Invoke();
            AppMenu.OnMainMenuDiaryClick = () => OnDiaryClick?.Invoke();
            AppMenu.OnMainMenuProfileClick = () => OnUserProfileClick?.Invoke();
            AppMenu.OnMainMenuAboutNormeviaClick = () => OnAboutClick?.Invoke();
            // More-menu entries pass only an id, such as one of the MMI_BOOKSHELF_ ids, and reach
            // OnControlAction with null data.
            AppMenu.OnMoreMenuAction = (string eventId) => OnControlAction?.Invoke(eventId, null);
        }

        private void OnControlActionEvent(string action, string data)
        {
            OnControlAction?.Invoke(action, data);
        }

        public void Init(IMainForm mainForm)
        {
            MainForm = mainForm;

            // Subscribing with an event of this class adds a snapshot of its current delegate
            // list. Listeners of the search, zoom and zoom-value events must therefore be attached
            // before Init; ones added afterwards are not reached from the form, and an empty list
            // adds nothing.
            MainForm.OnReaderSearchFormSubmit += OnReaderSearchFormSubmit;
            MainForm.OnReaderSearchNext += OnReaderSearchNext;
            MainForm.OnReaderSearchPrev += OnReaderSearchPrev;
            MainForm.OnReaderSearchClosed += OnReaderSearchClosed;
            // Unlike the direct subscriptions above, these lambdas read OnControlAction when the
            // form fires. They translate next, previous and back into READER_NAV_NEXT,
            // READER_NAV_PREVIOUS and ACTION_BACK_BUTTON_CLICKED with null data.
            MainForm.OnReaderNavNext += () => OnControlAction?.Invoke(READER_NAV_NEXT, null);
            MainForm.OnReaderNavPrev += () => OnControlAction?.Invoke(READER_NAV_PREVIOUS, null);
            MainForm.OnReaderZoomIn += OnReaderZoomIn;
            MainForm.OnReaderZoomOut += OnReaderZoomOut;
            MainForm.OnReaderRequestsZoomValue += OnReaderRequestsZoomValue;
            MainForm.OnBackButtonClicked += () => OnControlAction?.Invoke(ACTION_BACK_BUTTON_CLICKED, null);
        }

        private void OnMenuItemClickEvent(string obj)
        {
            // Matching is exact and case-sensitive; any id outside these eight, such as a
            // misspelled menu id, falls through with no event.
            switch (obj)
            {
                case MI_USER_PROFILE: OnUserProfileClick?.Invoke(); break;
                case MI_DIARY: OnDiaryClick?.Invoke(); break;
                case MI_SHELF: OnShelfClick?.Invoke(); break;
                case MI_BRIEFCASE: OnBriefcaseClick?.Invoke(); break;
                case MI_BOOKMARK: OnBookmarkClick?.Invoke(); break;
                case MI_ABOUT: OnAboutClick?.Invoke(); break;

                case NAV_PREV: OnNavigationPrevious?.Invoke(); break;
                case NAV_NEXT: OnNavigationNext?.Invoke(); break;
            }
        }
        public const string SHELF_MI_GOTO_BRIEFCASE = "SHELF_MI_GOTO_BRIEFCASE";
        public const string BRIEFCASE_MI_GOTO_BOOKSHELF = "BRIEFCASE_MI_GOTO_BOOKSHELF";
        public const string ACTION_BOOK_ADD_TO_BRIEFCASE = "BOOK_ADD_TO_BRIEFCASE";
    }
}
