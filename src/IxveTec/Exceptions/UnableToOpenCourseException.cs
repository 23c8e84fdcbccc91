/*
 * Thrown when the requested book can't be opened; the message is fixed.
 */
using System;
namespace IxveTec.Exceptions
{
    public class UnableToOpenCourseException : Exception
    {
        public UnableToOpenCourseException() 
            : base("Невозможно открыть указанную книгу!")
        { 
        }
    }
}
