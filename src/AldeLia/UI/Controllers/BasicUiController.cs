using System;
using System.Collections.Generic;
using TinyIoC;

namespace AldeLia.UI.Controllers
{
    public abstract class BasicUiController
    {
        /// <summary>
        /// The local path of a file URL in the platform's own form ("C:\..." on Windows, "/home/..."
        /// under Mono on Linux, where the plain text replacement gives no usable path).
        /// </summary>
        public string GetFileNameFromUrl(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile) return uri.LocalPath;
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
