/*
 * Holds bitmaps for an icon's states plus an action key. ChangeState(index) passes Icons[index] to
 * OnChangeState; when no handler is set, the null-conditional call skips the lookup, so even a bad
 * index does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AldeLia.Models
{
    public class TitleBarIconsListItem
    {
        public List<Bitmap> Icons;
        
        public Action<Bitmap> OnChangeState;
        
        public String ActionKey { get; set; }

        public void ChangeState(int index)
        {
            OnChangeState?.Invoke(Icons[index]);
        }
        
        public TitleBarIconsListItem(List<Bitmap> icons, String actionKey)
        {
            Icons     = icons;
            ActionKey = actionKey;
        }
    }
}
