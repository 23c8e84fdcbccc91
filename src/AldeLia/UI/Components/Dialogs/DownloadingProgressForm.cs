using System;
using System.Windows.Forms;

namespace AldeLia.UI.Components.Dialogs
{
    /// <summary>
    /// Download progress window with a tray icon and a cancel button; the book and update
    /// notifications decide how it hides.
    /// </summary>
    public partial class DownloadingProgressForm : Form, IDownloaderNotification
    {
        protected const int BALLOON_LENGTH = 3000;
        private const double MEGABYTE = 1024 * 1024;

        public event Action OnCancel;

        public DownloadingProgressForm()
        {
            InitializeComponent();
        }

        public virtual bool IsVisible
        {
            get { return Visible; }
            set { Visible = value; }
        }

        /// <summary>
        /// An unknown total (0) leaves the bar empty and shows only what has arrived.
        /// </summary>
        public void UpdateProgress(long current, long total)
        {
            pbProgress.Value = total > 0 ? (int)Math.Min(100, current * 100 / total) : 0;
            lbDescription.Text = total > 0
                ? String.Format("Загружено {0:F1} из {1:F1} МБ", current / MEGABYTE, total / MEGABYTE)
                : String.Format("Загружено {0:F1} МБ", current / MEGABYTE);
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            OnCancel?.Invoke();
        }

        protected virtual void IcTray_DoubleClick(object sender, EventArgs e)
        {
        }

        protected virtual void BookDownloadingProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        protected virtual void BookDownloadingProgressForm_Load(object sender, EventArgs e)
        {
        }

        protected virtual void BookDownloadingProgressForm_Resize(object sender, EventArgs e)
        {
        }
    }
}
