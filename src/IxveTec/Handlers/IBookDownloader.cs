using System;
using IxveTec.Configuration;
using IxveTec.Database;
using IxveTec.Models.Database.AppDatabase;
using IxveTec.Services.Compression;

namespace IxveTec.Handlers
{
    /// <summary>
    /// Handles one book download at a time. CurrentBookId names the book whose download is in
    /// progress.
    /// </summary>
    public interface IBookDownloader
    {
        /// <summary>
        /// Download is in progress
        /// </summary>
        /// <returns></returns>
        string CurrentBookId { get; }

        /// <summary>
        /// Current state
        /// </summary>
        /// <value></value>
        BookDownloader.States CurrentState { get; }

        /// <summary>
        /// Called once while book download process starting. Arguments: string BookName, long TotalBytes, long DownloadedBytes
        /// </summary>
        /// <value></value>
        Action<string, long, long> OnBeginDownload { get; set; }
        /// <summary>
        /// Called multiple times on download process for UI display. Arguments: string BookName, long TotalBytes, long DownloadedBytes
        /// </summary>
        /// <value></value>
        Action<string, long, long> OnProgress { get; set; }
        /// <summary>
        /// Called once when complete or failed. Arguments: string BookName, Exception object if failed
        /// </summary>
        /// <value></value>
        Action<string, Exception> OnComplete { get; set; }

        /// <summary>
        /// Request process termination
        /// </summary>
        void RequestTermination();

        /// <summary>
        /// The bool reports whether the request was accepted. The callbacks above then report
        /// progress and the final result.
        /// </summary>
        bool RequestDownload(string bookId);
    }
}
