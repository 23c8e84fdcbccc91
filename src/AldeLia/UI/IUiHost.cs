/*
 * Write-only contract through which callers push status texts, a title and a UiThread action to a
 * UI host.
 */
using System;
using AldeLia.Models;

namespace AldeLia.UI
{
    public interface IUiHost
    {
        string ErrorText { set; }

        string NotificationText { set; }

        string InformationText { set; }

        string Title { set; }

        Action UiThread { set; }
    }
}
