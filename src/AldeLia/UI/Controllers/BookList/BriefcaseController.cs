/*
 * Controls the briefcase screen on top of the same base class. It lists only books that are both
 * in favorites and in book storage, and offers a title-bar shortcut back to the bookshelf, a
 * refresh icon and one More menu item. Deleting from this screen does not remove the book from
 * storage. It clears the book's briefcase mark through SetToBriefcase and then hands a refresh to
 * Listener.UiThread.
 */
using IxveTec.Repositories;
using IxveTec.Services;
using IxveTec.Services.Background;
using IxveTec.Services.Content;
using AldeLia.Handlers;
using AldeLia.Models;
using AldeLia.Models.Attributes;
using AldeLia.Properties;
using IxveTec.Models.Data;
using IxveTec.Models.UI;
using System.Collections.Generic;
using System.Linq;
using AldeLia.App;
using IxveTec;

namespace AldeLia.UI.Controllers.BookList
{
    [AuthorizationRequired]
    public class BriefcaseController : BasicBookListController
    {
        public override string PageNavigationId => "briefcase";

        public override UiNavigationScreens Id => UiNavigationScreens.briefcase;

        // *********************************************************************
        // Свойства списков элементов главного меню и кнопок в тайтлбаре
        // *********************************************************************

        public override List<TitleBarIconsListItem> TitleBarIcons
        {
            get
            {
                return new List<TitleBarIconsListItem>()
                {
                    new TitleBarIconsListItem
                    (
                        new List<System.Drawing.Bitmap>()
                        {
                            Resources.ic_shelf_white_36
                        },
                        UiEventsHandler.BRIEFCASE_MI_GOTO_BOOKSHELF
                    ),
                    new TitleBarIconsListItem
                    (
                        new List<System.Drawing.Bitmap>()
                        {
                            Resources.ic_refresh_white_36dp
                        },
                        UiEventsHandler.MMI_BOOKSHELF_ON_MENU_REFRESH
                    )
                };
            }
        }

        public override List<MoreMenuListItem> MoreMenu
        {
            get
            {
                return new List<MoreMenuListItem>()
                {
                    new MoreMenuListItem("Удалить книгу", UiEventsHandler.MMI_BOOKSHELF_ON_MENU_DELETE_BOOK_CLICK)
                };
            }
        }

        public override void NavigateTo(object args)
        {
            // Like the bookshelf, this dereferences Listener without a null check.
            Listener.Title = "Портфель";
            base.NavigateTo(args);
        }

        public BriefcaseController(
            IOnInteractionListener listener,
            IWebViewHandler webView,
            UiEventsHandler events,
            IBooksIndexationService indexService,
            IBookshelfRepository bookshelfRepository,
            IBookDownloaderService downloaderService
        ) : base(
               listener,
               webView,
               events,
               indexService,
               bookshelfRepository,
               downloaderService
        )
        {
        }

        protected override void OnControlAction(string command, string data)
        {
            base.OnControlAction(command, data);
            // The base has already handled the command; only the go-to-bookshelf command is
            // handled here, and only while this screen is active.
            if (!IsActive)
            {
                return;
            }

            if (command == UiEventsHandler.BRIEFCASE_MI_GOTO_BOOKSHELF)
            {
                Listener?.OnShowBookshelfButtonClick();
            }
        }

        protected override List<CousesListItemModel> ApplyBooksListFragmentFilter(List<CousesListItemModel> list)
        {
            // Both flags are required: a favorite book not in storage is hidden, and so is a
            // stored book not in favorites.
            return list.Where(x => x.IsInFavorites && x.IsInBookStorage).ToList();
        }

        protected override void OnListItemDeleteClick(string courseId)
        {
            // Ids not found in the list are ignored.
            var book = FindBook(courseId);
            if (book == null)
            {
                return;
            }

            // Passing false removes the briefcase mark; the first callback ignores the result, and
            // the second assigns RequestRefresh to Listener.UiThread instead of calling it
            // directly.
            SetToBriefcase.Execute(MapSetToBriefcaseUseCase(book, false),
                res => { },
                () => {
                    Listener.UiThread = () => {
                        RequestRefresh();
                    };
                }
            );
        }

        protected override void OnListItemMarkClick(CousesListItemModel item, bool isMarked)
        {

        }
    }
}
