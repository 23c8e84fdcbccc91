/*
 * Shows a floating zoom panel on the host form, with minus and plus buttons around a percent
 * label, placed at the top right just under the app menu. Each button raises OnZoomOut or OnZoomIn
 * and then reads the zoom back through OnRequestValue. A handler therefore has to apply its change
 * before returning, or the label shows the old value. Setting Visible to true also refreshes the
 * value and recomputes the position from the form's current client size.
 */
using AldeLia.App;
using System;
using System.Drawing;
using System.Windows.Forms;
using AldeLia.Properties;

namespace AldeLia.UI.Components.Panels
{
    public class ReaderZoomDlg : IPanelComponent
    {
        private Form HostForm;

        private Panel pnDlg;
        private Button btnZoomOut;
        private Button btnZoomIn;
        private Label lbValue;

        private int AppMenuHeight;

        public event Action OnZoomIn;

        public event Action OnZoomOut;

        /// <summary>
        /// As a Func event with several subscribers, only the last one's result is used; with none,
        /// or a null result, the label shows 0%.
        /// </summary>
        public event Func<float?> OnRequestValue;

        public bool Visible
        {
            get
            {
                return pnDlg.Visible;
            }

            set
            {
                pnDlg.Visible = value;
                if (pnDlg.Visible)
                {
                    UpdateValue();
                    UpdatePosition();
                }
            }
        }

        public int Width
        {
            get
            {
                return pnDlg.Width;
            }

            set
            {
                pnDlg.Width = value;
            }
        }

        public int Height
        {
            get
            {
                return pnDlg.Height;
            }

            set
            {
                pnDlg.Height = value;
            }
        }

        private Point GetNewPosition()
        {
            // X leaves room for a vertical scroll bar plus 1 px; with client width 1000, panel 171
            // and scroll bar 17 the panel sits at X 811. Y is 1 px below the app menu.
            return new Point(
                HostForm.ClientSize.Width - pnDlg.Width - SystemInformation.VerticalScrollBarWidth - 1,
                AppMenuHeight + 1
            );
        }

        private void UpdatePosition()
        {
            var point = GetNewPosition();
            pnDlg.Left = point.X;
            pnDlg.Top = point.Y;
            // Keeps the panel above other controls on the form.
            pnDlg.BringToFront();
        }

        private void UpdateValue()
        {
            float value = OnRequestValue?.Invoke() ?? 0;
            // The value is a fraction, so 1.25 is shown as 125%.
            lbValue.Text = string.Format("{0}%", value * 100);
        }

        public ReaderZoomDlg(Form host, int appMenuHeight)
        {
            AppMenuHeight = appMenuHeight;
            HostForm = host;

            pnDlg = new Panel();
            pnDlg.Tag = new string[] { AppConsts.CLICK_SKIP };
            pnDlg.Parent = host;
            pnDlg.Width = 171;
            pnDlg.Height = 52;
            pnDlg.Visible = false;
            pnDlg.BackColor = SysDrawables.COLOR_LIGHT_GRAY;
            // Gives the panel a position even before it is first shown; it needs the width set
            // just above.
            UpdatePosition();

            btnZoomIn = new Button();
            btnZoomIn.Tag = new string[] { AppConsts.CLICK_SKIP };
            btnZoomIn.Parent = pnDlg;
            btnZoomIn.Width = 29;
            btnZoomIn.Height = 29;
            btnZoomIn.Top = 12;
            btnZoomIn.Left = 131;
            btnZoomIn.Image = Resources.ic_add_black_18dp_1x;
            btnZoomIn.Click += (s, e) => {
                OnZoomIn?.Invoke();
                UpdateValue();
            };

            btnZoomOut = new Button();
            btnZoomOut.Tag = new string[] { AppConsts.CLICK_SKIP };
            btnZoomOut.Parent = pnDlg;
            btnZoomOut.Width = 29;
            btnZoomOut.Height = 29;
            btnZoomOut.Top = 12;
            btnZoomOut.Left = 12;
            btnZoomOut.Image = Resources.ic_remove_black_18dp_1x;
            btnZoomOut.Click += (s, e) => {
                OnZoomOut?.Invoke();
                UpdateValue();
            };

            lbValue = new Label();
            lbValue.Tag = new string[] { AppConsts.CLICK_SKIP };
            lbValue.Parent = pnDlg;
            lbValue.Left = 51;
            lbValue.Top = 12;
            lbValue.Width = 70;
            lbValue.Height = 29;
            lbValue.Text = "";
            lbValue.Font = new Font("calibri", 14.25f);
            lbValue.TextAlign = ContentAlignment.MiddleCenter;
            // If nothing has subscribed to OnRequestValue yet, the label starts at 0%.
            UpdateValue();
        }
    }
}
