/*
 * Maps the app's service, repository, web API and presenter interfaces to their implementations in
 * TinyIoC's shared static container, so later resolves build the concrete types with their
 * constructor dependencies filled in. The mappings are made in the constructor, so they take
 * effect when GetInstance first creates the instance; Init only gives callers something to call on
 * it.
 */
using IxveTec.Books;
using IxveTec.Books.Impl;
using IxveTec.Database;
using IxveTec.Database.Impl;
using IxveTec.Handlers;
using IxveTec.Interactors.Briefcase;
using IxveTec.Presenters;
using IxveTec.Presenters.Impl;
using IxveTec.Providers;
using IxveTec.Providers.Database;
using IxveTec.Repositories;
using IxveTec.Repositories.Impl;
using IxveTec.Services.Background;
using IxveTec.Services.Background.Impl;
using IxveTec.Services.Compression;
using IxveTec.Services.Compression.Impl;
using IxveTec.Services.Content;
using IxveTec.Services.Content.Impl;
using IxveTec.Services.Indexers;
using IxveTec.Services.Indexers.Impl;
using IxveTec.Services.Server;
using IxveTec.Services.Server.Impl;
using IxveTec.Web;
using TinyIoC;

namespace IxveTec
{
    public class InjectController
    {
        private static InjectController instance;

        public InjectController()
        {
            // TinyIoCContainer.Current is process-wide, so these registrations are seen by any
            // code that resolves from Current.
            var container = TinyIoCContainer.Current;

            container.Register<ILog, GenericLog>();
            container.Register<IAppDatabaseProvider, AppDatabaseSqliteProvider>();
            container.Register<IAppBookStorageIndexDatabaseProvider, AppBookStorageIndexDatabaseSqliteProvider>();
            container.Register<IWebDataProvider, GenericWebDataProvider>();

            container.Register<ICompressionFactory, CompressionFactoryImpl>();
            container.Register<IBookIndexRepository, BookIndexDatabaseRepository>();
            container.Register<IBookshelfRepository, BookshelfRepository>();
            container.Register<IBriefcaseRepository, BriefcaseDatabaseRepository>();

			// Both web APIs get their constructor dependencies from this container:
			// NormeviaWebServiceApi needs IWebDataProvider and IAppDatabase, MoodleWebApi needs
			// IWebDataProvider, and both are registered here.
			container.Register<IWebApi, NormeviaWebServiceApi>();
            container.Register<IWebApiMoodle, MoodleWebApi>();

            container.Register<IAppDatabase, SqliteAppDatabase>();
            container.Register<IAccountManager, AccountManager>();
            container.Register<IDataRequestHandler, AppDataRequestHandler>();
            container.Register<IFileSystemStorage, FileSystemStorage>();
            container.Register<IContentProviderResolver, ContentProviderResolver>();
            container.Register<IBookContentReaderFactory, BookContentReaderFactoryImpl>();
            container.Register<IBookDownloader, BookDownloader>();
            container.Register<IBookStorage, BookStorage>();
            container.Register<ICourseLicenseProvider, CourseLicenseProvider>();
            container.Register<IContentReaderHandler, ContentReaderHandler>();
            container.Register<IStatisticsHandler, StatisticsHandler>();

            container.Register<IBookStorageIndexer, BookStorageIndexer>();
            container.Register<IBookCoversIndexer, BookCoversIndexer>();
            container.Register<IContentServerFactory, ContentServerFactoryImpl>();

            // AsSingleton makes every resolve of the indexation service return the same instance,
            // so any state it holds is shared by all its users.
            container.Register<IBooksIndexationService, BooksIndexationService>().AsSingleton();
            container.Register<IBookDownloaderService, BookDownloaderServiceImpl>();

            // After the presenter factory, the use case class is registered by its own type with
            // AsMultiInstance, so each resolve builds a fresh object.
            container.Register<IPresenterFactory, PresenterFactoryImpl>();
            //interactors
            container.Register<SetToBriefcaseUseCase>().AsMultiInstance();
        }
        /// <summary>
        /// Empty; calling GetInstance().Init() only ensures that the constructor, and so the
        /// registrations, have run.
        /// </summary>
        public void Init()
        {
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same one on every later call.
        /// </summary>
        public static InjectController GetInstance()
        {
            if (instance == null)
            {
                instance = new InjectController();
            }
            return instance;
        }
    }
}
