/*
 * Exposes a map property set through a raw COM interface: entries are read by position through
 * GetKeyValue, with Count giving how many there are, or by key through GetValue, with ContainsKey
 * checking that a key exists.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Mapping
{
  // Use COM raw interface to simplify the converting task
  [ComImport]
  [Guid("B5E5F8D7-87B9-4A96-B234-BCB375656004")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IMapPropertySet
  {
    int Count();
    void GetKeyValue(int p, out MapProperty key, out Object value);
    Object GetValue(MapProperty Key);
    bool ContainsKey(MapProperty key);
  }
}
