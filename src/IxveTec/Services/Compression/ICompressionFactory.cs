/*
 * Opens an IArchiveReader from a stream, a file path or a storage item, with an optional password
 * that defaults to null. The returned reader is IDisposable.
 */
using System.IO;
using IxveTec.Providers;

namespace IxveTec.Services.Compression
{
    public interface ICompressionFactory
    {
        IArchiveReader OpenArchive(Stream stream, string password = null);

        IArchiveReader OpenArchive(string archivePath, string password = null);

        IArchiveReader OpenArchive(FileSystemStorageItem storageItem, string password = null);
    }
}
