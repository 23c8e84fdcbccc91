/*
 * Extends the shared IAppConfiguration with read-only Windows values: a product id, several app
 * directory paths and the assembly version.
 */
using IxveTec.Configuration;

namespace AldeLia.Configuration
{
    public interface IWinAppConfiguration : IAppConfiguration
    {
        string AppProductId { get; }

        string AppSystemDir { get; }

        string AppUIDir { get;}

        string AppDocumentsDir { get; }

        string AppExternalStorage { get; }

        System.Version AssemblyVersion { get; }

        string AppUpdatesDownloadDir { get; }
    }
}
