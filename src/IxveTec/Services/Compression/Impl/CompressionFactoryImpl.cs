/*
 * Hands out zip readers for a stream, a file path or a storage item, one SharpCompressReader per
 * call; the caller owns each reader and disposes it when done.
 */
using System.IO;
using IxveTec.Providers;

namespace IxveTec.Services.Compression.Impl
{
    public class CompressionFactoryImpl : ICompressionFactory
    {
        public CompressionFactoryImpl()
        {

        }

        public IArchiveReader OpenArchive(Stream stream, string password = null)
        {
            return new SharpCompressReader(stream, password);
        }

        public IArchiveReader OpenArchive(string archivePath, string password = null)
        {
            return new SharpCompressReader(archivePath, password);
        }

        public IArchiveReader OpenArchive(FileSystemStorageItem storageItem, string password = null)
        {
            return new SharpCompressReader(storageItem, password);
        }
    }
}
