/*
 * Main window that puts a browser control under the title bar, adds reader page navigation, a
 * search form and a zoom dialog, and passes user actions from them out as events to whoever
 * subscribes. The app menu, the statistics service and the UI handler come from the TinyIoC
 * container in the constructor, and the UI handler gets this form as its MainForm. Most IMainForm
 * members push their changes onto the form's thread through the UiThread setter. The constructor's
 * order matters: the browser must exist before the reader controls resize it, and the app menu
 * must be resolved before the zoom dialog reads its height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using TinyIoC;

using AldeLia.App;
using AldeLia.Forms;
using AldeLia.UI.Components;
using AldeLia.UI.Components.Panels;
using AldeLia.Services;

using AldeLia.Handlers;
using AldeLia.Handlers.UiHandler;


namespace AldeLia
{
    public partial class MainForm : Form, IMainForm
    {
        #region PROPERTIES

        /// <summary>
        /// Browser that fills the client area below the title bar; its height changes whenever the
        /// reader navigation panel is shown or hidden.
        /// </summary>
        CustomWebViewIE webView;
        AldeLia.Handlers.IAppMenu AppMenu;
        AldeLia.Handlers.UiHandler.IUiHandler UiHandler;

        // controls and elems
        ReaderSearchForm _readerSearchForm;
        ReaderZoomDlg ZoomDlg;


        /// <summary>
        /// The search events carry the current text of the search form's text box.
        /// </summary>
        public event Action<string> OnReaderSearchFormSubmit;
        public event Action<string> OnReaderSearchNext;
        public event Action<string> OnReaderSearchPrev;
        public event Action OnReaderZoomIn;
        public event Action OnReaderZoomOut;
        /// <summary>
        /// The zoom dialog reads its value through this; with no subscriber the constructor's
        /// handler returns 0.0f.
        /// </summary>
        public event Func<float> OnReaderRequestsZoomValue;
        public event Action OnReaderSearchClosed;

        public event Action OnDownloadCanceled; // не используется
        public event Action OnReaderNavNext;
        public event Action OnReaderNavPrev;
        public event Action OnBackButtonClicked;


        #endregion

        #region SYSTEM

        /// <summary>
        /// Always resolves from the global TinyIoCContainer.Current, not a container passed in.
        /// </summary>
        T Resolve<T>() where T : class
        {
            return TinyIoCContainer.Current.Resolve<T>();
        }

        #endregion

        #region .ctor
        
        public MainForm()
        {
            this.InitializeComponent();

            // --
            webView = new CustomWebViewIE();
            webView.Parent = this;

            // With the designer's 1410x632 client area and a 41-pixel title bar this gives
            // 1410x591 at top 42; InitializeReaderControls then resets the height to 632 - 42 =
            // 590.
            webView.Size = new Size(this.ClientSize.Width, this.ClientSize.Height - this.AppTitleBar.Height);
            webView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            webView.Top = this.AppTitleBar.Bottom + 1;

            // Must run after webView is created, because it sets webView.Height at its end.
            this.InitializeReaderControls();
            this.AppMenu = Resolve<IAppMenu>();
            this.AppMenu.Initialize(this);
            // Hiding the app menus also hides the zoom dialog.
            this.AppMenu.OnHideMenus += AppMenu_OnHideMenus;

            _readerSearchForm = new ReaderSearchForm();
            // Pressing Enter in the text box submits the search the same way the Search button
            // does.
            _readerSearchForm.tbSearchText.KeyUp += (s, e) => 
            { 
                if (e.KeyCode == Keys.Return) 
                { 
                    this.OnReaderSearchFormSubmit?.Invoke(_readerSearchForm.tbSearchText.Text); 
                } 
            };
            
            _readerSearchForm.btnNext.Click += (s, e) => { this.OnReaderSearchNext?.Invoke(_readerSearchForm.tbSearchText.Text); };
            _readerSearchForm.btnPrevious.Click += (s, e) => { this.OnReaderSearchPrev?.Invoke(_readerSearchForm.tbSearchText.Text); };
            _readerSearchForm.btnSearch.Click += (s, e) => { this.OnReaderSearchFormSubmit?.Invoke(_readerSearchForm.tbSearchText.Text);  };
            // Any hide of the search form, whichever way it happens, raises OnReaderSearchClosed.
            _readerSearchForm.VisibleChanged += (s, e) => 
            { 
                if(!(s as Form).Visible) 
                { this.OnReaderSearchClosed?.Invoke(); }
            };

            // Takes AppMenu.Height, so it has to come after AppMenu is resolved.
            ZoomDlg = new ReaderZoomDlg(this, this.AppMenu.Height);
            ZoomDlg.OnZoomIn += () => { this.OnReaderZoomIn?.Invoke(); };
            ZoomDlg.OnZoomOut += () => { this.OnReaderZoomOut?.Invoke(); };
            ZoomDlg.OnRequestValue += () => { return this.OnReaderRequestsZoomValue?.Invoke() ?? 0.0f; };

            // The statistics service is started each time a MainForm is built.
            var StatService = this.Resolve<IStatisticsDispatcherService>();
            StatService.Start();

            UiHandler = Resolve<IUiHandler>();
            UiHandler.MainForm = this;

            // Centers the waiting panel for the current client size.
            this.UpdateWaitingSpinner();
        }
        #endregion

        private void AppMenu_OnHideMenus()
        {
            this.IsReaderZoomDlgVisible = false;
        }

        private void userProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }


        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
           
        }

        /// <summary>
        /// Any move of the window hides the zoom dialog if it is open.
        /// </summary>
        private void MainForm_Move(object sender, EventArgs e)
        {
            if (this.IsReaderZoomDlgVisible)
            {
                this.IsReaderZoomDlgVisible = false;
            }
        }

        #region IMainForm

        #region UI
        /// <summary>
        /// Write-only: assigning an action runs it through Control.Invoke, which blocks until the
        /// form's thread has run it. Every exception, from Invoke itself (for example before the
        /// handle exists) or from the action, is swallowed, so a failed update leaves no trace.
        /// </summary>
        public Action UiThread
        {
            set
            {
                try
                {
                    this.Invoke(value);
                }
                catch {}
            }
        }

        /// <summary>
        /// Showing the waiting panel also disables the browser and the app menu and brings the
        /// panel to the front; hiding it re-enables both. The getter reads the panel directly on
        /// the calling thread.
        /// </summary>
        public Boolean IsProgDlgVisible
        {
            get { return this.cProgDlg.Visible; }
            set
            {
                this.UiThread = () =>
                {
                    this.webView.Enabled = !value;

                    this.cProgDlg.BringToFront();
                    this.cProgDlg.Visible = value;

                    this.AppMenu.Enabled = !value;
                };
            }
        }

        /// <summary>
        /// Only toggles the back icon; its click handler is wired in InitializeReaderControls.
        /// </summary>
        public Boolean IsBackButtonVisible
        {
            get { return this.IconBackButton.Visible; }
            set
            {
                this.UiThread = () =>
                {
                    this.IconBackButton.Visible = value;
                };
            }
        }

        #endregion

        public void SetToolbarTitle(String title)
        {
            this.UiThread = () =>
                {
                    this.AppMenu.SetTitle(title);
                };
        }
        /// <summary>
        /// The search form is shown modelessly, and the app menu is disabled for as long as it
        /// stays visible.
        /// </summary>
        public Boolean IsReaderSearchVisible
        {
            get
            {
                return this._readerSearchForm.Visible;
            }
            set
            {
                this.UiThread = () =>
                {
                    try
                    {
                        if (value)
                            this._readerSearchForm.Show();
                        else
                            this._readerSearchForm.Hide();

                        this.AppMenu.Enabled = !value;
                    }
                    catch (Exception) { }
                };
            }
        }
        /// <summary>
        /// Errors while toggling the dialog are swallowed inside the marshaled action.
        /// </summary>
        public Boolean IsReaderZoomDlgVisible
        {
            get
            {
                return this.ZoomDlg.Visible;
            }
            set
            {
                this.UiThread = () =>
                {
                    try
                    {
                        this.ZoomDlg.Visible = value;
                    }
                    catch (Exception) { }
                };
            }
        }

        void IMainForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Modal; the dialog is disposed afterwards, and the comment text is passed on only when
        /// the user confirms with OK and a callback was given.
        /// </summary>
        public void ShowBookmarkCommentForm(Action<string> onResult)
        {
            using (var dlg = new BookmarkCommentForm())
            {
                if (dlg.ShowDialog() == DialogResult.OK
                    && onResult != null)
                {
                    onResult(dlg.tbComment.Text);
                }
            }
        }

        /// <summary>
        /// Either date may be null; they go to the callback just as the dialog holds them, and only
        /// after OK.
        /// </summary>
        public void ShowDiaryDatePeriodDialog(Action<DateTime?, DateTime?> onResult)
        {
            using (var dlg = new DiaryDatePeriodDialogForm())
            {
                if (dlg.ShowDialog() == DialogResult.OK
                    && onResult != null)
                {
                    onResult(dlg.DateFrom, dlg.DateTo);
                }
            }
        }

        /// <summary>
        /// Shrinks the browser so it ends above the panel. With webView.Top 42, a 632-pixel client
        /// height and a 36-pixel panel, the height is 632 - 42 - 36 = 554 when shown and 590 when
        /// hidden.
        /// </summary>
        public Boolean IsReaderNavControlsVisible
        {
            get
            {
                return this.pnReaderNavControls.Visible;
            }
            set
            {
                this.UiThread = () =>
                    {
                        try
                        {
                            this.pnReaderNavControls.Visible = value;
                            this.webView.Height = value
                                ? this.ClientSize.Height - this.webView.Top - this.pnReaderNavControls.Height
                                : this.ClientSize.Height - this.webView.Top
                                ;
                        }
                        catch (Exception) { }
                    };
            }
        }
        /// <summary>
        /// Write-only; the text is drawn as an image by SetReaderPageCounterText.
        /// </summary>
        public String ReaderPageCounterText
        {
            set
            {
                this.UiThread = () =>
                    {
                        this.SetReaderPageCounterText(value);
                    };
            }
        }

        /// <summary>
        /// Runs on the calling thread without marshaling. Multiselect is always turned on, so the
        /// callback receives every selected path, and only after OK.
        /// </summary>
        public void ShowOpenFilesDialog(String fileName, String fileMask, Action<String[]> onResult)
        {
            this.openFileDialog1.FileName = fileName;
            this.openFileDialog1.Filter = fileMask;
            this.openFileDialog1.Multiselect = true;

            if (this.openFileDialog1.ShowDialog() == DialogResult.OK
                && onResult != null)
            {
                onResult(this.openFileDialog1.FileNames);
            }
        }

        /// <summary>
        /// The link is opened with Process.Start only when the user presses OK and the link is
        /// non-empty; any error, including a failed start, is swallowed.
        /// </summary>
        public void ShowBookLicenseExpiredDialog(String text, String link)
        {
            this.UiThread = () =>
                {
                    try
                    {
                        var dlg = new BookLicenseExpiredForm() { lbText = { Text = text } };

                        if (dlg.ShowDialog() == DialogResult.OK
                            && link != null && link.Length > 0)
                        {
                            Process.Start(link);
                        }
                    }
                    catch (Exception) { }
                };
        }

        #endregion


        /// <summary>
        /// Example: (1410 - 262) / 2 = 574 from the left and (632 - 64) / 2 = 284 from the top.
        /// </summary>
        private void UpdateWaitingSpinner()
        {
            this.cProgDlg.Left = (this.ClientSize.Width - this.cProgDlg.Width) / 2;
            this.cProgDlg.Top = (this.ClientSize.Height - this.cProgDlg.Height) / 2;
        }

        #region READER


        PictureBox pbReaderNavNext;
        PictureBox pbReaderNavPrev;
        PictureBox pbReaderPageCounter;

        /// <summary>
        /// Builds the panel's three picture boxes: previous at the left edge, the page counter
        /// right after it, next against the right edge. The counter's width is set later in
        /// UpdateReaderNavigationControls, and the panel starts hidden.
        /// </summary>
        private void InitializeReaderControls()
        {
            // -- init
            pbReaderNavNext = new PictureBox();
            pbReaderNavPrev = new PictureBox();
            pbReaderPageCounter = new PictureBox();

            // -- set parent
            pbReaderNavNext.Parent = pnReaderNavControls;
            pbReaderNavPrev.Parent = pnReaderNavControls;
            pbReaderPageCounter.Parent = pnReaderNavControls;
            
            // --
            pbReaderPageCounter.AutoSize = false;

            pbReaderNavNext.Cursor = pbReaderNavPrev.Cursor = Cursors.Hand;

            pbReaderNavPrev.Image = SysDrawables.DRAWABLE_READER_NAV_PREV_NORMAL;
            pbReaderNavNext.Image = SysDrawables.DRAWABLE_READER_NAV_NEXT_NORMAL;
            // Uses the picture box's width at this point, as nothing here resizes it to its image.
            pbReaderNavNext.Left = pnReaderNavControls.Width - pbReaderNavNext.Width;

            pbReaderPageCounter.Left = pbReaderNavPrev.Right;
            pbReaderPageCounter.Height = pnReaderNavControls.Height;
            
            // --
            pbReaderNavNext.MouseHover += (s, e) => { pbReaderNavNext.Image = SysDrawables.DRAWABLE_READER_NAV_NEXT_HOVER; };
            pbReaderNavNext.MouseLeave += (s, e) => { pbReaderNavNext.Image = SysDrawables.DRAWABLE_READER_NAV_NEXT_NORMAL; };
            pbReaderNavPrev.MouseHover += (s, e) => { pbReaderNavPrev.Image = SysDrawables.DRAWABLE_READER_NAV_PREV_HOVER; };
            pbReaderNavPrev.MouseLeave += (s, e) => { pbReaderNavPrev.Image = SysDrawables.DRAWABLE_READER_NAV_PREV_NORMAL; };

            pbReaderNavNext.Click += (s, e) => { this.OnReaderNavNext?.Invoke(); };
            pbReaderNavPrev.Click += (s, e) => { this.OnReaderNavPrev?.Invoke(); };
            
            // -- init 
            IconBackButton.Image = AldeLia.Properties.Resources.ic_keyboard_arrow_left_white_18dp_2x;
            IconBackButton.Cursor = Cursors.Hand;
            IconBackButton.Click += (s, e) => { this.OnBackButtonClicked?.Invoke(); };

            // --
            IconBackButton.Visible = false;

            // Must run before SetReaderPageCounterText, because the counter image is drawn at
            // pbReaderPageCounter.Width.
            UpdateReaderNavigationControls();
            this.SetReaderPageCounterText("");

            pnReaderNavControls.Visible = false;

            // The navigation panel is hidden, so the browser runs to the bottom of the client
            // area.
            webView.Height = this.ClientSize.Height - webView.Top;
        }

        void UpdateReaderNavigationControls()
        {
            // Centers the panel horizontally: (1410 - 362) / 2 = 524 with the designer sizes.
            this.pnReaderNavControls.Left = (this.ClientSize.Width - pnReaderNavControls.Width) / 2;
            // The counter fills the space between the two buttons: the panel's 362 pixels minus
            // both button widths.
            this.pbReaderPageCounter.Width = this.pnReaderNavControls.Width - this.pbReaderNavNext.Width - this.pbReaderNavPrev.Width;
        }

        /// <summary>
        /// The image is drawn at the counter's current size, so it has to be drawn again after any
        /// resize.
        /// </summary>
        public void SetReaderPageCounterText(String text)
        {
            this.pbReaderPageCounter.Image = SysDrawables.CreateReaderPageCounterText(
                text, 
                this.pbReaderPageCounter.Width, 
                this.pbReaderPageCounter.Height);
        }

        #endregion


        #region dev

        /// <summary>
        /// Hands out the form and the browser directly, with no thread marshaling.
        /// </summary>
        public Form GetHost()
        {
            return this;
        }

        public WebBrowser GetWebView()
        {
            return this.webView;
        }

        #endregion
    }
}
