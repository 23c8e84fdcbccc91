/*
 * Shows the diary page: lesson entries with their tasks and marks for an optional date period.
 * Each load of the page, and each period chosen in the dialog, calls RequestDiaryItems. That
 * method sets the pupil line, clears the container and renders every entry through BuildDiaryItem.
 * Each task carries its identifiers as JSON in the HTML. A task click sends that JSON back through
 * OnControlAction, which passes it to the host.
 */
using AldeLia.Models;
using AldeLia.Models.Attributes;
using AldeLia.Models.Controllers;
using AldeLia.Properties;
using System;
using System.Collections.Generic;
using System.Web;

namespace AldeLia.UI.Controllers
{
    [AuthorizationRequired]
	public class DiaryController : BasicUiController, UI.IUiController
	{
		public Handlers.UiNavigationScreens Id => Handlers.UiNavigationScreens.diary;
		public override List<MoreMenuListItem> MoreMenu => MoreMenuList;

		private List<MoreMenuListItem> MoreMenuList = new List<MoreMenuListItem>
		{
			new MoreMenuListItem("Выбрать период", Handlers.ScriptingHandler.ACTION_DIARY_CHOOSE_PERIOD),
		};

		private Handlers.IWebViewHandler WebView;
		private UI.IUiHostV1 Parent;
		/// <summary>
		/// These stay null until the user picks a period and are passed to the host as they are.
		/// </summary>
		private DateTime? DateFrom;
		private DateTime? DateTo;

		public DiaryController(
			UI.IUiHostV1 parent,
			Handlers.IWebViewHandler webView,
			Handlers.UiEventsHandler events)
		{
			WebView = webView;
			Parent = parent;
			events.OnControlAction += OnControlAction;
			WebView.OnDocumentCompleted += OnDocumentCompleted;
		}

		public override string PageNavigationId => "diary";
		protected override string CurrentNavigationId => WebView.CurrentNavigationId;
		public override bool HasBackButton => true;

		public void NavigateTo(object args)
		{
			Parent.Title = "Дневник";
			WebView.LoadHtml(Resources.app_diary_html);
		}

		private void OnDocumentCompleted()
		{
			if (!IsActive) return;
			RequestDiaryItems();
		}

		/// <summary>
		/// A null result or item list returns before anything changes, leaving the previous
		/// entries. Otherwise the container is cleared first, so a repeated request replaces the
		/// entries instead of adding to them.
		/// </summary>
		public void RequestDiaryItems()
		{
			Parent.OnDiaryControllerRequestItems(DateFrom, DateTo, (result) => {
				if (result == null || result.DiaryItems == null) return;

				WebView.InvokeScript(Handlers.ScriptingHandler.SCRIPT_SET_DIARY_USER_INFO, new string[] {
					String.Format("Ученик: {0}", result.UserName) } );
				WebView.ClearElementContent("container");

				foreach (IxveTec.Models.Data.DiaryListItem item in result.DiaryItems)
				{
					string resultHtml = BuildDiaryItem(item);
					WebView.InjectHtml("container", resultHtml);
				}
			});
		}

		public void OnLeaveController()
		{
		}

		private void OnControlAction(string command, string data)
		{
			if (!IsActive) return;

			if (command == Handlers.ScriptingHandler.ACTION_DIARY_TASK_CLICK)
			{
				try
				{
					var data_obj = Newtonsoft.Json.JsonConvert.DeserializeObject<DiaryTaskItemUiModel>(data);
					Parent.OnDiaryControllerClickOnTask(data_obj);
				}
				catch (Exception ex)
				{
					Parent.ErrorText = ex.Message;
				}
				return;
			}

			if (command == Handlers.ScriptingHandler.ACTION_DIARY_CHOOSE_PERIOD)
			{
				try
				{
					// The lambda parameters have the same names as the fields, which is why the
					// assignments use this.
					Parent.ShowDiaryDatePeriodDialog((DateFrom, DateTo) => {
						this.DateFrom = DateFrom;
						this.DateTo = DateTo;
						RequestDiaryItems();
					});
				}
				catch (Exception ex)
				{
					Parent.ErrorText = ex.Message;
				}
				return;
			}

			if (command == Handlers.UiEventsHandler.ACTION_BACK_BUTTON_CLICKED)
			{
				Parent?.OnShowBookshelfButtonClick();
				return;
			}
		}

		private string BuildDiaryItem(IxveTec.Models.Data.DiaryListItem data)
		{
			// An entry counts as graded only when it has both a course id and a subject name. The
			// first two template arguments are opposites, so exactly one of them is hidden.
			bool hasGrade = data.CourseId != null && data.SubjectName != null;
			string lessonMark = data.LessonMark != null ? data.LessonMark : "";
			// A missing mark and a mark of "0" both show as empty.
			lessonMark = lessonMark == "0" ? "" : lessonMark;

			string tasksHtml = "";

			if (data.TaskList != null)
			{
				foreach (IxveTec.Models.Data.DiaryTaskListItem task in data.TaskList)
				{
					// This JSON is attribute-encoded into the task markup and later returned as
					// ACTION_DIARY_TASK_CLICK data, which is read back as DiaryTaskItemUiModel.
					string taskValue = Newtonsoft.Json.JsonConvert.SerializeObject(new DiaryTaskItemUiModel
                    {
						ContentFileId = task.ContentFileId,
						CourseId = data.CourseId,
						TaskId = task.Id,
						EpubId = task.EpubId
                    });

					// This replaces "0" with "" on the task object itself, not only in the HTML.
					task.Mark = task.Mark == "0" ? "" : task.Mark;
					tasksHtml += String.Format(Resources.app_diary_task_item_html,
						HttpUtility.HtmlAttributeEncode(taskValue),
						HttpUtility.HtmlEncode(task.Name), HttpUtility.HtmlEncode(task.Mark));
				}
			}

			return String.Format(Resources.app_diary_item_html,
				!hasGrade ? "" : "display: none;",
				hasGrade ? "" : "display: none;",
				IxveTec.Utils.TextFormatHelper.FormatDateString(data.Date, IxveTec.Utils.TextFormatHelper.DateFormat.diary),
				data.Date.ToShortTimeString(),
				data.SubjectName != null ? HttpUtility.HtmlEncode(data.SubjectName) : "",
				tasksHtml,
				data.Comment != null ? HttpUtility.HtmlEncode(data.Comment) : "",
				HttpUtility.HtmlEncode(lessonMark)
				);
		}
	}
}
