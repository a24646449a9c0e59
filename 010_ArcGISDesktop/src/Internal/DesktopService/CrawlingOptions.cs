using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The options of the engine's crawl of an item's children or mosaics, passed to it by reference
  /// (declaration of the engine's type; the core module sets none of its options).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [StructLayout(LayoutKind.Sequential)]
  public struct CrawlingOptions
  {
  }
}
