/*
 * Signals that the user stopped a book download, with a fixed message.
 */
using System;

namespace IxveTec
{
    public class BookDownloadingTerminatedException : Exception
    {
        public BookDownloadingTerminatedException() : base("Закачка прервана пользователем!")
        {
        }
    }
}
