using System.Windows.Forms;

namespace AldeLia.Utils.Extensions
{
    public static class HtmlElementCollectionExtensions
    {
        /// <summary>
        /// The first element of the collection, or null when it is empty.
        /// </summary>
        public static HtmlElement FirstOrDefault(this HtmlElementCollection collection)
        {
            return collection.Count > 0 ? collection[0] : null;
        }
    }
}
