using System.Windows.Forms;

namespace AldeLia.UI.Components
{
    /// <summary>
    /// The browser control every screen is shown in.
    /// </summary>
    public class CustomWebViewIE : WebBrowser
    {
    }
}
