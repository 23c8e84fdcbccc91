/*
 * Holds Type extension methods and two reflection helpers in the TinyIoC namespace.
 * ReverseTypeExtender lets code call type checks such as IsClass() or BaseType() as methods, each
 * returning the Type property of the same name. SafeDictionary is a dictionary guarded by a
 * reader-writer lock that owns its disposable values. SafeGetTypes lists an assembly's types
 * without letting load failures escape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace System.Reflection
{
    public static class ReverseTypeExtender
    {
        public static bool IsClass(this Type type)
        {
            return type.IsClass;
        }

        public static bool IsAbstract(this Type type)
        {
            return type.IsAbstract;
        }

        public static bool IsInterface(this Type type)
        {
            return type.IsInterface;
        }

        public static bool IsPrimitive(this Type type)
        {
            return type.IsPrimitive;
        }

        public static bool IsValueType(this Type type)
        {
            return type.IsValueType;
        }

        public static bool IsGenericType(this Type type)
        {
            return type.IsGenericType;
        }

        public static bool IsGenericParameter(this Type type)
        {
            return type.IsGenericParameter;
        }

        public static bool IsGenericTypeDefinition(this Type type)
        {
            return type.IsGenericTypeDefinition;
        }

        public static Type BaseType(this Type type)
        {
            return type.BaseType;
        }

        public static Assembly Assembly(this Type type)
        {
            return type.Assembly;
        }
    }

}



namespace TinyIoC
{
    /// <summary>
    /// Reads take the read lock and every change takes the write lock, so many readers can run
    /// together while a writer runs alone. The indexer has no getter, so lookups go through
    /// TryGetValue.
    /// </summary>
    public class SafeDictionary<TKey, TValue> : IDisposable
    {
        private readonly ReaderWriterLockSlim _padlock = new ReaderWriterLockSlim();
        private readonly Dictionary<TKey, TValue> _Dictionary = new Dictionary<TKey, TValue>();

        public TValue this[TKey key]
        {
            set
            {
                _padlock.EnterWriteLock();
                try
                {
                    // Replacing a value first disposes the old one when it is IDisposable, so the
                    // dictionary owns what is stored in it. Setting a new key disposes nothing.
                    if (_Dictionary.TryGetValue(key, out TValue current) && current is IDisposable disposable)
                        disposable.Dispose();

                    _Dictionary[key] = value;
                }
                finally
                {
                    _padlock.ExitWriteLock();
                }
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            _padlock.EnterReadLock();
            try
            {
                return _Dictionary.TryGetValue(key, out value);
            }
            finally
            {
                _padlock.ExitReadLock();
            }
        }

        public bool Remove(TKey key)
        {
            _padlock.EnterWriteLock();
            try
            {
                return _Dictionary.Remove(key);
            }
            finally
            {
                _padlock.ExitWriteLock();
            }
        }

        public void Clear()
        {
            _padlock.EnterWriteLock();
            try
            {
                _Dictionary.Clear();
            }
            finally
            {
                _padlock.ExitWriteLock();
            }
        }

        public IEnumerable<TKey> Keys
        {
            get
            {
                _padlock.EnterReadLock();
                try
                {
                    // Returns a copied list, so callers can enumerate the keys after the lock is
                    // released even while other threads change the dictionary.
                    return new List<TKey>(_Dictionary.Keys);
                }
                finally
                {
                    _padlock.ExitReadLock();
                }
            }
        }

        public void Dispose()
        {
            _padlock.EnterWriteLock();
            try
            {
                // Disposes every stored value that implements IDisposable; the entries themselves
                // stay in the dictionary.
                foreach (var disposable in _Dictionary.Values.Where(item => item is IDisposable).Select(item => item as IDisposable))
                    disposable.Dispose();
            }
            finally
            {
                _padlock.ExitWriteLock();
            }

            GC.SuppressFinalize(this);
        }
    }
}



namespace TinyIoC
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// A missing file or an unsupported assembly gives an empty array. When only some types
        /// fail to load, the types that did load are returned, with the null slots dropped.
        /// </summary>
        public static Type[] SafeGetTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (System.IO.FileNotFoundException)
            {
                return new Type[] { };
            }
            catch (NotSupportedException)
            {
                return new Type[] { };
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
