/*
 * Builds one text-only row of a dropdown menu inside a host, placed directly under the host's
 * lowest child with no gap, and grows the host to end at this row. Clicks on the panel or label
 * raise OnClick with the key given through SetActionKey. The row follows the host's width when the
 * host resizes. SetText can instead size it to the caption, never below ITEM_MIN_WIDTH, and
 * callers can read the result through ItemWidth.
 */
using AldeLia.App;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AldeLia.UI.Components.AppMenuWF
{
    class MoreMenuViewItem
    {
        public const int ITEM_HEIGHT = 46;

        public const int ITEM_MIN_WIDTH = 200;

        private Panel panel;
        private Label label;
        /// <summary>
        /// Starts empty, so a click before SetActionKey reports an empty string.
        /// </summary>
        private string ActionKey = "";

        public event Action<string> OnClick;

        public MoreMenuViewItem(Control host, string caption)
        {
            var hostHeight = 0; foreach (Control item in host.Controls)
                hostHeight = (item.Bottom > hostHeight) ? item.Bottom : hostHeight;

            panel = new Panel();
            panel.Tag = new string[] { AppConsts.CLICK_SKIP };
            panel.Top = hostHeight;
            panel.Width = host.Width;
            panel.Height = ITEM_HEIGHT;
            panel.BackColor = SysDrawables.COLOR_LIGHT_GRAY;
            panel.Cursor = Cursors.Hand;
            panel.Click += (s, e) => {
                OnClick?.Invoke(ActionKey);
            };

            label = new Label();
            label.Tag = new string[] { AppConsts.CLICK_SKIP };
            label.AutoSize = true;
            label.Text = caption;
            label.Top = 7;
            label.Left = 10;
            label.AutoSize = true;
            label.Font = new Font("calibri", 18, FontStyle.Regular);

            label.Click += (s, e) => {
                OnClick?.Invoke(ActionKey);
            };

            panel.Controls.Add(label);

            host.Controls.Add(panel);

            // The host's height is set to end at this row; adding three rows to an empty host
            // makes it 3 × 46 = 138 tall.
            host.Height = panel.Bottom;

            panel.MouseHover += (s, e) => {
                panel.BackColor = Color.White;
            };

            label.MouseHover += (s, e) => {
                panel.BackColor = Color.White;
            };

            panel.MouseLeave += (s, e) => {
                panel.BackColor = SysDrawables.COLOR_LIGHT_GRAY;
            };

            // A later host resize overwrites any width that SetText chose.
            host.SizeChanged += (s, e) => {
                panel.Width = host.Width;
            };
        }

        public int ItemWidth => panel.Width;

        public void SetText(string text)
        {
            label.Text = text;
            // Width is the label's right edge plus its left margin, giving equal padding on both
            // sides; a label from 10 to 150 gives 160, which the next line raises to 200.
            panel.Width = label.Right + label.Left;
            panel.Width = (panel.Width <= ITEM_MIN_WIDTH) ? ITEM_MIN_WIDTH : panel.Width;
        }

        public void ResetState()
        {
            panel.BackColor = SysDrawables.COLOR_LIGHT_GRAY;
        }

        public void SetActionKey(string key)
        {
            ActionKey = key;
        }
    }
}
