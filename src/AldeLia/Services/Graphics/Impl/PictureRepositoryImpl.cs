/*
 * Caches byte arrays by key through weak references, so the garbage collector can reclaim an
 * entry's bytes once no other code holds them; Get then returns null, exactly as for a key that
 * was never stored. Entries whose target is gone stay in the dictionary until they are removed or
 * replaced.
 */
using System;
using System.Collections.Generic;

namespace AldeLia.Services.Graphics.Impl
{
    public class PictureRepositoryImpl : IPictureRepository
    {
        Dictionary<String, WeakReference<byte[]>> RefStorage;
        
        public PictureRepositoryImpl()
        {
            RefStorage = new Dictionary<string, WeakReference<byte[]>>();
        }
        
        public byte[] Get(string key)
        {
            byte[] bytes = null;
            
            if (!RefStorage.ContainsKey(key))
            {
                return null;
            }
            
            return RefStorage[key].TryGetTarget(out bytes) ? bytes : null;
        }
        
        public void Put(string key, byte[] bitmap)
        {
            // Removing first lets Put overwrite an existing key, where Dictionary.Add alone would
            // throw.
            Remove(key);
            RefStorage.Add(key, new WeakReference<byte[]>(bitmap));
        }
        
        public void Remove(string key)
        {
            if (RefStorage.ContainsKey(key))
            {
                 RefStorage.Remove(key);
            }
        }
        
        public void Clear()
        {
            RefStorage.Clear();
        }
    }
}
