using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal partial class ReportViewInternal
  {
    /// <summary>The report section selected in the view (the first selected element that is a section), or null.</summary>
    internal ArcGIS.Desktop.Reports.ReportSectionElement ReportDocViewSelectedSection =>
      Layout?.GetSelectedElements()?.OfType<ArcGIS.Desktop.Reports.ReportSectionElement>().FirstOrDefault();

    /// <summary>Zooms the view to the report's active section (nothing without one).</summary>
    internal Task ZoomToActiveSection() => QueuedTask.Run(() =>
    {
      var section = Report?.ActiveSection;
      if (section != null)
        ToLayoutView()?.ZoomToElement(section);
    });
  }
}
