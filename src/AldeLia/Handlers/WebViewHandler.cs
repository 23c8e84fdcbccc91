/*
 * Wraps a WinForms WebBrowser so the rest of the application can load pages or markup, inject
 * style sheets, scripts and HTML, call page functions, and read or set scroll and zoom. Init must
 * run first: it stores the browser and its parent form, exposes ScriptingHandler to page script as
 * ObjectForScripting, and hooks navigation events. Each method that changes the document or
 * navigates hands its work as a lambda to the parent form's UiThread setter, while the getters
 * read the document directly on the calling thread. Several reads catch failures and return
 * defaults: 0 for scroll, 1 for zoom and an empty string for the navigation id.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using mshtml;
using AldeLia.Utils;

namespace AldeLia.Handlers
{
    /// <summary>
    /// Обработчик компонента WebBrowser
    /// Реализует взаимодействие с html документом и элементами управления
    /// Используется основным окном, всем, кому нужен доступ к html документу, для инжекта тегов, скриптов, стилей
    /// </summary>
    public partial class WebViewHandler : IWebViewHandler
    {
        private string ApplicationCssText = Properties.Resources.application_css;
        private string ApplicationJsText = Properties.Resources.application_js;
        private string OverlayHtmlText = Properties.Resources.overlay_html;

        private WebBrowser WebView;
        private IMainForm MainForm;
        private ScriptingHandler Scripting;
        private string _currentNavigationId = "";

        public string CurrentNavigationId {
            get { return _currentNavigationId; }
        }

        public int VerticalScrollValue
        {
            get { return GetVerticalScroll(); }
            set { SetVerticalScroll(value); }
        }

        public float ZoomValue
        {
            get { return GetBodyZoomValue();}
            set { SetBodyZoomValue(value); }
        }

        public event Action OnDocumentCompleted;
        public event Action OnNavigating;
        public event Action OnDocumentClick;

        public WebViewHandler()
        {
            Scripting = new ScriptingHandler();
        }

        public void Init(WebBrowser view)
        {
            WebView = view;
            // The browser's Parent must implement IMainForm or this cast throws. Every queued
            // document action later goes through that form.
            MainForm = (IMainForm) view.Parent;

            WebView.ObjectForScripting = Scripting;
            WebView.IsWebBrowserContextMenuEnabled = false;
            WebView.ScriptErrorsSuppressed = true;

            MainForm.GetHost().Resize += OnHostFormResize;
            WebView.DocumentCompleted += OnWebViewDocumentCompleted;
            WebView.Navigating += OnWebViewNavigating;
        }

        private void OnWebViewNavigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            OnNavigating?.Invoke();
        }

        /// <summary>
        /// Инжект ресурсов в главный документ
        /// </summary>
        private void InjectResources()
        {
            try
            {
                InjectStyleSheet(ApplicationCssText);
                InjectScript(ApplicationJsText);
            }
            catch (Exception)
            {
                
            }
        }

        public string GetCurrentUrl()
        {
            return (WebView.Url ?? new Uri("file:///")).ToString();
        }

        public void NavigateToFile(string path)
        {
            // The existence check runs on the caller's thread before anything is queued, so a
            // missing file throws to the caller rather than inside the UI action.
            if (!File.Exists(path)) throw new Exception("Файл не найден!");

            MainForm.UiThread = () =>
            {
                WebView.Navigate(path);
            };
        }

        public void NavigateToUrl(string url)
        {
            MainForm.UiThread = () =>
            {
                try
                {
                    WebView.Navigate(url);
                }
                catch(Exception e)
                {
                }
            };
        }


        /// <summary>
        /// Запустить js код в документе
        /// </summary>
        /// <param name="jsCode">Собственно код</param>
        /// <param name="funcParams">параметры</param>
        public void ExecuteJs(string jsCode, params string[] funcParams)
        {
            MainForm.UiThread = () =>
            {
                try
                {
                    // Arguments are joined verbatim with commas, so strings must carry their own
                    // quotes. For example, jsCode "function(a,b){...}" with "1" and "'x'" becomes
                    // javascript:(function(a,b){...})(1,'x'), and no arguments give an empty call
                    // ().
                    var jsParams = "";
                    if (funcParams != null)
                    {
                        foreach (var item in funcParams)
                            jsParams += $"{item},";
                    }

                    var jsFull = $"javascript:({jsCode})({jsParams.TrimEnd(',')})";
                    WebView.Navigate(jsFull);
                }
                catch (Exception e)
                {

                }
            };
        }

        /// <summary>
        /// Загружает html разметку как основную в WebBrowser
        /// </summary>
        /// <param name="html">Разметка html</param>
        public void LoadHtml(string html)
        {
            MainForm.UiThread = () =>
            {
                // Setting DocumentText replaces the whole document, so styles, scripts and HTML
                // injected into the previous document are gone and must be injected again.
                WebView.DocumentText = html;
            };
        }

        /// <summary>
        /// Вызов js-метода в главном документе
        /// </summary>
        /// <param name="scriptName">Имя метода</param>
        /// <param name="args">Аргументы метода</param>
        public void InvokeScript(string scriptName, params object[] args)
        {
            MainForm.UiThread = () =>
            {
                // Mono's HtmlDocument.InvokeScript fails on a null argument array before it reaches the engine.
                WebView.Document.InvokeScript(scriptName, args ?? new object[0]);
            };
        }

        /// <summary>
        /// Хендлер WebView
        /// </summary>
        public ScriptingHandler GetScriptingHandler()
        {
            return Scripting;
        }

        private void OnHostFormResize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Инжект скрипта в главный док. Работает только если в документе уже есть <code>head</code>
        /// </summary>
        /// <param name="text">Текст скрипта</param>
        public void InjectScript(string text)
        {
            MainForm.UiThread = () =>
            {
                // The script element is attached to the first head element before its text is
                // assigned through the MSHTML IHTMLScriptElement interface.
                var head = WebView.Document.GetElementsByTagName("head")[0];
                var js = WebView.Document.CreateElement("script");
                head.AppendChild(js);
                try
                {
                    ((IHTMLScriptElement)js.DomElement).text = text;
                }
                catch (NotSupportedException)
                {
                    // Mono's HtmlElement has no DomElement; its engine runs the script from the element's text.
                    js.InnerText = text;
                }
            };
        }

        public void InjectStyleSheet(string text)
        {
            MainForm.UiThread = () =>
            {
                try
                {
                    var dom = (IHTMLDocument2)WebView.Document.DomDocument;
                    // An empty href and index 0 create a new, empty sheet at the start of the
                    // document's style sheet collection; its cssText is then set to the whole text
                    // at once.
                    var stylesheet = dom.createStyleSheet("", 0);
                    stylesheet.cssText = text;
                }
                catch (NotSupportedException)
                {
                    // Mono's HtmlDocument has no DomDocument: the style sheet goes into the head as a style element.
                    var style = WebView.Document.CreateElement("style");
                    style.InnerText = text;
                    WebView.Document.GetElementsByTagName("head")[0].AppendChild(style);
                }
            };
        }

        /// <summary>
        /// Инжект тегов в основной документ документ инжект тегов в главный док
        /// </summary>
        /// <param name="text">разметка html</param>
        public void InjectHtml(string text)
        {
            MainForm.UiThread = () =>
            {
                // Each call appends a new div wrapper at the end of body, so repeated calls add
                // content rather than replace it.
                var element = WebView.Document.CreateElement("div");
                WebView.Document.Body.AppendChild(element);
                element.InnerHtml = text;
            };
        }

        /// <summary>
        /// Инжект тегов в основной документ с привязкой к определенному
        /// HTML-элементу по элементу
        /// </summary>
        /// <param name="elementId"></param>
        /// <param name="text"></param>
        public void InjectHtml(string elementId, string text)
        {
            MainForm.UiThread = () =>
            {
                // Linear scan of every element under body for the first whose Id equals elementId;
                // if none matches, the markup is not inserted and no error is raised.
                var parent = WebView.Document.Body.All.Cast<HtmlElement>().Where(x => x.Id == elementId).FirstOrDefault();
                if (parent != null)
                {
                    var element = WebView.Document.CreateElement("div");
                    parent.AppendChild(element);
                    element.InnerHtml = text;
                }
            };
        }

        public void ClearElementContent(string elementId)
        {
            MainForm.UiThread = () =>
            {
                var element = WebView.Document.Body.All.Cast<HtmlElement>().Where(x => x.Id == elementId).FirstOrDefault();
                if (element != null)
                {
                    // Clearing InnerHtml removes every child, including div wrappers added by
                    // InjectHtml(elementId, text).
                    element.InnerHtml = "";
                }
            };
        }

        private string GetNavigationId()
        {
            var navigationId = "";

            try
            {
                // If no meta element has that name attribute, FirstOrDefault returns null and the
                // GetAttribute call throws. The catch turns that, or a missing document, into an
                // empty id.
                navigationId = WebView.Document.GetElementsByTagName("meta").Cast<HtmlElement>()
                    .Where(x => x.GetAttribute("name") == "normevia-app-navigation-id")
                    .FirstOrDefault().GetAttribute("content");
            }
            catch (Exception)
            {
                navigationId = "";
            }

            return navigationId;
        }

        public HtmlElement GetElementById(string id)
        {
            // Unlike the mutating methods, this runs directly on the calling thread. It returns
            // null both when no document is loaded and when no element has the id.
            if (WebView.Document == null)
            {
                return null;
            }
            return WebView.Document.GetElementById(id);
        }

        private void SetVerticalScroll(int value)
        {
            MainForm.UiThread = () =>
            {
                try
                {
                    // The horizontal offset is reset to 0, since only the vertical value is kept.
                    WebView.Document.Window.ScrollTo(0, value);
                }
                catch
                {

                }
            };
        }

        private int GetVerticalScroll()
        {
            try
            {
                // Reads ScrollTop of the root html element; any failure, such as no loaded
                // document, reports 0.
                return WebView.Document.GetElementsByTagName("HTML")[0].ScrollTop;
            }
            catch
            {
                return 0;
            }
        }

        private float GetBodyZoomValue()
        {
            try
            {
                var parser = new WebBrowserStyleGenerator();
                // Parses the body's inline style string and reads -ms-zoom from it with invariant
                // culture, so "1.25" parses the same in any locale. Any exception along the way
                // gives 1, the unscaled value.
                parser.ParseStyleString(WebView.Document.Body.Style ?? "");
                return float.Parse(parser.GetStyle("-ms-zoom").Trim(), CultureInfo.InvariantCulture);
            }
            catch
            {
                return 1;
            }
        }

        private void SetBodyZoomValue(float value)
        {
            // Clamps before sending: 0 or less becomes 0.1 and anything above 2 becomes 2. So -1
            // goes out as "0.1" and 2.5 as "2", while 0.05 passes unchanged because only
            // non-positive values are raised.
            if (value <= 0) value = 0.1f;
            if (value > 2) value = 2f;

            InvokeScript(ScriptingHandler.SCRIPT_SET_BODY_ZOOM_VALUE, new object[] { value.ToString(CultureInfo.InvariantCulture) });
        }

        private void OnDocumentClickEvent(object sndr, HtmlElementEventArgs evnt)
        {
            OnDocumentClick?.Invoke();
        }
    }
}
