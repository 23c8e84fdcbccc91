/*
 * Enum of title bar icon sets: none is 0 and is the default, contentReader is 1.
 */
using System.Windows.Forms;
using AldeLia.Models;
using AldeLia.UI;

namespace AldeLia
{
    public enum AppMenuTitleBarIconSet
    {
        none = 0,

        contentReader = 1
    }
}
