/*
 * Signals that a book's trial period has ended. The optional BookStoreUrl field carries a store
 * link, which the parameterless constructor leaves null.
 */
using System;

namespace IxveTec.Exceptions
{
    public class BookLicenseExpiredException : Exception
    {
        public const string TEXT = "Пробный период для данного издания истёк.";
        public string BookStoreUrl;

        public BookLicenseExpiredException()
            :base(TEXT)
        {
        }

        public BookLicenseExpiredException(string bookStoreUrl)
            :base (TEXT)
        {
            BookStoreUrl = bookStoreUrl;
        }
    }
}
