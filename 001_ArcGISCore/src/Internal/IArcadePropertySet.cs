using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// Represents an Arcade Dictionary object. Should be accessed through the static wrapped methods in ArcGIS.Core.Arcade.Arcade.
  /// </summary>
  [ComImport()]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("D670194B-AA31-4F82-8576-56D124EB0169")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IArcadePropertySet
  {
    /// <summary>
    /// Count of the properties
    /// </summary>
    /// <returns>Count of properties in the set</returns>
    Int32 Count();

    /// <summary>
    /// Returns the value for a given key
    /// </summary>
    /// <param name="p">Index</param>
    /// <param name="key">Key at given index</param>
    /// <param name="value">Value at given index</param>
    void GetKeyValue(Int32 p, [MarshalAs(UnmanagedType.BStr)] out String key, out Object value);

    /// <summary>
    /// Returns the value for a given key
    /// </summary>
    /// <param name="Key">The 'key' of the property</param>
    /// <returns>The value of the property</returns>
		Object GetValue(String Key);

    /// <summary>
    /// Returns if the given key exists in the property set
    /// </summary>
    /// <param name="key">Key to test for</param>
    /// <returns>True if the key exists, false otherwise</returns>
		Boolean ContainsKey(String key);

    /// <summary>
    /// Adds a key-value pair to the property set
    /// </summary>
    /// <param name="key">Key to add</param>
    /// <param name="value">Value to add with the given key</param>
    void AddKeyValue(String key, Object value);

    /// <summary>
    /// Adds or replaces a key-value pair in the property set
    /// </summary>
    /// <param name="key">Key to add or replace</param>
    /// <param name="value">Value to add or replace with the given key</param>
    void SetValue(String key, Object value);

    /// <summary>
    /// Removes a key value pair from the property set by key
    /// </summary>
    /// <param name="key">Key of the key value pair to remove from the property set</param>
    void RemoveKey(String key);
  }
}
