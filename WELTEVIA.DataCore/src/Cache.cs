/*
 * Keeps one list per model type in a process-wide Hashtable. HashTableCache wraps the table with
 * an indexer that returns null when nothing usable is stored and a setter that adds or replaces.
 * Cache<T> builds on it: reading Objs creates and stores an empty list on first use. Each closed T
 * has its own HadFilled flag and Locker, which DataEntry's methods use to guard that type's list.
 */
using System.Collections;
using System.Collections.Generic;
using WELTEVIA.Model;
using System;
namespace WELTEVIA.DataCore
{
    /// <summary>
    /// HashTable缓存
    /// </summary>
    class HashTableCache
    {
        /// <summary>
        /// Static, so every HashTableCache instance reads and writes this same table.
        /// </summary>
        static readonly Hashtable hashtable = new Hashtable();
        #region 单例
        private static HashTableCache _instance;
        public static HashTableCache Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new HashTableCache();
                }
                return HashTableCache._instance;
            }
        }
        #endregion
        /// <summary>
        /// Returns null both for a missing key and for a stored value that is not an IList.
        /// </summary>
        public IList this[string key]
        {
            get
            {
                if (!hashtable.ContainsKey(key))
                {
                    return null;
                }
                return hashtable[key] as IList;
            }
            set
            {
                if (hashtable.ContainsKey(key))
                {
                    hashtable[key] = value;
                }
                else
                {
                    hashtable.Add(key, value);
                }
            }
        }

    }
    internal class Cache<T> where T : BaseModel
    {
        private static HashTableCache hashTableCache = HashTableCache.Instance;

        public static List<T> Objs
        {
            get
            {
                // The key is typeof(T).Name, so types with the same simple name in different
                // namespaces share one entry.
                var key = typeof(T).Name;
                if (hashTableCache[key] == null)
                {
                    hashTableCache[key] = new List<T>();
                }
                return hashTableCache[key] as List<T>;
            }
            set { var key = typeof(T).Name; hashTableCache[key] = value; }
        }

        public static bool HadFilled
        {
            get;
            set;
        }

        public  static readonly Object Locker = new object();
    }
}
