/*
 * Reports a failed internal database initialization with a fixed message, wrapping the underlying
 * cause when one is given.
 */
using System;
namespace IxveTec.Exceptions.Database
{
    public class DatabaseInitializationException : Exception
    {
        public DatabaseInitializationException(Exception innerException=null)
            :base("Ошибка инициализации внутренней БД!", innerException)
        {

        }
    }
}
