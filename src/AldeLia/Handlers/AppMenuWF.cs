/*
 * Drives the title-bar menus of a MainForm: a main menu of six fixed items, a drop-down more menu
 * built from ten reusable rows, and a strip of five reusable icon slots. Initialize must run
 * first. It creates the slots, routes every click through HideMenus to the public callback
 * properties, and registers the object as an application message filter. SetMoreMenuItems and
 * SetTitleBarIcons later refill the same slots instead of creating controls. A left-button press
 * anywhere except on controls tagged with AppConsts.CLICK_SKIP closes both menus through
 * PreFilterMessage.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

using AldeLia.App;
using AldeLia.Models;
using AldeLia.Properties;
using AldeLia.UI.Components.AppMenuWF;

namespace AldeLia.Handlers
{
    public class AppMenuWF : IAppMenu, IMessageFilter
    {
        /// <summary>
        /// Win32 code for a left-button press; PreFilterMessage closes the menus when it sees one.
        /// </summary>
        const int WM_LBUTTONDOWN = 0x0201;

        MainForm         _MainForm;
        Panel            pnReaderIcons;

        MainMenuItem miProfile,
                     miDiary,
                     miBookshelf,
                     miBookmarks,
                     miBriefcase,
                     miAboutNormevia;

        //Главное меню
        public Action OnReaderBookmarkClick   {get;set;}
        public Action OnMainMenuProfileClick    {get;set;}
        public Action OnMainMenuBookshelfClick  {get;set;}
        public Action OnMainMenuBriefcaseClick  {get;set;}
        public Action OnMainMenuBookmarksClick  {get;set;}
        public Action OnMainMenuDiaryClick      {get;set;}
        public Action OnMainMenuAboutNormeviaClick{get;set;}
        
        public  event Action OnHideMenus;
        
        public Action<String> OnMoreMenuAction { get; set; }
        
        public int Height { get { return _MainForm.AppTitleBar.Height; } }
        
        /// <summary>
        /// Returns the Left value that puts the right edge of a panel of the given width 5 px
        /// before the more-menu icon. Example: bar Right 800, bar Width 800, icon Left 760 and
        /// width 180 give 800 - 180 - 5 - 40 = 575, so the panel spans 575 to 755.
        /// </summary>
        int GetAppTitleBarRoom(int width)
        {
            return _MainForm.AppTitleBar.Right - width - 5 - (_MainForm.AppTitleBar.Width - _MainForm.IconMoreMenu.Left);
        }

        /// <summary>
        /// Holds the whole list last passed to SetMoreMenuItems, including entries past the ten
        /// cached rows; its Count decides whether the more-menu icon is shown.
        /// </summary>
        private List<MoreMenuListItem> MoreMenuList = new List<MoreMenuListItem>();
        /// <summary>
        /// Fixed pool of ten rows, created once in Initialize and afterwards only relabelled.
        /// </summary>
        private List<MoreMenuViewItem> MoreMenuViewCache = new List<MoreMenuViewItem>();
        
        /// <summary>
        /// Fixed pool of five icon slots, created once in Initialize.
        /// </summary>
        private List<TitleBarIconViewItem> TitleBarIconsViewCache = new List<TitleBarIconViewItem>();
        
        public void SetMoreMenuItems(List<MoreMenuListItem> items)
        {
            // Closes the drop-down before its rows are relabelled.
            IsMoreMenuVisible = false;

            _MainForm.UiThread = () =>
            {
                // A null list counts as empty, which blanks every row and hides the more-menu
                // icon.
                items = items ?? new List<MoreMenuListItem>();
                MoreMenuList = items;

                var height = 0;
                var width  = 0;

                // Only the ten cached rows are filled; entries past the tenth stay in MoreMenuList
                // but get no row, and unused rows get an empty title and key. Height follows the
                // last filled row, so 3 items give 3 * ITEM_HEIGHT and an empty list gives 0.
                // Width is the largest ItemWidth across all ten rows, blank ones included.
                for (var i = 0; i < MoreMenuViewCache.Count; i++)
                {
                    var title     = "";
                    var actionKey = "";
                    
                    if (i < items.Count)
                    {
                        title     = items[i].Title;
                        actionKey = items[i].ActionKey;
                        height    = (i + 1) * MoreMenuViewItem.ITEM_HEIGHT;
                    }
                    
                    MoreMenuViewCache[i].SetText(title);
                    MoreMenuViewCache[i].SetActionKey(actionKey);
                    
                    var w = MoreMenuViewCache[i].ItemWidth;
                    width = width < w ? w : width;
                }
                
                _MainForm.pnMoreMenu.Height = height;
                _MainForm.pnMoreMenu.Width  = width;

                _MainForm.IconMoreMenu.Visible = (MoreMenuList.Count > 0);
                
                UpdateMoreMenu();
            };
        }

        public void SetTitleBarIcons(List<TitleBarIconsListItem> icons)
        {
            _MainForm.UiThread = () =>
            {
                icons = icons ?? new List<TitleBarIconsListItem>();
                
                // Slots past the end of the list receive null, which clears them.
                for (int i = 0; i < TitleBarIconsViewCache.Count; i++)
                {
                    TitleBarIconsListItem item = null;
                    
                    if (i < icons.Count)
                    {
                        item = icons[i];
                    }
                    
                    TitleBarIconsViewCache[i].SetItem(item);
                }
                
                pnReaderIcons.Visible = icons.Count > 0;
            };
        }
        
        public void Initialize(Form mainForm)
        {
            // Registers this object with the application's message loop, so PreFilterMessage sees
            // messages for the whole UI thread and not just this form.
            Application.AddMessageFilter(this);
            
            // The passed form must be a MainForm; any other Form throws InvalidCastException here.
            _MainForm = (MainForm)mainForm;

            //Иконки в AppTitleBar
            pnReaderIcons = new Panel();
            pnReaderIcons.Visible           = true;
            pnReaderIcons.Width             = 180;
            pnReaderIcons.Height            = _MainForm.AppTitleBar.Height;
            pnReaderIcons.Anchor            = AnchorStyles.Top | AnchorStyles.Right;
            // Places the icon strip just left of the more-menu icon; the Top/Right anchor keeps it
            // there when the bar is resized.
            pnReaderIcons.Left              = GetAppTitleBarRoom(pnReaderIcons.Width);
            pnReaderIcons.BackColor         = SysDrawables.COLOR_PRIMARY;
            pnReaderIcons.Cursor            = Cursors.Default;
            
            _MainForm.AppTitleBar.Controls.Add(pnReaderIcons);
            
            //Главное меню
            miBriefcase = new MainMenuItem
            (
                _MainForm.pnMainMenu,
                Resources.ic_work_black_18dp_2x,
                "Портфель"
            );
            
            miBookshelf = new MainMenuItem
            (
                _MainForm.pnMainMenu,
                Resources.ic_shelf_black_36,
                "Книжная полка"
            );
            
            miBookmarks = new MainMenuItem
            (
                _MainForm.pnMainMenu,
                Resources.ic_bookmark_black_18dp_2x,
                "Закладки"
            );
            
            miDiary = new MainMenuItem
            (
                _MainForm.pnMainMenu,
                Resources.ic_chrome_reader_mode_black_18dp_2x,
                "Дневник"
            );
            
            miProfile = new MainMenuItem
            (
                _MainForm.pnMainMenu,
                Resources.ic_person_black_18dp_2x,
                "Профиль"
            );
            
            miAboutNormevia = new MainMenuItem
            (
                _MainForm.pnMainMenu,
                Resources.ic_help_black_18dp_2x,
                "О программе"
            );
            
            // Each main-menu item closes both menus before it calls its callback, so the handler
            // starts with the menus hidden.
            miProfile.OnClick = () =>
            {
                HideMenus();
                OnMainMenuProfileClick?.Invoke();
            };
            
            miDiary.OnClick = () =>
            {
                HideMenus();
                OnMainMenuDiaryClick?.Invoke();
            };
            
            miBookshelf.OnClick = () =>
            {
                HideMenus();
                OnMainMenuBookshelfClick?.Invoke();
            };
            
            miBookmarks.OnClick = () =>
            {
                HideMenus();
                OnMainMenuBookmarksClick?.Invoke();
            };
            
            miBriefcase.OnClick = () =>
            {
                HideMenus();
                OnMainMenuBriefcaseClick?.Invoke();
            };
            
            miAboutNormevia.OnClick = () =>
            {
                HideMenus();
                OnMainMenuAboutNormeviaClick?.Invoke();
            };
            
            //Дополниетельное меню
            Action<String> onMoreMenuAction = (actionId) =>
            {
                HideMenus();
                OnMoreMenuAction?.Invoke(actionId);
            };
            
            // The ten rows, and the five icon slots below, share one handler that closes the menus
            // and reports the action key through OnMoreMenuAction.
            for (var i = 0; i < 10; i++)
            {
                MoreMenuViewCache.Add(new MoreMenuViewItem(_MainForm.pnMoreMenu, ""));
                MoreMenuViewCache[i].OnClick += onMoreMenuAction;
            }
            
            for (var i = 0; i < 5; i++)
            {
                TitleBarIconsViewCache.Add(new TitleBarIconViewItem(pnReaderIcons));
                TitleBarIconsViewCache[i].OnClick += onMoreMenuAction;
            }

            // These calls come after the pools are built; with empty pools the loops would do
            // nothing. Null input blanks every slot and hides the more-menu icon and the icon
            // strip.
            SetMoreMenuItems(null);
            SetTitleBarIcons(null);
            
            _MainForm.AppTitleBar.BackColor = SysDrawables.COLOR_PRIMARY;
            _MainForm.lbMenuHeaderText.ForeColor = SysDrawables.COLOR_PRIMARY;
            _MainForm.pnMainMenu.BackColor  = SysDrawables.COLOR_LIGHT_GRAY;

            // Tagging both menu icons with CLICK_SKIP makes PreFilterMessage ignore presses on
            // them, so the filter does not hide a menu before its Click toggle below runs.
            _MainForm.IconMainMenu.Tag = new String[]{AppConsts.CLICK_SKIP};
            _MainForm.IconMoreMenu.Tag = new String[]{AppConsts.CLICK_SKIP};
            
            _MainForm.IconMainMenu.Click += (sndr, evnt) =>
            {
                IsMainMenuVisible = !IsMainMenuVisible;
            };
            
            _MainForm.IconMoreMenu.Click += (sndr, evnt) =>
            {
                IsMoreMenuVisible = !IsMoreMenuVisible;
            };
            
            // Keeps the drop-down aligned to the right edge whenever the window changes size.
            _MainForm.Resize += (s, e) =>
            {
                UpdateMoreMenu();
            };

            return;
        }

        #region VISIBLE
        
        //Главное меню
        public bool IsMainMenuVisible
        {
            get { return _MainForm.pnMainMenu.Visible; }
            
            set
            {
                _MainForm.UiThread = () =>
                {
                    // Items refresh before the panel is shown.
                    miProfile.Update();
                    miBookmarks.Update();
                    miBookshelf.Update();
                    miDiary.Update();
                    miAboutNormevia.Update();
                    miBriefcase.Update();

                    _MainForm.pnMainMenu.Visible = value;
                };
            }
        }
        
        
        //Дополнительное меню
        public bool IsMoreMenuVisible
        {
            get { return _MainForm.pnMoreMenu.Visible; }
            
            set { _MainForm.UiThread = () => {
                _MainForm.pnMoreMenu.Visible = value;
                
                // Each cached row has its state reset whenever the drop-down is shown or hidden.
                foreach(var item in MoreMenuViewCache)
                {
                    item.ResetState();
                }
            }; }
        }
        
        public bool Enabled
        {
            get { return _MainForm.AppTitleBar.Enabled; }
            
            set
            {
                // The menus are hidden when the bar is disabled, so none stays open over it.
                if (!value)
                {
                    HideMenus();
                }
                _MainForm.UiThread = () => { _MainForm.AppTitleBar.Enabled = value; };
            }
        }
        
        #endregion
        
        public void SetTitle(String title)
        {
            _MainForm.lbMainMenuTitle.Text = title;    
        }
        
        /// <summary>
        /// Hides both menus and raises OnHideMenus on every call, even when both are already
        /// closed. Because it runs on each left-button press that is not on a CLICK_SKIP control,
        /// subscribers hear about all such presses.
        /// </summary>
        void HideMenus()
        {
            IsMainMenuVisible = false;
            IsMoreMenuVisible = false;
            
            OnHideMenus?.Invoke();
        }
        
        void UpdateMoreMenu()
        {
            // Right-aligns the drop-down inside the client area, leaving room for a vertical
            // scroll bar plus 1 px, and hangs it from the title bar's bottom edge. Example: client
            // width 1000, panel width 200 and scroll bar 17 give Left 782.
            _MainForm.pnMoreMenu.Left = _MainForm.ClientSize.Width - _MainForm.pnMoreMenu.Width - SystemInformation.VerticalScrollBarWidth - 1;
            _MainForm.pnMoreMenu.Top = _MainForm.AppTitleBar.Bottom;
        }
        
        public bool PreFilterMessage(ref Message m)
        {
            // FromHandle returns null for windows that are not WinForms controls, and those
            // messages skip the tag check.
            Control senderControl = Control.FromHandle(m.HWnd);
            
            if (senderControl != null && senderControl.Tag != null)
            {
                // A non-null Tag is read as a String[]; a control whose Tag holds CLICK_SKIP has
                // its messages passed on without hiding anything.
                if (((String[])senderControl.Tag).ToList().Exists(x => x == AppConsts.CLICK_SKIP))
                {
                    return false;
                }
            }
            
            if (m.Msg == WM_LBUTTONDOWN)
            {
                HideMenus();
            }
            // Always returns false, so every message still reaches its control; the filter only
            // watches.
            return false;
        }
    }
}
