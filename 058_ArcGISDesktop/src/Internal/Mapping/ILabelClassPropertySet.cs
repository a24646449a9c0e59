using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Method order here defines the COM vtable; keep it in step with the native declaration.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [ComImport]
  [Guid("C1F834CD-96F9-4D56-808B-F77C0FFEDFF2")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)] //CustomMarshaler interfaces must be declared as IUnknown
  public interface ILabelClassPropertySet
  {
#pragma warning disable CA1707, CS1591
    /// <summary>
    /// Number of key/value pairs; valid indexes for GetKeyValue run from zero to Count minus one.
    /// </summary>
    int Count();

    // Layer interfaces support enumerating through properties as an array of key/value pairs.
    void GetKeyValue(int p, out LabelClassProperty key, out object value);

    // If the value is never set must support returning (out) a NULL variant.
    object GetValue(LabelClassProperty Key);

    /// <summary>
    /// Lets a caller tell an absent key apart from one whose value is a NULL variant.
    /// </summary>
    bool ContainsKey(LabelClassProperty key);
  }

}
