/*
 * Lays out the app's file cache as named sections under the configured cache directory. Book
 * storage and temporary downloads move under ExternalStoragePath/AppName when that static path is
 * set. GetSectionPath is the one place that maps a section and subdirectory to a path, and every
 * read, write and purge goes through it. Entries are plain files, and names without a dot get an
 * ".entry" extension. FileSystemStorageItem identifies a file by its name without extension and
 * wraps reading, renaming and deleting it.
 */
using Newtonsoft.Json;
using IxveTec.Configuration;
using IxveTec.Models.Data;
using IxveTec.Models.Database;
using IxveTec.Utils;
using System;
using System.Collections.Generic;
using System.IO;

namespace IxveTec.Providers
{
    public class FileSystemStorage : IFileSystemStorage
    {
        public const string DIR_BOOK_COVERS = "bookCovers";
        public const string DIR_BOOK_STORAGE = "bookStorage";
        public const string DIR_TEMP_DOWNLOADS = "tempDownloads";
        public const string DIR_TEMP_CONTENT = "tempContent";
        public const string DIR_COMMON = "common";


        private IAppConfiguration AppConfiguration;

        /// <summary>
        /// Static, so one value applies to every instance; an empty string keeps all sections under
        /// the cache directory.
        /// </summary>
        public static string ExternalStoragePath = "";

        private string CachePath = "";

        public FileSystemStorage(IAppConfiguration appConfiguration)
        {
            this.AppConfiguration = appConfiguration;
            this.CachePath = this.AppConfiguration.AppCacheDirectoryPath;
        }

        public string GetSectionPath(FileSystemCacheSection section, string subDir)
        {
            string sub = "";
            // Example: with ExternalStoragePath empty, bookCovers and subDir "42" give
            // CachePath/bookCovers/42. With ExternalStoragePath set, bookStorage and "42" give
            // ExternalStoragePath/AppName/bookStorage/42. Sections without their own case fall to
            // the common directory.
            switch (section)
            {
                case FileSystemCacheSection.bookCovers:
                    sub = DIR_BOOK_COVERS; break;
                case FileSystemCacheSection.bookStorage:
                    sub = DIR_BOOK_STORAGE; 
                    if (ExternalStoragePath.Length > 0)
                    {
                        return Path.Combine(ExternalStoragePath, AppConfiguration.AppName, sub, subDir);
                    }
                    break;
                case FileSystemCacheSection.tempDownloads:
                    sub = DIR_TEMP_DOWNLOADS;
                    if (ExternalStoragePath.Length > 0)
                    {
                        return Path.Combine(ExternalStoragePath, AppConfiguration.AppName, sub, subDir);
                    }
                    break;
                case FileSystemCacheSection.tempContent:
                    sub = DIR_TEMP_CONTENT; break;
                default:
                    sub = DIR_COMMON; break;
            }
            return Path.Combine(this.CachePath, sub, subDir);
        }

        public List<FileSystemStorageItem> GetSectionItems(FileSystemCacheSection section, string subDir = "")
        {
            var items = new List<FileSystemStorageItem>();
            var path = this.GetSectionPath(section, subDir);

            if (!Directory.Exists(path))
            {
                return items;
            }

            FileInfo fi = null;
            // Lists files in all nested directories, so the items of every subfolder come back in
            // one flat list.
            foreach (var itemPath in Directory.GetFiles(path, "*.*",SearchOption.AllDirectories))
            {
                fi = new FileInfo(itemPath);
                items.Add(new FileSystemStorageItem(itemPath, fi.CreationTime, fi.Length));
            }

            return items;
        }

        public void AddSectionEntry(string name, byte[] data, FileSystemCacheSection section)
        {
            // A directory part in name becomes the subdirectory, so "covers/123" is written to the
            // section's covers folder as 123.entry, while "a.jpg" keeps its name.
            var path = this.GetSectionPath(section, Path.GetDirectoryName(name));
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
            name = Path.GetFileName(name);
            name = $"{name}{(name.IndexOf(".") >= 0 ? "" : ".entry")}";
            var itemPath = Path.Combine(path, name);
            // An existing file of the same name is replaced.
            if (File.Exists(itemPath)) { File.Delete(itemPath); }
            using (var fs = File.Create(itemPath)) {
                fs.Write(data, 0, data.Length);
            }
        }

