using System;
using System.Collections.Generic;

namespace dalraRa.ReportingCore
{
    /// <summary>
    /// Cache of items that are created on demand by the callback passed to the constructor
    /// </summary>
    internal class Cache<TKey, TValue>
    {
        #region Private members
        private Func<TKey, TValue> createItemCallback;
        private Dictionary<TKey, TValue> items = [];
        #endregion

        /// <summary>
        /// Create cache
        /// </summary>
        /// <param name="createItemCallback">Callback which creates item</param>
        public Cache(Func<TKey, TValue> createItemCallback)
        {
            this.createItemCallback = createItemCallback;
        }

        /// <summary>
        /// Looks up only; unlike the indexer it never calls the creation callback.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue item)
        {
            return items.TryGetValue(key, out item);
        }

        /// <summary>
        /// Throws if the key is already cached, as Dictionary.Add does.
        /// </summary>
        public void Add(TKey key, TValue item)
        {
            items.Add(key, item);
        }

        /// <summary>
        /// Get item from cache. Create on demand.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                // Checked here so a null key fails with the key's name rather than deep inside the
                // dictionary.
                if (key == null)
                    throw new ArgumentNullException("key");

                // The callback runs once per key; later reads return the stored item. If the
                // callback throws, nothing is stored and the next read tries again.
                if (!items.TryGetValue(key, out TValue item))
                {
                    item = createItemCallback(key);
                    items.Add(key, item);
                }

                return item;
            }
        }
    }
}
