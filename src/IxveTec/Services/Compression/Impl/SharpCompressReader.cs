/*
 * Reads zip archives through SharpCompress behind the IArchiveReader interface. Each constructor
 * ends in Initialize(Stream), which opens the archive; resources the reader creates itself go on a
 * stack that Dispose empties last-in first-out. Entries are looked up by key after both sides pass
 * through TextFormatHelper.NormalizePathString, and GetItems returns keys in that same form, so
 * they can be passed back unchanged.
 */
using IxveTec.Models.Data.Compression;
using IxveTec.Providers;
using IxveTec.Utils;
using SharpCompress.Archives.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IxveTec.Services.Compression.Impl
{
    public class SharpCompressReader : IArchiveReader, IDisposable
    {
        public string Password { get; private set; }

        private Stream InputStream;
        private ZipArchive Arch;
        /// <summary>
        /// Things this reader owns; a stream passed in by the caller is not pushed here.
        /// </summary>
        private Stack<IDisposable> Disposables;

        private SharpCompressReader(string password)
        {
            this.Disposables = new Stack<IDisposable>();
            this.Password = password;
        }

        public SharpCompressReader(Stream stream, string password = null) : this(password)
        {
            this.Initialize(stream, password);
        }

        public SharpCompressReader(string archivePath, string password = null) : this(password)
        {           
            this.Initialize(archivePath, password);            
        }

        public SharpCompressReader(FileSystemStorageItem storageItem, string password = null) : this(password)
        {
            this.Initialize(storageItem, password);
        }

        /// <summary>
        /// Opens the archive at most once per reader; a second call throws MethodAccessException.
        /// </summary>
        private void Initialize(Stream stream, string password = null)
        {
            if (this.InputStream != null)
            {
                throw new MethodAccessException();
            }
            this.InputStream = stream;
            this.Password = password;
            this.Arch = ZipArchive.Open(stream, new SharpCompress.Readers.ReaderOptions { Password = password });
            this.Disposables.Push(this.Arch);
        }

        private void Initialize(string archivePath, string password = null)
        {
            var file = File.Open(archivePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            // Pushed before the archive, so Dispose closes the archive before the file under it.
            this.Disposables.Push(file);
            this.Initialize(file, password);
        }

        /// <summary>
        /// A null storage item throws FileNotFoundException before any file is opened.
        /// </summary>
        private void Initialize(FileSystemStorageItem storageItem, string password = null)
        {
            if (storageItem == null)
            {
                throw new FileNotFoundException();
            }
            this.Initialize(storageItem.FullName, password);
        }


        /// <summary>
        /// Linear scan comparing normalized keys; the first match wins, and null means no entry has
        /// that key.
        /// </summary>
        private ZipArchiveEntry FindEntry(string key)
        {
            key = TextFormatHelper.NormalizePathString(key);
            return this.Arch?.Entries.Where(x => (TextFormatHelper.NormalizePathString(x.Key) == key))
                                     .FirstOrDefault();
        }

        public List<ArchiveItemModel> GetItems()
        {
            return this.Arch.Entries
                            .Select(x => new ArchiveItemModel(TextFormatHelper.NormalizePathString(x.Key), x.Size))
                            .ToList()
                                   ?? new List<ArchiveItemModel>();
        }

        /// <summary>
        /// Returns null for an unknown key; the caller disposes the returned stream.
        /// </summary>
        public Stream OpenItemStream(string key)
        {
            var entry = this.FindEntry(key);
            return entry?.OpenEntryStream();

        }

        /// <summary>
        /// Allocates the entry's declared size and reads until the buffer is full or the stream
        /// ends. A 10000-byte entry read in chunks of 4096, 4096 and 1808 bytes stops at offset
        /// 10000. If the stream ends early, the rest stays zero.
        /// </summary>
        public byte[] ReadItemBytes(string key)
        {
            var entry = this.FindEntry(key);
            if (entry == null)
            {
                return null;
            }
            using (Stream localStream = entry.OpenEntryStream())
            {
                var buff = new byte[entry.Size];
                int offset = 0;
                int read;
                while (offset < buff.Length && (read = localStream.Read(buff, offset, buff.Length - offset)) > 0)
                {
                    offset += read;
                }
                return buff;
            }
        }

        public Stream OpenItemStream(ArchiveItemModel itemModel)
        {
            return this.OpenItemStream(itemModel.Key);
        }

        public byte[] ReadItemBytes(ArchiveItemModel itemModel)
        {
            return this.ReadItemBytes(itemModel.Key);
        }

        /// <summary>
        /// Popping in stack order closes the archive before a file opened for it.
        /// </summary>
        public void Dispose()
        {
            while (this.Disposables.Count > 0)
            {
                var disposable = this.Disposables.Pop();
                disposable.Dispose();
            }
        }
    }
}
