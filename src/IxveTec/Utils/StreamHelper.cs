using System.IO;

namespace IxveTec.Utils
{
    public static class StreamHelper
    {
        private const int BUFFER_SIZE = 81920;

        /// <summary>
        /// Copies what is left of input into output from their current positions.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            input.CopyTo(output, BUFFER_SIZE);
        }
    }
}
