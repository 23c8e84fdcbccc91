/*
 * Fits encoded image bytes into a box of the given width and height, keeping the proportions, and
 * re-encodes the result as a JPEG drawn on a white background. It returns null when the bytes
 * cannot be read as an image.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace AldeLia.Utils
{
    public static class ImageScalingHelper
    {
        /// <summary>
        /// Fits the image into width x height keeping its proportions and returns it as JPEG;
        /// null when the bytes are no image.
        /// </summary>
        public static byte[] ScaleImageBytes(int width, int height, byte[] source)
        {
            try
            {
                using (var input = new MemoryStream(source))
                using (var image = Image.FromStream(input))
                {
                    // The smaller ratio makes the whole image fit. For example, 400x200 into
                    // 100x100 gives min(0.25, 0.5) = 0.25, so the result is 100x50.
                    double scale = Math.Min((double)width / image.Width, (double)height / image.Height);
                    // Truncating a thin side could give 0, so each side is at least 1 pixel.
                    var size = new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
                    using (var result = new Bitmap(size.Width, size.Height))
                    using (var graphics = Graphics.FromImage(result))
                    using (var output = new MemoryStream())
                    {
                        // The canvas is filled white first, so transparent parts of the source
                        // come out white in the JPEG.
                        graphics.Clear(Color.White);
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, 0, 0, size.Width, size.Height);
                        result.Save(output, ImageFormat.Jpeg);
                        return output.ToArray();
                    }
                }
            }
            catch (ArgumentException)
            {
                // Image.FromStream throws ArgumentException for data it cannot read as an image,
                // and that case is reported as null.
                return null;
            }
        }
    }
}
