using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal partial class LabelAppearancePanelSection
  {
    /// <summary>The grid line labels the grid zone designators (which have a section of their own).</summary>
    private static bool IsGZDLabelComponent(CIMGridLine line) => line is CIMGZDLabelGridLine;
  }
}
