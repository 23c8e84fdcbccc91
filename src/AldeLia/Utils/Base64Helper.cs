using System;

namespace AldeLia.Utils
{
    public static class Base64Helper
    {
        /// <summary>
        /// A data URI that an image's src takes.
        /// </summary>
        public static string GetBase64ForJpegImage(byte[] imageBytes)
        {
            return "data:image/jpeg;base64," + Convert.ToBase64String(imageBytes);
        }
    }
}
