/*
 * Streams cover image bytes for a list of course ids on a background task. Each id is looked up
 * first in the in-memory picture cache, then in the book-cover section of file storage. Bytes read
 * from disk are put into the cache for later calls. One Result is emitted per id, in list order,
 * with null bytes when no usable cover exists. Cancelling the subscription stops the loop before
 * the next lookup.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

using IxveTec.Configuration;
using IxveTec.Interactors;
using IxveTec.Providers;
using IxveTec.Utils;

using AldeLia.Services.Graphics;

namespace AldeLia.Interactors.Graphics
{
    public class LoadPicturesUseCase : BaseUseCase<LoadPicturesUseCase.Result, LoadPicturesUseCase.Params>
    {
        IAppConfiguration    AppConfig;
        ILog                 Log;
        IFileSystemStorage   FileStorage;
        IPictureRepository   MemCache;
        
        public LoadPicturesUseCase(IAppConfiguration   appConfig, 
                                   ILog                log ,
                                   IFileSystemStorage  fileSystemStorage,
                                   IPictureRepository  memCache)
        {
            AppConfig    = appConfig;
            Log          = log;
            FileStorage  = fileSystemStorage;
            MemCache     = memCache;
        }
        
        public class Params
        {
            public List<String> CourseIdList { get; private set; }

            public Params(List<String> list)
            {
                CourseIdList = list;
            }
        }
        
        public class Result
        {
            public String CourseId { get; private set; }
            public byte[] ImageBytes { get; private set; }
            
            public Result(String courseId, byte[] imageBytes)
            {
                CourseId    = courseId;
                ImageBytes  = imageBytes;
            }
        }

        /// <summary>
        /// Decodes the file only to check its size, then disposes the image before reading the raw
        /// bytes, since Image.FromFile keeps the file open until the image is disposed. Both width
        /// and height are compared with CoverWidthMax; with a limit of 300, a 320x200 image gives
        /// null. Any failure, the size rejection included, yields null.
        /// </summary>
        byte[] LoadImageBytes(FileSystemStorageItem item)
        {
            try
            {
                using (var image = System.Drawing.Image.FromFile(item.FullName))
                if ((image.Size.Width > AppConfig.CoverWidthMax) || (image.Size.Height > AppConfig.CoverWidthMax))
                {
                    throw new FormatException();
                }

                // The original file bytes are returned, not a re-encoded copy of the decoded
                // image.
                using (var ms = new System.IO.MemoryStream())
                using (var f = item.OpenFileStream())
                {
                    StreamHelper.CopyStream(f, ms);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        
        byte[] FetchCoverBitmapBytes(string courseId, CancellationToken token)
        {
            byte[] imageBytes = null;
            
            try
            {
                // Checked before any lookup, so a cancelled subscription reads no further covers.
                token.ThrowIfCancellationRequested();
                
                imageBytes = MemCache.Get(courseId);
                
                if(imageBytes == null)
                {
                    // The configured template is formatted with the course id to give the cover's
                    // file name.
                    string filePath = String.Format(AppConfig.AppBookCoversFilenameTemplate, courseId);
                    var item = FileStorage.FindStorageItemByFullName(filePath, FileSystemCacheSection.bookCovers);

                    if (item != null)
                    {
                        imageBytes = LoadImageBytes(item);

                        if (imageBytes != null)
                        {
                            MemCache.Put(courseId, imageBytes);
                            return imageBytes;
                        }
                    }

                    token.ThrowIfCancellationRequested();
                }

                return imageBytes;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so BuildObservable ends the loop quietly. Every other
                // failure returns null, so one bad cover does not stop the remaining ids.
                throw new OperationCanceledException();
            }
            catch (Exception)
            {
                return null;
            }
        }
        
        protected override IObservable<Result> BuildObservable(Params param)
        {
            return Observable.Create<Result>
            (
                (subscriber, token) =>
                {
                    // Rx cancels this token when the subscriber disposes its subscription.
                    return Task.Run
                    (
                        () =>
                        {
                            try
                            {
                                foreach (var id in param.CourseIdList)
                                {
                                    var imageBytes = FetchCoverBitmapBytes(id, token);
                                    // A Result is emitted even when imageBytes is null, so
                                    // subscribers get one for each id that is processed.
                                    subscriber.OnNext(new Result(id, imageBytes));
                                }
                            }
                            catch (OperationCanceledException)
                            {
                            }
                            catch (Exception e)
                            {
                                subscriber.OnError(e);
                            }
                            finally
                            {
                                // Runs on every exit path, so a cancelled run also ends the
                                // sequence with completion.
                                subscriber.OnCompleted();
                            }
                        }
                    );
                }
            );
        }
    }
}
