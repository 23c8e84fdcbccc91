/*
 * Shows the about screen: NavigateTo sets the host title and loads the bundled about page with the
 * version filled in, and a back click from the page goes to the host only while this screen is the
 * one shown.
 */
using AldeLia.Configuration;
using AldeLia.Handlers;
using AldeLia.Properties;

namespace AldeLia.UI.Controllers
{
    /// <summary>
    /// Shows the program and its version.
    /// </summary>
    public class AboutNormeviaController : BasicUiController, IUiController
    {
        /// <summary>
        /// Placeholder in the about page's HTML; NavigateTo replaces every occurrence with the
        /// running assembly's version, such as 1.2.0.0.
        /// </summary>
        public const string PATTERN_VERSION = "@version";

        private IWinAppConfiguration AppConfig;
        private IWebViewHandler WebView;
        private IUiHostV1 Parent;

        public UiNavigationScreens Id => UiNavigationScreens.aboutNormevia;

        public override string PageNavigationId => "aboutNormevia";

        protected override string CurrentNavigationId => WebView.CurrentNavigationId;

        public override bool HasBackButton => true;

        public AboutNormeviaController(IUiHostV1 parent, IWinAppConfiguration appConfig, IWebViewHandler webView, UiEventsHandler events)
        {
            Parent = parent;
            AppConfig = appConfig;
            WebView = webView;
            // The shared events object carries actions from whichever page is loaded, so this
            // handler, attached once here, relies on the IsActive check.
            events.OnControlAction += OnControlAction;
        }

        private void OnControlAction(string command, string data)
        {
            if (!IsActive) return;

            if (command == UiEventsHandler.ACTION_BACK_BUTTON_CLICKED)
            {
                Parent.OnAboutNormeviaControllerNavigateBack();
            }
        }

        public void NavigateTo(object args)
        {
            Parent.Title = "О программе";
            WebView.LoadHtml(Resources.app_about_html.Replace(PATTERN_VERSION, AppConfig.AssemblyVersion.ToString()));
        }

        public void OnLeaveController()
        {
        }
    }
}
