/*
 * Keeps a key-value map as two parallel lists, where keys[i] belongs with values[i], and every
 * lookup finds a key by a linear IndexOf. Add, the indexer's setter and Remove each change both
 * lists together, so the pairing and the insertion order hold. Add refuses a key that is already
 * there, while the setter overwrites it in place. AsDictionary builds a new Dictionary each time
 * it is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary that JsonUtility can store: its keys and values are kept in two lists, in the order added.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue>
{
    /// <summary>
    /// The two lists always have the same length, and the entry at index i of one pairs with index
    /// i of the other.
    /// </summary>
    [SerializeField] private List<TKey> keys = new List<TKey>();
    [SerializeField] private List<TValue> values = new List<TValue>();

    public int Count { get { return keys.Count; } }

    public TValue this[TKey key]
    {
        get
        {
            int idx = keys.IndexOf(key);
            if (idx < 0)
            {
                // A missing key throws here, like Dictionary's indexer does; TryGetValue gives
                // default instead.
                throw new KeyNotFoundException(key + " is not in the dictionary");
            }
            return values[idx];
        }
        set
        {
            int idx = keys.IndexOf(key);
            if (idx < 0)
            {
                // A new key goes through Add, so it lands at the end of the order.
                Add(key, value);
            }
            else
            {
                values[idx] = value;
            }
        }
    }

    /// <summary>
    /// A copy as a Dictionary, enumerated in the order added.
    /// </summary>
    public Dictionary<TKey, TValue> AsDictionary
    {
        get
        {
            Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
            // Each read copies the pairs into a fresh dictionary, so callers can change these
            // lists while they loop over the result.
            for (int i = 0; i < keys.Count; i++)
            {
                result[keys[i]] = values[i];
            }
            return result;
        }
    }

    public void Add(TKey key, TValue value)
    {
        if (keys.Contains(key))
        {
            throw new ArgumentException(key + " is already in the dictionary");
        }
        keys.Add(key);
        values.Add(value);
    }

    public bool Remove(TKey key)
    {
        int idx = keys.IndexOf(key);
        if (idx < 0)
        {
            return false;
        }
        // Removing the same index from both lists keeps the pairs aligned; later entries shift
        // down one place but keep their order.
        keys.RemoveAt(idx);
        values.RemoveAt(idx);
        return true;
    }

    public bool ContainsKey(TKey key)
    {
        return keys.Contains(key);
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        int idx = keys.IndexOf(key);
        value = idx < 0 ? default(TValue) : values[idx];
        return idx >= 0;
    }
}
