/*
 * Pairs a title with an action key; AppMenuWF copies both into a cached more-menu row.
 */
using System;

namespace AldeLia.Models
{
    public class MoreMenuListItem
    {
        public String Title     { get; set; }
        public String ActionKey { get; set; }

        public MoreMenuListItem(String title, String actionKey)
        {
            Title     = title;
            ActionKey = actionKey;
        }
    }
}
