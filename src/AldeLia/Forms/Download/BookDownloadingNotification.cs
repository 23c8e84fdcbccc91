/*
 * Provides a download progress window that stays reachable from the system tray. A user's close is
 * turned into a minimise with a balloon tip, and double-clicking the tray icon restores the
 * window. The constructor is private, so instances come only from NewInstance. IsVisible follows
 * the window state rather than Form.Visible, so a minimised window reports false even while it is
 * still shown.
 */
using AldeLia.UI.Components.Dialogs;
using System;
using System.Windows.Forms;

namespace AldeLia.Forms.Download
{
    public class BookDownloadingNotification : DownloadingProgressForm
    {
        private BookDownloadingNotification() : base()
        {
            // Shows the tray icon from the start, so a minimised window can always be restored.
            IcTray.Visible = true;
            ControlBox = true;
        }

        public static IDownloaderNotification NewInstance()
        {
            return new BookDownloadingNotification();
        }

        public override bool IsVisible
        {
            get
            {
                return WindowState == FormWindowState.Normal;
            }
            set
            {
                if (value == true)
                {
                    Show();
                    WindowState = FormWindowState.Normal;
                    return;
                }

                // Hiding only minimises the form and shows a balloon for BALLOON_LENGTH; the form
                // itself stays shown.
                WindowState = FormWindowState.Minimized;
                IcTray.Visible = true;
                IcTray.ShowBalloonTip(BALLOON_LENGTH,
                    Properties.Resources.string_common_application_name,
                    Properties.Resources.string_notification_download_continues,
                    ToolTipIcon.Info);
            }
        }

        protected override void IcTray_DoubleClick(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
        }

        protected override void BookDownloadingProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The user's close is cancelled and turned into a hide, so the user cannot end the
            // window this way; the application's exit, a logoff or a shutdown closes it.
            if (e.CloseReason != CloseReason.UserClosing) return;
            IsVisible = false;
            e.Cancel = true;
        }

        protected override void BookDownloadingProgressForm_Load(object sender, EventArgs e)
        {
            // Clears the description label each time the form loads.
            lbDescription.Text = "";
        }

        /// <summary>
        /// Overrides the base resize handler with an empty body, so resizing triggers nothing here.
        /// </summary>
        protected override void BookDownloadingProgressForm_Resize(object sender, EventArgs e)
        {
        }
    }
}
