using System.IO;
using System.Threading.Tasks;

namespace IxveTec.Services.Content
{
    /// <summary>
    /// Reads extra files for the current page by name.
    /// </summary>
    public interface IAdditionContentResolver
    {
        /// <summary>
        /// Возвращает признак существования файла с указанным именем на текущей странице
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<bool> IsItemExistsAsync(string key);

        /// <summary>
        /// Возвращает содержимое файла с указанным именем в виде потока для чтения
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<Stream> GetItemStreamAsync(string key);

        /// <summary>
        /// Возвращает содержимое файла с указанным именем в виде массива байт
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<byte[]> GetItemBytesAsync(string key);

        /// <summary>
        /// Возвращает содержимое файла с указанным именем в виде текстовой строки
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task<string> GetItemTextAsync(string key);
    }
}
