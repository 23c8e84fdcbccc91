using System;
using System.Collections.Generic;
using System.Security;
using IxveTec.Models.Data.Compression;
using System.IO;

namespace IxveTec.Services.Compression
{
    /// <summary>
    /// Reads entries from a possibly encrypted archive. Dispose it to release the archive.
    /// </summary>
    public interface IArchiveReader : IDisposable
    {
        /// <summary>
        /// Открытый пароль архива
        /// </summary>
        /// <returns></returns>
        string Password { get; }

        /// <summary>
        /// Список элементов архива
        /// </summary>
        /// <returns></returns>
        List<ArchiveItemModel> GetItems();

        /// <summary>
        /// Поиск элемента по ключу и возврат потока на чтение содержимого
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Stream OpenItemStream(string key);

        /// <summary>
        /// Поиск и возврат содержимого элемента по ключу
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        byte[] ReadItemBytes(string key);

        /// <summary>
        /// Возврат потока для чтении элемента архива
        /// </summary>
        /// <param name="itemModel"></param>
        /// <returns></returns>
        Stream OpenItemStream(ArchiveItemModel itemModel);

        /// <summary>
        /// Возврат содержимого элемента архива
        /// </summary>
        /// <param name="itemModel"></param>
        /// <returns></returns>
        byte[] ReadItemBytes(ArchiveItemModel itemModel);
    }
}
