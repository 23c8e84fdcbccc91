using System.Windows.Forms;

namespace AldeLia.Handlers
{
    public partial class WebViewHandler
    {
        /// <summary>
        /// Every loaded document: its screen id from the meta tag, the application's css and js,
        /// the document click, then the handler's own event.
        /// </summary>
        private void OnWebViewDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            _currentNavigationId = GetNavigationId();
            InjectResources();
            if (WebView.Document != null)
            {
                WebView.Document.Click -= OnDocumentClickEvent;
                WebView.Document.Click += OnDocumentClickEvent;
            }
            OnDocumentCompleted?.Invoke();
        }
    }
}
