/*
 * Controls the bookshelf screen on top of BasicBookListController. It shows the whole book list
 * unfiltered, supplies title-bar icons (go to briefcase, refresh) and a More menu, and sets the
 * window title when navigated to. UI commands reach OnControlAction, where the base handles them
 * first and this class then handles its three navigation commands, but only while the screen is
 * active. A delete asks for confirmation through the listener and, once confirmed, removes the
 * course from the repository and requests a refresh. A mark or unmark goes to the briefcase use
 * case.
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
using System;
using System.Collections.Generic;
using AldeLia.App;
using IxveTec;

namespace AldeLia.UI.Controllers.BookList
{
    [AuthorizationRequired]
    public class BookshelfController : BasicBookListController
    {
        public override string PageNavigationId => "bookshelf";

        public override UiNavigationScreens Id => UiNavigationScreens.bookshelf;

        //Методы обработки UI эвентов
        private void OnBookSubmitDelete(CousesListItemModel item)
        {
            // A null item maps to -1 and returns before IsInBookStorage is read; items not in
            // BookList or not in book storage are also skipped.
            if ((item == null ? -1 : BookList.IndexOf(item)) < 0 || !item.IsInBookStorage)
            {
                return;
            }

            // The subscription joins Disposables with the controller's other subscriptions; the
            // emitted value is ignored and any emission triggers a refresh.
            Disposables.Add(
                BookshelfRepo.RemoveByCourseId(item.CourseId)
                .Subscribe(substitutive =>
                {
                    RequestRefresh();
                })
            );
        }

        // *********************************************************************
        // Свойства списков элементов главного меню и кнопок в тайтлбаре
        // *********************************************************************

        public override List<TitleBarIconsListItem> TitleBarIcons
        {
            get
            {
                // A new list is built on every read, so callers never share instances.
                return new List<TitleBarIconsListItem>()
                {
                    new TitleBarIconsListItem
                    (
                        new  List<System.Drawing.Bitmap>()
                        {
                            Resources.ic_work_white_36dp_1x
                        },
                        UiEventsHandler.SHELF_MI_GOTO_BRIEFCASE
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
                // The refresh, delete and add-to-briefcase commands are not in this class's
                // switch; here only the base call can act on them.
                return new List<MoreMenuListItem>()
                {
                    new MoreMenuListItem("Активация кодов", UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ACTIVATE_CODE),
                    new MoreMenuListItem("Удалить книгу", UiEventsHandler.MMI_BOOKSHELF_ON_MENU_DELETE_BOOK_CLICK),
                    new MoreMenuListItem("Книги в портфеле", UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ADD_TO_BRIEFCASE),
                    new MoreMenuListItem("Добавить книги", UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ADD_BOOKS)
                };
            }
        }

        public override void NavigateTo(object args)
        {
            // Listener is used without a null check here, unlike the ?. calls elsewhere, so it
            // must be set before navigation.
            Listener.Title = "Книжная полка";
            base.NavigateTo(args);
        }

        public BookshelfController(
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
            // Every command reaches the base first; this screen's own commands are ignored while
            // another screen is active.
            if (!IsActive)
            {
                return;
            }

            switch (command)
            {
                case UiEventsHandler.SHELF_MI_GOTO_BRIEFCASE:
                    Listener?.OnShowBriefcaseButtonClick();
                    break;

                case UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ACTIVATE_CODE:
                    Listener?.OnShowCodeActivationMenuClick();
                    break;

                case UiEventsHandler.MMI_BOOKSHELF_ON_MENU_ADD_BOOKS:
                    Listener?.OnAddBooksMenuClick();
                    break;
            }
        }

        protected override List<CousesListItemModel> ApplyBooksListFragmentFilter(List<CousesListItemModel> list)
        {
            // The bookshelf shows every book, so the list passes through unchanged.
            return list;
        }

        protected override void OnListItemDeleteClick(string courseId)
        {
            // The dialog hands the id back on confirm; FindBook may return null, which
            // OnBookSubmitDelete rejects.
            Listener?.ShowBookDeleteAskDialog(courseId, id => OnBookSubmitDelete(FindBook(id)));
        }

        protected override void OnListItemMarkClick(CousesListItemModel item, bool isMarked)
        {
            // isMarked is passed through, so adding to and removing from the briefcase both go
            // through the same use case.
            SetToBriefcase.Execute(MapSetToBriefcaseUseCase(item, isMarked));
        }
    }
}
