/*
 * Shows the registration page. Once the page has loaded, it asks the host for a customer id and
 * writes it into the form. It sends the submitted fields together with that id to the host, and
 * passes a back action on. CustomerId is -1 whenever no id has been received.
 */
using AldeLia.Models.Attributes;
using AldeLia.Models.Controllers;
using AldeLia.Properties;
using System;
using static AldeLia.Handlers.UiNavigationScreens;

namespace AldeLia.UI.Controllers
{
    [UnauthorizedRequired]
	public class UserRegistrationController : BasicUiController, UI.IUiController
	{
		public Handlers.UiNavigationScreens Id => userRegistration;
		public override string PageNavigationId => "userRegistration";
		protected override string CurrentNavigationId => WebView.CurrentNavigationId;

		private Handlers.IWebViewHandler WebView;
		private UI.IUiHostV1 Parent;
		/// <summary>
		/// A value of -1 means no id. It is reset on every page load and when the controller is
		/// left, so an id from an earlier visit is never reused.
		/// </summary>
		private int CustomerId = -1;

		public UserRegistrationController(
			UI.IUiHostV1 parent,
			Handlers.IWebViewHandler webView,
			Handlers.UiEventsHandler events)
		{
			WebView = webView;
			Parent = parent;
			events.OnControlAction += OnControlAction;
			WebView.OnDocumentCompleted += OnDocumentCompleted;
		}

		public void NavigateTo(object args)
		{
			Parent.Title = "Регистрация";
			WebView.LoadHtml(Resources.app_user_registration_html);
		}

		private void OnDocumentCompleted()
		{
			if (!IsActive) return;
			CustomerId = -1;

			Parent.OnUserRegisterControllerCreateCustomerId((customerId) =>
			{
				// Only a positive id is kept and written into the form. Otherwise CustomerId stays
				// -1.
				if (customerId <= 0) return;
				CustomerId = customerId;

				var model = new UserRegistrationFormData()
				{
					CustomerId = customerId
				};
				string result = Newtonsoft.Json.JsonConvert.SerializeObject(model);
				WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_SET_FORM_DATA, new string[] { result });
			});
		}

		private void OnControlAction(string command, string data)
		{
			if (!IsActive) return;

			if (command == Handlers.ScriptingHandler.ACTION_REQUEST_DATA)
			{
				// This request is handled by returning with no action.
				return;
			}

			if (command == Handlers.ScriptingHandler.ACTION_SUBMIT)
			{
				try
				{
					var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<UserRegistrationSubmitData>(data);
					// CustomerId is still -1 if a submit arrives before the host has delivered an
					// id.
					Parent.OnUserRegisterControllerRegisterClick(
						data_obj.Login, data_obj.Email,
						data_obj.Name, data_obj.Surname,
						data_obj.Patronymic, data_obj.Password, CustomerId);
				}
				catch (Exception ex)
				{
					Parent.ErrorText = ex.Message;
				}
				return;
			}

			if (command == Handlers.ScriptingHandler.ACTION_NAVIGATE_BACK)
			{
				Parent.OnUserRegisterControllerNavigateBack();
				return;
			}
		}

		public void OnLeaveController()
		{
			CustomerId = -1;
		}
	}
}
