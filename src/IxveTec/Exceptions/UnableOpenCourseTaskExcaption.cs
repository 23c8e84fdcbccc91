/*
 * Thrown when navigation to a requested course task is impossible; the message is fixed.
 */
using System;
namespace IxveTec.Exceptions
{
    public class UnableOpenCourseTaskExcaption : Exception
    {
        public UnableOpenCourseTaskExcaption()
            : base("Невозможно перейти к указанному заданию!")
        {

        }
    }
}
