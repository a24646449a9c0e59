/*
 * Declares a COM interface that returns a placemark's graphic kind as a KMLGraphicType, marshaled
 * as a 32-bit integer.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("E4A6EF45-3958-4990-A15B-3113D8CBF98C")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IKMLPlacemark
  {
    KMLGraphicType GetGraphicType();
  }
}
