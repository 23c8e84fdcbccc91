/*
 * Event payloads for the indexing and downloading services. A downloader payload comes from one of
 * three constructors, and each one fixes Type. Progress events carry byte counts and the
 * processing state, status events carry a new state, and error events carry an exception. Byte
 * counts are -1 on every non-progress event.
 */
using IxveTec.Services.Background;
using IxveTec.Services.Content;
using System;

namespace IxveTec.Models.Events {
  public class BooksIndexationServiceEventArgs {
    public BooksIndexationServiceStates State { get; private set; }

    public BooksIndexationServiceEventArgs(BooksIndexationServiceStates state) {
      this.State = state;
    }
  }

  public class BookDownloaderServiceEventArgs {
    public BookDownloaderServiceStatesEnum State { get; private set; }

    public BookDownloaderServiceEventTypeEnum Type { get; private set; }

    public string CourseId { get; private set; }

    public long TotalBytes { get; private set; }
    public long CurrentBytes { get; private set; }

    public Exception Exception { get; private set; }
    public BookDownloaderServiceEventArgs(long totalBytes, long currentBytes, string courseId) {
      this.State = BookDownloaderServiceStatesEnum.processing;
      this.Type = BookDownloaderServiceEventTypeEnum.onProgress;
      this.CourseId = courseId;
      this.TotalBytes = totalBytes;
      this.CurrentBytes = currentBytes;
    }
    /// <summary>
    /// courseId may be omitted, which leaves CourseId null.
    /// </summary>
    public BookDownloaderServiceEventArgs(BookDownloaderServiceStatesEnum state, string courseId = null) {
      this.State = state;
      this.Type = BookDownloaderServiceEventTypeEnum.onStatusChanged;
      this.CourseId = courseId;
      this.TotalBytes = -1;
      this.CurrentBytes = -1;
    }
    /// <summary>
    /// State is not set here and keeps its enum default. Exception is null on the other two kinds
    /// of event.
    /// </summary>
    public BookDownloaderServiceEventArgs(Exception exception, string courseId = null) {
      this.Type = BookDownloaderServiceEventTypeEnum.onError;
      this.CourseId = courseId;
      this.Exception = exception;
      this.TotalBytes = -1;
      this.CurrentBytes = -1;
    }
  }

  public class IndexServiceOnProgressEventArgs { 
    public int TotalFilesCount { get; set; }
    public int CurrentFilesCount { get; set; }
    public string CourseId { get; set; }
    /// <summary>
    /// The parameter CourseId has the same name as the property, hence the this. qualifier.
    /// </summary>
    public IndexServiceOnProgressEventArgs(int total, int current,string CourseId) {
      this.TotalFilesCount = total;
      this.CurrentFilesCount = current;
      this.CourseId = CourseId;
    }
  }
}
