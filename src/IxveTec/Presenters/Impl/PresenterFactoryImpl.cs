/*
 * Builds reader presenters. Each CreatePresenter call returns a new ContentReaderPresenterImpl
 * bound to the given start parameters and view. Every presenter shares the content-server factory
 * received at construction and uses it to create its own server.
 */
using IxveTec.Configuration;
using IxveTec.Models.Data.Reader;
using IxveTec.Presenters.Reader;
using IxveTec.Presenters.Reader.Impl;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Services.Server;
using IxveTec.Views.Reader;


namespace IxveTec.Presenters.Impl
{
    public class PresenterFactoryImpl : IPresenterFactory
    {
        IAppConfiguration AppConfig;
        IContentServerFactory ServerFactory;

        public PresenterFactoryImpl(IAppConfiguration appConfig, IContentServerFactory serverFactory)
        {
            AppConfig = appConfig;
            ServerFactory = serverFactory;
        }

        public IContentReaderPresenter CreatePresenter(ReaderStartParams startParams, IContentReaderView view)
        {
            return new ContentReaderPresenterImpl(startParams, view, ServerFactory);
        }
    }
}
