/*
 * Read-only application settings shared by the core library. They cover the app name, database
 * version and device identity; database, index and cache paths; naming for cached covers and three
 * cover widths; and the book content password. Book file and attribute names come next, and a
 * nested IAdditionContentConfiguration object holds the addition-content settings.
 */
namespace IxveTec.Configuration
{
    public interface IAppConfiguration
    {
        /// <summary>
        /// Имя приложения
        /// </summary>
        /// <returns></returns>
        string AppName { get; }

        /// <summary>
        /// Версия БД приложения
        /// </summary>
        /// <returns></returns>
        string AppDatabaseVersion { get; }

        string BookStoreDefaultUrl { get; }

        string DeviceId { get; }

        string AppDatabasePath { get; }

        string AppBookStorageIndexDatabasePath { get; }

        string AppCacheDirectoryPath { get; }

        string AppBookCoversCacheDirAlias { get; }

        string AppBookCoversFilenameTemplate { get; }

        string DownloadTempFileExt { get; }

        int CoverWidthMax { get; }

        int CoverWidthMid { get; }

        int CoverWidthMin { get; }

        string BookContentPassword { get; }

        string BookAdditionContentDirName { get; }

        string BookCoverName { get; }

        string BookConfigurationFileName { get; }

        string BookPageNumberAttributeName { get; }

        string BookPageTaskAttributeName { get; }

        /// <summary>
        /// Nested settings object, so its values are read through this property rather than
        /// directly on this interface.
        /// </summary>
        IAdditionContentConfiguration AdditionContent { get; }
    }
}
