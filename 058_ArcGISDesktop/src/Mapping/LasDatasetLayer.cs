using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Internal.Framework.StateManagement;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that draws the points of a LAS dataset. Through IInternalLasDatasetLayer the scene layer package wizard
  /// and the LAS point selection tools see it: the pane states of its file kind, whether its points are selectable,
  /// and the classification of its selected points by the engine.
  /// </summary>
  public class LasDatasetLayer : SurfaceLayer, IInternalLasDatasetLayer
  {
    internal LasDatasetLayer() { }

    /// <summary>The LAS dataset the layer draws, as the engine opens it; null when it has none (worker thread).</summary>
    public LasDataset GetLasDataset()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      IntPtr handle = MappingModule.Current.Analyst3DLayerService.GetLasDataset(ProjectID, URI);
      return global::ArcGIS.Core.Internal.Interop.CreateWrapperOnDataHandle<LasDataset>(handle);
    }

    /// <summary>
    /// All three file-type states are cleared first, so at most one is active afterwards: the one of the extension of
    /// the dataset its standard data connection names (.lasd, .las, .zlas); another connection leaves all three off.
    /// </summary>
    bool IInternalLasDatasetLayer.OnRebuildPaneState(State state)
    {
      state.Deactivate("esri_analyst3D_lasFileSelectedState");
      state.Deactivate("esri_analyst3D_zlasFileSelectedState");
      state.Deactivate("esri_analyst3D_lasdFileSelectedState");
      if (((IInternalMapMember)this).DataConnection is CIMStandardDataConnection connection)
      {
        string extension = System.IO.Path.GetExtension(connection.Dataset);
        if (string.Compare(extension, ".lasd", true) == 0)
          state.Activate("esri_analyst3D_lasdFileSelectedState");
        else if (string.Compare(extension, ".las", true) == 0)
          state.Activate("esri_analyst3D_lasFileSelectedState");
        else if (string.Compare(extension, ".zlas", true) == 0)
          state.Activate("esri_analyst3D_zlasFileSelectedState");
      }
      return true;
    }

    /// <summary>Makes the layer's points selectable or not in the engine, which then reports the change.</summary>
    void IInternalLasDatasetLayer.SetSelectable(bool isSelectable) => SetProperty(LayerProperty.Selectability, isSelectable);

    /// <summary>Whether the layer's points are selectable, as the engine last reported it (selectable until it has).</summary>
    bool IInternalLasDatasetLayer.GetIsSelectable() => GetProperty(LayerProperty.Selectability) is not object value || Convert.ToBoolean(value);

    /// <summary>Whether the description is valid and asks for an edit (a class code or a flag to set or clear).</summary>
    bool IInternalLasDatasetLayer.CanClassifyLasPoints(LasPointClassificationDescription editDescription) =>
      editDescription != null && editDescription.IsValid() && editDescription.HasEditToPerform();

    /// <summary>
    /// The engine gives the layer's selected points the description's class code and flags (worker thread); unless
    /// keepSelection, the selection is cleared after. False when the description asks for nothing or the engine fails.
    /// </summary>
    bool IInternalLasDatasetLayer.ClassifyLasPoints(LasPointClassificationDescription editDescription, bool keepSelection)
    {
      if (!((IInternalLasDatasetLayer)this).CanClassifyLasPoints(editDescription))
        return false;
      long errorCode = 0;
      RunInQuerySession((service, session) =>
      {
        MappingModule.Current.Analyst3DLayerService.ApplyLasPointEdits(ProjectID, Map?.URI, URI, service.GetSelectionExIIDNode(session, ID),
          (int)editDescription.WithheldPoints, (int)editDescription.KeyPoints, (int)editDescription.SyntheticPoints, (int)editDescription.OverlapPoints,
          editDescription.ClassCode, out errorCode, out _);
        if (errorCode == 0 && !keepSelection)
          service.ClearSelectionEx(session, ID);
      });
      return errorCode == 0;
    }
  }

  /// <summary>
  /// The class the mapping module makes for a CIMLASDatasetLayer (it finds a layer's class by its CIM type
  /// without the CIM prefix).
  /// </summary>
  internal sealed class LASDatasetLayer : LasDatasetLayer
  {
    private LASDatasetLayer() { }
  }
}
