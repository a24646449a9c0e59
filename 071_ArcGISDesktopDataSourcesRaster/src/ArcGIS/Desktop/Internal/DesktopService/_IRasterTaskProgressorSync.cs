using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The progress sink that the raster service's file transfer reports to. The engine's
  /// declaration of this interface is not in the first commit; no file calls a member of it and its
  /// implementers (the hosted imagery summary page) implement none, so it is declared empty.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface _IRasterTaskProgressorSync
  {
  }
}
