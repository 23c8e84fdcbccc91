using System;

namespace AldeLia.UI.Components.Dialogs
{
    /// <summary>
    /// A window that shows the progress of a download and lets the user cancel it.
    /// </summary>
    public interface IDownloaderNotification : IDisposable
    {
        event Action OnCancel;

        bool IsVisible { get; set; }

        void UpdateProgress(long current, long total);
    }
}
