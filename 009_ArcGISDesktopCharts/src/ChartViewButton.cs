/*
 * Supplies chart table-of-contents views to the base view button: it builds one for a given map
 * and recognizes existing ones by type.
 */
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Charts
{
  internal sealed class ChartViewButton : ViewButton
  {
    protected override TOCView CreateView(Map map)
    {
      return new ChartTOCView(map);
    }

    protected override bool IsCorrectView(TOCView view)
    {
      // Only the type is checked, so any ChartTOCView matches, whichever map it was created for.
      return view is ChartTOCView;
    }
  }
}
