/*
 * Declares a COM interface that exposes a network attribute through paired getter and setter
 * methods rather than properties, and their declared order fixes the vtable slots.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [ComImport]
  [Guid("D5866255-4C2D-411B-BD7E-E1EFEC98D06F")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface INetworkAttributeInterop
  {
    string GetName();
    void SetName(string name);
    NetworkAttributeInteropUsageType GetUsageType();
    void SetUsageType(NetworkAttributeInteropUsageType usage);
    NetworkAttributeInteropUnits GetUnits();
    void SetUnits(NetworkAttributeInteropUnits units);
    bool GetIsNonAdjustableTemporal();
    void SetIsNonAdjustableTemporal(bool isNonAdjustableTemporal);
    /// <summary>
    /// Parameters can only be read here, because this interface has no matching setter.
    /// </summary>
    INetworkAttributeParameterInterop[] GetParameters();
  }
}
