using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal partial class ReportViewInternal
  {
    /// <summary>Zooms the view to the report's active section (nothing without one).</summary>
    internal Task ZoomToActiveSection() => QueuedTask.Run(() =>
    {
      var section = Report?.ActiveSection;
      if (section != null)
        ToLayoutView()?.ZoomToElement(section);
    });
  }
}
