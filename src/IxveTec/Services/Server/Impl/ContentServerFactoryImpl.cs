/*
 * Holds the app configuration, addition-content resolver and book content reader factory passed to
 * its constructor. CreateServer returns null for any start parameters.
 */
using IxveTec.Books;
using IxveTec.Configuration;
using IxveTec.Models.Data.Reader;
using IxveTec.Services.Content;
using IxveTec.Utils;

namespace IxveTec.Services.Server.Impl
{
    public class ContentServerFactoryImpl : IContentServerFactory
    {
        private IAppConfiguration AppConfig;
        private IAdditionContentResolver AdditionContentResolver;
        private IBookContentReaderFactory ContentReaderFactory;

        public ContentServerFactoryImpl(IAppConfiguration appConfig, IAdditionContentResolver additionContentResolver, IBookContentReaderFactory contentReaderFactory)
        {
            this.AppConfig = appConfig;
            this.AdditionContentResolver = additionContentResolver;
            this.ContentReaderFactory = contentReaderFactory;
        }
        public IContentServer CreateServer(ReaderStartParams startParams)
        {
            return null;
        }
    }
}
