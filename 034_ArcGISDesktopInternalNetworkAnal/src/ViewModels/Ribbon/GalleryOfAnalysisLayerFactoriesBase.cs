/*
 * A ribbon gallery that lists the active network data source first, then one item per network
 * analysis solve type; clicking an enabled solve-type item runs a geoprocessing tool that makes a
 * new analysis layer. Each time the drop-down opens, InitializeAsync resolves the project and map,
 * queries the active source, stores it through UpdateActiveDataSourceAsync, asks which solve types
 * that source supports, and rebuilds the items with Fill. Three properties hold the active source
 * model, source type and match type, which the commands, tooltips and click handling all read. The
 * commands let the user pick another source in a dialog, copy a source summary, reset a cached
 * source, or open the options page. Two flags stop initialization and the selector dialog from
 * starting again while already running.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  /// <summary>
  /// The constructor flag is the switch between the two modes: when false, the change and reset
  /// commands cannot execute, and initialization only resolves a source for a single selected
  /// network layer.
  /// </summary>
  public class GalleryOfAnalysisLayerFactoriesBase : Gallery, IActiveNetworkDataSourceCommands
  {
    /// <summary>
    /// Pairs a solve type with whether it was among the supported types passed to
    /// QueryOrderedSolveTypeStatusInfos.
    /// </summary>
    private readonly record struct SolveTypeStatusInfo(NASolveType SolveType, bool Enabled);

    #region Private fields

    /// <summary>
    /// Set while InitializeAsync runs, so a drop-down that opens again meanwhile returns at once
    /// instead of clearing and refilling the items a second time.
    /// </summary>
    private bool _isIntializing;
    /// <summary>
    /// Set before the source query starts and cleared once ShowDialog returns, so a repeated
    /// command invocation during that time returns without opening a second dialog.
    /// </summary>
    private bool _isOpenPortalOrLocalNetworkDataSourceSelectorDialog;

    #endregion Private fields

    #region Constructor and Dispose

    /// <summary>
    /// canUpdateActiveNetworkSource is fixed for the object's lifetime and drives command
    /// availability and how InitializeAsync picks its context.
    /// </summary>
    internal GalleryOfAnalysisLayerFactoriesBase(bool canUpdateActiveNetworkSource)
    {
      Enabled = true;

      CanUpdateActiveNetworkSource = canUpdateActiveNetworkSource;

      // The can-execute delegates tie each command to a property below, so the command's
      // availability follows the current source state.
      OpenPortalOrLocalNetworkDataSourceSelectorDialogCmd = new RelayCommand(
          () => OpenPortalOrLocalNetworkDataSourceSelectorDialog(),
          () => CanUpdateActiveNetworkSource,
          true);

      CopyActiveNetworkSourceToClipboardCmd = new RelayCommand(
          () => CopyActiveNetworkSourceToClipboard(),
          () => HasActiveNetworkSource,
          true);

      ResetCachedNetworkSourceCmd = new RelayCommand(
        () => ResetCachedNetworkSourceAsync(),
        () => CanResetCachedNetworkSource,
        true);

      ShowOptionsNetworkSourceCmd = new RelayCommand(
        () => 
        {
          PropertySheet.ShowDialog("esri_core_optionsPropertySheet", "esri_networkanalysis_transportation_options_page");
        },
        true);
    }
    #endregion Constructor and Dispose

    #region Network analysis data source related public properties and commands

    public bool CanUpdateActiveNetworkSource { get; }
    public ICommand OpenPortalOrLocalNetworkDataSourceSelectorDialogCmd { get; }

    /// <summary>
    /// False when no model is stored as well as when the model reports no data.
    /// </summary>
    public bool HasActiveNetworkSource => ActiveNDDataSourceConnectionModel?.HasData == true;
    public ICommand CopyActiveNetworkSourceToClipboardCmd { get; }

    /// <summary>
    /// A reset is offered only for a source found through the map default location; for example, a
    /// source matched from a context network layer cannot be reset here.
    /// </summary>
    public bool CanResetCachedNetworkSource => CanUpdateActiveNetworkSource && ActiveMatchType == NDDataSourceMatchType.MapDefaultLocation;
    public ICommand ResetCachedNetworkSourceCmd { get; }

    public ICommand ShowOptionsNetworkSourceCmd { get; }

    #endregion Network analysis data source related public properties and commands

    /// <summary>
    /// Clearing first and adding the source item before the solve types keeps the source item at
    /// index 0 and the solve-type items after it.
    /// </summary>
    private void Fill(IEnumerable<NASolveType> supportedSolveTypes)
    {
      Clear();
      SelectedIndex = -1;

      //Add the active network data source item
      Add(new ActiveNDDataSourceValueGalleryItem(ActiveNDDataSourceConnectionModel, this));

      FillSolveTypeGalleryItems(supportedSolveTypes);
    }
    private void FillSolveTypeGalleryItems(IEnumerable<NASolveType> supportedSolveTypes)
    {
      SolveTypeStatusInfo[] solveTypeStatusInfos = QueryOrderedSolveTypeStatusInfos(supportedSolveTypes);
      // With no stored model the type is None, which each item receives.
      NDDataSourceType dataSourceType = ActiveNDDataSourceConnectionModel?.CategoryType ?? NDDataSourceType.None;
      ImageSource defaultSolveTypeGalleryItemImage = NAImageResourceHelper.GetDefaultToolBaseLargeImage();
      // Evaluated once before the loop; HasActiveNetworkSource is checked first so the model is
      // not read when no source is stored.
      bool isSourceService = HasActiveNetworkSource && ActiveNDDataSourceConnectionModel.UsesService;
      foreach (SolveTypeStatusInfo solveTypeStatusInfo in solveTypeStatusInfos)
      {
        string tooltip = string.Empty;
        // Only disabled items get a tooltip: one text when no source is set, another naming the
        // portal URL when the source is a service. A disabled item on a non-service source keeps
        // the empty tooltip.
        if (!solveTypeStatusInfo.Enabled)
        {
          string localizedSolveTypeName = NASolveTypeConverter.SolveTypeToLocalizedName(solveTypeStatusInfo.SolveType);
          if (!HasActiveNetworkSource)
            tooltip = string.Format(NASolveRes.NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_DataSourceNotSetFormat1ArgAnalysisType, localizedSolveTypeName);
          else if(isSourceService)
            tooltip = string.Format(NASolveRes.NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_NotSupportedByDataSource, localizedSolveTypeName, /*uri*/ ActiveNDDataSourceConnectionModel.Data.PortalUrl);
        }
        Add(new NALayerOfSolveTypeFactoryGalleryItem(solveTypeStatusInfo.SolveType, dataSourceType, solveTypeStatusInfo.Enabled, tooltip, defaultSolveTypeGalleryItemImage));
      }
    }

    // Overridden from gallery
    //
    protected override void OnDropDownOpened()
    {
      // The gallery is rebuilt on every opening, so its items reflect the source and selection at
      // that moment.
      base.OnDropDownOpened();

      // Run async code as a non awaited call (to avoid async protocol violations)
      ThreadHelper.NonAwaitCall(async () => await InitializeAsync());
    }

    /// <summary>
    /// Only enabled solve-type items do anything; any other item, or a click with no defined source
    /// type, falls through without effect.
    /// </summary>
    protected override async void OnClick(GalleryItem galleryItem)
    {
      if (galleryItem is NALayerOfSolveTypeFactoryGalleryItem solveItem && solveItem.Enabled)
      {
        NDDataSourceType dsType = ActiveNDDataSourceConnectionModel?.CategoryType ?? NDDataSourceType.None;

        if (NDDataSourceConnectionsManager.IsDefined(dsType))
        {
          NASolveType solveType = solveItem.SolveType;

          // An empty or blank tool path leaves mapValues null, so no tool runs for that solve
          // type.
          string gpToolPath = Constants.GPTools.ToolNames.MakeNewNALayer.GetToolPath(solveType);

          string[] mapValues = null;

          if (!string.IsNullOrWhiteSpace(gpToolPath))
          {
            // The tool's single input is the source path when one is set. Otherwise, for a context
            // network layer match or an Enterprise source, the associated network layer itself is
            // passed. If neither gives a value, nothing runs.
            if (ActiveNDDataSourceConnectionModel?.NetworkDataSourcePath is string toolInputDSPath
              && !string.IsNullOrWhiteSpace(toolInputDSPath))
              mapValues = new string[] { toolInputDSPath };
            else if (ActiveMatchType == NDDataSourceMatchType.ContextNetworkLayer
              || dsType == NDDataSourceType.Enterprise)
            {
              if (ActiveNDDataSourceConnectionModel?.QueryAssociatedNetworkLayer() is Layer networkLayer)
                mapValues = Geoprocessing.MakeValueArray(networkLayer).ToArray();
            }
          }

          if (mapValues is not null)
          {
            try
            {
              using ProgressDialog progDlg = new ProgressDialog(NASolveRes.ProgressorMessageMakeNewNetworkAnalysisLayer, false);
              using CancellationTokenSource cts = new CancellationTokenSource();

              // Outputs are added to the map, the run is recorded in history, and project items
              // are refreshed.
              const GPExecuteToolFlags toolFlags = GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems;
              // Captured by the callback so that a validation error, already shown there, is not
              // reported again after the run.
              bool isValidateError = false;

              progDlg.Show();
              IGPResult result = await Geoprocessing.ExecuteToolAsync(gpToolPath, mapValues, null, cts.Token,
                  (string callbackName, object callbackObject) =>
                  {
                    // Only the first validation message's type decides whether the validation
                    // error box is shown.
                    if (callbackName == "OnValidate")
                    {
                      IGPMessage[] optVal = callbackObject as IGPMessage[];
                      if (optVal[0].Type == GPMessageType.Error)
                      {
                        isValidateError = true;
                        Geoprocessing.ShowMessageBox(optVal, string.Format(NASolveRes.GPValidateErrorDescription_Format1ArgToolPath, gpToolPath), GPMessageBoxStyle.Error,
                           NASolveRes.GPValidateErrorTitle, null, null);
                      }
                    }
                  },
                  toolFlags);
              // Reached only when ExecuteToolAsync returns; an exception skips this line and goes
              // to the catch below.
              progDlg.Hide();

              if (result is not null)
              {
                // ErrorCode 0 or 1 counts as success; a failed flag or any higher code shows the
                // warning and error messages, unless validation already reported them.
                if (result.IsFailed || result.ErrorCode > 1)
                {
                  if (!isValidateError)
                    Geoprocessing.ShowMessageBox(result.Messages.Where(msg => msg.Type == GPMessageType.Warning || msg.Type == GPMessageType.Error), string.Format(NASolveRes.GPValidateErrorDescription_Format1ArgToolPath, gpToolPath), GPMessageBoxStyle.Error,
                       NASolveRes.GPValidateErrorTitle, null, null);
                }
              }
            }
            catch (Exception ex)
            {
              // Exceptions from the tool run are written to the trace output only; the user sees
              // no message.
              Trace.WriteLine(ex.Message);
            }
          }
        }
      }
    }

    /// <summary>
    /// Left empty because item clicks are handled by the GalleryItem overload above.
    /// </summary>
    protected override void OnClick(object vmItem)
    {
    }

    // Overridden from UI_ControlBase
    //
    protected override void OnUpdate()
    {
      // Enabled only when a map pane is open and the active pane is not a link chart. A null pane
      // or pane state makes the second test false, which disables the gallery.
      Enabled = FrameworkApplication.State?.Contains("esri_mapping_mapPane") == true
        && FrameworkApplication.Panes?.ActivePane?.State?.Contains("esri_mapping_mapTypeLinkChartState") == false;
    }

    private async Task InitializeAsync()
    {
      // Returns without waiting; the caller's drop-down then shows whatever items the running pass
      // produces.
      if (_isIntializing)
        return;
      _isIntializing = true;

      try
      {
        Clear();
        SelectedIndex = -1;

        //
        // Query project and map ids
        //
        NetworkAnalysisTransportationModule.AnalysisContext.QueryContextKey(!CanUpdateActiveNetworkSource, out Project project, out Map map);

        // -1 marks a missing project or map and blocks the source query below.
        int projectID = project?.GetID() ?? -1;
        int mapID = ((IInternalMap)map)?.ID ?? -1;

        //
        // Query active network data source
        //
        NDDataSourceConnectionData dscdActive = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.NAStructFactory.NDDataSourceConnectionDataFactory();
        NDDataSourceMatchType activeMatchType = NDDataSourceMatchType.None;

        int networkLayerOnlyID = -1;
        bool overrideDefaultNetworkDataSource = false;

        // A source is queried only when both IDs are valid; otherwise empty connection data with
        // match type None is stored.
        bool queryActive = projectID >= 0 && mapID >= 0;

        // In the fixed-source mode exactly one selected network layer must be found. For example,
        // with two selected network layers the array length is 2, networkLayerOnlyID stays -1,
        // queryActive becomes false, and empty data is stored.
        if(!CanUpdateActiveNetworkSource && queryActive)
        {
          // A null result from the selection query yields an empty ID array.
          int[] selectedNetworkLayerIDs = map?.GetNetworkLayersAssociatedWithSelection(true)?.ToList() is List<Layer> networkLayers ? networkLayers.Select(lyr => ((IInternalMapMember)lyr).ID).ToArray() : new List<Layer>().Select(lyr => ((IInternalMapMember)lyr).ID).ToArray();
          if (selectedNetworkLayerIDs.Length == 1)
            networkLayerOnlyID = selectedNetworkLayerIDs.First();
          queryActive = networkLayerOnlyID >= 0;
        }

        if (queryActive)
          (dscdActive, activeMatchType) = await NDDataSourceConnectionsManager.QueryActiveNetworkDataSourceAsync(project, map, overrideDefaultNetworkDataSource, networkLayerOnlyID);

        // Runs even when nothing was queried, so the stored state is always replaced. The items
        // were cleared above, so only the stored properties change here and Fill sets the item
        // states.
        await UpdateActiveDataSourceAsync(project, map, dscdActive, activeMatchType);

        // 
        // Query solve types that are supported locally and on the active source
        // 
        NASolveType[] supportedSolveTypes = await NetworkAnalysisTransportationModule.GetSupportedSolveTypesAsync(ActiveNDDataSourceConnectionModel, Progressor.None);

        // 
        // Update gallery items
        // 
        Fill(supportedSolveTypes);
      }
      catch
      {

      }
      finally
      {
        // Cleared in finally so that a failed pass, whose exception the empty catch discards, does
        // not block later openings.
        _isIntializing = false;
      }
    }

    /// <summary>
    /// Returns the first source item in the current item copy, or null when there is none, as after
    /// Clear.
    /// </summary>
    private ActiveNDDataSourceValueGalleryItem GetActiveGalleryItem()
    {
      if (((List<object>)ItemCollectionCopy).FirstOrDefault(item => item is ActiveNDDataSourceValueGalleryItem) is ActiveNDDataSourceValueGalleryItem item)
        return item;
      return null;
    }
    /// <summary>
    /// Collects solve-type items in their gallery order; a null item copy gives an empty array.
    /// </summary>
    private NALayerOfSolveTypeFactoryGalleryItem[] GetSolveTypeGalleryItems()
    {
      List<NALayerOfSolveTypeFactoryGalleryItem> solveTypeGalleryItems = [];
      foreach (object obj in (List<object>)ItemCollectionCopy ?? [])
        if (obj is NALayerOfSolveTypeFactoryGalleryItem item)
          solveTypeGalleryItems.Add(item);
      return solveTypeGalleryItems.ToArray();
    }
    /// <summary>
    /// Duplicates in the supported types collapse in the set. Every concrete solve type is mapped
    /// to whether it is supported, then the eight types below are returned in this fixed display
    /// order with their enabled flags.
    /// </summary>
    private static SolveTypeStatusInfo[] QueryOrderedSolveTypeStatusInfos(IEnumerable<NASolveType> supportedSolveTypes)
    {
      //
      // Query enabled-status of ordered solve types
      //
      HashSet<NASolveType> supportedSolveTypesSet = new HashSet<NASolveType>(supportedSolveTypes);

      Dictionary<NASolveType, bool> enabledSolveTypeLookup = [];
      foreach (NASolveType solveType in LayerHelperExtensions.GetConcreteSolveTypes())
        enabledSolveTypeLookup[solveType] = supportedSolveTypesSet.Contains(solveType);

      return [.. new NASolveType[]
      {
        NASolveType.Route,
        NASolveType.ClosestFacility,
        NASolveType.ServiceArea,
        NASolveType.VehicleRoutingProblem,
        NASolveType.LocationAllocation,
        NASolveType.OriginDestinationCostMatrix,
        NASolveType.LastMileDelivery,
        NASolveType.WasteCollection
      }.Select((NASolveType solveType) => new SolveTypeStatusInfo(solveType, enabledSolveTypeLookup[solveType]))];
    }
    /// <summary>
    /// Gathers the candidate sources, lets the user pick one in a dialog, and stores the pick as
    /// the override source for the current project and map.
    /// </summary>
    private async void OpenPortalOrLocalNetworkDataSourceSelectorDialog()
    {
      if (!CanUpdateActiveNetworkSource)
        return;
      if (_isOpenPortalOrLocalNetworkDataSourceSelectorDialog)
        return;

      _isOpenPortalOrLocalNetworkDataSourceSelectorDialog = true;

      Project project = Project.Current;
      MapViewInternal mapView = NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;
      Map map = mapView?.Map;

      int projectID = ((IInternalProject)project)?.ID ?? -1;
      int mapID = ((IInternalMap)map)?.ID ?? -1;

      List<NDDataSourceConnectionModel> dscms = null;
      ProgressDialog progDlg = new ProgressDialog(NASolveRes.Dialog_NDDataSourceDefaultChange_Searching_NDSources_Progress, false);

      try
      {
        progDlg.Show();

        NDDataSourceConnectionDatasQueryResult queryResult = await NDDataSourceConnectionsManager.GetDSCDsExAsync(project, map, -1, true, true);
        NDDataSourceConnectionData[] connectionDatas = queryResult.NDSCDs; 

        // Services are sorted before local sources; OrderBy is stable, so sources keep their query
        // order within each group.
        dscms = connectionDatas.Select(
          (NDDataSourceConnectionData dscd) => new NDDataSourceConnectionModel(projectID, mapID, dscd)).OrderBy(
            (NDDataSourceConnectionModel dscm) => NDDataSourceConnectionsManager.IsService(dscm.CategoryType) ? 0 : 1)
            .ToList();

      }
      catch (Exception)
      { }
      finally
      {
        progDlg.Hide();
      }

      // A failed or thrown query leaves dscms null, so the dialog then lists at most the active
      // source.
      if (dscms is null)
        dscms = new List<NDDataSourceConnectionModel>();

      // The active source is put first in the list when its type is defined and no listed entry is
      // equivalent to it. A local source is added only if it has a non-empty location path.
      if (NDDataSourceConnectionsManager.IsDefined(ActiveNDDataSourceConnectionModel?.CategoryType ?? NDDataSourceType.None))
      {
        bool addActive = true;
        if (NDDataSourceConnectionsManager.IsLocal(ActiveNDDataSourceConnectionModel.CategoryType))
          addActive = !string.IsNullOrEmpty(ActiveNDDataSourceConnectionModel.Data.LocationPath);

        if (addActive)
        {
          for (int i = 0; i < dscms.Count; ++i)
          {
            if (ActiveNDDataSourceConnectionModel.IsEquivalent(dscms[i]))
            {
              addActive = false;
              break;
            }
          }
        }
        if (addActive)
          dscms.Insert(0, ActiveNDDataSourceConnectionModel);
      }

      DialogNDDataSourceDefaultChangeViewModel ndSourceDefaultChangeDialog =
          new DialogNDDataSourceDefaultChangeViewModel(projectID, mapID, dscms.ToArray(), ActiveNDDataSourceConnectionModel);

      DialogManager.ShowDialog(ndSourceDefaultChangeDialog);

      // Cleared only after the dialog returns, so the guard covers both the search and the dialog.
      _isOpenPortalOrLocalNetworkDataSourceSelectorDialog = false;

      // A cancelled or closed dialog, with a null or false result, leaves the stored source
      // unchanged.
      if (ndSourceDefaultChangeDialog.DialogResult is null || ndSourceDefaultChangeDialog.DialogResult == false)
      {
        progDlg.Hide(); progDlg.Dispose();
        return;
      }

      NDDataSourceConnectionItemViewModel activeSourceConnectionItem = ndSourceDefaultChangeDialog.ActiveNDSourceConnectionItem;

      // A selection that cannot serve as a geoprocessing network source parameter is ignored; a
      // null selection is tested as empty connection data.
      if (!NDDataSourceConnectionsManager.SupportsGPNDSourceParameterUsage(activeSourceConnectionItem?.Model.Data ?? NAStructFactory.NDDataSourceConnectionDataFactory()))
      {
        progDlg.Hide(); progDlg.Dispose();
        return;
      }

      NDDataSourceConnectionData activeSourceData = activeSourceConnectionItem.Model.Data;
      // Only the stored override changes here; this method does not update
      // ActiveNDDataSourceConnectionModel, which InitializeAsync queries again on the next
      // drop-down opening.
      NetworkAnalysisTransportationModule.NetworkConnectionDataContainer.UpdateOverrideDefaultNetworkDataSourceData(project, map, activeSourceData);

      progDlg.Hide(); progDlg.Dispose();
    }
    private void CopyActiveNetworkSourceToClipboard()
    {
      if (!HasActiveNetworkSource)
        return;
      // The summary replaces whatever the virtual clipboard held, since it is cleared first.
      string text = ActiveNDDataSourceConnectionModel.QuerySummary(false);
      ArcGIS.Desktop.Internal.Framework.Utilities.VirtualClipboard.Clear();
      ArcGIS.Desktop.Internal.Framework.Utilities.VirtualClipboard.SetText(text);
    }
    private async Task ResetCachedNetworkSourceAsync()
    {
      if (!CanResetCachedNetworkSource)
        return;

      // Passes false for the context flag, the same value InitializeAsync passes when updates are
      // allowed, which reset requires.
      NetworkAnalysisTransportationModule.AnalysisContext.QueryContextKey(false, out Project project, out Map map);

      // Queries with resetOverride set, then stores the result and refreshes the existing items
      // without rebuilding them.
      var (dscdActive, activeMatchType) = await NDDataSourceConnectionsManager.QueryActiveNetworkDataSourceAsync(project, map, resetOverride: true);

      await UpdateActiveDataSourceAsync(project, map, dscdActive, activeMatchType);
    }

    /// <summary>
    /// Returns the stored model and match type together so callers read both from the same state.
    /// </summary>
    internal (NDDataSourceConnectionModel dscm, NDDataSourceMatchType matchType) QueryActiveNDSource()
    {
      return (ActiveNDDataSourceConnectionModel, ActiveMatchType);
    }
    internal NDDataSourceConnectionModel ActiveNDDataSourceConnectionModel { get; set; }
    internal NDDataSourceType ActiveSourceType { get; set; }
    internal NDDataSourceMatchType ActiveMatchType { get; set; }
    /// <summary>
    /// A model is built even from empty connection data, so the stored model is not null after this
    /// runs. Existing solve-type items are then re-enabled against that model.
    /// </summary>
    private async Task UpdateActiveDataSourceAsync(Project project, Map map, NDDataSourceConnectionData dscdActive, NDDataSourceMatchType activeMatchType)
    {
      int projectID = ((IInternalProject)project)?.ID ?? -1;
      int mapID = ((IInternalMap)map)?.ID ?? -1;

      NDDataSourceConnectionModel dscmActive = new NDDataSourceConnectionModel(projectID, mapID, dscdActive);
      NDDataSourceType dsTypeActive = NDDataSourceType.Undefined;
      if (dscmActive is not null)
        dsTypeActive = (NDDataSourceType)dscmActive.Data.DataSourceType;

      //
      // hold onto the type and models
      //
      ActiveNDDataSourceConnectionModel = dscmActive;
      ActiveSourceType = dsTypeActive;
      ActiveMatchType = activeMatchType;

      //
      // Update active ND source gallery item
      //
      GetActiveGalleryItem()?.Reset(ActiveNDDataSourceConnectionModel);

      //
      // Update item enabled status
      //
      NALayerOfSolveTypeFactoryGalleryItem[] solveTypeItems = GetSolveTypeGalleryItems();
      // Items exist only after Fill, so this block runs on a reset from the command but not during
      // InitializeAsync.
      if (solveTypeItems.Length > 0)
      {
        //
        // Clear existing statuses
        //
        foreach (NALayerOfSolveTypeFactoryGalleryItem item in solveTypeItems)
          item.Enabled = false;

        //
        // query current enabled state
        //
        var solveTypeStatusInfos = QueryOrderedSolveTypeStatusInfos(await NetworkAnalysisTransportationModule.GetSupportedSolveTypesAsync(dscmActive, Progressor.None));

        //
        // update enabled state on items
        //
        foreach (NALayerOfSolveTypeFactoryGalleryItem galleryItem in solveTypeItems)
        {
          // A negative index means the item's type is not in the status list, so its Enabled flag
          // is not set again.
          int idx = solveTypeStatusInfos.SafeFindIndex((SolveTypeStatusInfo info) => info.SolveType == galleryItem.SolveType);
          if (idx >= 0)
          {
            SolveTypeStatusInfo info = solveTypeStatusInfos[idx];
            galleryItem.Enabled = info.Enabled;
          }
        }
      }
    }
  }
}
