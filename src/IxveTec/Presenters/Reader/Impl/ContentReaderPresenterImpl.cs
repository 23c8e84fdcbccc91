/*
 * Connects a reader view to a content server whose address the view loads. The constructor
 * subscribes to the view's show, hide and document-loaded events, then at once creates a server
 * from the start parameters. When that server reports it has started, its endpoint string becomes
 * the view's Url. Showing the view starts the server and hiding the view stops it, so the view's
 * events drive the server's lifecycle. The server is held in a composite disposable that Dispose
 * releases.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using IxveTec.Models.Data.Reader;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Services.Server;
using IxveTec.Views.Reader;

namespace IxveTec.Presenters.Reader.Impl
{
    public class ContentReaderPresenterImpl : IContentReaderPresenter, IDisposable
    {
        private IContentReaderView View;
        private IContentServerFactory ServerFactory;
        private IContentServer ContentServer = null;
        private ReaderStartParams Params;
        private CompositeDisposable Disposables = new CompositeDisposable();

        /*********************************
         * Constructor
         * *******************************/
        public ContentReaderPresenterImpl(ReaderStartParams startParams, IContentReaderView view, IContentServerFactory serverFactory)
        {
            Params = startParams;
            View = view;
            ServerFactory = serverFactory;


            View.OnViewHide += OnViewHide;
            View.OnViewShow += OnViewShow;
            View.OnDocumentLoaded += OnDocumentLoaded;

            CreateServer();
        }

        /*********************************
         * Methods
         * *******************************/

        private void CreateServer()
        {
            ContentServer = ServerFactory.CreateServer(Params);
            // Subscribed before any BeginStart can run, because starting happens only on view
            // show, so the started endpoint is not missed.
            ContentServer.OnStarted += OnServerStarted;

            // The presenter owns the server: disposing the presenter disposes the server through
            // this collection.
            Disposables.Add(ContentServer);
        }

        private void OnServerStarted(string endpoint)
        {
            View.Url = endpoint;
        }

        private void OnDocumentLoaded(string url)
        {
        }

        /*********************************
         * Actions
         * *******************************/

        private async void OnViewShow()
        {
            await ContentServer?.BeginStart();
        }

        private async void OnViewHide()
        {
            await ContentServer?.BeginStop();
        }

        /*********************************
         * Dispose
         * *******************************/

        public void Dispose()
        {
            Disposables.Dispose();
        }
    }
}
