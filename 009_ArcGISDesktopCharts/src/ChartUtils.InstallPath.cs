using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>The application's install folder, under which the charts' resources lie (Resources\Charts\&lt;culture&gt;).</summary>
    internal static string InstallPath => FrameworkApplication.InstallPath;
  }
}
