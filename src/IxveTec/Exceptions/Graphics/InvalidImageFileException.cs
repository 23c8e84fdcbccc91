/*
 * Marks an unusable image file; the second constructor keeps the underlying exception and uses the
 * default message.
 */
using System;

namespace IxveTec.Exceptions.Graphics
{
    public class InvalidImageFileException : Exception
    {
        public InvalidImageFileException() : base()
        {
        }

        public InvalidImageFileException(Exception innerException) : base(null, innerException)
        {

        }
    }
}
