/*
 * Exception with a fixed Russian message saying that user authorization is required.
 */
using System;

namespace AldeLia.Models.Exceptions
{
    public class UserAuthorizationException : Exception
    {
        public UserAuthorizationException() : base("Требуется авторизация пользователя!")
        {
            
        }
    }
}
