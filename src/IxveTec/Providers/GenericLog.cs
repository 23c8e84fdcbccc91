/*
 * Writes log lines to the console as "Log: ERROR tag > message" or "Log: INFO tag > message"; the
 * overloads without a tag use "x" as the tag.
 */
using System;

namespace IxveTec.Providers
{
    public class GenericLog : ILog
    {
        public GenericLog()
        {
        }

        public void Error(string tag, string message)
        {
            Console.WriteLine("Log: ERROR {0} > {1}",tag,message);
        }

        public void Error(string message)
        {
            Error("x", message);
        }

        public void Info(string tag, string message)
        {
            Console.WriteLine("Log: INFO {0} > {1}", tag, message);
        }

        public void Info(string message)
        {
            Info("x", message);
        }
    }
}
