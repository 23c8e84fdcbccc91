/*
 * Shows the login page and forwards its actions to the host. A submit carries JSON, which is read
 * as LoginSubmit and passed to the host; a back action is passed on unchanged. Actions are ignored
 * unless this page's navigation id is current.
 */
using AldeLia.Models.Attributes;
using AldeLia.Models.Controllers;
using AldeLia.Properties;
using System;
using static AldeLia.Handlers.UiNavigationScreens;

namespace AldeLia.UI.Controllers
{
    [UnauthorizedRequired]
	public class LoginController : BasicUiController, UI.IUiController
	{
		public Handlers.UiNavigationScreens Id => loginPage;
		public Action<UI.IUiController, Handlers.UiNavigationScreens, Object> OnJumpRequest { get; set; }
		public override string PageNavigationId => "login";
		protected override string CurrentNavigationId => WebView.CurrentNavigationId;

		private Handlers.IWebViewHandler WebView;
		private UI.IUiHostV1 Parent;

		public LoginController(
			UI.IUiHostV1 parent,
			Handlers.IWebViewHandler webView,
			Handlers.UiEventsHandler events)
		{
			WebView = webView;
			Parent = parent;
			events.OnControlAction += OnControlAction;
		}
		
		public void NavigateTo(object args)
		{
			Parent.Title = "Авторизация";
			WebView.LoadHtml(Resources.app_login_html);
		}

		private void OnControlAction(string command, string data)
		{
			if (!IsActive) return;

			if (command == Handlers.ScriptingHandler.ACTION_SUBMIT)
			{
				try
				{
					// Malformed JSON from the page throws here and is shown as error text; nothing
					// is submitted.
					var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginSubmit>(data);
					Parent.OnLoginControllerSubmit(data_obj);
				}
				catch (Exception ex)
				{
					Parent.ErrorText = ex.Message;
				}
				return;
			}

			if (command == Handlers.ScriptingHandler.ACTION_NAVIGATE_BACK)
			{
				Parent.OnLoginControllerNavigateBack();
				return;
			}
		}

		public void OnLeaveController()
		{
		}
	}
}
