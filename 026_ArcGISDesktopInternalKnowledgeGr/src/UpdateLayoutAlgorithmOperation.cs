using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The switch of a link chart's layout algorithm when a layout is applied: done before the
  /// geometry is written, taken back (the original algorithm) when the apply fails or is undone,
  /// and done again on redo.
  /// </summary>
  public class UpdateLayoutAlgorithmOperation
  {
    private readonly KnowledgeGraphLayer _knowledgeGraphLayer;
    private readonly KnowledgeLinkChartLayoutAlgorithm _originalLayout;
    private readonly KnowledgeLinkChartLayoutAlgorithm _newLayout;

    public UpdateLayoutAlgorithmOperation(KnowledgeGraphLayer knowledgeGraphLayer, KnowledgeLinkChartLayoutAlgorithm originalLayout,
      KnowledgeLinkChartLayoutAlgorithm newLayout)
    {
      _knowledgeGraphLayer = knowledgeGraphLayer;
      _originalLayout = originalLayout;
      _newLayout = newLayout;
    }

    private void SetAlgorithm(KnowledgeLinkChartLayoutAlgorithm algorithm)
    {
      var linkChart = KnowledgeGraphModule.GetLinkChart(_knowledgeGraphLayer);
      if (linkChart != null)
        linkChart.ActiveLayout.Algorithm = algorithm;
    }

    public void InternalDo() => SetAlgorithm(_newLayout);

    public Task InternalRedoAsync() => QueuedTask.Run(() => SetAlgorithm(_newLayout));

    public Task InternalUndoAsync() => QueuedTask.Run(() => SetAlgorithm(_originalLayout));
  }
}
