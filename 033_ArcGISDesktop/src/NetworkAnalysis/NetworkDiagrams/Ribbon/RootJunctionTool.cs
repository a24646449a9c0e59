/*
 * Sets up the flag tool for root junctions. The constructor fills the inherited DiagramFlagTool
 * fields: the SelectRoot cursor, the title, the progress, cancel and error messages, and the
 * RootJunction flag type that the base tool applies.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  using ArcGIS.Core.Data.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
  
  internal sealed class RootJunctionTool : DiagramFlagTool
  {
    public RootJunctionTool() : base()
    {
      _cursor = DiagramFlagTool.GetCursor("/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectRoot.cur");
      _toolTitle = Resources.SetRootJunctionTitle;
      _progressMessageOp = Resources.ProgessSettingRootJunction;
      _cancelMessageOp = Resources.CancelSetRootJunction;
      _errorMessageOp = Resources.ErrorSetRootJunction;
      _flagType = NetworkDiagramFlagType.RootJunction;
    }

  }
}
