/*
 * Reads image dimensions with System.Drawing, checks whether cover bytes fit the configured size
 * limits, and delegates thumbnail scaling to ImageScalingHelper.
 */
using System;
using System.IO;
using System.Drawing;

using IxveTec.Configuration;
using IxveTec.Exceptions.Graphics;
using IxveTec.Services.Graphics;
using IxveTec.Services.Indexers.Impl;

using AldeLia.Utils;

namespace AldeLia.Services.Graphics.Impl
{
    //Ветвь: Windows-api
    public class WindowsGraphicsService : IGraphicsService
    {
        IAppConfiguration AppConfig;
        
        public WindowsGraphicsService(IAppConfiguration appConfig)
        {
            AppConfig = appConfig;
        }
        
        public Size GetImageSize(byte[] sourceImageBytes)
        {
            try
            {
                using (var stream = new MemoryStream(sourceImageBytes))
                using (var image = Image.FromStream(stream))
                {
                    return new Size(image.Width, image.Height);
                }
            }
            catch (Exception exc)
            {
                // Any decoding failure, null input included, surfaces as
                // InvalidImageFileException.
                throw new InvalidImageFileException(exc);
            }
        }
        
        public bool IsImageThumbnailValid(byte[] sourceImageBytes)
        {
            try
            {
                // Null or oversized buffers are rejected before any decoding. After that, both
                // sides must be positive and at most CoverWidthMax: with a limit of 300, 300x300
                // passes and 300x450 fails. Any exception gives false.
                if ((sourceImageBytes == null) || (sourceImageBytes.Length > BookCoversIndexer.MAX_THUMBNAIL_READ_BUFFER_SIZE))
                {
                    return false;
                }
                
                var size = GetImageSize(sourceImageBytes);
                
                return
                    !size.IsEmpty                      &&
                    (size.Height <= AppConfig.CoverWidthMax) &&
                    (size.Width  <= AppConfig.CoverWidthMax) &&
                    (size.Height > 0)                        &&
                    (size.Width  > 0);
            }
            catch
            {
                return false;
            }
        }
        
        public byte[] MakeImageThumbnail(byte[] sourceImageBytes)
        {
            // The single CoverWidthMin value is passed as both the width and the height argument.
            return ImageScalingHelper.ScaleImageBytes(AppConfig.CoverWidthMin, AppConfig.CoverWidthMin, sourceImageBytes);
        }
    }
}
