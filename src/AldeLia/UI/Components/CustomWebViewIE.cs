using System.Windows.Forms;

namespace AldeLia.UI.Components
{
    /// <summary>
    /// The browser control every screen is shown in.
    /// </summary>
    public class CustomWebViewIE : WebBrowser
    {
        /// <summary>
        /// Mono's Control repaints a control whose Enabled changes (as every modal dialog disables
        /// the window) by calling Refresh, which on a WebBrowser reloads the page and loses a page
        /// set through DocumentText; a repaint is all that is meant, as on Windows.
        /// </summary>
        public override void Refresh()
        {
            Invalidate();
        }
    }
}
