/*
 * Keeps a list of parent features, each holding the associations picked for it, and drives the map
 * tools that fill that list. The six Is...ToolActive toggles all go through SetActiveTool, which
 * keeps a single active tool id and makes it the application's current tool. The tools call
 * FillParentSelection to replace the parents and AddChildren to add children to
 * SelectedParentFeature, so a parent must be selected before children can be added. Reset clears
 * the parents, their children and the messages. The map actions flash, pan, select or open the
 * table for one feature in the active map view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Table;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  /// <summary>
  /// The associations pane ("esri_networkanalysis_utility_ModifyAssociationsPane"): the parent
  /// features picked with the parent tool, each holding the associations picked for it with the
  /// container, content, connection, structure and attachment tools. It replaces
  /// OldModifyAssociationsViewModel, whose tool ids and property name helpers it keeps.
  /// </summary>
  internal class ModifyAssociationsViewModel : ModifyPane
  {
    /// <summary>
    /// Each id is stored in _activeToolID and passed to SetCurrentToolAsync. Because _activeToolID
    /// holds one id, at most one of these tools counts as active at a time.
    /// </summary>
    internal const string ParentToolID = "esri_networkanalysis_utility_associations_SelectParentTool";
    internal const string ContainerToolID = "esri_networkanalysis_utility_associations_SelectContainersTool";
    internal const string ContentToolID = "esri_networkanalysis_utility_associations_SelectContentTool";
    internal const string JunctionJunctionConnectionToolID = "esri_networkanalysis_utility_associations_SelectJunctionJunctionConnectionsTool";
    internal const string JunctionEdgeConnectionToolID = "esri_networkanalysis_utility_associations_SelectJunctionEdgeConnectionsTool";
    internal const string StructureToolID = "esri_networkanalysis_utility_associations_SelectStructuresTool";
    internal const string AttachmentToolID = "esri_networkanalysis_utility_associations_SelectAttachmentsTool";

    private AssociationFeatureViewModel _selectedParentFeature;
    /// <summary>
    /// An empty id means no pane tool is active, and SetActiveTool then switches the application to
    /// the explore tool.
    /// </summary>
    private string _activeToolID = string.Empty;
    /// <summary>
    /// These three flags are set only by FillParentSelection, and PromoteSelection passes them back
    /// in, so a promoted feature keeps the capabilities of the last parent selection.
    /// </summary>
    private bool _supportsJunctionEdge;
    private bool _supportsMidspan;
    private bool _hasTelcoDomain;
    private string _message = string.Empty;
    private bool _hasWarning;
    private bool _hasError;

    protected ModifyAssociationsViewModel()
    {
    }

    #region Properties

    public ObservableCollection<AssociationFeatureViewModel> ParentFeatures { get; } = new ObservableCollection<AssociationFeatureViewModel>();

    public AssociationFeatureViewModel SelectedParentFeature
    {
      get { return _selectedParentFeature; }
      set { SetProperty(ref _selectedParentFeature, value, () => SelectedParentFeature); }
    }

    /// <summary>
    /// HasEdits is computed on every read and never stored, so any code that changes children must
    /// raise its change notice, as AddChildren, RemoveAssociation and Reset do.
    /// </summary>
    public bool HasEdits => ParentFeatures.Any(parent => parent.HasEdits);

    public bool SupportsJunctionEdge => _supportsJunctionEdge;

    public bool SupportsMidspan => _supportsMidspan;

    public bool HasTelcoDomain => _hasTelcoDomain;

    public string Message
    {
      get { return _message; }
      private set { SetProperty(ref _message, value, () => Message); }
    }

    public bool HasWarning
    {
      get { return _hasWarning; }
      private set { SetProperty(ref _hasWarning, value, () => HasWarning); }
    }

    public bool HasError
    {
      get { return _hasError; }
      private set { SetProperty(ref _hasError, value, () => HasError); }
    }

    public bool IsParentToolActive
    {
      get { return _activeToolID == ParentToolID; }
      set { SetActiveTool(ParentToolID, value); }
    }

    public bool IsContainerToolActive
    {
      get { return _activeToolID == ContainerToolID; }
      set { SetActiveTool(ContainerToolID, value); }
    }

    public bool IsContentToolActive
    {
      get { return _activeToolID == ContentToolID; }
      set { SetActiveTool(ContentToolID, value); }
    }

    /// <summary>Both connection tools count as the connection tool.</summary>
    public bool IsConnectionToolActive
    {
      get { return _activeToolID == JunctionJunctionConnectionToolID || _activeToolID == JunctionEdgeConnectionToolID; }
      // The getter accepts either connection tool. The setter picks the junction-edge tool when
      // the selected parent is not a junction, and the junction-junction tool when there is no
      // parent or the parent is a junction.
      set { SetActiveTool(SelectedParentFeature != null && !SelectedParentFeature.IsJunction ? JunctionEdgeConnectionToolID : JunctionJunctionConnectionToolID, value); }
    }

    public bool IsStructureToolActive
    {
      get { return _activeToolID == StructureToolID; }
      set { SetActiveTool(StructureToolID, value); }
    }

    public bool IsAttachmentsToolActive
    {
      get { return _activeToolID == AttachmentToolID; }
      set { SetActiveTool(AttachmentToolID, value); }
    }

    #endregion

    #region Tools

    /// <summary>
    /// Makes the tool the pane's active one (and the application's current tool), or, when
    /// switched off, goes back to the explore tool.
    /// </summary>
    private void SetActiveTool(string toolID, bool isActive)
    {
      // Switching a tool off clears the id only when that tool is the active one. For example,
      // turning the container toggle off while the parent tool is active leaves the parent tool
      // active.
      if (isActive)
        _activeToolID = toolID;
      else if (_activeToolID == toolID)
        _activeToolID = string.Empty;

      // All six toggles are raised because turning one on turns the previous one off, and the view
      // would otherwise leave the old toggle on.
      NotifyPropertyChanged(() => IsParentToolActive);
      NotifyPropertyChanged(() => IsContainerToolActive);
      NotifyPropertyChanged(() => IsContentToolActive);
      NotifyPropertyChanged(() => IsConnectionToolActive);
      NotifyPropertyChanged(() => IsStructureToolActive);
      NotifyPropertyChanged(() => IsAttachmentsToolActive);

      // The call is not awaited, so the pane's toggles change before the application's tool does.
      FrameworkApplication.SetCurrentToolAsync(string.IsNullOrEmpty(_activeToolID) ? "esri_mapping_exploreTool" : _activeToolID);
    }

    internal void OnSelectParentFeatures()
    {
      IsParentToolActive = true;
    }

    #endregion

    #region Selection

    /// <summary>
    /// Lists the picked features as the parents, each with the associations it already has.
    /// False when nothing was picked.
    /// </summary>
    internal async Task<bool> FillParentSelection(List<Tuple<MapMember, List<AssociatedMapFeature>>> selection,
      bool supportsJunctionEdge, bool supportsMidspan, bool hasTelcoDomain)
    {
      // Reset(false) clears the old parents but keeps the active tool. Reset returns a completed
      // task, so this await finishes at once.
      await Reset(false);
      _supportsJunctionEdge = supportsJunctionEdge;
      _supportsMidspan = supportsMidspan;
      _hasTelcoDomain = hasTelcoDomain;

      // Every feature of every layer becomes a parent. For example, layers with 3 and 2 features
      // give five parents, while an empty selection leaves none and returns false.
      foreach (Tuple<MapMember, List<AssociatedMapFeature>> layerFeatures in selection)
        foreach (AssociatedMapFeature feature in layerFeatures.Item2)
          ParentFeatures.Add(new AssociationFeatureViewModel(this, layerFeatures.Item1, feature));

      NotifyPropertyChanged(() => SupportsJunctionEdge);
      NotifyPropertyChanged(() => SupportsMidspan);
      NotifyPropertyChanged(() => HasTelcoDomain);
      return ParentFeatures.Count > 0;
    }

    /// <summary>
    /// Adds the picked features as associations of the selected parent; a child the parent
    /// refuses shows the parent's reason as a warning.
    /// </summary>
    internal void AddChildren(List<Tuple<MapMember, List<AssociatedMapFeature>>> selection, bool isNewRecord)
    {
      // Without a selected parent, the picked children are dropped with no warning.
      AssociationFeatureViewModel parent = SelectedParentFeature;
      if (parent == null)
        return;

      foreach (Tuple<MapMember, List<AssociatedMapFeature>> layerFeatures in selection)
        foreach (AssociatedMapFeature feature in layerFeatures.Item2)
        {
          var child = new AssociationFeatureViewModel(this, layerFeatures.Item1, feature, parent, isNewRecord);
          Tuple<bool, string> added = parent.AddAssociationChild(child, isNewRecord);
          // Each refusal overwrites Message, so only the last reason shows. A later successful add
          // does not clear the warning.
          if (!added.Item1)
          {
            Message = added.Item2;
            HasWarning = true;
          }
        }
      NotifyPropertyChanged(() => HasEdits);
      NotifyPropertyChanged(() => CanApply);
    }

    internal void RemoveAssociation(AssociationFeatureViewModel association)
    {
      SelectedParentFeature?.RemoveAssociationChild(association);
      NotifyPropertyChanged(() => HasEdits);
      NotifyPropertyChanged(() => CanApply);
    }

    /// <summary>
    /// Makes the association's feature the only parent, so its own associations are shown.
    /// </summary>
    internal async Task PromoteSelection(AssociationFeatureViewModel association)
    {
      // The association's feature is wrapped as a one-layer, one-feature selection so that
      // FillParentSelection's reset-and-fill path can be reused.
      var selection = new List<Tuple<MapMember, List<AssociatedMapFeature>>>
      {
        Tuple.Create(association.MapMember, new List<AssociatedMapFeature> { association.Association() })
      };
      // FillParentSelection resets first, so the previous parents and their unapplied children are
      // discarded before the promoted feature becomes the only parent.
      if (await FillParentSelection(selection, _supportsJunctionEdge, _supportsMidspan, _hasTelcoDomain))
        SelectedParentFeature = ParentFeatures.FirstOrDefault();
    }

    internal Task Reset(bool resetTool = true)
    {
      _editingMapURI = _activeMapURI;
      // Each parent's children are cleared before the list itself is cleared, rather than being
      // dropped together with the parent.
      foreach (AssociationFeatureViewModel parent in ParentFeatures)
        parent.ClearChildren();
      ParentFeatures.Clear();
      SelectedParentFeature = null;
      Message = string.Empty;
      HasWarning = false;
      HasError = false;
      // The default (true) arms the parent tool. FillParentSelection and ResetPane pass false so
      // the current tool is left as it is.
      if (resetTool)
        IsParentToolActive = true;
      NotifyPropertyChanged(() => HasEdits);
      return Task.CompletedTask;
    }

    internal override void ResetPane()
    {
      base.ResetPane();
      // The base reset runs first; this Reset is started without being awaited.
      NAFacilityUtil.NonAwaitCall(() => Reset(false));
    }

    #endregion

    #region Messages

    /// <summary>
    /// The selection warning. The tools pass -1 (no usable feature picked) and false, which also
    /// drops the selected parent; a count of features left out, with true, keeps it.
    /// </summary>
    public void FlagHasWarning(int omittedCount, bool keepParent)
    {
      // omittedCount is not part of the text, so the same message shows for every count.
      Message = ModifyAssociationsRes.SelectionError;
      HasWarning = true;
      if (!keepParent)
        SelectedParentFeature = null;
    }

    public void FlagHasError(Exception e)
    {
      Message = e.Message;
      HasError = true;
    }

    #endregion

    #region Map actions

    /// <summary>The parent with an empty global ID (none picked yet) is never flashed.</summary>
    internal void FlashFeature(AssociationFeatureViewModel association)
    {
      var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      if (mapView != null && association.GlobalID != Guid.Empty)
        mapView.FlashFeature(association.LayerID, association.OID);
    }

    internal void PanToFeature(AssociationFeatureViewModel association, bool zoom)
    {
      var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      // Only layers can be panned or zoomed to, so a feature whose MapMember is not a Layer is
      // skipped.
      if (mapView == null || !(association.MapMember is Layer layer))
        return;
      if (zoom)
        mapView.ZoomToFeature(layer, new[] { association.OID });
      else
        mapView.PanToFeature(layer, new[] { association.OID });
    }

    internal void PopUpFeature(AssociationFeatureViewModel association)
    {
      if (association.MapMember == null)
        return;
      var selection = new Dictionary<MapMember, List<long>> { { association.MapMember, new List<long> { association.OID } } };
      // The active map view is read inside the UI-thread call, so the popup opens on whichever
      // view is active when that call runs.
      NAFacilityUtil.ExecuteUIThread(() => NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView?.ShowPopup(selection));
    }

    /// <summary>Selects the feature alone on the map (select) or takes it out of the selection.</summary>
    internal async Task MapSelectFeature(AssociationFeatureViewModel association, bool select)
    {
      var mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      if (mapView == null || association.MapMember == null)
        return;
      var selection = new Dictionary<MapMember, List<long>> { { association.MapMember, new List<long> { association.OID } } };
      // New replaces the whole map selection with this one feature, while Subtract removes only
      // this feature and leaves the rest of the selection.
      await QueuedTask.Run(() => mapView.Map.SetSelection(SelectionSet.FromDictionary(selection),
        select ? SelectionCombinationMethod.New : SelectionCombinationMethod.Subtract));
    }

    internal void OpenTableForFeature(AssociationFeatureViewModel association)
    {
      // The table opens on all records, and only after CanOpenTablePane accepts the member.
      if (association.MapMember != null && TableManager.CanOpenTablePane(association.MapMember))
        TableManager.OpenTablePane(association.MapMember, TableViewMode.eAllRecords);
    }

    #endregion

    #region Property names

    internal static string GetPropertyName<T>(System.Linq.Expressions.Expression<Func<T>> expression)
    {
      // Property names come from OldModifyAssociationsViewModel, so both panes produce the same
      // names for the same expression.
      return OldModifyAssociationsViewModel.GetPropertyName(expression);
    }

    #endregion
  }
}
