/*
 * Caches one creator result per key, with unlocked reads and copy-on-write updates. Get reads the
 * current dictionary without locking. On a miss, AddValue runs the creator outside the lock, then
 * inside the lock returns a value another thread already stored or publishes a new dictionary that
 * includes the new entry.
 */
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    internal class ThreadSafeStore<TKey,TValue>
    {
        private Dictionary<TKey, TValue> _store;
        private readonly object _lock = new object();
        private readonly Func<TKey, TValue> _creator;

        public ThreadSafeStore(Func<TKey, TValue> creator)
        {
            if (creator == null)
                throw new ArgumentNullException("creator");

            _creator = creator;
        }

        public TValue Get(TKey key)
        {
            if (_store == null)
            {
                return AddValue(key);
            }
            else
            {
                TValue value;
                if (!_store.TryGetValue(key, out value))
                {
                    return AddValue(key);
                }
                else
                {
                    return value;
                }
            }
        }

        private TValue AddValue(TKey key)
        {
            // The creator runs outside the lock, so a slow creator never blocks other threads.
            TValue value = _creator(key);
            lock (_lock)
            {
                if (_store == null)
                {
                    _store = new Dictionary<TKey, TValue>();
                    _store[key] = value;
                }
                else
                {
                    TValue value2;
                    // If two threads miss the same key, both may run the creator, but only the
                    // first stored value is kept and returned to both.
                    if (_store.TryGetValue(key, out value2))
                        return value2;
                    // A copy is filled and then swapped in, so readers in Get never see a
                    // dictionary while it is being changed.
                    var dictionary = new Dictionary<TKey, TValue>(_store);
                    dictionary[key] = value;
                    _store = dictionary;
                }
                return value;
            }
        }
    }
}
