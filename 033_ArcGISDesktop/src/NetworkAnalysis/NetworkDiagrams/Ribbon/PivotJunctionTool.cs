/*
 * Sets up the flag tool for pivot junctions. The constructor only assigns inherited
 * DiagramFlagTool fields: the SelectPivot cursor, the tool title, the progress, cancel and error
 * messages, and the PivotJunction flag type the base uses.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  using ArcGIS.Core.Data.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
  
  internal sealed class PivotJunctionTool : DiagramFlagTool
  {
    public PivotJunctionTool() : base()
    {
      _cursor = DiagramFlagTool.GetCursor("/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectPivot.cur");
      _toolTitle = Resources.SetPivotJunctionTitle;
      _progressMessageOp = Resources.ProgessSettingPivotJunction;
      _cancelMessageOp = Resources.CancelSetPivotJunction;
      _errorMessageOp = Resources.ErrorSetPivotJunction;
      _flagType = NetworkDiagramFlagType.PivotJunction;
    }

  }
}
