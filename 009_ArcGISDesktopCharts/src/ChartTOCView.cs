using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

// Written for this repo from its callers (the first commit lacks it): the contents view that the
// chart view button applies, listing the map's layers and tables (their charts come under them
// through ChartTOCLoader).
namespace ArcGIS.Desktop.Charts
{
  internal class ChartTOCView : TOCView
  {
    public ChartTOCView(Map map)
      : base(map)
    {
    }
  }
}
