namespace AldeLia
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.cProgDlg = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AppTitleBar = new System.Windows.Forms.Panel();
            this.IconBackButton = new System.Windows.Forms.PictureBox();
            this.IconMoreMenu = new System.Windows.Forms.PictureBox();
            this.lbMainMenuTitle = new System.Windows.Forms.Label();
            this.IconMainMenu = new System.Windows.Forms.PictureBox();
            this.MainMenuImages = new System.Windows.Forms.ImageList(this.components);
            this.pnMainMenu = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbMenuHeaderText = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.pnMoreMenu = new System.Windows.Forms.Panel();
            this.pnReaderNavControls = new System.Windows.Forms.Panel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.cProgDlg.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.AppTitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconBackButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconMoreMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconMainMenu)).BeginInit();
            this.pnMainMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cProgDlg
            // 
            this.cProgDlg.BackColor = System.Drawing.Color.White;
            this.cProgDlg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.cProgDlg.Controls.Add(this.label1);
            this.cProgDlg.Controls.Add(this.pictureBox1);
            this.cProgDlg.Location = new System.Drawing.Point(532, 311);
            this.cProgDlg.Name = "cProgDlg";
            this.cProgDlg.Size = new System.Drawing.Size(262, 64);
            this.cProgDlg.TabIndex = 2;
            this.cProgDlg.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(64, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(187, 19);
            this.label1.TabIndex = 1;
            this.label1.Text = "Подождите, пожалуйста...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::AldeLia.Properties.Resources._712;
            this.pictureBox1.InitialImage = global::AldeLia.Properties.Resources._712;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1410, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // menuToolStripMenuItem
            // 
            this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userProfileToolStripMenuItem});
            this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
            this.menuToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.menuToolStripMenuItem.Text = "menu";
            // 
            // userProfileToolStripMenuItem
            // 
            this.userProfileToolStripMenuItem.Name = "userProfileToolStripMenuItem";
            this.userProfileToolStripMenuItem.Size = new System.Drawing.Size(130, 22);
            this.userProfileToolStripMenuItem.Text = "userProfile";
            this.userProfileToolStripMenuItem.Click += new System.EventHandler(this.userProfileToolStripMenuItem_Click);
            // 
            // AppTitleBar
            // 
            this.AppTitleBar.Controls.Add(this.IconBackButton);
            this.AppTitleBar.Controls.Add(this.IconMoreMenu);
            this.AppTitleBar.Controls.Add(this.lbMainMenuTitle);
            this.AppTitleBar.Controls.Add(this.IconMainMenu);
            this.AppTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.AppTitleBar.Location = new System.Drawing.Point(0, 0);
            this.AppTitleBar.Name = "AppTitleBar";
            this.AppTitleBar.Size = new System.Drawing.Size(1410, 41);
            this.AppTitleBar.TabIndex = 4;
            // 
            // IconBackButton
            // 
            this.IconBackButton.Location = new System.Drawing.Point(45, 3);
            this.IconBackButton.Name = "IconBackButton";
            this.IconBackButton.Size = new System.Drawing.Size(36, 36);
            this.IconBackButton.TabIndex = 3;
            this.IconBackButton.TabStop = false;
            // 
            // IconMoreMenu
            // 
            this.IconMoreMenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.IconMoreMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.IconMoreMenu.Image = global::AldeLia.Properties.Resources.ic_more_vert_white_36dp_1x;
            this.IconMoreMenu.Location = new System.Drawing.Point(1362, 3);
            this.IconMoreMenu.Name = "IconMoreMenu";
            this.IconMoreMenu.Size = new System.Drawing.Size(36, 36);
            this.IconMoreMenu.TabIndex = 2;
            this.IconMoreMenu.TabStop = false;
            // 
            // lbMainMenuTitle
            // 
            this.lbMainMenuTitle.AutoSize = true;
            this.lbMainMenuTitle.Font = new System.Drawing.Font("Calibri", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbMainMenuTitle.ForeColor = System.Drawing.Color.White;
            this.lbMainMenuTitle.Location = new System.Drawing.Point(90, 6);
            this.lbMainMenuTitle.Name = "lbMainMenuTitle";
            this.lbMainMenuTitle.Size = new System.Drawing.Size(187, 29);
            this.lbMainMenuTitle.TabIndex = 1;
            this.lbMainMenuTitle.Text = "lbMainMenuTitle";
            // 
            // IconMainMenu
            // 
            this.IconMainMenu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.IconMainMenu.Image = global::AldeLia.Properties.Resources.ic_menu_white_36dp_1x;
            this.IconMainMenu.Location = new System.Drawing.Point(3, 3);
            this.IconMainMenu.Name = "IconMainMenu";
            this.IconMainMenu.Size = new System.Drawing.Size(36, 36);
            this.IconMainMenu.TabIndex = 0;
            this.IconMainMenu.TabStop = false;
            // 
            // MainMenuImages
            // 
            this.MainMenuImages.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // pnMainMenu
            // 
            this.pnMainMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pnMainMenu.Controls.Add(this.panel1);
            this.pnMainMenu.Location = new System.Drawing.Point(3, 47);
            this.pnMainMenu.Name = "pnMainMenu";
            this.pnMainMenu.Size = new System.Drawing.Size(334, 584);
            this.pnMainMenu.TabIndex = 5;
            this.pnMainMenu.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.lbMenuHeaderText);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(334, 81);
            this.panel1.TabIndex = 0;
            // 
            // lbMenuHeaderText
            // 
            this.lbMenuHeaderText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbMenuHeaderText.Font = new System.Drawing.Font("Calibri", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbMenuHeaderText.ForeColor = System.Drawing.Color.Black;
            this.lbMenuHeaderText.Location = new System.Drawing.Point(0, 0);
            this.lbMenuHeaderText.Name = "lbMenuHeaderText";
            this.lbMenuHeaderText.Size = new System.Drawing.Size(334, 81);
            this.lbMenuHeaderText.TabIndex = 2;
            this.lbMenuHeaderText.Text = "Библиотека \r\nСеверной книги";
            this.lbMenuHeaderText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnMoreMenu
            // 
            this.pnMoreMenu.Location = new System.Drawing.Point(1188, 52);
            this.pnMoreMenu.Name = "pnMoreMenu";
            this.pnMoreMenu.Size = new System.Drawing.Size(200, 44);
            this.pnMoreMenu.TabIndex = 6;
            // 
            // pnReaderNavControls
            // 
            this.pnReaderNavControls.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pnReaderNavControls.BackColor = System.Drawing.Color.MintCream;
            this.pnReaderNavControls.Location = new System.Drawing.Point(492, 595);
            this.pnReaderNavControls.Name = "pnReaderNavControls";
            this.pnReaderNavControls.Size = new System.Drawing.Size(362, 36);
            this.pnReaderNavControls.TabIndex = 7;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1410, 632);
            this.Controls.Add(this.pnMoreMenu);
            this.Controls.Add(this.pnMainMenu);
            this.Controls.Add(this.AppTitleBar);
            this.Controls.Add(this.cProgDlg);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.pnReaderNavControls);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Библиотека «Северной книги»";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Move += new System.EventHandler(this.MainForm_Move);
            this.cProgDlg.ResumeLayout(false);
            this.cProgDlg.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.AppTitleBar.ResumeLayout(false);
            this.AppTitleBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconBackButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconMoreMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconMainMenu)).EndInit();
            this.pnMainMenu.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel cProgDlg;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userProfileToolStripMenuItem;
        private System.Windows.Forms.ImageList MainMenuImages;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        public System.Windows.Forms.Panel AppTitleBar;
        public System.Windows.Forms.PictureBox IconMainMenu;
        public System.Windows.Forms.Panel pnMainMenu;
        public System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.Label lbMenuHeaderText;
        public System.Windows.Forms.Label lbMainMenuTitle;
        public System.Windows.Forms.PictureBox IconMoreMenu;
        public System.Windows.Forms.Panel pnMoreMenu;
        private System.Windows.Forms.Panel pnReaderNavControls;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.PictureBox IconBackButton;
    }
}
