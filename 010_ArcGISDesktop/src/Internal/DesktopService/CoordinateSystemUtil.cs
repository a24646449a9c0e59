namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>
  /// The value parsers under the name that the coordinate system editor's rows use; they are
  /// ArcGIS.Desktop.Internal.Core.CoordinateSystemUtil's.
  /// </summary>
  internal static class CoordinateSystemUtil
  {
    internal static string ParseString(object src) => ArcGIS.Desktop.Internal.Core.CoordinateSystemUtil.ParseString(src);
    internal static double ParseDouble(object src) => ArcGIS.Desktop.Internal.Core.CoordinateSystemUtil.ParseDouble(src);
  }
}

// The rows' files name this namespace; the member they take from it (ToDouble) is CSFieldDouble's own.
namespace DTExtensions
{
}
