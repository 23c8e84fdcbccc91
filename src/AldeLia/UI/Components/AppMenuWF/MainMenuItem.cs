/*
 * Builds one clickable row of the main menu inside a host control: a panel holding an icon and a
 * caption, stacked 5 px below the lowest existing child of the host. Clicks on the panel, picture
 * or label all raise the same OnClick. Hovering any of the three turns the panel white. Leaving
 * the panel, or calling Update, sets it back to light gray.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AldeLia.App;

namespace AldeLia.UI.Components.AppMenuWF
{
    class MainMenuItem
    {
        private Panel panel;
        private PictureBox picture;
        private Label label;

        /// <summary>
        /// Public delegate field shared by all three click handlers; when it is null, clicks do
        /// nothing because each call uses ?.Invoke.
        /// </summary>
        public Action OnClick;

        public void Update()
        {
            panel.BackColor = SysDrawables.COLOR_LIGHT_GRAY;
        }

        public MainMenuItem(Control host, Bitmap image, string caption)
        {
            // Finds the greatest Bottom among the host's current children so the new row stacks
            // under them; with an empty host the row starts at Top 5.
            var hostHeight = 0; foreach (Control item in host.Controls)
                hostHeight = (item.Bottom > hostHeight) ? item.Bottom : hostHeight;

            panel = new Panel();
            panel.Tag = new string[] { AppConsts.CLICK_SKIP };
            panel.Top = hostHeight + 5;
            panel.Width = host.Width;
            panel.Height = 46;
            panel.BackColor = SysDrawables.COLOR_LIGHT_GRAY;
            panel.Cursor = Cursors.Hand;
            panel.Click += (s, e) => {
                OnClick?.Invoke();
            };

            picture = new PictureBox();
            picture.Tag = new string[] { AppConsts.CLICK_SKIP };
            picture.Image = image;
            picture.Width = 36;
            picture.Height = 36;
            picture.Left = 5;
            picture.Top = 5;
            picture.Click += (s, e) => {
                OnClick?.Invoke();
            };
            panel.Controls.Add(picture);

            label = new Label();
            label.Tag = new string[] { AppConsts.CLICK_SKIP };
            label.AutoSize = true;
            label.Text = caption;
            label.Top = 7;
            label.Left = 56;
            // Caption starts at Left 56, right of the 36 px picture at Left 5, which leaves a 15
            // px gap.
            label.Font = new Font("calibri", 18, FontStyle.Regular);
            label.Click += (s, e) => {
                OnClick?.Invoke();
            };
            panel.Controls.Add(label);

            host.Controls.Add(panel);

            panel.MouseHover += (s, e) => {
                panel.BackColor = Color.White;
            };

            picture.MouseHover += (s, e) => {
                panel.BackColor = Color.White;
            };

            label.MouseHover += (s, e) => {
                panel.BackColor = Color.White;
            };

            // Only the panel has a leave handler; the picture and label rely on it to restore the
            // gray.
            panel.MouseLeave += (s, e) => {
                panel.BackColor = SysDrawables.COLOR_LIGHT_GRAY;
            };
        }
    }
}
