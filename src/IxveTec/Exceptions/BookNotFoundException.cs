/*
 * Thrown when a requested book can't be located; it always carries the fixed DEFAULT_TEXT message.
 */
using System;

namespace IxveTec.Exceptions
{
    public class BookNotFoundException : Exception
    {
        public const string DEFAULT_TEXT = "Указанная книга не найдена!";

        public BookNotFoundException()
            : base(DEFAULT_TEXT)
        {
        }
    }
}
