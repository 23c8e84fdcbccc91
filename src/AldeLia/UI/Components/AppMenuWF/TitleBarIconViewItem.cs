/*
 * Shows one clickable title-bar icon, placed left of all controls already in the host and bound to
 * a TitleBarIconsListItem through SetItem. Clicking reports the bound item's ActionKey, or null
 * when no item is bound.
 */
using AldeLia.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AldeLia.UI.Components.AppMenuWF
{
    public class TitleBarIconViewItem
    {
        private TitleBarIconsListItem Item;
        private PictureBox Picture;

        public Action<string> OnClick;

        public TitleBarIconViewItem(Control host)
        {
            Picture = new PictureBox();
            Picture.Cursor = Cursors.Hand;
            Picture.Top = 5;
            Picture.Width = 36;
            Picture.Height = 36;
            Picture.Click += (s, e) => {
                OnClick?.Invoke(Item?.ActionKey);
            };

            // Starts at the host's right edge and moves left of whichever child is leftmost; a 300
            // px host with one child at Left 264 gives 228.
            int left = host.Width - Picture.Width;
            foreach (Control control in host.Controls)
            {
                var currentLeft = control.Left - Picture.Width;
                left = (currentLeft < left) ? currentLeft : left;
            }
            Picture.Left = left;

            host.Controls.Add(Picture);
        }

        public void SetItem(TitleBarIconsListItem item)
        {
            if (Item != null)
            {
                // Detaches the previous item's callback so it can no longer change this picture.
                Item.OnChangeState = null;
            }

            Item = item;
            // A null item or an empty icon list hides the picture and leaves nothing bound.
            if (Item == null || Item.Icons == null || Item.Icons.Count == 0)
            {
                Picture.Visible = false;
                Picture.Image = null;
                Item = null;
                return;
            }

            Picture.Visible = true;

            // The item swaps the shown icon by calling OnChangeState with a new bitmap; the first
            // icon is shown until then.
            Item.OnChangeState = (Bitmap b) => {
                Picture.Image = b;
            };

            Picture.Image = Item.Icons[0];
        }
    }
}
