using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AldeLia.Models;

namespace AldeLia.Handlers
{
    /// <summary>
    /// The app menu and title bar. Its callbacks are set by the handler that owns the current
    /// screen.
    /// </summary>
    public interface IAppMenu
    {
        /// <summary>
        /// Initialize menu stuff
        /// </summary>
        void Initialize(Form mainForm);

        /// <summary>
        /// Populate more menu with items
        /// </summary>
        /// <param name="items"></param>
        void SetMoreMenuItems(List<MoreMenuListItem> items);

        /// <summary>
        /// Show menu
        /// </summary>
        bool IsMainMenuVisible { get; set; }

        /// <summary>
        /// Show more menu
        /// </summary>
        bool IsMoreMenuVisible { get; set; }

        /// <summary>
        /// Use this property to disable/enable menu and all its items
        /// </summary>
        /// <returns></returns>
        bool Enabled { get;  set; }
        
        /// <summary>
        /// Set titlebar icons
        /// </summary>
        /// <param name="icons"></param>
        void SetTitleBarIcons(List<TitleBarIconsListItem> icons);

        void SetTitle(string title);

        /// <summary>
        /// Called when main menu item "add bookmark" is selected
        /// </summary>
        Action OnReaderBookmarkClick { get; set; }

        /// <summary>
        /// Main menu profile action
        /// </summary>
        Action OnMainMenuProfileClick { get; set; }

        /// <summary>
        /// Main menu bookshelf action
        /// </summary>
        Action OnMainMenuBookshelfClick { get; set; }

        /// <summary>
        /// Main menu briefcase action 
        /// </summary>
        Action OnMainMenuBriefcaseClick { get; set; }

        /// <summary>
        /// Main menu bookmark action
        /// </summary>
        Action OnMainMenuBookmarksClick { get; set; }

        /// <summary>
        /// Main menu diary action
        /// </summary>
        Action OnMainMenuDiaryClick { get; set; }

        /// <summary>
        /// Main menu about normevia action
        /// </summary>
        Action OnMainMenuAboutNormeviaClick { get; set; }

        /// <summary>
        /// Called when menu requests all submenus to close
        /// </summary>
        event Action OnHideMenus;

        /// <summary>
        /// The height of the menu in pixels, used to lay out the content below it.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Called when more menu action clicked
        /// </summary>
        Action<string> OnMoreMenuAction { get; set; }
    }
}
