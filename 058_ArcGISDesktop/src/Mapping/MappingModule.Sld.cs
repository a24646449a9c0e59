using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The symbol level drawing changes of the symbology pane's operations: each is handed to the renderer
  /// service on the worker thread, which reports back through the operation's callback.
  /// </summary>
  internal sealed partial class MappingModule
  {
    /// <summary>Turns symbol level drawing on for a group layer; the paths and layer definitions match by index.</summary>
    internal static Task EnableSldGroupLayer(int repositoryID, string mapPath, string layerPath, string[] updatedLayerPaths,
      string[] updatedLayerXmls, string viewModelRefreshID, ISldUIOperationCallback callback, Progressor progressor) =>
      QueuedTask.Run(() => Current.RendererService.EnableSldGroupLayer(repositoryID, mapPath, layerPath, updatedLayerPaths,
        MakePayloads(updatedLayerXmls), viewModelRefreshID, callback), progressor);

    /// <summary>Sets the group layer's symbol level drawing flag and writes its sublayers' definitions.</summary>
    internal static Task UpdateUseSymbolLayerDrawingWithSublayers(int repositoryID, string mapPath, string layerPath, bool useSymbolLayerDrawing,
      string[] subLayerPaths, string[] subLayerXmls, string viewModelRefreshID, ISldUIOperationCallback callback, Progressor progressor) =>
      QueuedTask.Run(() => Current.RendererService.UpdateUseSldWithSubLayers(repositoryID, mapPath, layerPath, useSymbolLayerDrawing,
        subLayerPaths, MakePayloads(subLayerXmls), viewModelRefreshID, callback), progressor);

    internal static Task SldGroupRenamed(int repositoryID, string mapPath, string layerPath, ISldGroupInfoArgs renamedGroup,
      string viewModelRefreshID, ISldUIOperationCallback callback, Progressor progressor) =>
      QueuedTask.Run(() => Current.RendererService.SldGroupRenamed(repositoryID, mapPath, layerPath, renamedGroup, viewModelRefreshID, callback), progressor);

    internal static Task SldMoveLayersToNewGroup(int repositoryID, string mapPath, string layerPath, ISldGroupInfoArgs[] groups,
      string newGroupName, int newGroupIndex, string viewModelRefreshID, ISldUIOperationCallback callback, Progressor progressor) =>
      QueuedTask.Run(() => Current.RendererService.SldMoveLayersToNewGroup(repositoryID, mapPath, layerPath, groups, newGroupName, newGroupIndex,
        viewModelRefreshID, callback), progressor);

    internal static Task SldMoveGroup(int repositoryID, string mapPath, string layerPath, string nameOfGroupToMove, int insertIndex,
      bool advancedView, string viewModelRefreshID, ISldUIOperationCallback callback, Progressor progressor) =>
      QueuedTask.Run(() => Current.RendererService.SldMoveGroup(repositoryID, mapPath, layerPath, nameOfGroupToMove, insertIndex, advancedView,
        viewModelRefreshID, callback), progressor);

    /// <summary>Sets the draw type of a feature layer's symbol level drawing group (at its index in the basic view).</summary>
    internal static Task SldUpdateGroupDrawTypeFeatureLayer(int repositoryID, string mapPath, string layerPath, int groupIndex,
      SldGroupDrawType updatedDrawType, string viewModelRefreshID, ISldUIOperationCallback callback = null, Progressor progressor = null) =>
      QueuedTask.Run(() => Current.RendererService.SldUpdateGroupDrawTypeFeatureLayer(repositoryID, mapPath, layerPath, groupIndex, updatedDrawType,
        viewModelRefreshID, callback), progressor ?? Progressor.None);

    /// <summary>Sets the draw type of a group layer's symbol level drawing group (at its index in the basic view).</summary>
    internal static Task SldUpdateGroupDrawTypeGroupLayer(int repositoryID, string mapPath, string layerPath, int groupIndex, MapType mapType,
      SldGroupDrawType updatedDrawType, string viewModelRefreshID, ISldUIOperationCallback callback = null, Progressor progressor = null) =>
      QueuedTask.Run(() => Current.RendererService.SldUpdateGroupDrawTypeGroupLayer(repositoryID, mapPath, layerPath, groupIndex, mapType,
        updatedDrawType, viewModelRefreshID, callback), progressor ?? Progressor.None);
  }
}
