using System;
using System.Collections;
using System.Collections.Generic;
using com.esri.collections;

namespace com.esri.util
{
  /// <summary>
  /// Similar to Optional in Java 8.
  /// 
  /// A lot of C# code uses nulls for "not present" values (e.g. something that's undefined, like get first face when
  /// there are faces).
  /// I prefer Optional since it's harder to make mistakes like null pointer exceptions since before you call get
  /// the compiler or run time complains.
  /// </summary>
  sealed class Optional<T> where T : class
  {
    private readonly T value;
    internal Optional(ICollection<T> c)
    {
      // An empty collection leaves the value null, so IsPresent is false; only the first element
      // is kept.
      if (c.Count > 0)
        value = CollectionUtilities.GetFirst(c);
    }

    /// <summary>
    /// A null first element also reads as absent, since presence is tested by null alone.
    /// </summary>
    internal bool IsPresent => value != null; // same as isNotEmpty
    /// <summary>
    /// Throws rather than returning null, so callers must check IsPresent first.
    /// </summary>
    internal T Value => (value == null) ? throw new ArgumentException("No value present") : value;
  }
}
