/*
 * Declares a COM interface for one travel-mode parameter value that names an attribute and a
 * parameter, with the value itself marshaled as an untyped object.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [ComImport]
  [Guid("405F4751-20EF-4204-84EE-19B438DA34D8")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface INetworkTravelModeParameterValueInterop
  {
    string GetAttributeName();
    void SetAttributeName(string name);
    string GetParameterName();
    void SetParameterName(string name);
    object GetValue();
    void SetValue(object value);
  }
}
