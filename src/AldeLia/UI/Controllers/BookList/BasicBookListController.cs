/*
 * Base class for bookshelf screens drawn in a web view. NavigateTo loads the list page and
 * subscribes to downloader and indexation events. When the document finishes loading, the
 * repository is queried with the current search text. The result is filtered by the subclass and
 * compared with the shown list. If it differs, it is rendered as HTML items into the page
 * container and covers are fetched and injected as base64 images. Two waiting flags, one for the
 * repository query and one for indexing, drive the loading indicator and block refreshes and
 * downloads. NavigateTo must run before any query, since it creates the Disposables that
 * RequestBooksList adds to.
 */
using IxveTec.Interactors.Briefcase;
using IxveTec.Models.Data;
using IxveTec.Models.Data.Queries;
using IxveTec.Models.Events;
using IxveTec.Repositories;
using IxveTec.Services.Background;
using IxveTec.Services.Content;
using AldeLia.Handlers;
using AldeLia.Interactors.Graphics;
using AldeLia.Models.Controllers;
using AldeLia.Properties;
using AldeLia.Utils;
using AldeLia.Utils.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Disposables;
using System.Resources;
using AldeLia.Models;

namespace AldeLia.UI.Controllers.BookList
{
    /// <summary>
    /// Controller identifies requirements for shelf implementations.
    /// </summary>
    public abstract class BasicBookListController : BasicUiController, IUiController
    {
        /// <summary>
        /// Implemented by the host. The shown code calls the started, start-download, stop-download
        /// and prepare-content members. The inherited UiThread setter is used to run work on the UI
        /// thread.
        /// </summary>
        public interface IOnInteractionListener : IUiHost
        {
            void OnBookListControllerStarted();
            void BookListControllerRequestStartBookDownload(string courseId);
            void BookListControllerRequestStopBookDownload(string courseId);
            void BookListControllerBeginPrepareContent(string courseId);

            void ShowBookDeleteAskDialog(string courseId, System.Action<string> OnSubmit);

            void OnShowBriefcaseButtonClick();
            void OnShowBookshelfButtonClick();

            void OnShowCodeActivationMenuClick();
            void OnAddBooksMenuClick();
        }

        /// <summary>
        /// Placeholder in the page template that NavigateTo replaces with PageNavigationId.
        /// </summary>
        public const string PATTERN_TO_REPLACE = "@content-id";
        /// <summary>
        /// Id of the page element that item HTML is injected into and that is emptied before a
        /// re-render.
        /// </summary>
        public const string PAGE_CONTAINER_ELEMENT = "container";
        public const string IMAGE_SRC_ATTRIBUTE = "src";

        protected IWebViewHandler WebView;
        protected IOnInteractionListener Listener;

        protected IBooksIndexationService IndexationService;
        protected IBookshelfRepository BookshelfRepo;

        protected CompositeDisposable Disposables;

        protected LoadPicturesUseCase LoadPicturesInteractor;
        protected IBookDownloaderService DownloaderService;

        /// <summary>
        /// Shared by every query this controller makes, so a search text set here stays in effect
        /// until the page reloads or a new search is submitted.
        /// </summary>
        protected BookshelfRepositorySearchQuery SearchQuery = new BookshelfRepositorySearchQuery();
        /// <summary>
        /// Backing fields, written through the properties below so that each change also updates
        /// the loading indicator.
        /// </summary>
        private bool _IsWaitingForRepository;
        private bool _IsWaitingForIndexResponse;

        /// <summary>
        /// List currently displayed on the page.
        /// </summary>
        protected List<CousesListItemModel> BookList = new List<CousesListItemModel>();

        /// <summary>
        /// Maps course id to whether its cover has arrived. It is rebuilt whenever a new list is
        /// rendered. Add throws if two items share a CourseId.
        /// </summary>
        private Dictionary<string, bool> BookListCoverMap = new Dictionary<string, bool>();

        protected SetToBriefcaseUseCase SetToBriefcase;

