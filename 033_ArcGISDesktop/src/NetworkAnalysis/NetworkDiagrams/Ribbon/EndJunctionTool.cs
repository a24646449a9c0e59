/*
 * Sets up the flag tool for end junctions. Its constructor sets the inherited fields: the
 * SelectEnd cursor, the title, the progress, cancel and error texts, and the EndJunction flag type
 * that the DiagramFlagTool base acts on.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  using ArcGIS.Core.Data.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
 
  internal sealed class EndJunctionTool : DiagramFlagTool
  {
    public EndJunctionTool() : base()
    {
      _cursor = DiagramFlagTool.GetCursor("/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectEnd.cur");
      _toolTitle = Resources.SetEndJunctionTitle;
      _progressMessageOp = Resources.ProgessSettingEndJunction;
      _cancelMessageOp = Resources.CancelSetEndJunction;
      _errorMessageOp = Resources.ErrorSetEndJunction;
      _flagType = NetworkDiagramFlagType.EndJunction;
    }

  }
}
