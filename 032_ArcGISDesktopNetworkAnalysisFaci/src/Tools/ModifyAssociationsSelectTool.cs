/*
 * Feeds features picked on the active map into the associations dock pane, either as candidate
 * parents or as children tied to the pane's selected parent. Activation looks up the pane and the
 * active map view, and snapping follows the activation state. A mouse release marks the next
 * selection change as made by the tool. SelectionChanged then branches on _toolID: the
 * parent-select id loads parent candidates, and any other id builds child association records.
 * _isSelecting blocks overlapping selection events while an update is awaited, and _toolID also
 * decides which pane toggle gates the tool and which direction child associations point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Facility;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
  internal class ModifyAssociationsSelectTool : SelectTool
  {
    #region Fields

    /// <summary>
    /// Command id compared in every switch below; an id not listed there makes IsToolActive return
    /// false, so that tool's selections are ignored.
    /// </summary>
    protected string _toolID = null;
    /// <summary>
    /// Association kind passed to GetAssociationInfoFromSelectionAsync when querying children.
    /// </summary>
    protected ServiceContracts.esriUtilityNetworkAssociationType _type;

    protected ModifyAssociationsViewModel _associationsPane = null;

    /// <summary>
    /// Set on mouse release so that selection changes from elsewhere are ignored unless the
    /// selection chip is open.
    /// </summary>
    protected bool _isToolSelection = false;
    /// <summary>
    /// Guards against a second selection event starting while the awaited update for the previous
    /// one is still running.
    /// </summary>
    protected bool _isSelecting = false;

    #endregion Fields

    #region Constructors

    public ModifyAssociationsSelectTool()
      : base()
    {
      _cursorFile = "/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/EditWhite.cur";
    }

    ~ModifyAssociationsSelectTool()
    {
    }
    #endregion Constructors

    #region Implementation

    /// <summary>
    /// If the pane is missing, is not a ModifyAssociationsViewModel, or there is no active map
    /// view, the base is told false whatever was requested, so the tool never activates without its
    /// pane.
    /// </summary>
    protected override async Task OnActivateAsync(bool active)
    {
      DockPane pane = FrameworkApplication.DockPaneManager.Find("esri_networkanalysis_utility_ModifyAssociationsPane");
      if (pane == null)
      {
        await base.OnActivateAsync(false);
        return;
      }
      _associationsPane = pane as ModifyAssociationsViewModel;

      if (_associationsPane == null)
      {
        await base.OnActivateAsync(false);
        return;
      }

      MapViewInternal mapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
      if (mapView == null)
      {
        await base.OnActivateAsync(false);
        return;
      }

      if (active)
      {
        mapView.SnapEnabled = true;
      }
      else
      {
        mapView.SnapEnabled = false;
      }

      await base.OnActivateAsync(active);
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      _isToolSelection = true;

      base.OnMouseUp(e);
    }

    /// <summary>
    /// The cheap guards run before _isSelecting is set, so an early return never leaves the guard
    /// stuck on.
    /// </summary>
    protected override async void SelectionChanged(MapSelectionChangedEventArgs e)
    {
      if (!_isToolSelection && !this.SelectionChipOpen)
        return;
      if (_isSelecting)
        return;

      if (NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView == null ||
          e.Map != NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView.Map ||
          _associationsPane == null)
        return;

      if (e.Selection == null || e.Selection.Count == 0)
      {
        return;
      }

      if (!IsToolActive()) 
        return;

      _isSelecting = true;


      if (e.IsPointSelection)
        await Task.Delay(500);

      if (IsParentTool())
      {
        // _isToolSelection is cleared only when parents were found and the chip is closed; after
        // an empty result it stays set, so the next selection change is still handled.
        if (await UpdateParentSelection(e) > 0)
        {
          if (_isToolSelection && !this.SelectionChipOpen)
            _isToolSelection = false;
        }
      }
      else
      {
        await UpdateChildSelection();

        if (!this.SelectionChipOpen)
          _isToolSelection = false;
      }

      _isSelecting = false;
    }

    /// <summary>
    /// Sums the feature counts of all map members and returns the total, for example 3 for members
    /// holding 3 and 0 features. The pane is filled only when the total is above zero. Otherwise it
    /// is reset: rule violations are flagged as errors, and role and other exceptions reset the
    /// pane with a warning call and return 0.
    /// </summary>
    protected async Task<int> UpdateParentSelection(MapSelectionChangedEventArgs args)
    {
      int selectionCount = 0;
      try
      {
        List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>> parentSelection =
                    new List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>>();
        // The three flags come back with the parents and are passed unchanged to
        // FillParentSelection.
        var (parents, supportsJunctionEdge, supportsMidspan, hasTelcoDomain) =
                    await NetworkAnalysisFacilityModule.Singleton.GetParentAssociationInfoFromSelectionAsync();
        foreach (var parent in parents)
        {
          parentSelection.Add(parent);
        }

        foreach (Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>> mmUNAs in parentSelection)
        {
          selectionCount += mmUNAs.Item2.Count();
        }

        if (selectionCount > 0)
        {
          await this.SetParentSelectionOnPane(parentSelection,
                           supportsJunctionEdge, supportsMidspan, hasTelcoDomain);
        }
        else
        {
          await _associationsPane.Reset(true);
          _associationsPane.FlagHasWarning(-1, false);
        }
      }
      catch (AssociationRuleException ruleEx)
      {
        await _associationsPane.Reset(true);
        _associationsPane.FlagHasError(ruleEx);
      }
      catch (AssociationRoleException)
      {
        await _associationsPane.Reset(true);
        _associationsPane.FlagHasWarning(-1, false);
      }
      catch (Exception)
      {
        selectionCount = 0;
        await _associationsPane.Reset(true);
        _associationsPane.FlagHasWarning(-1, false);
      }
      return selectionCount;
    }

    /// <summary>
    /// Returns an empty list when no parent is selected, when the parent's global id is Guid.Empty,
    /// or when the query throws. A null query result is passed through as null.
    /// </summary>
    protected virtual async Task<List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>>> GetChildSelection(bool parentIsFrom)
    {
      if (_associationsPane.SelectedParentFeature == null)
        return new List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>>();

      ServiceContracts.AssociatedMapFeature parentFeature =
                              _associationsPane.SelectedParentFeature.Association();
      if (parentFeature.globalID == Guid.Empty)
        return new List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>>();

      try
      {
        List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>> childSelection =
              await NetworkAnalysisFacilityModule.Singleton.GetAssociationInfoFromSelectionAsync(
                                                 parentFeature, parentIsFrom, _type);

        if (childSelection == null)
          return childSelection;

        // Drops members whose feature list is null or empty; a result with members holding {2, 0}
        // features keeps only the first.
        childSelection.RemoveAll(item =>
        {
          return item.Item2 == null ||
                        NAFacilityUtil.IsEmpty<ServiceContracts.AssociatedMapFeature>(item.Item2);
        });

        int selectionCount = childSelection.Count();

        return childSelection;
      }
      catch (Exception)
      {
      }
      return new List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>>();
    }

    protected async Task UpdateChildSelection()
    {
      if (_associationsPane?.SelectedParentFeature == null)
        return;

      // Sets the parent's side of the association. For containers and structures the parent is the
      // "to" end. For content, attachments and junction-junction the parent is the "from" end. For
      // junction-edge the parent is "from" only when it is a junction. Ids not listed here leave
      // it false.
      bool parentIsFrom = false;
      switch (_toolID)
      {
        case "esri_networkanalysis_utility_associations_SelectContainersTool":
        case "esri_networkanalysis_utility_associations_SelectStructuresTool":
          parentIsFrom = false;
          break;
        case "esri_networkanalysis_utility_associations_SelectJunctionJunctionConnectionsTool":
        case "esri_networkanalysis_utility_associations_SelectContentTool":
        case "esri_networkanalysis_utility_associations_SelectAttachmentsTool":
          parentIsFrom = true;
          break;
        case "esri_networkanalysis_utility_associations_SelectJunctionEdgeConnectionsTool":
          parentIsFrom = _associationsPane.SelectedParentFeature.IsJunction;
          break;
      }
      List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>> selection =
                                      await this.GetChildSelection(parentIsFrom);
      if (selection == null || (!selection.Any()))
        return;

      AssociationFeatureViewModel viewModel = _associationsPane.SelectedParentFeature;
      foreach (Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>> mmUNAs in selection)
      {
        // The loop uses an index so that each edited child can be stored back at its position; if
        // AssociatedMapFeature is a value type, the edit would otherwise be lost.
        for (int i = 0, iCount = mmUNAs.Item2.Count; i < iCount; i++)
        {
          ServiceContracts.AssociatedMapFeature child = mmUNAs.Item2[i];

          if (parentIsFrom)
          {
            // Example: parent P and child C with parentIsFrom true gives from = P and to = C; with
            // it false, from = C and to = P.
            child.fromGlobalID = viewModel.GlobalID;
            child.toGlobalID = child.globalID;
          }
          else
          {
            child.toGlobalID = viewModel.GlobalID;
            child.fromGlobalID = child.globalID;
          }

          mmUNAs.Item2[i] = child;
        }
      }

      this.AddChildSelectionOnPane(selection);
    }

    protected async Task SetParentSelectionOnPane(
        List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>> selection,
        bool supportsJunctionEdge, bool supportsMidspan, bool hasTelcoDomain)
    {
      // The first parent becomes selected only when FillParentSelection reports true.
      if (await _associationsPane.FillParentSelection(selection,
                                      supportsJunctionEdge, supportsMidspan, hasTelcoDomain))
      {
        _associationsPane.SelectedParentFeature = _associationsPane.ParentFeatures.FirstOrDefault();
      }
    }

    protected void AddChildSelectionOnPane(
        List<Tuple<MapMember, List<ServiceContracts.AssociatedMapFeature>>> selection)
    {
      _associationsPane.AddChildren(selection, true);
    }

    /// <summary>
    /// Each tool id maps to its own pane toggle, except the two connection tools, which share
    /// IsConnectionToolActive.
    /// </summary>
    private bool IsToolActive()
    {
      switch (_toolID)
      {
        case "esri_networkanalysis_utility_associations_SelectParentTool":
          return _associationsPane.IsParentToolActive;
        case "esri_networkanalysis_utility_associations_SelectContainersTool":
          return _associationsPane.IsContainerToolActive;
        case "esri_networkanalysis_utility_associations_SelectContentTool":
          return _associationsPane.IsContentToolActive;
        case "esri_networkanalysis_utility_associations_SelectJunctionJunctionConnectionsTool":
        case "esri_networkanalysis_utility_associations_SelectJunctionEdgeConnectionsTool":
          return _associationsPane.IsConnectionToolActive;
        case "esri_networkanalysis_utility_associations_SelectStructuresTool":
          return _associationsPane.IsStructureToolActive;
        case "esri_networkanalysis_utility_associations_SelectAttachmentsTool":
          return _associationsPane.IsAttachmentsToolActive;
        default:
          return false;
      }
    }

    /// <summary>
    /// Maps a container or structure tool to the tool for the matching child side; every other id
    /// gives an empty string.
    /// </summary>
    private string GetChildTool()
    {
      switch (_toolID)
      {
        case "esri_networkanalysis_utility_associations_SelectContainersTool":
          return "esri_networkanalysis_utility_associations_SelectContentTool";
        case "esri_networkanalysis_utility_associations_SelectStructuresTool":
          return "esri_networkanalysis_utility_associations_SelectAttachmentsTool";
        default:
          return "";
      }
    }

    private bool IsParentTool()
    {
      // An exact string comparison; a null _toolID throws here rather than returning false.
      return (_toolID.Equals("esri_networkanalysis_utility_associations_SelectParentTool"));
    }

    #endregion Implementation
  }
}
