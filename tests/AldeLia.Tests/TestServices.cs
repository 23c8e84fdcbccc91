using System;
using System.IO;
using System.IO.Compression;
using IxveTec.Configuration;
using TinyIoC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AldeLia.Tests
{
    /// <summary>
    /// The program's configuration with every path under one temporary folder.
    /// </summary>
    public class TestAppConfiguration : BaseAppConfiguration
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "aldelia-tests-" + Guid.NewGuid().ToString("N"));

        public TestAppConfiguration()
        {
            Directory.CreateDirectory(Root);
            _appDatabasePath = Path.Combine(Root, DEFAULT_APP_DATABASE_NAME);
            _appBookStorageIndexDatabasePath = Path.Combine(Root, DEFAULT_APP_BOOK_STORAGE_INDEX_DATABASE_NAME);
            _appCacheDirectoryPath = Path.Combine(Root, "Cache");
        }
    }

    public static class TestServices
    {
        /// <summary>
        /// The core as InjectController wires it, with the test configuration.
        /// </summary>
        static TestServices()
        {
            IxveTec.InjectController.GetInstance();
            TinyIoCContainer.Current.Register<IAppConfiguration, TestAppConfiguration>();
        }

        public static T Resolve<T>() where T : class
        {
            return TinyIoCContainer.Current.Resolve<T>();
        }

        /// <summary>
        /// Zips the sample book folder (stubs/WebServices/books/sample-book) into a book file.
        /// </summary>
        public static void MakeSampleBook(string bookPath)
        {
            var source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "books", "sample-book");
            Directory.CreateDirectory(Path.GetDirectoryName(bookPath));
            File.Delete(bookPath);
            ZipFile.CreateFromDirectory(source, bookPath);
        }
    }
}
