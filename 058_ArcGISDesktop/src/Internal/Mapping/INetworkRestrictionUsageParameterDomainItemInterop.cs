/*
 * Declares a read-only COM interface for one restriction-parameter domain item. It has getters
 * only, so callers can inspect an item through it but cannot change it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping
{
  [ComImport]
  [Guid("58168D2B-7D95-479E-89AA-C7F12782D7DD")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface INetworkRestrictionUsageParameterDomainItemInterop
  {
    double GetValue();
    string GetGPKeyword();
    string GetServerKeyword();
    NetworkRestrictionUsageParameterDomainOrientation GetOrientation();
    NetworkRestrictionUsageParameterDomainLevel GetLevel();
  }
}
