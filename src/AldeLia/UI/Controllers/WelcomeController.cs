/*
 * Shows the welcome page to users who are not signed in. NavigateTo sets the window title and
 * loads the page. The page's registration and authorization commands are forwarded to the parent,
 * and document completion and leaving do nothing.
 */
using AldeLia.Handlers;
using IxveTec.Services.Background;
using Newtonsoft.Json;
using IxveTec.Models.Data.Queries;
using AldeLia.Models.Controllers;
using IxveTec.Models.Data;
using AldeLia.Models;
using AldeLia.UI.Controllers.BookList;
using AldeLia.Models.Attributes;
using AldeLia.Properties;

namespace AldeLia.UI.Controllers
{
    /// <summary>
    /// Displays a welcome screen for unauthorized users.
    /// </summary>
    [UnauthorizedRequired]
    public class WelcomeController: BasicUiController, IUiController
    {
        private IWebViewHandler WebView;
        private IUiHostV1 Parent;

        public UiNavigationScreens Id
        {
            get => UiNavigationScreens.welcome;

        }

        #region IUiController

        public override string PageNavigationId
        {
            get => "welcome";
        }

        protected override string CurrentNavigationId
        {
            get
            {
                return WebView.CurrentNavigationId;
            }
        }

        #endregion

        /// <summary>
        /// Handlers stay attached after leaving, so OnControlAction checks IsActive to ignore
        /// commands raised while another screen is shown.
        /// </summary>
        public WelcomeController(IUiHostV1 parent, IWebViewHandler webView, UiEventsHandler events)
        {
            WebView = webView;
            Parent = parent;
            events.OnControlAction += OnControlAction;
            WebView.OnDocumentCompleted += OnDocumentCompleted;
        }

        private void OnDocumentCompleted()
        {
            
        }

        #region Events

        private void OnControlAction(string command, string data)
        {
            if (!IsActive)
                return;

            switch (command)
            {
                // Both commands only notify the parent, and switching screens is left to it.
                case ScriptingHandler.ACTION_REGISTRATION:
                    Parent.OnWelcomeControllerRegisterUserClick(); 
                    break;
                case ScriptingHandler.ACTION_AUTHORIZATION:
                    Parent.OnWelcomeControllerAuthorizationClick();                    
                    break;
            }
        }

        #endregion

        #region IUiController 

        /// <summary>
        /// The page carries no data, so loading it is all the screen needs.
        /// </summary>
        public void NavigateTo(object args)
        {
            Parent.Title = "Добро пожаловать!";
            WebView.LoadHtml(Resources.app_welcome_html);            
        }

        public void OnLeaveController()
        {
            
        }

        #endregion
    }
}
