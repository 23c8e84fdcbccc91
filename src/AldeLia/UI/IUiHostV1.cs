/*
 * Declares what a screen controller may ask of its host: switches for the progress dialog and the
 * reader's search, zoom and navigation panels, dialogs that answer through callbacks, and one
 * callback per screen action. Data and dialog results come back through Action parameters, not
 * return values, so a caller must not count on a result being ready when the call returns.
 */
using System;
using System.Collections.Generic;
using AldeLia.Models.Controllers;
using IxveTec.Models.Data;
using IxveTec.Models.UI;

namespace AldeLia.UI
{
    /// <summary>
    /// What the screen controllers ask of their host (UiHandler): reader panels, dialogs and the
    /// callbacks of each screen.
    /// </summary>
    public interface IUiHostV1 : IUiHost
    {
        bool IsProgDlgVisible { get; set; }

        bool IsReaderSearchVisible { get; set; }

        bool IsReaderZoomDlgVisible { get; set; }

        bool IsReaderNavControlsVisible { get; set; }

        /// <summary>
        /// Write-only: controllers push the page counter text and cannot read it back.
        /// </summary>
        string ReaderPageCounterText { set; }

        void ShowBookmarkCommentForm(Action<string> onResult);

        /// <summary>
        /// Both dates are nullable, so a result without a chosen period can be passed as nulls.
        /// </summary>
        void ShowDiaryDatePeriodDialog(Action<DateTime?, DateTime?> onResult);

        void RequestBookmarkList(string courseId, Action<List<BookmarkCollectionItem>> OnComplete);

        void OnBookmarkControllerClickItem(string itemId);

        void OnShowBookshelfButtonClick();

        void OnDiaryControllerRequestItems(DateTime? dateFrom, DateTime? dateTo, Action<DiaryModel> OnComplete);

        void OnDiaryControllerClickOnTask(DiaryTaskItemUiModel item);

        void OnLoginControllerSubmit(LoginSubmit data);

        void OnLoginControllerNavigateBack();

        void OnUserProfileFragmentLogout();

        void OnUserProfileFragmentRequestProfileData(Action<UserModel> onComplete);

        void OnUserRegisterControllerCreateCustomerId(Action<int> onComplete);

        void OnUserRegisterControllerRegisterClick(string login, string email, string name, string surname,
            string patronymic, string password, int customerId);

        void OnUserRegisterControllerNavigateBack();

        void OnWelcomeControllerRegisterUserClick();

        void OnWelcomeControllerAuthorizationClick();

        void OnCodeActivationControllerActivationSubmit(string code, Action<bool> OnComplete);

        void OnCodeActivationControllerNavigateBack();

        void OnAboutNormeviaControllerNavigateBack();
    }
}
