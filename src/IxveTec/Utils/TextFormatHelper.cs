using System;
using System.Globalization;
using System.IO;

namespace IxveTec.Utils
{
    public static class TextFormatHelper
    {
        public enum DateFormat
        {
            diary
        }

        private static readonly CultureInfo RussianCulture = new CultureInfo("ru-RU");

        /// <summary>
        /// Brings archive keys, manifest hrefs and file paths to one form: both kinds of separator
        /// become the platform's. The case is kept, so the result stays a valid path.
        /// </summary>
        public static string NormalizePathString(string path)
        {
            return path?.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The diary shows a lesson date as "13 декабря 2026, воскресенье".
        /// </summary>
        public static string FormatDateString(DateTime date, DateFormat format)
        {
            return date.ToString("d MMMM yyyy, dddd", RussianCulture);
        }

        /// <summary>
        /// Joins names into one line, e.g. "1А, 2Б".
        /// </summary>
        public static string FormatStringArray(string[] items)
        {
            return String.Join(", ", items);
        }
    }
}
