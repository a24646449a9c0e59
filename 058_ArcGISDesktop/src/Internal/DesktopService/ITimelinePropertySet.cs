using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The engine's property set of a timeline held by a map; a layer's property set hands these on
  /// (see ILayerPropertySet.GetTimelines). Declaration of the native interface only.
  /// </summary>
  [ComImport]
  [Guid("6C1D5E0B-3F4A-4E57-9A2B-7D8E1F0C2B34")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface ITimelinePropertySet
  {
  }
}
