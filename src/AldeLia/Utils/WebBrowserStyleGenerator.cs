using System;
using System.Collections.Generic;

namespace AldeLia.Utils
{
    /// <summary>
    /// Reads an inline CSS style ("zoom: 1.1; -ms-zoom: 1.1") into its properties.
    /// </summary>
    public class WebBrowserStyleGenerator
    {
        private readonly Dictionary<string, string> Styles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void ParseStyleString(string style)
        {
            foreach (var declaration in style.Split(';'))
            {
                int colon = declaration.IndexOf(':');
                if (colon > 0)
                {
                    Styles[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The value of the property, or "" when the style does not set it.
        /// </summary>
        public string GetStyle(string name)
        {
            return Styles.TryGetValue(name, out string value) ? value : "";
        }
    }
}
