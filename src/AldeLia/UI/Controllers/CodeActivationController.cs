/*
 * Runs the code activation screen: NavigateTo loads the page, and a submit action from it carries
 * JSON that is read into a CodeActivationSubmit, whose code goes to the host. The host's callback
 * writes the verdict back into the page through its setActivationResult script, and a back click
 * returns through the host.
 */
using System;
using AldeLia.Handlers;
using AldeLia.Models.Attributes;
using AldeLia.Models.Controllers;
using AldeLia.Properties;

namespace AldeLia.UI.Controllers
{
    /// <summary>
    /// Sends an activation code and shows the server's answer on the page.
    /// </summary>
    [AuthorizationRequired]
    public class CodeActivationController : BasicUiController, IUiController
    {
        private IWebViewHandler WebView;
        private IUiHostV1 Parent;

        public UiNavigationScreens Id => UiNavigationScreens.codeActivation;

        public override string PageNavigationId => "codeActivation";

        protected override string CurrentNavigationId => WebView.CurrentNavigationId;

        public override bool HasBackButton => true;

        public CodeActivationController(IUiHostV1 parent, IWebViewHandler webView, UiEventsHandler events)
        {
            WebView = webView;
            Parent = parent;
            events.OnControlAction += OnControlAction;
        }

        private void OnControlAction(string command, string data)
        {
            if (!IsActive) return;

            switch (command)
            {
                case ScriptingHandler.ACTION_SUBMIT:
                    try
                    {
                        // Malformed JSON throws here, and its message is shown through ErrorText;
                        // a body of null yields a null object, and reading its Code throws into
                        // the same catch.
                        var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<CodeActivationSubmit>(data);
                        Parent.OnCodeActivationControllerActivationSubmit(data_obj.Code, isActivated =>
                        {
                            // The callback gets only a bool, so the page sees one of two fixed
                            // texts: true gives the activated message, false the rejected one.
                            WebView.InvokeScript("setActivationResult", isActivated ? "Код активирован" : "Код не принят");
                        });
                    }
                    catch (Exception ex)
                    {
                        Parent.ErrorText = ex.Message;
                    }
                    break;
                case UiEventsHandler.ACTION_BACK_BUTTON_CLICKED:
                    Parent.OnCodeActivationControllerNavigateBack();
                    break;
            }
        }

        public void NavigateTo(object args)
        {
            Parent.Title = "Активация кода";
            WebView.LoadHtml(Resources.app_code_activation_html);
        }

        public void OnLeaveController()
        {
        }
    }
}
