/*
 * Holds the application's default settings as read-only properties: names, database and cache
 * paths, cache file naming rules, cover widths and fixed book-content names. Most members are
 * virtual, and the path properties read protected fields that start empty, so a platform subclass
 * sets real paths or overrides values. The DEFAULT_ constants give the file names such a subclass
 * can combine with its directories. Addition-content settings come from
 * BaseAdditionContentConfiguration unless another implementation is passed to the constructor.
 */
using IxveTec.Providers;

namespace IxveTec.Configuration
{
    // Основная конфигурация приложения
    public class BaseAppConfiguration : IAppConfiguration
    {
        public virtual string AppName => "Normevia";
        public virtual string AppDatabaseVersion => "1.0";

        public virtual string BookStoreDefaultUrl => "https://bookstore.example/catalog/677/";

        /// <summary>
        /// Backing field for DeviceId; it stays empty unless a subclass assigns it.
        /// </summary>
        protected string _devidceId = "";
        public virtual string DeviceId => _devidceId;


        protected string _appDatabasePath = "";
        public virtual string AppDatabasePath => _appDatabasePath;

        public const string DEFAULT_APP_DATABASE_NAME = "appData.db";


        protected string _appBookStorageIndexDatabasePath = "";
        public virtual string AppBookStorageIndexDatabasePath => _appBookStorageIndexDatabasePath;
        public const string DEFAULT_APP_BOOK_STORAGE_INDEX_DATABASE_NAME = "bookStorageIndex.db";


        protected string _appCacheDirectoryPath = "";
        public virtual string AppCacheDirectoryPath => _appCacheDirectoryPath;


        // Соглашения об именах файлов. Обрабатывается теми процедурами, кто знает, что там создавать
        // Каталог даунлоадинга обложек
        public virtual string AppBookCoversCacheDirAlias => DEFAULT_APP_BOOK_COVERS_CACHE_DIR_ALIAS;
        public const string DEFAULT_APP_BOOK_COVERS_CACHE_DIR_ALIAS = "downloads";

        // Шаблон имени обложки для кеширования {0} внутри шаблона заменяется идентификатором книги
        public virtual string AppBookCoversFilenameTemplate => DEFAULT_APP_BOOK_COVERS_FILENAME_TEMPLATE;
        /// <summary>
        /// Example: formatting this template with book identifier 42 gives 42.image.
        /// </summary>
        public const string DEFAULT_APP_BOOK_COVERS_FILENAME_TEMPLATE = "{0}.image";

        // Расширения для временных файлов даунлоадинга
        public virtual string DownloadTempFileExt => DEFAULT_APP_DOWNLOAD_TEMP_FILE_EXT;
        public const string DEFAULT_APP_DOWNLOAD_TEMP_FILE_EXT = "tempdownload";



        // Размеры обложки - максимальная
        public virtual int CoverWidthMax => COVER_WIDTH_MAX;
        /// <summary>
        /// Cover widths run from 500 (max) through 300 (mid) down to 150 (min). The constants are
        /// private, so a subclass can change a width only by overriding the property.
        /// </summary>
        private const int COVER_WIDTH_MAX = 500;

        // Размеры обложки - средняя
        public virtual int CoverWidthMid => COVER_WIDTH_MID;
        private const int COVER_WIDTH_MID = 300;

        // Размеры обложки - минимальная
        public virtual int CoverWidthMin => COVER_WIDTH_MIN;
        private const int COVER_WIDTH_MIN = 150;


        /// <summary>
        /// Not virtual, so subclasses can't replace it; BookContentReaderFactoryImpl passes it to
        /// OpenArchive when opening book archives.
        /// </summary>
        public string BookContentPassword { get { return "BOOK_CONTENT_PASSWORD_PLACEHOLDER"; } }

        public string BookAdditionContentDirName { get { return "__addition"; } }
        public string BookCoverName { get { return "cover"; } }
        public string BookConfigurationFileName { get { return "config.json"; } }
        public string BookPageNumberAttributeName { get { return "russo-reader-page-number"; } }
        public string BookPageTaskAttributeName { get { return "data-test"; } }

        /// <summary>
        /// Set only in the constructors; the one-argument constructor stores whatever it is given,
        /// null included.
        /// </summary>
        public IAdditionContentConfiguration AdditionContent { get; private set; }

        public BaseAppConfiguration()
        {
            AdditionContent = new BaseAdditionContentConfiguration();
        }

        public BaseAppConfiguration(IAdditionContentConfiguration additionContent)
        {
            AdditionContent = additionContent;
        }


        
    }
}
