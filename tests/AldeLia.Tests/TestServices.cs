using System;
using System.IO;
using System.IO.Compression;
using AldeLia.App;
using TinyIoC;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AldeLia.Tests
{
    /// <summary>
    /// The program as its own start path (AppInitializer) wires it. Its folders follow HOME, which
    /// .ci/run points at a fresh temporary folder for the test run.
    /// </summary>
    public static class TestServices
    {
        static TestServices()
        {
            new AppInitializer().Init();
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
