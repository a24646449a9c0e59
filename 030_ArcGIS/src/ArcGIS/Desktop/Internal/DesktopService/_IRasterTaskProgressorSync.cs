using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The progress sink that this part's declaration of the raster service's file transfer takes
  /// (each part declares the engine's interop interfaces it uses for itself). No file calls a
  /// member of it, so it is declared empty.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface _IRasterTaskProgressorSync
  {
  }
}
