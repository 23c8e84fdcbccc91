/*
 * Shows the bookmarks page and routes its clicks. NavigateTo loads the page HTML. When that
 * document finishes loading, OnDocumentCompleted asks the host for the bookmark list and appends
 * one rendered item per bookmark. OnControlAction turns a bookmark click into a host call with the
 * selected id, and the back button into a return to the bookshelf. Both handlers return early
 * unless this page's navigation id is the current one, so events raised while another page is
 * shown are ignored.
 */
using AldeLia.Models;
using AldeLia.Models.Attributes;
using AldeLia.Models.Controllers;
using AldeLia.Properties;
using System;
using System.Web;

namespace AldeLia.UI.Controllers
{
    [AuthorizationRequired]
	public class BookmarkListController : BasicUiController, UI.IUiController
	{
		public Handlers.UiNavigationScreens Id => Handlers.UiNavigationScreens.bookmarkList;
		public override string PageNavigationId => "bookmarks";
		protected override string CurrentNavigationId => WebView.CurrentNavigationId;
		public override bool HasBackButton => true;

		private Handlers.IWebViewHandler WebView;
		private UI.IUiHostV1 Parent;

		public BookmarkListController(
			UI.IUiHostV1 parent,
			Handlers.IWebViewHandler webView,
			Handlers.UiEventsHandler events)
		{
			Parent = parent;
			WebView = webView;
			events.OnControlAction += OnControlAction;
			WebView.OnDocumentCompleted += OnDocumentCompleted;
		}

		public void NavigateTo(object args)
		{
			Parent.Title = "Закладки";
			WebView.LoadHtml(Resources.app_bookmark_list_html);
		}

		/// <summary>
		/// Runs only after the HTML from NavigateTo has loaded, so the "container" element exists
		/// when items are injected.
		/// </summary>
		private void OnDocumentCompleted()
		{
			if (!IsActive) return;

			Parent.RequestBookmarkList("", (result) =>
			{
				// A null result leaves the page as loaded, with no items.
				if (result == null) return;

				foreach (IxveTec.Models.Data.BookmarkCollectionItem item in result)
				{
					// Every text field is HTML-encoded before it fills the template; EntryId goes
					// in as it is. Items are appended in the order the host returns them.
					string resultHtml = String.Format(Resources.app_bookmark_list_item_html,
						item.EntryId, HttpUtility.HtmlEncode(item.Author), HttpUtility.HtmlEncode(item.Name),
						HttpUtility.HtmlEncode(item.PageTitle), HttpUtility.HtmlEncode(item.CommentText));
					WebView.InjectHtml("container", resultHtml);
				}
			});
		}

		private void OnControlAction(string command, string data)
		{
			if (!IsActive) return;

			if (command == Handlers.ScriptingHandler.ACTION_BOOKMARK_CLICK)
			{
				try
				{
					// The page sends the click as JSON. Malformed data throws here and is shown to
					// the user as error text instead of leaving the handler.
					var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<BookmarkSelect>(data);
					Parent.OnBookmarkControllerClickItem(data_obj.BookmarkId);
				}
				catch (Exception ex)
				{
					Parent.ErrorText = ex.Message;
				}
				return;
			}

			if (command == Handlers.UiEventsHandler.ACTION_BACK_BUTTON_CLICKED)
			{
				Parent?.OnShowBookshelfButtonClick();
				return;
			}
		}

		public void OnLeaveController()
		{
		}
	}
}
