/*
 * Immutable description of one archive entry, its key and size, with value equality: two entries
 * match only when both key and size are equal.
 */
using System;
using System.Collections.Generic;

namespace IxveTec.Models.Data.Compression
{
    public class ArchiveItemModel
    {
        #region Properties
        public string Key { get; private set; }

        public long Size { get; private set; }
        #endregion

        #region Constructors
        public ArchiveItemModel(string key, long size)
        {
            Key = key;
            Size = size;
        }
        #endregion

        public override bool Equals(object obj)
        {
            var model = obj as ArchiveItemModel;
            if (model == null)
                return false;

            if (Key.Equals(model.Key))
                return Size.Equals(model.Size);

            return false;
        }

        /// <summary>
        /// Mixes the key hash and the size hash with fixed multipliers, so entries that are equal
        /// by Equals always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -514933400;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Key);
            hashCode = hashCode * -1521134295 + Size.GetHashCode();
            return hashCode;
        }
    }
}
