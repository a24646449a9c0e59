using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Auxiliary hash table class. **This hash table only supports Reference Counted types**.
  /// Not meant to be general purpose.
  /// Add() can effectively be used as an ordinary lookup method.
  /// </summary>
  internal class AcceleratorHashTable<T> where T : class, IAcceleratorHashable
  {
    /// <summary>
    /// The number of slots that hold an entry, whether live or dead. Reusing a dead entry does not
    /// increase it, and growTwice resets it to the live entries only.
    /// </summary>
    private int m_count = 0;
    private class HashEntry
    {
      public long hashValue; // Contains the accelerator hash
      /// <summary>
      /// A weak reference lets an unused spatial reference be collected. Its slot then becomes dead
      /// and reusable.
      /// </summary>
      public WeakReference<T> obj;
      public HashEntry(long hashValue_, T sr_)
      {
        hashValue = hashValue_;
        this.obj = new WeakReference<T>(sr_);
      }
    }

    /// <summary>
    /// Open hashing approach given a hash key obtained from the ACCEL_HASH_POINTER macro in ArcObjects C++.
    /// </summary>
    private List<HashEntry> m_objects = new List<HashEntry>(128);
    /// <summary>
    /// Every slot up to Capacity is filled with null so that Count equals the slot count. Indexing
    /// and the modulo then see all 128 slots.
    /// </summary>
    public AcceleratorHashTable()
    {
      // Create m_objects.Capacity number of nulls in the beginning.
      for (int iter = 0, size = m_objects.Capacity; iter < size; ++iter)
      {
        m_objects.Add(null);
      }
    }

    /// <summary>
    /// Add the object into the hashtable if it's not available, otherwise this method can be used 
    /// to lookup an object with the same accelerator hash in the hashtable.
    /// </summary>
    /// <param name="obj">Reference Counted object to add/lookup in the hashtable</param>    
    /// <returns>Returns the object with the same data in the hashtable</returns>
    public T Add(T obj)
    {
      long hash = obj.GetAcceleratorHashCode();
      // Locking the table serializes lookup, insertion and growth. The hash is computed before the
      // lock, so native work stays outside it.
      lock (this)
      {
        return Add(obj, hash);
      }
    }

    private void growTwice()
    {
      List<HashEntry> oldObjects = m_objects;

      // Only entries whose target is still alive are reinserted, so growing also drops the dead
      // ones. For example, 128 slots with 64 entries grow to 256.
      m_count = 0;
      m_objects = new List<HashEntry>(oldObjects.Count * 2);

      // Create m_objects.Capacity number of nulls in the beginning.
      for (int iter = 0, size = m_objects.Capacity; iter < size; ++iter)
      {
        m_objects.Add(null);
      }
      for (int iter = 0, size = oldObjects.Count; iter < size; ++iter)
      {
        T oldsr;
        if (oldObjects[iter] != null && oldObjects[iter].obj.TryGetTarget(out oldsr))
          Add(oldsr, oldObjects[iter].hashValue);
      }
    }

    /// <summary>
    /// Adds the object to the hashtable assuming we already calculated the hash value.
    /// </summary>
    /// <param name="obj">Reference Counted object</param>
    /// <param name="hash">hash value for the given object to be added</param>
    private T Add(T obj, long hash)
    {
      // if we have no room, expand the collection
      if (m_objects.Count <= m_count * 2)
      {
        growTwice();
      }

      // Linear probing starts at the hash modulo the slot count. The search walks forward to the
      // end, then wraps from slot 0 up to the start.
      int start = (int)(hash % m_objects.Count);
      int invalidEntry = -1;
      // look for a matching entry
      for (int iter = start, size = m_objects.Count; iter < size; ++iter)
      {
        if (m_objects[iter] != null)
        {
          T oldObject;
          if (!m_objects[iter].obj.TryGetTarget(out oldObject))
          {
            // Only the first dead slot is remembered. The probe continues in case a live equal
            // entry lies further on.
            if (invalidEntry == -1)
              invalidEntry = iter;
          }
          else if (m_objects[iter].hashValue == hash
              && obj.isEqualForAcceleratorHashing(oldObject))
          {
            return oldObject;
          }
        }
        else
        {
          // Insert the object inside oldObjects[iter] 
          if (invalidEntry != -1)
          {
            m_objects[invalidEntry].hashValue = hash;
            m_objects[invalidEntry].obj.SetTarget(obj);
            return obj;
          }
          // A brand-new slot is the only case that increments the count.
          m_objects[iter] = new HashEntry(hash, obj);
          ++m_count;
          return obj;
        }
      }
      // wrap around to see if we might match and reuse an entry we missed at the beginning
      for (int iter = 0; iter < start; ++iter)
      {
        if (m_objects[iter] != null)
        {
          T oldObject;
          if (!m_objects[iter].obj.TryGetTarget(out oldObject))
          {
            if (invalidEntry == -1)
              invalidEntry = iter;
          }
          else if (m_objects[iter].hashValue == hash && obj.isEqualForAcceleratorHashing(oldObject))
          {
            return oldObject;
          }
        }
        else
        {
          // Insert the object inside oldObjects[iter] 
          if (invalidEntry != -1)
          {
            m_objects[invalidEntry].hashValue = hash;
            m_objects[invalidEntry].obj.SetTarget(obj);
            return obj;
          }
          m_objects[iter] = new HashEntry(hash, obj);
          ++m_count;
          return obj;
        }
      }
      //WE SHOULD NEVER REACH HERE
      throw new Exception("Should not happen");
    }
  }
}
