using System.Collections.Generic;
using AldeLia.Handlers;
using AldeLia.Models;

namespace AldeLia.UI
{
    /// <summary>
    /// One screen: UiHandler navigates to it, asks whether its page is the one shown, and takes
    /// its menus from it.
    /// </summary>
    public interface IUiController
    {
        UiNavigationScreens Id { get; }

        bool IsActive { get; }

        bool HasBackButton { get; }

        List<MoreMenuListItem> MoreMenu { get; }

        List<TitleBarIconsListItem> TitleBarIcons { get; }

        void NavigateTo(object args);

        void OnLeaveController();
    }
}
