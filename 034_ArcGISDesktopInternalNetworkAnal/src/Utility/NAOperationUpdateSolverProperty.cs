/*
 * Captures the project, map and analysis layer IDs from the current analysis context at
 * construction, along with the property type and value. It builds the undo-stack name from these.
 * DoAsync asks the module to set the property on those layers and stores the operation ID it
 * returns. UndoAsync and RedoAsync pass that ID back, with true meaning undo and false meaning
 * redo. So DoAsync must finish before either of them; until then they send -1.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Sets one solver property on the analysis layers of the context as an operation of their map;
  /// the native service keeps what it changed under the operation ID it hands back, by which the
  /// change is undone and redone.
  /// </summary>
  internal sealed class NAOperationUpdateSolverProperty : Operation
  {
    private readonly int _projectID;
    private readonly int _mapID;
    private readonly int[] _layerIDs;
    private readonly NAPropertyType _naPropertyType;
    private readonly object _value;
    /// <summary>
    /// The value stays -1 until DoAsync stores the ID returned by the module.
    /// </summary>
    private int _operationID = -1;

    internal NAOperationUpdateSolverProperty(NAPropertyType naPropertyType, object value, string displayValue)
    {
      // The context is read only here. Later changes of selection or map do not affect this
      // operation.
      AnalysisContext.Current.QueryContextData(out var project, out var map, out var naLayerIdentifiers, out _, out _);
      var nalids = naLayerIdentifiers?.ToArray() ?? [];
      Map = map;
      _projectID = project?.GetID() ?? -1;
      _mapID = (map as IInternalMap)?.ID ?? -1;
      _layerIDs = nalids.Select(nalid => nalid.LayerID).ToArray();
      _naPropertyType = naPropertyType;
      _value = value;
      // Exactly one layer gives its qualified name. Zero or several layers give the
      // multiple-layers text.
      string layerInfo = nalids.Length == 1 ? nalids[0].QualifiedName : OperationsRes.Operation_Multiple_Layers;
      Name = string.Format(OperationsRes.Operation_Name_Format3ArgPropertyTypeAndValueAndLayerInfo, naPropertyType, displayValue, layerInfo);
    }

    /// <summary>
    /// This is the context's map at construction time, and it may be null.
    /// </summary>
    internal Map Map { get; }

    public override string Name { get; }

    public override string Category => OperationsRes.Operation_Category_NetworkAnalyst;

    protected override async Task DoAsync()
      => _operationID = await NetworkAnalysisTransportationModule.DoSetSolverPropertyOperationAsync(_projectID, _mapID, _layerIDs, _naPropertyType, _value, null);

    protected override Task UndoAsync() => NetworkAnalysisTransportationModule.UndoRedoSetSolverPropertyOperationAsync(_operationID, true, null);

    protected override Task RedoAsync() => NetworkAnalysisTransportationModule.UndoRedoSetSolverPropertyOperationAsync(_operationID, false, null);
  }
}
