/*
 * Provides a download progress form with no tray icon and no control box, created only through
 * NewInstance. The getter reports Form.Visible, and setting IsVisible to false closes the form
 * rather than hiding it.
 */
using AldeLia.UI.Components.Dialogs;
using System.Windows.Forms;

namespace AldeLia.Forms.Download
{
    public class UpdateDownloadingNotification : DownloadingProgressForm
    {
        private UpdateDownloadingNotification() : base()
        {
            IcTray.Visible = false;
            ControlBox = false;
        }

        public static IDownloaderNotification NewInstance()
        {
            return new UpdateDownloadingNotification();
        }

        public override bool IsVisible
        {
            get { return Visible; }
            set
            {
                if (value == true)
                {
                    Show();
                    return;
                }
                // A form closed this way is disposed, so showing progress again needs a new
                // instance from NewInstance.
                Close();
            }
        }
    }
}
