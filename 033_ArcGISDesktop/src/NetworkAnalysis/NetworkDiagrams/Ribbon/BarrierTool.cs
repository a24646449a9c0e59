/*
 * Sets up the map tool that places barrier flags on a diagram. The constructor only fills fields
 * inherited from DiagramFlagTool: the SelectBarrier cursor, the tool title, the progress, cancel
 * and error messages, and the flag type the base tool applies.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.Ribbon
{
  using ArcGIS.Core.Data.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
  using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
  
  internal sealed class BarrierTool : DiagramFlagTool
  {
    public BarrierTool() : base()
    {
      _cursor = DiagramFlagTool.GetCursor("/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectBarrier.cur");
      _toolTitle = Resources.SetBarrierTitle;
      _progressMessageOp = Resources.ProgessSettingBarriers;
      _cancelMessageOp = Resources.CancelBarriers;
      _errorMessageOp = Resources.ErrorSetBarrier;
      _flagType = NetworkDiagramFlagType.Barrier;
    }

  }
}
