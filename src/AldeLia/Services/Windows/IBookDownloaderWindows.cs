/*
 * Disposable downloader contract, started for a course id and stopped explicitly.
 */
using System;

namespace AldeLia.Services.Windows
{
    public interface IBookDownloaderWindows: IDisposable
   {
        void Start(string courseId);
  
        void Stop();
    }
}
