/*
 * Declares a COM interface, bound in vtable declaration order, that exposes a TIN dataset's
 * location as a BSTR and its minimum and maximum X, Y and Z values as separate getter and setter
 * pairs.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Analyst3DDataset
{
  [ComImport, Guid("12B1AE37-89BB-4276-9755-D4820BAFB684"),
  InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
  EditorBrowsableAttribute(EditorBrowsableState.Never)]
  internal interface ITinDatasetInterop
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetLocation();

    void SetLocation(string location);

    double GetMaxX();
    void SetMaxX(double maxX);

    double GetMinX();
    void SetMinX(double minX);

    double GetMaxY();
    void SetMaxY(double maxZ);

    double GetMinY();
    void SetMinY(double minY);

    double GetMaxZ();
    void SetMaxZ(double maxY);

    double GetMinZ();
    void SetMinZ(double minZ);
  };
}