        public FileSystemStorageItem CreateStorageItem(string name, FileSystemCacheSection section)
        {
            var path = this.GetSectionPath(section, Path.GetDirectoryName(name));
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
            name = Path.GetFileName(name);
            name = $"{name}{(name.IndexOf(".") >= 0 ? "" : ".entry")}";
            var itemPath = Path.Combine(path, name);
            if (File.Exists(itemPath)) { File.Delete(itemPath); }
            // Creates an empty file and closes it at once; the caller opens it later through the
            // returned item, whose length is reported as 0.
            File.Create(itemPath).Dispose();
            return new FileSystemStorageItem(itemPath, DateTime.Now, 0);
        }

        public FileSystemStorageItem FindStorageItemById(string id, FileSystemCacheSection section, string subDir = "") {
            // Ids drop the extension and are compared case-insensitively, so with a.jpg and A.png
            // both present, either may be returned, whichever the listing yields first.
            return this.GetSectionItems(section, subDir).Find(x => x.Id.ToLower() == id.ToLower());
        }

        public FileSystemStorageItem FindStorageItemByFullName(string name, FileSystemCacheSection section)
        {
            var sectionPath = GetSectionPath(section, "");
            // Both sides go through the same normalizing helper so they compare in one form; the
            // whole section is scanned recursively.
            var fullName = TextFormatHelper.NormalizePathString(Path.Combine(sectionPath, name));
            return this.GetSectionItems(section).Find(x => TextFormatHelper.NormalizePathString(x.FullName) == fullName);
        }

        public void RemoveSectionSubDir(FileSystemCacheSection section, string subDir) {

            // An empty subDir would resolve to the section root, so it is ignored instead of
            // deleting the whole section.
            if (subDir.Length == 0) {
                return;
            }

            Directory.Delete(GetSectionPath(section, subDir),true);

        }

        public void PurgeSection(FileSystemCacheSection section) {
            this.PurgeSection(section, "");
        }

        public void PurgeSection(FileSystemCacheSection section, string subDir)
        {
            // Removes everything inside the path but keeps the directory itself; a missing
            // directory is a no-op.
            var path = GetSectionPath(section, subDir);            
            if (!Directory.Exists(path)) { return; }
            foreach (var dir in Directory.EnumerateDirectories(path))
            {
                Directory.Delete(dir, true);
            }
            foreach (var file in Directory.EnumerateFiles(path))
            {
                File.Delete(file);
            }
        }

        public bool IsFileExistsInStorage(string name, FileSystemCacheSection section) {

            var fullPath = Path.Combine(GetSectionPath(section, ""), name);
            fullPath = IxveTec.Utils.TextFormatHelper.NormalizePathString(fullPath);
            return File.Exists(fullPath);
        }
    }

    public class FileSystemStorageItem
    {

        public string Id { get; set; }
        public string Name { get; set; }
        public long Length { get; set; }
        public string FullName { get; set; }
        public DateTime CreatedOn { get; set; }

        public Stream OpenFileStream() {
            return File.Open(this.FullName, FileMode.Open, FileAccess.ReadWrite);
        }

        public void Rename(string newName) {
            // Applies the same ".entry" rule as AddSectionEntry, keeps the file in its current
            // directory and replaces any file already at the new name. It then updates FullName,
            // Id and Name to match.
            newName = $"{newName}{(newName.IndexOf(".") >= 0 ? "" : ".entry")}";
            var newFullName = Path.Combine(Path.GetDirectoryName(FullName), newName);
            if (File.Exists(newFullName)) { File.Delete(newFullName); }
            File.Move(this.FullName, newFullName);
            this.FullName = newFullName;
            this.Id = Path.GetFileNameWithoutExtension(this.FullName);
            this.Name = Path.GetFileName(this.FullName);
        }

        public void Delete() {
            File.Delete(FullName);
        }

        public FileSystemStorageItem(string fullName, DateTime createdOn, long length){
            this.Id = Path.GetFileNameWithoutExtension(fullName);
            this.Name = Path.GetFileName(fullName);
            this.FullName = fullName;  
            this.Length = length;
            this.CreatedOn = createdOn;
        }

        public byte[] ReadToEnd() {
            byte[] data = null;
            using (var fs = this.OpenFileStream()) {                
                // Allocates a buffer the size of the whole file and reads the file into it.
                data = new byte[fs.Length];
                fs.Read(data, 0, data.Length);
            }
            return data;

        }
    }

}
