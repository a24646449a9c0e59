using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The timeline service's callbacks to the mapping module; the module implements it so that it
  /// can be advised of the service as of the other engine services. No call of it is made yet.
  /// </summary>
  [ComImport]
  [Guid("7C2E4F1A-9B3D-4E6A-8F0B-2D5C6A7E9B13")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  interface ITimelineSync
  {
  }
}
