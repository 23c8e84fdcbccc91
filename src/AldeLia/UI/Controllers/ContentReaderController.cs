/*
 * Drives the book reader page inside the web view. NavigateTo restores the saved reader state and
 * opens the stored content path. Each document load then injects and starts the page scripts, and
 * refreshes the counter, the bookmark icon, the bottom bar and any search highlight. Page actions
 * arrive through OnControlAction, and search, zoom and navigation come through dedicated events.
 * The handlers share one set of fields: the search flag, the last search direction and a scroll
 * offset waiting to be restored. OnLeaveController saves the scroll position and the reader state,
 * and closes the search and zoom UI.
 */
using IxveTec.Models.Data;
using IxveTec.Providers;
using AldeLia.Models;
using AldeLia.Models.Attributes;
using AldeLia.Models.Controllers;
using AldeLia.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AldeLia.UI.Controllers
{
    [AuthorizationRequired]
	public class ContentReaderController : BasicUiController, UI.IUiController
	{
		public Handlers.UiNavigationScreens Id => Handlers.UiNavigationScreens.contentReader;
		public override List<MoreMenuListItem> MoreMenu => MoreMenuList;
		public override List<TitleBarIconsListItem> TitleBarIcons => BarIcons;

		private List<MoreMenuListItem> MoreMenuList = new List<MoreMenuListItem>
		{
			new MoreMenuListItem("В начало", Handlers.UiEventsHandler.READER_MI_GOTO_HOME),
			new MoreMenuListItem("Содержание", Handlers.UiEventsHandler.READER_MI_GOTO_TOC),
			new MoreMenuListItem("Поиск", Handlers.UiEventsHandler.READER_MI_FIND_TEXT),
		};

		/// <summary>
		/// Index 0 must stay the bookmark icon: UpdateBookmarkIconState switches its state, with 0
		/// as the outline bitmap and 1 as the filled bitmap.
		/// </summary>
		private List<TitleBarIconsListItem> BarIcons = new List<TitleBarIconsListItem>
		{
			new TitleBarIconsListItem(
				new List<Bitmap>
				{
					Resources.ic_bookmark_border_white_36dp_1x,
					Resources.ic_bookmark_white_36dp_1x,
				},
				Handlers.UiEventsHandler.READER_MI_ADD_BOOKMARK
			),
			new TitleBarIconsListItem(
				new List<Bitmap>
				{
					Resources.ic_zoom_in_white_36dp_1x
				},
				Handlers.UiEventsHandler.READER_SHOW_ZOOM_DLG
			),
		};

		private UI.IUiHostV1 Parent;
		private Configuration.IWinAppConfiguration AppConfig;
		private Handlers.IWebViewHandler WebView;
		private IxveTec.Handlers.IContentReaderHandler ContentReader;
		private Handlers.UiEventsHandler Events;
		/// <summary>
		/// Set by the search callback and read on the next document load, so the highlight script
		/// knows which way the search ran.
		/// </summary>
		private TextSearchDirection CurrentSearchDirection;
		private int HighlightTagsCount;

		public ContentReaderController(
			UI.IUiHostV1 parent,
			Configuration.IWinAppConfiguration appConfig,
			Handlers.IWebViewHandler webView,
			IxveTec.Handlers.IContentReaderHandler reader,
			Handlers.UiEventsHandler events)
		{
			Parent = parent;
			AppConfig = appConfig;
			WebView = webView;
			ContentReader = reader;
			Events = events;

			ContentReader.OnNavigate += (url) =>
			{
				WebView.NavigateToUrl(url);
			};

			// This is an assignment rather than a subscription, so it replaces any callback
			// already set on the reader.
			ContentReader.OnScrollToDataTestLink = (dataTestId) =>
			{
				ScrollToDataTestLink(dataTestId);
			};

			ContentReader.OnInitializeContentData += OnInitializeContentData;

			WebView.OnDocumentCompleted += WebViewOnDocumentCompleted;
			WebView.OnNavigating += WebViewOnWebViewNavigating;

			WebView.OnDocumentClick += WebViewOnDocumentClick;

			Events.OnNavigationNext += MenuOnNavigationNext;
			Events.OnNavigationPrevious += MenuOnNavigationPrevious;
			Events.OnControlAction += OnControlAction;
			Events.OnReaderSearchFormSubmit += OnReaderSearchFormSubmit;
			Events.OnReaderSearchNext += OnReaderSearchNext;
			Events.OnReaderSearchPrev += OnReaderSearchPrev;
			// Closing the search bar clears the search text on the reader and removes the markers
			// from the page. It does not change the _isTextSearchActive flag.
			Events.OnReaderSearchClosed += () =>
			{
				ContentReader.SetSearchParams(0, "");
				ExecScriptResetMarks();
			};

			Events.OnReaderZoomIn += OnReaderZoomIn;
			Events.OnReaderZoomOut += OnReaderZoomOut;
			Events.OnReaderRequestsZoomValue += OnReaderRequestsZoomValue;
		}

		public void NavigateTo(object args)
		{
			// The state is restored before SpineItemsCount is checked. An empty book returns here
			// without setting the title or loading anything.
			ContentReader.IsSplitScreenModeActive = true;
			ContentReader.RestoreState();
			if (ContentReader.SpineItemsCount <= 0) return;

			Parent.Title = ContentReader.CurrentBookName;

			if (ContentReader.CurrentContentPath.Length > 0)
			{
				WebView.NavigateToUrl(ContentReader.CurrentContentPath);
				// The scroll offset can't be applied until the new page has loaded, so it is kept
				// here and applied in WebViewOnDocumentCompleted.
				RestoredPageVerticalScroll = ContentReader.CurrentVerticalScroll;
			}
			else ContentReader.CurrentSpinePosition = 0;
		}

		public override string PageNavigationId => "contentReader";
		public override bool HasBackButton => true;
		protected override string CurrentNavigationId => null;
		public override bool IsActive =>
			GetFileNameFromUrl(WebView.GetCurrentUrl()
				.ToLower())
				.StartsWith(AppConfig.AppCacheDirectoryPath.ToLower());

		/// <summary>
		/// The setter also shows or hides the search bar on the host. Turning it off clears the
		/// search text and the page markers, so callers only need to set false.
		/// </summary>
		private bool IsTextSearchActive
		{
			set
			{
				_isTextSearchActive = value;
				Parent.IsReaderSearchVisible = value;

				if (!value)
				{
					ContentReader.SetSearchParams(0, "");
					ExecScriptResetMarks();
				}
			}
			get
			{
				return _isTextSearchActive;
			}
		}

		private void OnInitializeContentData(ContentReaderPageViewDataModel model)
		{
			// The whole model goes to the page script as a single JSON string argument.
			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_INITIALIZE_CONTENT_PAGE_DATA, new string[] {
				Newtonsoft.Json.JsonConvert.SerializeObject(model)
			});
		}

		private void UpdateBookmarkIconState()
		{
			BarIcons[0].ChangeState(ContentReader.IsPageHasBookmark ? 1 : 0);
		}

		private void UpdateBottomBarState()
		{
			// The bar needs a valid position and more than one spine item. For example, a book
			// with one item hides it, and a book with five items at position 2 shows it.
			bool isBarVisible = ContentReader.CurrentSpinePosition >= 0 && 
				ContentReader.SpineItemsCount > 1;
			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_SET_READER_CONTROLS_VISIBILITY, new object[] { isBarVisible });
		}

		private void BeginNewTextSearch(string searchText)
		{
			// Empty text is ignored. Pending reader tasks are cancelled before the new parameters
			// are set, so an earlier search can't finish under the new text.
			if (searchText.Length >= 1)
			{
				ContentReader.CancelTasks();
				ContentReader.SetSearchParams(searchText);
				ContinueSearchWithinCourse(TextSearchDirection.forwardFromCurrent);
			}
		}

		private void ContinueSearchWithinCourse(TextSearchDirection direction)
		{
			// The progress dialog stays up until the reader calls back. The callback then stores
			// the direction, hides the dialog, and on failure closes the search and reports that
			// nothing was found.
			Parent.IsProgDlgVisible = true;

			ContentReader.BeginSearch((isSearchSuccess)=> {
				CurrentSearchDirection = direction;
				Parent.IsProgDlgVisible = false;

				if (!isSearchSuccess)
				{
					IsTextSearchActive = false;
					Parent.InformationText = "По данному запросу ничего не найдено";
				}

				UpdateBottomBarState();
			}, direction);
		}

		private void ExecScriptHighlight(TextSearchDirection direction)
		{
			// The second argument is true only for backwardFromPrevious, so both forward
			// directions highlight in the same way.
			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_HIGHLIGHT_SEARCH_TEXT, new Object[] {
				ContentReader.SearchText.Trim(),
				direction == TextSearchDirection.backwardFromPrevious
			});
		}

		private void ExecScriptScrollToResult(int id)
		{
			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_SCROLL_TO_SEARCH_RESULT, new Object[] { id });
		}

		private void ExecScriptResetMarks()
		{
			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_RESET_SEARCH_MARKERS, null);
		}

		private void ExecScriptGoNextResult(bool isBackward)
		{
			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_GO_TO_NEXT_SEARCH_RESULT, new Object[] { isBackward });
		}

		private void ScrollToDataTestLink(string dataTestId)
		{
			if (!IsActive) return;

			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_CONTENT_READER_SCROLL_TO_DATA_TEST_LINK, new Object[] { dataTestId });
		}

		private void ZoomPage(double value)
		{
			
		}

		private void MeasurePageScript()
		{
			
		}

		private void OnSetSearchResultsCount(int value)
		{
			
		}

		private void OnControlAction(string command, string data)
		{
			// Every action on this page first records the current scroll offset, so later saving
			// of state uses the latest position.
			if (!IsActive) return;

			ContentReader.CurrentVerticalScroll = WebView.VerticalScrollValue;

            switch (command)
            {
                case Handlers.ScriptingHandler.ACTION_READER_CURSOR_MOVED:
                    try
                    {
                        var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<ReaderSearch>(data);
                    }
                    catch (Exception ex)
                    {
                        Parent.ErrorText = ex.Message;
                    }
                    break;
                case Handlers.ScriptingHandler.ACTION_READER_SET_SEARCH_RESULTS_COUNT:
                    try
                    {
                        var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<ReaderSearch>(data);
                        HighlightTagsCount = data_obj.ResultsCount;
                    }
                    catch (Exception ex)
                    {
                        Parent.ErrorText = ex.Message;
                    }
                    break;
                // The page reports that the cursor ran past the last or first match on this page.
                // A value of 1 continues the search forward from the next item, 0 continues it
                // backward from the previous item, and any other value does nothing.
                case Handlers.ScriptingHandler.ACTION_READER_CURSOR_REACHED_BORDER:
                    try
                    {
                        var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<ReaderSearch>(data);
                        switch (data_obj.IsReachedEnd)
                        {
                            case 0:
                                ContinueSearchWithinCourse(
                                    TextSearchDirection.backwardFromPrevious);
                                break;
                            case 1:
                                ContinueSearchWithinCourse(
                                    TextSearchDirection.forwardFromNext);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Parent.ErrorText = ex.Message;
                    }
                    break;
                case Handlers.UiEventsHandler.READER_MI_ADD_BOOKMARK:
                    WebViewOnIconBookmarkClick();
                    break;
                case Handlers.UiEventsHandler.READER_MI_GOTO_HOME:
                    WebViewOnReaderMenuGoToHome();
                    break;
                case Handlers.UiEventsHandler.READER_MI_GOTO_TOC:
                    WebViewOnReaderMenuGoToToc();
                    break;
                case Handlers.UiEventsHandler.READER_MI_FIND_TEXT:
                    WebViewOnReaderMenuFindText();
                    break;
                case Handlers.UiEventsHandler.READER_MI_FULLSCREEN:
                    break;
                case Handlers.UiEventsHandler.READER_MI_GOTO_PAGE_MARKER:
                    break;
                case Handlers.UiEventsHandler.READER_NAV_NEXT:
                    MenuOnNavigationNext();
                    break;
                case Handlers.UiEventsHandler.READER_NAV_PREVIOUS:
                    MenuOnNavigationPrevious();
                    break;
                case Handlers.ScriptingHandler.ACTION_SUBMIT_CONTENT_TASK:
                    try
                    {
                        var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<SubmitContentTaskData>(data);
                        // A malformed payload from any of these JSON actions is shown as error
                        // text; the reader is not called.
                        ContentReader.SubmitContentTaskResult(
                            data_obj.TestId, data_obj.TestResult, data_obj.IsPercent);
                    }
                    catch (Exception ex)
                    {
                        Parent.ErrorText = ex.Message;
                    }
                    break;
                case Handlers.UiEventsHandler.READER_SUBMIT_CONTENT_PAGE_VIEW:
                    try
                    {
                        var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<SubmitContentPageViewModel>(data);
                        ContentReader.SubmitContentPageViewStatistics(
                            data_obj.EpubId);
                    }
                    catch (Exception ex)
                    {
                        Parent.ErrorText = ex.Message;
                    }
                    break;
                case Handlers.UiEventsHandler.READER_SHOW_ZOOM_DLG:
                    Parent.IsReaderZoomDlgVisible = true;
                    break;
                case Handlers.UiEventsHandler.ACTION_BACK_BUTTON_CLICKED:
                    Parent?.OnShowBookshelfButtonClick();
                    break;
            }
		}

		private void OnReaderSearchPrev(string obj)
		{
			// New or changed text starts a fresh search. The same text moves to the previous match
			// on the page, but only while search is active; otherwise nothing happens.
			if (ContentReader.SearchText.Length == 0 || obj != ContentReader.SearchText)
			{
				BeginNewTextSearch(obj);
			}
			else if (IsTextSearchActive)
			{
				ExecScriptGoNextResult(true);
			}
		}

		private void OnReaderSearchNext(string obj)
		{
			// Same rule as OnReaderSearchPrev, moving forward through the matches.
			if (ContentReader.SearchText.Length == 0 || obj != ContentReader.SearchText)
			{
				BeginNewTextSearch(obj);
			}
			else if (IsTextSearchActive)
			{
				ExecScriptGoNextResult(false);
			}
		}

		private void OnReaderZoomOut()
		{
			if (!IsActive) return;
			// Each click changes the zoom by 0.1. No bound is applied here.
			WebView.ZoomValue -= 0.1f;
		}

		private void OnReaderZoomIn()
		{
			if (!IsActive) return;
			WebView.ZoomValue += 0.1f;
		}

		private float OnReaderRequestsZoomValue()
		{
			return WebView.ZoomValue;
		}

		private void OnReaderSearchFormSubmit(string obj)
		{
			BeginNewTextSearch(obj);
		}

		/// <summary>
		/// A click on the page closes both the search bar and the zoom dialog.
		/// </summary>
		private void WebViewOnDocumentClick()
		{
			if (!IsActive) return;
			IsTextSearchActive = false;
			Parent.IsReaderZoomDlgVisible = false;
		}

		private void WebViewOnReaderMenuGoToToc()
		{
			ContentReader.NavigateToTableOfContents();
		}

		private void WebViewOnReaderMenuGoToHome()
		{
			ContentReader.CurrentSpinePosition = 0;
		}

		private void WebViewOnReaderMenuFindText()
		{
			if (!IsActive) return;
			IsTextSearchActive = true;
		}

		private void WebViewOnIconBookmarkClick()
		{
			if (!IsActive) return;
			// Acts as a toggle: an existing bookmark is removed, otherwise one is added with the
			// comment the user enters.
			if (ContentReader.IsPageHasBookmark)
			{
				ContentReader.RemoveCurrentBookmark();
			}
			else
			{
				// The comment form is modal and adds the bookmark before it returns, so the icon
				// update below sees it.
				Parent.ShowBookmarkCommentForm((result) =>
				{
					ContentReader.AddBookmark(result);
				});
			}
			UpdateBookmarkIconState();
		}

		private void WebViewOnWebViewNavigating()
		{
		}

		public void OnLeaveController()
		{
			// The scroll offset is recorded before SaveState so the saved state includes it. The
			// search UI is then closed, which also clears its markers.
			ContentReader.CurrentVerticalScroll = WebView.VerticalScrollValue;
			ContentReader.SaveState();
			ContentReader.CancelTasks();
			IsTextSearchActive = false;
			Parent.IsReaderNavControlsVisible = false;
			Parent.IsReaderZoomDlgVisible = false;
		}

		private void MenuOnNavigationPrevious()
		{
			if (!IsActive) return;
			ContentReader.NavigateSpinePrevious();
		}

		private void MenuOnNavigationNext()
		{
			if (!IsActive) return;
			ContentReader.NavigateSpineNext();
		}

		private void WebViewOnDocumentCompleted()
		{
			if (!IsActive) return;

			// The scripts are injected before the invoke calls below, because those calls run
			// functions the scripts define.
			WebView.InjectScript(Resources.app_set_grade_listener_js);
			WebView.InjectScript(Resources.JS_setContentPageScrollListener);
			WebView.InjectScript(Resources.JS_initializeContentPageData);
			WebView.InjectScript(Resources.app_scroll_to_data_test_link_js);

			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_CONTENT_READER_SET_GRADE_LISTENER, new Object[0]);
			WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_SET_CONTENT_PAGE_SCROLL_LISTENER, new Object[0]);
			ContentReader.OnDocumentReadyEvent(WebView.GetCurrentUrl());

			// The counter is 1-based. Position 2 of 5 items shows "3 (5)".
			Parent.ReaderPageCounterText = String.Format("{0} ({1})",
				ContentReader.CurrentSpinePosition + 1,
				ContentReader.SpineItemsCount);
			Parent.IsReaderNavControlsVisible = ContentReader.CurrentSpinePosition >= 0 &&
				ContentReader.SpineItemsCount > 0;

			// Text search continues across pages, so a page loaded by the search gets its matches
			// highlighted in the direction the search ran.
			if (IsTextSearchActive) ExecScriptHighlight(CurrentSearchDirection);

			UpdateBookmarkIconState();
			UpdateBottomBarState();

			// The offset saved by NavigateTo is applied once and then reset, so later page loads
			// don't jump to it.
			if (RestoredPageVerticalScroll > 0)
			{
				WebView.VerticalScrollValue = RestoredPageVerticalScroll;
				RestoredPageVerticalScroll = 0;
			}
		}

		bool _isTextSearchActive = false;
		int RestoredPageVerticalScroll = 0;
	}
}
