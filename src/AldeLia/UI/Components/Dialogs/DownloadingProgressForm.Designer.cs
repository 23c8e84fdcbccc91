namespace AldeLia.UI.Components.Dialogs
{
    partial class DownloadingProgressForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.IcTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.lbDescription = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // IcTray
            // 
            this.IcTray.Text = "Загрузка";
            this.IcTray.DoubleClick += new System.EventHandler(this.IcTray_DoubleClick);
            // 
            // lbDescription
            // 
            this.lbDescription.Location = new System.Drawing.Point(12, 12);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(360, 20);
            this.lbDescription.TabIndex = 0;
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(12, 38);
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(360, 20);
            this.pbProgress.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(272, 68);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Отмена";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // DownloadingProgressForm
            // 
            this.ClientSize = new System.Drawing.Size(384, 106);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.lbDescription);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "DownloadingProgressForm";
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Загрузка";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BookDownloadingProgressForm_FormClosing);
            this.Load += new System.EventHandler(this.BookDownloadingProgressForm_Load);
            this.Resize += new System.EventHandler(this.BookDownloadingProgressForm_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        protected System.Windows.Forms.NotifyIcon IcTray;
        protected System.Windows.Forms.Label lbDescription;
        private System.Windows.Forms.ProgressBar pbProgress;
        private System.Windows.Forms.Button btnCancel;
    }
}
