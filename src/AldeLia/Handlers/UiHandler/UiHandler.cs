/*
 * Acts as the desktop UI's navigation hub and host: it builds one controller per screen, turns
 * menu events from a UiEventsHandler into screen switches, and lends the main form's dialogs and
 * flags to the controllers through the IUiHost interfaces. Every screen change goes through
 * SetCurrentScreen, which finds the controller by Id, applies the authorization attributes,
 * records the previous screen, makes the active controller leave, and then navigates and refreshes
 * the menu, icons and back button. Asynchronous requests share one pattern: show the progress
 * dialog, start the request, and in its callback hide the dialog and either report the error or
 * switch screens. MainForm has to be assigned before the dialog, flag and UiThread members are
 * used, because they all dereference _MainForm.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxveTec.Exceptions;
using IxveTec.Handlers;
using IxveTec.Models.Data;
using IxveTec.Models.UI;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Services.Background;
using IxveTec.Services.Content;
using AldeLia.Configuration;
using AldeLia.Models.Attributes;
using AldeLia.Models.Controllers;
using AldeLia.Models.Exceptions;
using AldeLia.Properties;
using AldeLia.Services.Windows;
using AldeLia.UI;
using AldeLia.UI.Controllers;
using AldeLia.UI.Controllers.BookList;
using AldeLia.Utils;

#endregion

namespace AldeLia.Handlers.UiHandler
{
    public class UiHandler : IUiHandler, IUiHost, IUiHostV1, BasicBookListController.IOnInteractionListener
    {
        #region constructor

        /// <summary>
        /// Null until the MainForm setter runs; any member that reads it before then throws
        /// NullReferenceException.
        /// </summary>
        private IMainForm _MainForm;
        /// <summary>
        /// Screen that was active before the last change to a different screen; it keeps the enum's
        /// default value until the first such change.
        /// </summary>
        private UiNavigationScreens _previousScreen;

        private readonly IWinAppConfiguration AppConfig;
        private readonly IAccountManager AccountManager;
        private readonly IContentReaderHandler ContentReader;
        private readonly List<IUiController> Controllers;
        private readonly IBookDownloader DownloadHandler;
        private readonly IBookDownloaderWindows DownloaderWindowsService;
        private readonly IBookDownloaderService DownloaderServiceBase;
        private readonly UiEventsHandler EventsHandler;
        private readonly IBookshelfRepository BookshelfRepo;
        private readonly IAppMenu AppMenu;
        private readonly IBooksIndexationService IndexationService;
        private readonly IDataRequestHandler RequestHandler;
        private readonly IAppUpdatesHandler UpdatesHandler;
        private readonly IWebViewHandler WebView;
        /// <summary>
        /// Read from the downloader service on every access, so the busy check for updates always
        /// sees its current state.
        /// </summary>
        private bool IsCourseDownloadingRunning => DownloaderServiceBase.IsServiceRunning;
        /// <summary>
        /// Makes OnBookListControllerStarted start indexation only once for the life of this
        /// instance, however many times the book lists start.
        /// </summary>
        private bool IsInitialIndexationStarted;

        /// <summary>
        /// The getter derives the screen from whichever controller reports IsActive. The setter
        /// calls SetCurrentScreen without parameters, so assigning the screen that is already
        /// current still leaves and re-enters its controller.
        /// </summary>
        public UiNavigationScreens CurrentScreen
        {
            get => GetCurrentScreen();
            set => SetCurrentScreen(value);
        }

        public UiNavigationScreens PreviousScreen => _previousScreen;

        public IMainForm MainForm
        {
            get => _MainForm;
            set => SetMainForm(value);
        }

        public UiHandler(IWinAppConfiguration appConfig, IWebViewHandler webViewHandler,
            IDataRequestHandler requestHandler, IAccountManager accountManager, IContentReaderHandler contentReader,
            IBookDownloader downloadHandler, IAppMenu appMenu, IAppUpdatesHandler updatesHandler,
            IBooksIndexationService indexationService, IBookshelfRepository bookshelfRepository,
            IBookDownloaderWindows bookDownloader, IBookDownloaderService downloaderService)
        {
            AppConfig = appConfig;
            WebView = webViewHandler;
            RequestHandler = requestHandler;
            AccountManager = accountManager;
            ContentReader = contentReader;
            DownloadHandler = downloadHandler;
            AppMenu = appMenu;
            UpdatesHandler = updatesHandler;
            IndexationService = indexationService;
            BookshelfRepo = bookshelfRepository;
            DownloaderWindowsService = bookDownloader;
            DownloaderServiceBase = downloaderService;
            // Created here, but it is only bound to a form when SetMainForm calls its Init.
            EventsHandler = new UiEventsHandler(WebView, AppMenu);

            // Each menu event only assigns CurrentScreen, so the authorization checks in
            // SetCurrentScreen also apply to menu navigation.
            EventsHandler.OnShelfClick += OnShelfMenuItemClick;
            EventsHandler.OnBriefcaseClick += OnBriefcaseMenuItemClick;
            EventsHandler.OnBookmarkClick += OnBookmarkClick;
            EventsHandler.OnUserProfileClick += OnUserProfileClick;
            EventsHandler.OnDiaryClick += OnDiaryClick;
            EventsHandler.OnAboutClick += OnAboutNormeviaClick;

            // One controller per screen, each given this instance as its host so it can call back
            // into the methods below. Lookups take the first match, so the list order decides
            // which controller wins if two share an Id or both report active.
            Controllers = new List<IUiController>
            {
                new LoginController(this, WebView, EventsHandler),
                new BookshelfController(this, WebView, EventsHandler, IndexationService, BookshelfRepo,
                    DownloaderServiceBase),
                new BriefcaseController(this, WebView, EventsHandler, IndexationService, BookshelfRepo,
                    DownloaderServiceBase),
                new ContentReaderController(this, AppConfig, WebView, ContentReader, EventsHandler),
                new BookmarkListController(this, WebView, EventsHandler),
                new UserProfileController(this, WebView, EventsHandler),
                new WelcomeController(this, WebView, EventsHandler),
                new UserRegistrationController(this, WebView, EventsHandler),
                new DiaryController(this, WebView, EventsHandler),
                new CodeActivationController(this, WebView, EventsHandler),
                new AboutNormeviaController(this, AppConfig, WebView, EventsHandler)
            };

            // The update handler treats the app as busy while the progress dialog is shown or a
            // course download runs; the dialog flag is read from the main form.
            UpdatesHandler.OnCheckIfApplicationBusy += () => IsProgDlgVisible || IsCourseDownloadingRunning;
            UpdatesHandler.OnComplete += OnAppUpdateCompleted;
        }

        #endregion

        #region public

        public IMainForm GetMainForm()
        {
            return _MainForm;
        }

        #endregion

        #region uihost implementation

        /// <summary>
        /// Write-only: the assigned action is handed to the main form, and the Show... methods
        /// below route their dialog calls through it.
        /// </summary>
        public Action UiThread
        {
            set => _MainForm.UiThread = value;
        }

        public bool IsProgDlgVisible
        {
            get => _MainForm.IsProgDlgVisible;
            set => _MainForm.IsProgDlgVisible = value;
        }

        /// <summary>
        /// Setting this shows a modal error box with an OK button and blocks until the user closes
        /// it; callbacks across the class use it to report exceptions.
        /// </summary>
        public string ErrorText
        {
            set => MessageBox.Show(value, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Same as ErrorText but with a warning icon; InformationText below uses an information
        /// icon.
        /// </summary>
        public string NotificationText
        {
            set => MessageBox.Show(value, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public string InformationText
        {
            set => MessageBox.Show(value, "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public string Title
        {
            set => _MainForm.SetToolbarTitle(value);
        }

        public bool IsReaderSearchVisible
        {
            get => _MainForm.IsReaderSearchVisible;
            set => _MainForm.IsReaderSearchVisible = value;
        }

        public bool IsReaderNavControlsVisible
        {
            get => _MainForm.IsReaderNavControlsVisible;
            set => _MainForm.IsReaderNavControlsVisible = value;
        }

        public bool IsReaderZoomDlgVisible
        {
            get => _MainForm.IsReaderZoomDlgVisible;
            set => _MainForm.IsReaderZoomDlgVisible = value;
        }

        public string ReaderPageCounterText
        {
            set => _MainForm.ReaderPageCounterText = value;
        }

        /// <summary>
        /// The form call is wrapped in an action and passed through UiThread rather than being made
        /// directly; the form invokes onResult with the comment.
        /// </summary>
        public void ShowBookmarkCommentForm(Action<string> onResult)
        {
            UiThread = () => { _MainForm.ShowBookmarkCommentForm(onResult); };
        }

        public void ShowDiaryDatePeriodDialog(Action<DateTime?, DateTime?> onResult)
        {
            UiThread = () => { _MainForm.ShowDiaryDatePeriodDialog(onResult); };
        }

        /// <summary>
        /// Shows an OK/Cancel box inside the UiThread action and passes the button pressed to
        /// onResult, which may be null.
        /// </summary>
        public void ShowConfirmDialog(string title, string text, Action<DialogResult> onResult)
        {
            UiThread = () =>
            {
                var result = MessageBox.Show(text, title, MessageBoxButtons.OKCancel);
                onResult?.Invoke(result);
            };
        }

        public void CancelDataRequests()
        {
            RequestHandler.CancelTasks();
        }

        #endregion

        #region private / protected

        private UiNavigationScreens GetCurrentScreen()
        {
            // Takes the Id of the first active controller; if none is active, FirstOrDefault
            // yields the enum's default value.
            return Controllers.Where(x => x.IsActive).Select(x => x.Id).FirstOrDefault();
        }

        private T GetController<T>() where T : class, IUiController
        {
            // Matches on the exact runtime type, so a subclass of T is not found; the result is
            // null when nothing matches.
            return (T) Controllers.Where(x => x.GetType() == typeof(T)).FirstOrDefault();
        }

        private void SetCurrentScreen(UiNavigationScreens screen, object parameters = null)
        {
            try
            {
                // Read before anything changes, so the screen being left can be recorded as the
                // back target.
                var lastScreen = CurrentScreen;
                var screenController = Controllers.Where(x => x.Id == screen).FirstOrDefault();
                // A screen with no controller raises an exception that the catch below turns into
                // an error box.
                if (screenController == null) throw new Exception("Обработчик не найден!");

                // A controller marked AuthorizationRequired with nobody logged in raises
                // UserAuthorizationException, which the catch turns into an error box followed by
                // a switch to the login page.
                if (screenController.GetType().IsDefined(typeof(AuthorizationRequired)) &&
                    AccountManager.CurrentUser == null) throw new UserAuthorizationException();

                // A controller marked UnauthorizedRequired is silently refused while a user is
                // logged in, and the current screen stays as it is.
                if (screenController.GetType().IsDefined(typeof(UnauthorizedRequired)) &&
                    AccountManager.CurrentUser != null) return;

                // Updated only on a real change, so re-entering the same screen keeps the old back
                // target: bookshelf then about sets previous to bookshelf, and a second about
                // leaves it unchanged.
                if (screen != lastScreen) _previousScreen = lastScreen;


                // The old controller leaves before the new one navigates. When the target is
                // already active, that same controller gets OnLeaveController and then NavigateTo.
                Controllers.Where(x => x.IsActive).FirstOrDefault()?.OnLeaveController();
                screenController.NavigateTo(parameters);
                // The menu, title-bar icons and back button are taken from the new controller
                // after it has navigated.
                AppMenu.SetMoreMenuItems(screenController.MoreMenu);
                AppMenu.SetTitleBarIcons(screenController.TitleBarIcons);
                MainForm.IsBackButtonVisible = screenController.HasBackButton;
            }
            catch (Exception e)
            {
                ErrorText = e.Message;
                // The type is compared exactly, so only UserAuthorizationException itself leads to
                // the login redirect, which runs through SetCurrentScreen again.
                if (e.GetType() == typeof(UserAuthorizationException)) CurrentScreen = UiNavigationScreens.loginPage;
            }
        }

        /// <summary>
        /// Going back records the screen being left as the new previous screen, so repeated back
        /// presses switch between two screens: after bookshelf then about, back goes to bookshelf
        /// and another back goes to about.
        /// </summary>
        private void NavigateBack()
        {
            if (PreviousScreen == UiNavigationScreens.none) return;
            CurrentScreen = PreviousScreen;
        }

        /// <summary>
        /// Binds the web view and the events handler to the new form, then subscribes to its host
        /// form's events. Each assignment adds a further set of handlers to whichever form is
        /// passed.
        /// </summary>
        private void SetMainForm(IMainForm mainForm)
        {
            _MainForm = mainForm;
            WebView.Init(_MainForm.GetWebView());
            EventsHandler.Init(_MainForm);

            _MainForm.GetHost().Load += OnHostFormLoad;
            _MainForm.GetHost().Resize += OnHostFormResize;
            _MainForm.GetHost().FormClosing += OnHostFormClosing;

            // Cancelling from the form's download UI ends work through DownloadHandler, not
            // through the Windows downloader service used by the book list methods.
            _MainForm.OnDownloadCanceled += () => { DownloadHandler.RequestTermination(); };
        }

        #endregion

        #region callbacks

        /// <summary>
        /// Passes navigation parameters through to SetCurrentScreen, the only method here that
        /// forwards a non-null parameters object.
        /// </summary>
        private void OnControllerJumpRequest(IUiController sender, UiNavigationScreens screen, object parameters)
        {
            SetCurrentScreen(screen, parameters);
        }

        private void OnHostFormResize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The first screen is chosen when the form loads: the bookshelf if a user is already
        /// logged in, otherwise the welcome screen.
        /// </summary>
        private void OnHostFormLoad(object sender, EventArgs e)
        {
            if (AccountManager.CurrentUser != null)
                CurrentScreen = UiNavigationScreens.bookshelf;
            else
                CurrentScreen = UiNavigationScreens.welcome;
        }

        /// <summary>
        /// Shared completion callback for the bookmark, diary task and default content-preparation
        /// paths. The progress dialog is hidden first, then an expired license opens its own dialog
        /// with the store URL, other errors show an error box, and success opens the content
        /// reader.
        /// </summary>
        private void OnPrepareContentComplete(Exception ex)
        {
            IsProgDlgVisible = false;

            if (ex != null)
            {
                if (ex.GetType() == typeof(BookLicenseExpiredException))
                {
                    var e = (BookLicenseExpiredException) ex;
                    MainForm.ShowBookLicenseExpiredDialog(e.Message, e.BookStoreUrl);
                }
                else
                    ErrorText = ex.Message;
            }
            else
            {
                SetCurrentScreen(UiNavigationScreens.contentReader);
            }
        }

        /// <summary>
        /// Lets the active controller leave before the window closes, and ignores any exception it
        /// throws so closing is never blocked.
        /// </summary>
        private void OnHostFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                Controllers.Where(x => x.IsActive).FirstOrDefault()?.OnLeaveController();
            }
            catch (Exception)
            {
            }

            // Clears any cancel requested by FormClosing handlers that ran before this one.
            e.Cancel = false;
        }

        #endregion

        #region uievenstrigger

        private void OnShelfMenuItemClick()
        {
            CurrentScreen = UiNavigationScreens.bookshelf;
        }

        private void OnBriefcaseMenuItemClick()
        {
            CurrentScreen = UiNavigationScreens.briefcase;
        }

        private void OnBookmarkClick()
        {
            CurrentScreen = UiNavigationScreens.bookmarkList;
        }

        private void OnUserProfileClick()
        {
            CurrentScreen = UiNavigationScreens.userProfile;
        }

        private void OnDiaryClick()
        {
            CurrentScreen = UiNavigationScreens.diary;
        }

        private void OnAboutNormeviaClick()
        {
            CurrentScreen = UiNavigationScreens.aboutNormevia;
        }

        #endregion

        #region welcome ctrl

        /// <summary>
        /// The welcome screen's two buttons lead to login or registration.
        /// </summary>
        public void OnWelcomeControllerAuthorizationClick()
        {
            CurrentScreen = UiNavigationScreens.loginPage;
        }

        public void OnWelcomeControllerRegisterUserClick()
        {
            CurrentScreen = UiNavigationScreens.userRegistration;
        }

        #endregion

        #region login ctrl

        /// <summary>
        /// A null submission is ignored. Otherwise the progress dialog stays up until the
        /// authentication callback, which shows the error or opens the bookshelf.
        /// </summary>
        public void OnLoginControllerSubmit(LoginSubmit data)
        {
            if (data == null) return;
            IsProgDlgVisible = true;
            RequestHandler.BeginAuthentification(data.Login, data.Password, ex =>
            {
                IsProgDlgVisible = false;

                if (ex != null)
                {
                    ErrorText = ex.Message;
                    return;
                }

                CurrentScreen = UiNavigationScreens.bookshelf;
            });
            return;
        }

        public void OnLoginControllerNavigateBack()
        {
            CurrentScreen = UiNavigationScreens.welcome;
        }

        #endregion

        #region user reg ctrl

        /// <summary>
        /// On success the information box is modal, so the switch to the welcome screen happens
        /// only after the user dismisses it.
        /// </summary>
        public void OnUserRegisterControllerRegisterClick(string login, string email, string name, string surname,
            string patronymic, string password, int customerId)
        {
            IsProgDlgVisible = true;
            RequestHandler.BeginRegisterUser(login, email, name, surname, patronymic, password, customerId, e =>
            {
                IsProgDlgVisible = false;
                if (e != null) ErrorText = e.Message;
                else
                {
                    InformationText = "Регистрация успешно выполнена";
                    CurrentScreen = UiNavigationScreens.welcome;
                }
            });
        }

        public void OnUserRegisterControllerNavigateBack()
        {
            CurrentScreen = UiNavigationScreens.welcome;
        }

        /// <summary>
        /// onComplete receives the new customer id only on success; on failure the error is shown
        /// and onComplete is not called.
        /// </summary>
        public void OnUserRegisterControllerCreateCustomerId(Action<int> onComplete)
        {
            IsProgDlgVisible = true;
            RequestHandler.BeginCreateCustomerId((customerId, e) =>
            {
                IsProgDlgVisible = false;
                if (e != null) ErrorText = e.Message;
                else onComplete?.Invoke(customerId);
            });
        }

        #endregion

        #region booklist ctrl

        public void OnBookListBookDownload(string bookId)
        {
            // Not used
        }

        /// <summary>
        /// Called directly, with no progress dialog and no completion callback.
        /// </summary>
        public void OnSetBookAvailabilityInBriefcase(string courseId, bool isAvailable)
        {
            RequestHandler.SetBookAvailabilityInBriefcase(courseId, isAvailable);
        }

        /// <summary>
        /// The boolean result of the user-info refresh is passed to onComplete after the progress
        /// dialog is hidden.
        /// </summary>
        public void RefreshBookList(Action<bool> onComplete)
        {
            IsProgDlgVisible = true;
            RequestHandler.BeginRefreshUserInfo(result =>
            {
                IsProgDlgVisible = false;
                onComplete?.Invoke(result);
            });
        }

        #endregion

        #region bookmarks ctrl

        public void RequestBookmarkList(string courseId, Action<List<BookmarkCollectionItem>> OnComplete)
        {
            IsProgDlgVisible = true;
            RequestHandler.BeginGetBookmarksList(courseId, data =>
            {
                IsProgDlgVisible = false;
                OnComplete?.Invoke(data);
            });
        }

        /// <summary>
        /// The progress dialog shown here is hidden in OnPrepareContentComplete, which also decides
        /// whether the reader opens.
        /// </summary>
        public void OnBookmarkControllerClickItem(string itemId)
        {
            IsProgDlgVisible = true;
            PrepareContentHelper.StartServiceByBookmark(ContentReader, itemId, OnPrepareContentComplete);
        }

        #endregion

        #region user profile fragment

        /// <summary>
        /// Synchronous; passes null when no user is logged in.
        /// </summary>
        public void OnUserProfileFragmentRequestProfileData(Action<UserModel> onComplete)
        {
            onComplete?.Invoke(AccountManager.CurrentUser);
        }

        /// <summary>
        /// The logout callback carries no error, so the login page is always shown once it runs.
        /// </summary>
        public void OnUserProfileFragmentLogout()
        {
            IsProgDlgVisible = true;

            RequestHandler.BeginLogoutUser(() =>
            {
                IsProgDlgVisible = false;
                CurrentScreen = UiNavigationScreens.loginPage;
            });
        }

        #endregion

        #region diary ctrl

        /// <summary>
        /// OnComplete is invoked without a null check, so callers must supply one.
        /// </summary>
        public void OnDiaryControllerRequestItems(DateTime? dateFrom, DateTime? dateTo, Action<DiaryModel> OnComplete)
        {
            IsProgDlgVisible = true;
            RequestHandler.BeginGetDiaryData(dateFrom, dateTo, data =>
            {
                IsProgDlgVisible = false;
                OnComplete.Invoke(data);
            });
        }

        public void OnDiaryControllerClickOnTask(DiaryTaskItemUiModel item)
        {
            IsProgDlgVisible = true;
            PrepareContentHelper.StartServiceByTaskId(ContentReader, item, OnPrepareContentComplete);
        }

        #endregion

        #region code activation

        /// <summary>
        /// OnComplete receives false after the error box when activation fails, and true otherwise.
        /// </summary>
        public void OnCodeActivationControllerActivationSubmit(string code, Action<bool> OnComplete)
        {
            IsProgDlgVisible = true;

            RequestHandler.BeginActivateCode(code, (ex) =>
            {
                IsProgDlgVisible = false;

                if (ex != null)
                {
                    this.ErrorText = ex.Message;
                    OnComplete?.Invoke(false);
                }
                else
                    OnComplete?.Invoke(true);
            });
        }

        /// <summary>
        /// Leaving code activation always returns to the bookshelf, whatever screen came before.
        /// </summary>
        public void OnCodeActivationControllerNavigateBack()
        {
            CurrentScreen = UiNavigationScreens.bookshelf;
        }

        #endregion

        #region about ctrl

        /// <summary>
        /// Unlike the other back handlers, this one follows the recorded previous screen.
        /// </summary>
        public void OnAboutNormeviaControllerNavigateBack()
        {
            NavigateBack();
        }

        #endregion

        #region BOOKSHELF / BRIEFCASE CONTROLLERS

        public void IndexationServiceStart()
        {
            IndexationService.Start(false);
        }

        /// <summary>
        /// Does nothing if the update failed or the file at updatePath does not exist. Otherwise it
        /// starts that file as a new process and closes the main form through UiThread, which
        /// raises OnHostFormClosing.
        /// </summary>
        public void OnAppUpdateCompleted(Exception ex, string updatePath)
        {
            if (ex != null) return;
            if (updatePath == null || !File.Exists(updatePath)) return;

            Process.Start(updatePath);

            UiThread = () => { this._MainForm.Close(); };
        }

        /// <summary>
        /// The first book list to start triggers indexation, and later starts skip it because of
        /// the flag.
        /// </summary>
        public void OnBookListControllerStarted()
        {
            if (!IsInitialIndexationStarted)
            {
                IsInitialIndexationStarted = true;
                IndexationServiceStart();
            }
        }

        /// <summary>
        /// Downloads go through the Windows downloader service, whose running state also feeds
        /// IsCourseDownloadingRunning.
        /// </summary>
        public void BookListControllerRequestStartBookDownload(string courseId)
        {
            DownloaderWindowsService.Start(courseId);
        }

        public void BookListControllerRequestStopBookDownload(string courseId)
        {
            DownloaderWindowsService.Stop();
        }

        /// <summary>
        /// Content preparation for the course; the result arrives in OnPrepareContentComplete.
        /// </summary>
        public void BookListControllerBeginPrepareContent(string courseId)
        {
            IsProgDlgVisible = true;
            PrepareContentHelper.StartServiceByDefault(ContentReader, courseId, OnPrepareContentComplete);
        }

        /// <summary>
        /// OnSubmit receives the courseId only when the user presses OK; Cancel or closing the box
        /// does nothing.
        /// </summary>
        public void ShowBookDeleteAskDialog(string courseId, Action<string> OnSubmit)
        {
            ShowConfirmDialog(Resources.string_common_notification_title,
                Resources.string_notification_delete_book_ask, result =>
                {
                    if (result != DialogResult.OK) return;
                    OnSubmit?.Invoke(courseId);
                });
        }

        /// <summary>
        /// Reuses the menu handlers so buttons and menu items navigate in the same way.
        /// </summary>
        public void OnShowBriefcaseButtonClick()
        {
            OnBriefcaseMenuItemClick();
        }

        public void OnShowBookshelfButtonClick()
        {
            OnShelfMenuItemClick();
        }

        #endregion

        #region CHILDS

        /// <summary>
        /// Navigation to code activation goes through the same checks as any other screen change.
        /// </summary>
        public void OnShowCodeActivationMenuClick()
        {
            CurrentScreen = UiNavigationScreens.codeActivation;
        }

        /// <summary>
        /// The progress dialog appears only inside the file-dialog callback, and it covers copying
        /// the chosen files into AppConfig.AppDocumentsDir. The copy callback hides it and shows
        /// either the error or a confirmation.
        /// </summary>
        public void OnAddBooksMenuClick()
        {
            MainForm.ShowOpenFilesDialog("", Resources.string_file_dialog_add_books_template, result =>
            {
                IsProgDlgVisible = true;

                BookStorageHelper.BeginCopyContentIntoStorage(
                    AppConfig.AppDocumentsDir, result, ex =>
                    {
                        IsProgDlgVisible = false;
                        if (ex != null) ErrorText = ex.Message;
                        else InformationText = Resources.string_notification_files_was_copyed;
                    });
            });
        }

        #endregion
    }
}
