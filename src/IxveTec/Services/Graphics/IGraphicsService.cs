using System.Dynamic;

namespace IxveTec.Services.Graphics
{
    public interface IGraphicsService
    {
        /// <summary>
        /// Create image thumbnail from image bytes.
        /// </summary>
        /// <param name="sourceImageBytes"></param>
        byte[] MakeImageThumbnail(byte[] sourceImageBytes);

        /// <summary>
        /// Checks whether the given image bytes form a usable thumbnail.
        /// </summary>
        bool IsImageThumbnailValid(byte[] sourceImageBytes);

        System.Drawing.Size GetImageSize(byte[] sourceImageBytes);
    }
}
