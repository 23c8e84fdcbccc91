/*
 * Contract that wraps a WinForms WebBrowser passed to Init. It loads files, URLs or raw HTML, runs
 * and injects script, style sheets and markup, reads elements, and exposes scroll and zoom values.
 * It raises events when a document completes, when navigation starts and when the document is
 * clicked.
 */
using System;
using System.Windows.Forms;

namespace AldeLia.Handlers
{
    public interface IWebViewHandler
   {
        int VerticalScrollValue { get; set; }

        event Action OnDocumentCompleted;

        event Action OnNavigating;

        event Action OnDocumentClick;
    
        float ZoomValue { get; set; }

        string CurrentNavigationId { get; }

        void Init(WebBrowser view);

        void NavigateToFile(string path);

        void NavigateToUrl(string url);

        /// <summary>
        /// funcParams are strings only, while InvokeScript passes arbitrary objects.
        /// </summary>
        void ExecuteJs(string jsCode, params string[] funcParams);

        void LoadHtml(string html);

        void InvokeScript(string scriptName, params object[] args);

        string GetCurrentUrl();

        ScriptingHandler GetScriptingHandler();

        void InjectScript(string text);

        void InjectStyleSheet(string text);

        void InjectHtml(string text);

        void InjectHtml(string elementId, string text);


        void ClearElementContent(string elementId);

        HtmlElement GetElementById(string id);
    }
}
