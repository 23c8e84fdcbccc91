using System.Collections.Generic;
using TinyIoC;

namespace AldeLia.UI.Controllers
{
    public abstract class BasicUiController
    {
        public string GetFileNameFromUrl(string url)
        {
            return url.Replace("file:///", "").Replace("/", "\\");
        }

        public T Resolve<T>() where T : class
        {
            return TinyIoCContainer.Current.Resolve<T>();
        }

        public abstract string PageNavigationId { get; }
        /// <summary>
        /// A controller is active only when its own id equals the web view's current id. If either
        /// id is null, the controller is inactive.
        /// </summary>
        public virtual bool IsActive
        {
            get
            {
                return PageNavigationId != null && 
                    CurrentNavigationId != null &&
                    PageNavigationId.Equals(CurrentNavigationId);
            }
        }
        protected abstract string CurrentNavigationId { get; }
        public virtual bool HasBackButton => false;
        public virtual List<Models.MoreMenuListItem> MoreMenu => new List<Models.MoreMenuListItem> { };
        public virtual List<Models.TitleBarIconsListItem> TitleBarIcons => new List<Models.TitleBarIconsListItem> { };
    }
}
