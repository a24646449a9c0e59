/*
 * Declares a COM interface for one attribute parameter through getter and setter pairs, whose
 * declared order fixes the vtable layout.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [ComImport]
  [Guid("953A79A2-A1BB-4C3D-9277-C4A1D3C483ED")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface INetworkAttributeParameterInterop
  {
    string GetName();
    void SetName(string name);
    NetworkAttributeParameterInteropUsageType GetUsageType();
    void SetUsageType(NetworkAttributeParameterInteropUsageType usage);
    int GetVarType();
    void SetVarType(int varType);
    /// <summary>
    /// The default value travels as an untyped object, separate from the int returned by
    /// GetVarType.
    /// </summary>
    object GetDefaultValue();
    void SetDefaultValue(object value);
  }
}
