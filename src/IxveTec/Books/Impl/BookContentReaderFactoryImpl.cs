/*
 * Opens a course's book content. CreateReader finds the course's file-system entry in the book
 * index and resolves its file name to an item in the book storage section. It then opens that item
 * as an archive with the configured content password and wraps the archive in a
 * NormeviaBookContentReader.
 */
using IxveTec.Configuration;
using IxveTec.Exceptions;
using IxveTec.Providers;
using IxveTec.Repositories;
using IxveTec.Services.Compression;
using System.Linq;

namespace IxveTec.Books.Impl
{
    public class BookContentReaderFactoryImpl : IBookContentReaderFactory
    {
        private IAppConfiguration AppConfig;
        private ICompressionFactory CompressionFactory;
        private IBookIndexRepository IndexRepo;
        private IFileSystemStorage FileSystemStorage;

        public BookContentReaderFactoryImpl(IAppConfiguration appConfig,
            ICompressionFactory compressionFactory,
            IBookIndexRepository indexRepo,
            IFileSystemStorage fileSystemStorage)
        {
            AppConfig = appConfig;
            CompressionFactory = compressionFactory;
            IndexRepo = indexRepo;
            FileSystemStorage = fileSystemStorage;
        }

        /// <summary>
        /// Throws BookNotFoundException when no index entry for courseId has a file-system source,
        /// or when storage has no item under that file name. If several entries match, the first
        /// one GetAll returns is used.
        /// </summary>
        public IBookContentReader CreateReader(string courseId)
        {
            // Находим файл книги в файловой системе
            var bookFileDescription = IndexRepo.GetAll()
                .Where(x => x.CourseId == courseId 
                && x.ItemSource==BookIndexRepositoryItemSourceEnum.fileSystem)
                .FirstOrDefault();
            if (bookFileDescription==null)
            {
                throw new BookNotFoundException();
            }

            // Ищем файл по имени в файловой системе.
            var storageItem = FileSystemStorage.FindStorageItemByFullName(bookFileDescription.BookFileName, FileSystemCacheSection.bookStorage);
            

            if (storageItem==null)
            {
                throw new BookNotFoundException();
            }


            // The reader disposes the archive in its own Dispose, so whoever receives the reader
            // owns the open archive.
            return new NormeviaBookContentReader(
                CompressionFactory.OpenArchive(
                    storageItem,
                    AppConfig.BookContentPassword
                )
            );
        }
    }
}
