/*
 * Scans the event's parallel LinkCharts and Properties lists by index for the first chart whose
 * URI matches exactly and whose paired property equals the hint; a blank URI or no match returns
 * null.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;

namespace ArcGIS.Desktop.Intelligence.Helpers;

internal static class ExtensionsForLinkChartPropertiesChangedEventArgs
{
  internal static LinkChart GetLinkChartWithHint(this LinkChartPropertiesChangedEventArgs args, string uri, LinkChartProperty linkChartProperty)
  {
    if (string.IsNullOrWhiteSpace(uri))
      return null;

    for (int i = 0; i < args.Properties.Count; i++)
    {
      if (args.LinkCharts[i].URI.Equals(uri) && linkChartProperty.Equals(args.Properties[i]))
        return args.LinkCharts[i];
    }

    return null;
  }
}
