using System.Collections.Generic;

namespace IxveTec.Providers
{
    /// <summary>
    /// File cache split into sections. An empty subDir refers to the root of the section.
    /// </summary>
    public interface IFileSystemStorage
    {
        string GetSectionPath(FileSystemCacheSection section, string subDir);

        /// <summary>
        /// Добавление файла в указанный раздел хранилища
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
        /// <param name="section"></param>
        void AddSectionEntry(string name, byte[] data, FileSystemCacheSection section);

        /// <summary>
        /// Looks up an item by id inside a section and an optional subdirectory.
        /// </summary>
        FileSystemStorageItem FindStorageItemById(string id, FileSystemCacheSection section, string subDir = "");

        /// <summary>
        /// Поиск элемента хранилища по полному имени
        /// </summary>
        /// <param name="name"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        FileSystemStorageItem FindStorageItemByFullName(string name, FileSystemCacheSection section);

        /// <summary>
        /// Creates a storage item in the section without writing any data to it.
        /// </summary>
        FileSystemStorageItem CreateStorageItem(string name, FileSystemCacheSection section);

        List<FileSystemStorageItem> GetSectionItems(FileSystemCacheSection section, string subDir = "");

        /// <summary>
        /// Удаление указанного подраздела хранилища
        /// </summary>
        /// <param name="section"></param>
        /// <param name="subDir"></param>
        void RemoveSectionSubDir(FileSystemCacheSection section, string subDir);

        void PurgeSection(FileSystemCacheSection section);

        /// <summary>
        /// Clears only the given subdirectory of the section, not the whole section.
        /// </summary>
        void PurgeSection(FileSystemCacheSection section, string subDir);

        bool IsFileExistsInStorage(string name, FileSystemCacheSection section);
    }
}
