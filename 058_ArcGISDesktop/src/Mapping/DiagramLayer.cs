using System;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that draws a network diagram; the network diagrams part tells it whether the diagram
  /// is consistent with its network.
  /// </summary>
  public sealed class DiagramLayer : CompositeLayer, IInternalDiagramLayer
  {
    private DiagramLayerConsistencyState _consistencyState = DiagramLayerConsistencyState.Unknown;
    private bool _layersConsistencyChecked;

    internal DiagramLayer() { }

    /// <summary>Whether the diagram is up to date with its network, as last checked.</summary>
    public DiagramLayerConsistencyState ConsistencyState => _consistencyState;

    /// <summary>The network diagram the layer draws, as the engine opened it.</summary>
    public NetworkDiagram GetNetworkDiagram()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IntPtr handle = MappingModule.Current.DiagramLayerService.GetDiagramHandle(ProjectID, URI);
      return handle == IntPtr.Zero ? null : new NetworkDiagram(handle);
    }

    void IInternalDiagramLayer.SetConsistencyState(DiagramLayerConsistencyState consistencyState)
    {
      _consistencyState = consistencyState;
      NotifyPropertyChanged(nameof(ConsistencyState));
    }

    void IInternalDiagramLayer.SetLayersConsistencyChecked(bool layersConsistencyChecked) => _layersConsistencyChecked = layersConsistencyChecked;

    bool IInternalDiagramLayer.IsLayersConsistencyChecked() => _layersConsistencyChecked;
  }
}
