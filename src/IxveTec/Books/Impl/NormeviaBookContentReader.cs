/*
 * Presents an opened archive as a book content reader, and disposing the reader disposes that
 * archive.
 */
using IxveTec.Services.Compression;

namespace IxveTec.Books.Impl
{
    public class NormeviaBookContentReader : IBookContentReader
    {
        private IArchiveReader ArcReader;

        public NormeviaBookContentReader(IArchiveReader archiveReader)
        {
            ArcReader = archiveReader;
        }

        #region IDispose impl
        public void Dispose()
        {
            ArcReader.Dispose();
        }

        #endregion

    }
}
