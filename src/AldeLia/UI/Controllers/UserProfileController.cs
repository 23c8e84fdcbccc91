/*
 * Shows the signed-in user's profile. NavigateTo sets the window title and loads the profile page.
 * Once the document has loaded, the parent is asked for profile data through a callback. The reply
 * is flattened into form fields and sent to a page script as JSON. Logout and back commands from
 * the page are forwarded to the parent.
 */
using AldeLia.Utils;
using AldeLia.Handlers;
using Newtonsoft.Json;
using AldeLia.Models.Controllers;
using IxveTec.Models.Data;
using IxveTec.Utils;
using System.Linq;
using AldeLia.Models.Attributes;
using AldeLia.Properties;
using System;

namespace AldeLia.UI.Controllers
{
    /// <summary>
    /// User profile view.
    /// </summary>
    [AuthorizationRequired]
    public class UserProfileController : BasicUiController, IUiController
    {
        private IWebViewHandler WebView;
        private IUiHostV1 Parent;

        public UiNavigationScreens Id
        {
            get => UiNavigationScreens.userProfile;
            
        }

        #region IUiController

        public override string PageNavigationId
        {
            get => "userProfile";
        }

        protected override string CurrentNavigationId
        {
            get
            {
                return WebView.CurrentNavigationId;
            }
        }

        public override bool HasBackButton
        {
            get { return true; }            
        }

        public void NavigateTo(object args)
        {
            Parent.Title = "Профиль";
            WebView.LoadHtml(Resources.app_user_profile_html);
        }

        public void OnLeaveController()
        {
            
        }

        /// <summary>
        /// Handlers are attached for the controller's lifetime, so both check IsActive to ignore
        /// events meant for other screens.
        /// </summary>
        public UserProfileController(IUiHostV1 parent, IWebViewHandler webView, UiEventsHandler events)
        {
            WebView = webView;
            Parent = parent;
            events.OnControlAction += OnControlAction;
            WebView.OnDocumentCompleted += OnDocumentCompleted;
        }

        private void OnControlAction(string command, string data)
        {
            if (!IsActive)
                return;

            switch (command)
            {
                case ScriptingHandler.ACTION_LOGOUT:
                    Parent.OnUserProfileFragmentLogout();
                    break;
                case UiEventsHandler.ACTION_BACK_BUTTON_CLICKED:
                    Parent?.OnShowBookshelfButtonClick();
                    break;
            }
        }

        private void OnDocumentCompleted()
        {
            if (IsActive)
            {
                // The data arrives through a callback, and a null result leaves the form empty.
                Parent.OnUserProfileFragmentRequestProfileData(
                    result =>
                    {
                        if (result == null)
                            return;

                        var userLogin = result.UserLogin;
                        // Several schools or classes are merged into one string by the helper. An
                        // empty array gives "".
                        var schoolName = result.SchoolList.Length == 0 ? "" : TextFormatHelper.FormatStringArray(result.SchoolList.Select(x => x.Name).ToArray());
                        var className = result.ClassList.Length == 0 ? "" : TextFormatHelper.FormatStringArray(result.ClassList.Select(x => x.Name).ToArray());
                        var email = (result.Email ?? "");
                        // The comparison lowercases first, so addresses on this one domain are
                        // hidden whatever their case. A null email becomes "".
                        email = email.ToLower().EndsWith("@school-mail.example") ? "" : email;
                        var model = new UserProfileFormData
                        {
                            CustomerId = result.CustomerId?.ToString(),
                            Email = email,
                            Name = result.UserName,
                            Patronymic = result.Patronymic,
                            Surname = result.Surname,
                            Class = className,
                            Login = userLogin,
                            School = schoolName
                        };

                        // The whole form goes to the page as a single JSON string.
                        WebView.InvokeScript(ScriptingHandler.SCRIPT_SET_FORM_DATA,
                            JsonConvert.SerializeObject(model));
                    }
                    );
            }
        }

        #endregion

    }
}
