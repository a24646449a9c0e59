/*
 * Builds an undoable map operation that switches the label classes and label visibility of an
 * analysis layer's feature sublayers. CreateAndApplyOperationAsync runs the constructor on the
 * MCT. The constructor asks the native service for parallel per-class-type arrays of current and
 * reset label-class XML and visibilities. It keeps only entries whose class type resolves to a
 * feature sublayer. DoAsync applies the reset states and UndoAsync the current ones, both through
 * the shared static ApplyAsync.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using InternalNAClassType = ArcGIS.Desktop.Internal.Mapping.NAClassType;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Resets the label classes (and label visibility) of an analysis layer's sublayers to the ones the
  /// native service generates for them, as one operation of the layer's map; undo puts back the
  /// label classes each sublayer had.
  /// </summary>
  internal sealed class UpdateNALayerLabelClassCollectionsOperation : Operation
  {
    /// <summary>
    /// Each entry holds a sublayer's current label classes and visibility, which UndoAsync
    /// restores.
    /// </summary>
    private readonly List<(FeatureLayer Layer, string LabelClassesXml, bool Visible)> _before = [];
    /// <summary>
    /// Each entry holds the generated label classes and visibility that DoAsync applies. It has the
    /// same order as _before.
    /// </summary>
    private readonly List<(FeatureLayer Layer, string LabelClassesXml, bool Visible)> _after = [];

    private UpdateNALayerLabelClassCollectionsOperation(NetworkAnalystLayer naLayer)
    {
      Name = string.Format(OperationsRes.Operation_NAUpdateLabelClassCollections_Format1ArgLayerName, naLayer.Name);
      int projectID = Project.Current?.GetID() ?? -1;
      int mapID = (naLayer.Map as IInternalMap)?.ID ?? -1;
      int layerID = ((IInternalMapMember)naLayer).ID;
      NetworkAnalysisTransportationModule.Singleton.NativeService.QueryResetNALabelClassCollections(projectID, mapID, layerID,
        out var classTypes, out var currentXmls, out var resetXmls, out var currentVisibilities, out var resetVisibilities);
      // A null classTypes gives no entries. The other four arrays are read at the same index.
      for (int i = 0; i < (classTypes?.Length ?? 0); i++)
      {
        // A sublayer that is missing or not a FeatureLayer is skipped for both lists together, so
        // the two lists never drift apart.
        if (!(((IInternalNetworkAnalystLayer)naLayer).FindSubDataLayer((InternalNAClassType)classTypes[i]) is FeatureLayer subLayer))
          continue;
        _before.Add((subLayer, currentXmls[i], currentVisibilities[i]));
        _after.Add((subLayer, resetXmls[i], resetVisibilities[i]));
      }
    }

    public override string Name { get; }

    public override string Category => OperationsRes.Operation_Category_NetworkAnalyst;

    /// <summary>Queries the label classes on the MCT and runs the operation on the layer's map.</summary>
    internal static async Task CreateAndApplyOperationAsync(NetworkAnalystLayer naLayer)
    {
      var operation = await QueuedTask.Run(() => new UpdateNALayerLabelClassCollectionsOperation(naLayer));
      await naLayer.Map.OperationManager.DoAsync(operation);
    }

    /// <summary>
    /// Empty XML, or a definition that is not a CIMFeatureLayer, leaves the label classes
    /// unchanged. Label visibility is set for every entry regardless.
    /// </summary>
    private static Task ApplyAsync(List<(FeatureLayer Layer, string LabelClassesXml, bool Visible)> states)
      => QueuedTask.Run(() =>
      {
        foreach (var (layer, labelClassesXml, visible) in states)
        {
          if (!string.IsNullOrEmpty(labelClassesXml) && layer.GetDefinition() is CIMFeatureLayer definition)
          {
            // The whole label class array is replaced. The change takes effect only when
            // SetDefinition writes the definition back on the next line.
            definition.LabelClasses = XmlUtil.DeserializeCIMArray<CIMLabelClass>(labelClassesXml);
            layer.SetDefinition(definition);
          }
          layer.SetLabelVisibility(visible);
        }
      });

    protected override Task DoAsync() => ApplyAsync(_after);

    protected override Task UndoAsync() => ApplyAsync(_before);
  }
}