        /// <summary>
        /// Delegates to the model's own Equals and GetHashCode. SequenceEqual uses it to detect a
        /// repository result identical to the shown list.
        /// </summary>
        private class BookListComparer : IEqualityComparer<CousesListItemModel>
        {
            public bool Equals(CousesListItemModel x, CousesListItemModel y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(CousesListItemModel obj)
            {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// Filters list 
        /// </summary>
        protected abstract List<CousesListItemModel> ApplyBooksListFragmentFilter(List<CousesListItemModel> list);

        /// <summary>
        /// Handlers are attached once for the controller's lifetime, not per visit, so each handler
        /// that touches the page checks IsActive first.
        /// </summary>
        public BasicBookListController(IOnInteractionListener listener, IWebViewHandler webView, UiEventsHandler events, IBooksIndexationService indexService, IBookshelfRepository bookshelfRepository, IBookDownloaderService downloaderService)
        {
            Listener = listener;
            WebView = webView;
            IndexationService = indexService;
            BookshelfRepo = bookshelfRepository;
            DownloaderService = downloaderService;
            events.OnControlAction += OnControlAction;
            WebView.OnDocumentCompleted += OnDocumentCompleted;
        }

        #region IUiController

        protected override string CurrentNavigationId
        {
            get => WebView?.CurrentNavigationId;
        }

        #endregion

        public virtual UiNavigationScreens Id
        {
            get => UiNavigationScreens.blank;
        }

        public override List<TitleBarIconsListItem> TitleBarIcons
        {
            get => new List<TitleBarIconsListItem>();
        }

        public override List<MoreMenuListItem> MoreMenu
        {
            get => new List<MoreMenuListItem>();
        }

        public virtual void NavigateTo(object args)
        {
            // Loading the page raises OnDocumentCompleted later, and that is what starts the first
            // list query.
            WebView.LoadHtml(Resources.app_booklist.Replace(PATTERN_TO_REPLACE, this.PageNavigationId));

            SetToBriefcase = Resolve<SetToBriefcaseUseCase>();

            // A fresh collection per visit is needed because OnLeaveController disposes the
            // previous one. Rx disposes anything added to an already disposed CompositeDisposable
            // at once.
            Disposables = new CompositeDisposable();
            Disposables.Add(DownloaderService.EventsObservable.Subscribe(DownloaderServiceEvents));
            Disposables.Add(IndexationService.EventsObservable.Subscribe(HandleIndexationServiceEvents));
            // The briefcase use case is resolved per visit and released along with the visit's
            // subscriptions.
            Disposables.Add(SetToBriefcase);
        }


        public virtual void OnLeaveController()
        {
            // Stops any cover batch still loading from this visit.
            LoadPicturesInteractor?.Dispose();
            Disposables.Dispose();
            // A list query cut off here never completes, so the next visit must be free to ask again.
            _IsWaitingForRepository = false;
        }

        #region BrowserDocument API

        /// <summary>
        /// The web view is shared between screens, so this also fires for other screens' pages;
        /// IsActive filters those out. Resetting BookList makes any non-empty first result differ
        /// from it, so it gets rendered. An empty result matches the empty list, and nothing is
        /// drawn.
        /// </summary>
        private void OnDocumentCompleted()
        {
            if (!IsActive) return;
            Listener.OnBookListControllerStarted();
            this.BookList = new List<CousesListItemModel>();
            // Each page load starts unfiltered, whatever was searched on the last visit.
            SearchQuery.TextQuery = "";
            RequestRefresh();
        }

        protected bool IsWaitingForRepository
        {
            get => _IsWaitingForRepository;
            set
            {
                _IsWaitingForRepository = value;
                UpdateRefreshWidgetState();
                UpdateSnackbarState();
            }
        }

        protected bool IsWaitingForIndexResponse
        {
            get => _IsWaitingForIndexResponse;
            set
            {
                _IsWaitingForIndexResponse = value;
                UpdateRefreshWidgetState();
                UpdateSnackbarState();
            }
        }

        /// <summary>
        /// Commands raised by page scripts with a JSON payload. Each case parses its own payload.
        /// The empty catch blocks mean an unparsable payload, or an exception in the handler, makes
        /// the command do nothing.
        /// </summary>
        protected virtual void OnControlAction(string command, string data)
        {
            if (!IsActive)
                return;
            switch (command)
            {
                case ScriptingHandler.ACTION_BOOK_LIST_SEARCH_TEXT_CHANGED:

                    break;
                case ScriptingHandler.ACTION_BOOK_LIST_SEARCH_SUBMIT:
                    try
                    {
                        var model = JsonConvert.DeserializeObject<BookSearchQuery>(data);
                        // Only a changed trimmed text triggers a query. For example, submitting "
                        // abc " while "abc" is active does nothing.
                        var queryText = (model.QueryText ?? "").Trim();
                        if (queryText != SearchQuery.TextQuery)
                        {
                            SearchQuery.TextQuery = queryText;
                            RequestRefresh();
                        }
                    }
                    catch { }
                    break; 
                case ScriptingHandler.ACTION_BOOK_CLICK:
                    try
                    {
                        var model = JsonConvert.DeserializeObject<BookSelect>(data);
                        // FindBook gives null for an id not in the current list, and
                        // OnListItemClick ignores null.
                        OnListItemClick(FindBook(model?.BookId));
                    }
                    catch { }
                    break;                
                case ScriptingHandler.ACTION_BOOK_DOWNLOAD:
                    try
                    {
                        var model = JsonConvert.DeserializeObject<BookSelect>(data);
                        OnListItemDownloadClick(FindBook(model?.BookId));
                    }
                    catch { }
                    break;
                case ScriptingHandler.ACTION_BOOK_CANCEL_DOWNLOADING:
                    try
                    {
                        var model = JsonConvert.DeserializeObject<BookSelect>(data);
                        // The stop request goes to the listener without checking the id against
                        // the current list.
                        Listener?.BookListControllerRequestStopBookDownload(model?.BookId);
                    }
                    catch { }
                    break;
                case ScriptingHandler.ACTION_BOOK_DELETE:
                    try
                    {
                        var model = JsonConvert.DeserializeObject<BookSelect>(data);
                        // The raw id is passed on, unresolved against BookList, so the subclass
                        // decides what an unknown id means.
                        OnListItemDeleteClick(model?.BookId);
                    }
                    catch { }
                    break;
                case UiEventsHandler.ACTION_BOOK_ADD_TO_BRIEFCASE:
                    try
                    {
                        var model = JsonConvert.DeserializeObject<BookSelect>(data);
                        // There is no null check on model here. A "null" payload throws, and the
                        // catch swallows it.
                        OnListItemMarkClick(FindBook(model.BookId), model.IsAvailableInBriefcase);
                    }
                    catch { }
                    break;
                case UiEventsHandler.MMI_BOOKSHELF_ON_MENU_DELETE_BOOK_CLICK:
                    // The page switches every item into delete mode. The result is handled by
                    // ACTION_BOOK_DELETE.
                    WebView.InvokeScript(ScriptingHandler.SCRIPT_BOOKSHELF_SET_ALL_ITEMS_DELETE_MODE, true);
                    break;
                case UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ADD_TO_BRIEFCASE:
                    WebView.InvokeScript(ScriptingHandler.SCRIPT_BOOKSHELF_SET_ALL_ITEMS_ADD_TO_BRIEFCASE_MODE, true);
                    break;
                case UiEventsHandler.SHELF_MI_GOTO_BRIEFCASE:
                    break;
                case UiEventsHandler.MMI_BOOKSHELF_ON_MENU_REFRESH:
                    // A manual refresh is ignored while a query or indexing is pending. Otherwise
                    // the list and container are emptied, so the next result always re-renders.
                    if (IsWaitingForIndexResponse || IsWaitingForRepository)
                        return;
                    this.BookList = new List<CousesListItemModel>();
                    ClearBookListContainer();
                    RequestRefresh();
                    break;
                case UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ACTIVATE_CODE:
                    break;
                case UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ADD_BOOKS:
                    break;                
            }
        }

        /// <summary>
        /// The indicator is visible while either flag is set.
        /// </summary>
        private void UpdateRefreshWidgetState()
        {
            // Decided on the UI thread, so the last page call shows the flags' last state.
            Listener.UiThread = () => SetLoadingIndicatorVisible(IsWaitingForRepository || IsWaitingForIndexResponse);
        }

        private void UpdateSnackbarState()
        {
            
        }

        #endregion

        /// <summary>
        /// Any indexing state other than idle or finished counts as pending. The list is still
        /// queried, so books already indexed appear at once.
        /// </summary>
        protected void RequestRefresh()
        {
            IsWaitingForIndexResponse =
                IndexationService.State != BooksIndexationServiceStates.idle &&
                IndexationService.State != BooksIndexationServiceStates.finished;
            RequestBooksList(SearchQuery);
        }

        /// <summary>
        /// Only one query runs at a time. A call made while waiting is dropped, not queued, so a
        /// later indexation event or manual refresh is needed to see newer data.
        /// </summary>
        private void RequestBooksList(BookshelfRepositorySearchQuery query)
        {
            if (IsWaitingForRepository)
                return;

            IsWaitingForRepository = true;

            // The answer comes on a pool thread; it is handled on the UI thread, where the cover
            // callbacks touch the same list. An error clears the waiting flag as completion does.
            var disposable = BookshelfRepo.Find(query, true).Subscribe(
                list => Listener.UiThread = () => OnBooksListRequestSuccess(list),
                error => Listener.UiThread = () => OnBooksListRequestError(error),
                () => Listener.UiThread = OnBooksListRequestCompleted);
            // Tied to the visit, so leaving the screen cancels an unfinished query.
            Disposables.Add(disposable);
        }

        /// <summary>
        /// Makes search inside current list.
        /// </summary>
        protected CousesListItemModel FindBook(string courseId)
        {
            // A null id is matched against the empty string. The first match is returned, or null
            // if none exists.
            return BookList?.Where((x) => x.CourseId == (courseId ?? "")).FirstOrDefault();

        }

        /// <summary>
        /// Each call disposes the previous loader, so only the latest batch delivers covers.
        /// </summary>
        private void RequestBookCovers(List<string> courseIdList)
        {
            if (courseIdList == null || courseIdList.Count == 0)
                return;

            LoadPicturesInteractor?.Dispose();
            // OnBookCoverReceived runs once per delivered result, each carrying one course id.
            LoadPicturesInteractor = Resolve<LoadPicturesUseCase>();
            LoadPicturesInteractor.Execute(new LoadPicturesUseCase.Params(courseIdList), OnBookCoverReceived);
        }

        /// <summary>
        /// Copies the display fields of a list item into briefcase parameters. Enabled carries the
        /// requested mark state, Title comes from Name, and the owner profile is left null.
        /// </summary>
        protected SetToBriefcaseUseCase.Params MapSetToBriefcaseUseCase(CousesListItemModel item, bool isMarked)
        {
            return new SetToBriefcaseUseCase.Params
            {
                Author = item.Author,
                BookId = item.BookId,
                CourseId = item.CourseId,
                Description = item.Description,
                Enabled = isMarked,
                OwnerProfileId = null,
                Title = item.Name
            };
        }


        protected abstract void OnListItemDeleteClick(string courseId);
        protected abstract void OnListItemMarkClick(CousesListItemModel item, bool isMarked);

        protected void ClearBookListContainer()
        {
            WebView.ClearElementContent(PAGE_CONTAINER_ELEMENT);
        }

        private void SetLoadingIndicatorVisible(bool value)
        {
            WebView.InvokeScript(ScriptingHandler.SCRIPT_FUNC_SET_LOADING_INDICATOR_VISIBLE, value);
        }

        private System.Windows.Forms.HtmlElement FindBookListItemHtmlElement(string courseId)
        {
            if (courseId == null) return null;
            // Item elements have ids of the form bookitem-<courseId>, the same form passed to the
            // item-state script below.
            return WebView.GetElementById(string.Format("bookitem-{0}", courseId));
        }

        private System.Windows.Forms.HtmlElement FindBookListItemCoverHtmlElement(string courseId)
        {
            // Takes the first image element inside the item. It yields null if the item or the
            // image is absent, and callers use ?. for that case.
            return FindBookListItemHtmlElement(courseId)?.GetElementsByTagName("image")?.FirstOrDefault();
        }

        /// <summary>
        /// Returns course ids whose covers are not loaded yet.
        /// </summary>
        private List<string> GetListItemsWithoutCovers(List<CousesListItemModel> sourceList)
        {
            // Reads only the cover map, so the result covers the whole rendered list. For example,
            // a map of {a:true, b:false} yields [b].
            return BookListCoverMap.Where((x) => !x.Value).Select((x) => x.Key).ToList();
        }

        /// <summary>
        /// A book that isn't stored goes down the download path, which may ignore the click. A
        /// stored book is handed to the host to open.
        /// </summary>
        private void OnListItemClick(CousesListItemModel item)
        {
            if (item == null)
                return;

            // If item not ready to open...
            if (!item.IsInBookStorage)
            {
                OnListItemDownloadClick(item);
            }
            // If item ready to open...
            else
            {
                Listener?.BookListControllerBeginPrepareContent(item.CourseId);
            }
        }

        private void OnListItemDownloadClick(CousesListItemModel item)
        {
            // Downloads are refused while a query or indexing is pending, when item flags may be
            // stale.
            if (item == null || IsWaitingForIndexResponse || IsWaitingForRepository)
                return;

            // A book already stored or already queued is not requested again.
            if (!item.IsInBookStorage && !item.IsPlannedForDownload)
            {
                Listener?.BookListControllerRequestStartBookDownload(item?.CourseId);
            }
        }

        private void OnListItemCancelDownloadClick(CousesListItemModel item)
        {
            if (item == null)
                return;

            if (!item.IsInBookStorage && item.IsPlannedForDownload)
            {
                Listener?.BookListControllerRequestStopBookDownload(item.CourseId);
            }
        }

        private void OnBooksListRequestSuccess(List<CousesListItemModel> list)
        {
            // The subclass picks which items this screen shows. A null result is treated as empty.
            list = ApplyBooksListFragmentFilter(list ?? new List<CousesListItemModel>());

            // An unchanged list leaves the page as it is and only retries covers that have not
            // arrived yet.
            if (list.SequenceEqual(this.BookList, new BookListComparer()))
            {
                RequestBookCovers(GetListItemsWithoutCovers(list));
                return;
            }

            this.BookList = list;

            // The map and the page are rebuilt together, so map keys always match the rendered
            // items.
            BookListCoverMap.Clear();
            ClearBookListContainer();

            foreach (var item in this.BookList)
            {
                BookListCoverMap.Add(item.CourseId, false);

                // Stored wins over planned. For example, IsInBookStorage true with
                // IsPlannedForDownload true renders "localFile".
                var state = item.IsInBookStorage ? "localFile" : item.IsPlannedForDownload ? "downloadingProgress" : "readyToDownload";
                // This element shows only in the readyToDownload state. The progress bar shows
                // whenever a download is planned, even for a stored book.
                var cancelButtonDisplay = (!item.IsInBookStorage && !item.IsPlannedForDownload ? "" : "display: none;");
                var progressBarDisplay = (item.IsPlannedForDownload ? "" : "display: none;");

                // The text fields are HTML-encoded before going into template slots {0}-{3}. The
                // state, favorites flag and style strings are inserted as they are.
                var itemHtml = string.Format(
                    Resources.app_booklist_item_html,
                    WebUtility.HtmlEncode(item.CourseId),
                    WebUtility.HtmlEncode(item.Author),
                    WebUtility.HtmlEncode(item.Name),
                    WebUtility.HtmlEncode(item.Description),
                    state,
                    item.IsInFavorites,
                    cancelButtonDisplay,
                    progressBarDisplay
                    );

                WebView.InjectHtml(PAGE_CONTAINER_ELEMENT, itemHtml);
            }

            // Covers are requested for every rendered item, not only for missing ones, because the
            // map was just reset.
            RequestBookCovers(this.BookList.Select(x => x.CourseId).ToList());
        }

        private void OnBooksListRequestError(Exception exception)
        {
            // An error clears the waiting flag just as completion does, so later refreshes are not
            // blocked.
            IsWaitingForRepository = false;
        }

        private void OnBooksListRequestCompleted()
        {
            IsWaitingForRepository = false;
        }        

        #region Pictures observer

        private void OnBookCoverReceived(LoadPicturesUseCase.Result result)
        {
            // A result with no bytes changes nothing. That course stays false in the map and is
            // retried on the next unchanged-list result.
            if (result.ImageBytes == null)
                return;

            // The base64 conversion runs on the calling thread, before the hand-off.
            var baseText = Base64Helper.GetBase64ForJpegImage(result.ImageBytes);



            // The cover map and element are updated on the UI thread because the callback may
            // arrive on another thread.
            Listener.UiThread = () =>
            {
                // A cover for a course no longer in the list, after a re-render, leaves the map
                // alone. The element lookup then finds nothing.
                if (BookListCoverMap.ContainsKey(result.CourseId))
                {
                    BookListCoverMap[result.CourseId] = true;
                }

                FindBookListItemCoverHtmlElement(result.CourseId)?.SetAttribute(IMAGE_SRC_ATTRIBUTE, baseText);
            };

        }

        #endregion

        #region Indexation-service observer
        
        /// <summary>
        /// Ignored while another screen is active. Every indexing phase marks indexing as pending.
        /// The web-covers phase also queries the list, and that query is dropped if one is running.
        /// Finished or idle queries once more, but only if indexing had been pending, and then
        /// clears the flag.
        /// </summary>
        private void HandleIndexationServiceEvents(BooksIndexationServiceEventArgs args)
        {
            if (!IsActive) return;
            switch (args.State)
            {
                case BooksIndexationServiceStates.indexWebItems:
                    IsWaitingForIndexResponse = true;
                    break;
                case BooksIndexationServiceStates.indexWebItemsCovers:
                    IsWaitingForIndexResponse = true;
                    RequestBooksList(SearchQuery);
                    break;
                case BooksIndexationServiceStates.indexStorageItems:
                    IsWaitingForIndexResponse = true;
                    break;
                case BooksIndexationServiceStates.indexStorageItemsCovers:
                    IsWaitingForIndexResponse = true;
                    break;
                case BooksIndexationServiceStates.finished:
                case BooksIndexationServiceStates.idle:
                    if (IsWaitingForIndexResponse)
                    {
                        RequestBooksList(SearchQuery);
                    }
                    IsWaitingForIndexResponse = false;
                    break;
            }
        }

        #endregion

        #region Downloader observer

        private void DownloaderServiceEvents(BookDownloaderServiceEventArgs args)
        {
            // A book not in the shown list gives index -1, and each handler below returns early
            // for it.
            var book = FindBook(args.CourseId);
            var index = book == null ? -1 : this.BookList.IndexOf(book);

            // Not gated by IsActive, so item flags stay current while the screen is hidden. Only
            // the page update is skipped.
            switch (args.State)
            {
                case BookDownloaderServiceStatesEnum.preparing:
                    OnBookDownloadPreparing(book, index);
                    break;
                case BookDownloaderServiceStatesEnum.idle:
                    // Idle counts as a cancel only when it carries an exception. A plain idle
                    // changes nothing.
                    if (args.Exception != null)
                        OnBookDownloadCanceled(book, index);
                    break;
                case BookDownloaderServiceStatesEnum.finished:
                    OnBookDownloadFinished(book, index);
                    break;
            }
        }

        private void OnBookDownloadCanceled(CousesListItemModel item, int index)
        {
            if (item == null || index < 0)
                return;

            // Clearing the flag lets the book be requested for download again.
            item.IsPlannedForDownload = false;

            if (!IsActive)
                return;

            // The state names match those used when rendering items, so the page shows the same
            // look as a fresh render.
            WebView.InvokeScript(ScriptingHandler.SCRIPT_BOOKSHELF_SET_ITEM_STATE, string.Format("bookitem-{0}", item.CourseId), "readyToDownload");
        }

        private void OnBookDownloadPreparing(CousesListItemModel item, int index)
        {
            if (item == null || index < 0)
                return;

            // Marks the book as queued, so OnListItemDownloadClick will not request it a second
            // time.
            item.IsPlannedForDownload = true;

            if (!IsActive)
                return;

            WebView.InvokeScript(ScriptingHandler.SCRIPT_BOOKSHELF_SET_ITEM_STATE, string.Format("bookitem-{0}", item.CourseId), "downloadingProgress");
        }

        private void OnBookDownloadFinished(CousesListItemModel item, int index)
        {
            if (item == null || index < 0)
                return;

            // The book is stored now: a click opens it, as after the next list query.
            item.IsPlannedForDownload = false;
            item.IsInBookStorage = true;

            if (!IsActive)
                return;

            WebView.InvokeScript(ScriptingHandler.SCRIPT_BOOKSHELF_SET_ITEM_STATE, string.Format("bookitem-{0}", item.CourseId), "localFile");
        }

        #endregion

    }
}
