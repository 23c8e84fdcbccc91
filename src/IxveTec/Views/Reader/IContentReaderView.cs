/*
 * Reader view contract: a write-only title, a URL, HTML loading, and events for show, hide,
 * document load and back requests.
 */
using System;

namespace IxveTec.Views.Reader
{
    public interface IContentReaderView
    {
        string Title { set; }

        string Url { get; set; }

        event Func<bool> OnBackRequested;

        event Action OnViewShow;

        event Action OnViewHide;

        event Action<string> OnDocumentLoaded;

        void LoadHtml(string text);
    }
}
