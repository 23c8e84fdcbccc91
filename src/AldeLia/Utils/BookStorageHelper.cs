using System;
using System.IO;
using IxveTec.Providers;
using IxveTec.Services.Background;
using TinyIoC;

namespace AldeLia.Utils
{
    public static class BookStorageHelper
    {
        /// <summary>
        /// Copies the chosen book files into the book storage folder under targetDir (where the
        /// indexer looks for them) off the UI thread and starts the indexing that puts them on the
        /// shelf, then reports on the calling thread.
        /// </summary>
        public static void BeginCopyContentIntoStorage(string targetDir, string[] files, Action<Exception> onComplete)
        {
            PrepareContentHelper.RunThenReport(() =>
            {
                var storageDir = Path.Combine(targetDir, FileSystemStorage.DIR_BOOK_STORAGE);
                Directory.CreateDirectory(storageDir);
                foreach (var file in files)
                {
                    File.Copy(file, Path.Combine(storageDir, Path.GetFileName(file)), true);
                }
                TinyIoCContainer.Current.Resolve<IBooksIndexationService>().Start();
            }, onComplete);
        }
    }
}
