using System;

namespace IxveTec.Books
{
    /// <summary>
    /// Reads the content of one opened book; disposing it closes the book archive.
    /// </summary>
    public interface IBookContentReader : IDisposable
    {
    }
}
