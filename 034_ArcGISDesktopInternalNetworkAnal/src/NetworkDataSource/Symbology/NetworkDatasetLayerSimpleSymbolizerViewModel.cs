/*
 * Backs a symbology pane for a network dataset layer whose renderer is a single-symbol renderer:
 * it exposes the renderer's label, description and a legend patch image, plus commands to save
 * label or description edits and to open a symbol picker. Every operation repeats the same lookup:
 * resolve the layer and its symbology content provider, initialize the layer's renderers if
 * needed, let the helper pick the renderer of type T, cast it to CIMNetworkDatasetSimpleRenderer,
 * then map its list index to a legend group and class index. InitializeAsync or Refresh must
 * succeed to set ViewModelInitialized, which enables both commands and decides which branch
 * ApplySymbols takes. Each method catches its failures, writes them to Trace and shows them
 * through DockPaneErrorState and DockPaneErrorInfo instead of rethrowing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using LocalResources = ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource.Symbology
{
  /// <summary>
  /// T is the renderer type the helper searches for among the layer's renderers, so one view model
  /// class can serve different network dataset renderer kinds.
  /// </summary>
  internal sealed class NetworkDatasetLayerSimpleSymbolizerViewModel<T> : SymbolizerViewModelBase, ISymbolApply where T : CIMNetworkDatasetRenderer
  {
    #region Data Members

    private string _label;
    private string _description;
    private System.Windows.Media.ImageSource _currentSymbolImage;
    private RelayCommand _updateSymbolizerCmd;
    private RelayCommand _symbolImageClickedCmd;
    /// <summary>
    /// Built in the constructor from the renderer assignment type for the requested target; it
    /// finds the type T renderer in every operation and shows the symbol picker.
    /// </summary>
    private NetworkDatasetLayerSymbolizerViewModelBaseHelper _symbolizerVMBaseHelper;
    #endregion Data Members

    #region Properties

    /// <summary>
    /// Bound to the pane; UpdateSimpleRenderer compares it with the renderer's stored label to
    /// decide whether a label edit needs saving.
    /// </summary>
    public string Label
    {
      get { return _label; }
      set { SetProperty(ref _label, value, () => Label); }
    }

    public string Description
    {
      get { return _description; }
      set { SetProperty(ref _description, value, () => Description); }
    }

    /// <summary>
    /// Legend patch for the renderer's symbol, drawn with the active view's color management
    /// settings so the pane matches the map.
    /// </summary>
    public System.Windows.Media.ImageSource CurrentSymbolImage
    {
      get { return _currentSymbolImage; }
      set { SetProperty(ref _currentSymbolImage, value, () => CurrentSymbolImage); }
    }

    #endregion Properties

    #region Constructors
    /// <summary>
    /// The base always receives RendererTarget.Default; rendererTarget only chooses the assignment
    /// type the helper uses to pick the renderer.
    /// </summary>
    public NetworkDatasetLayerSimpleSymbolizerViewModel(NDSRendererTarget rendererTarget, NetworkDatasetLayer selectedLayer)
      : base(selectedLayer, RendererTarget.Default)
    {
      // Executes only while CanUpdateSimpleRenderer reports the view model as initialized.
      _updateSymbolizerCmd = new RelayCommand(
      async () =>
      {
        await UpdateSimpleRenderer();
      },
      () =>
      {
        return CanUpdateSimpleRenderer();
      }, true, true);

      // Executes only while CanClickSymbolImage allows it; the command parameter is handed on as
      // sender.
      _symbolImageClickedCmd = new RelayCommand(
      async sender =>
      {
        await SymbolImageClicked(sender);
      },
      () =>
      {
        return CanClickSymbolImage();
      }, true, true);

      var ndsRendererAssignmentTypeName = NetworkDatasetLayerUtils.GetDefaultRendererAssignmentType(rendererTarget);
      _symbolizerVMBaseHelper = new NetworkDatasetLayerSymbolizerViewModelBaseHelper(ndsRendererAssignmentTypeName, this);
    }
    #endregion

    #region Destructor
    ~NetworkDatasetLayerSimpleSymbolizerViewModel()
    {
      // Passes true, so the finalizer skips disconnecting the commands and only base cleanup runs.
      Dispose(true);
    }
    #endregion

    #region Overrides
    public override void Dispose(bool garbageCollector)
    {
      // Nothing is released for a panel that is already disposed.
      if (this.Disposed)
        return;

      // Commands are disconnected only on explicit disposal, not from the finalizer.
      if (!garbageCollector)
      {
        _updateSymbolizerCmd.Disconnect();
        _symbolImageClickedCmd.Disconnect();
      }

      base.Dispose(garbageCollector);
    }

    /// <summary>
    /// symbolIndex is ignored, since a simple renderer has a single symbol; only the legend class
    /// reaches the helper.
    /// </summary>
    public override async Task ShowSymbolPickerAsync(LegendClass selectedLegendClass, int symbolIndex = -1)
    {
      if (_symbolizerVMBaseHelper != null)
        await _symbolizerVMBaseHelper.ShowSymbolPickerAsync(selectedLegendClass);
    }

    public override async Task InitializeAsync(string identifier = null)
    {
      try
      {
        // Returns early once initialized, so repeated calls do not reload the renderer or patch.
        if (this.ViewModelInitialized)
          return;

        if (this.SelectedLayer == null)
          throw new Exception("no selected layer");

        var selectedNetworkDatasetLayer = this.SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        // The loading indicator and any previous error are reset before the slow renderer work
        // starts; the finally block always hides the indicator.
        this.ShowLoadingMessage = true;
        this.DockPaneErrorState = false;
        this.DockPaneErrorInfo = string.Empty;

        // Renderers are created on first use from the type names the content provider reports.
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        var renderers = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int targetIdx = -1;
        // targetIdx receives the renderer's position in the renderers list, which indexes the
        // group and class pairs below.
        var ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(renderers, out targetIdx);
        var ndSimpleRenderer = ndRenderer as CIMNetworkDatasetSimpleRenderer;
        if (ndSimpleRenderer == null)
          throw new Exception("simple renderer is null");

        this.Label = ndSimpleRenderer.Label;
        this.Description = ndSimpleRenderer.Description;

        int groupIdx, clsIdx;
        // The returned array holds one group and first class index pair per renderer, in the same
        // order as renderers.
        var groupIndexAndclsIndex = NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, renderers)[targetIdx];
        groupIdx = groupIndexAndclsIndex.Item1;
        clsIdx = groupIndexAndclsIndex.Item2;

        var groups = this.SelectedLayer.LegendGroups;
        int cntGrp = groups?.Count ?? 0;
        LegendGroup firstGroup = null;
        // Group and class indexes are range-checked, so a missing legend entry leaves
        // CurrentSymbolImage unchanged instead of throwing.
        if (groupIdx >= 0 && groupIdx < cntGrp)
          firstGroup = groups[groupIdx];

        var firstClasses = firstGroup?.LegendClasses;
        int cntCls = firstClasses?.Count ?? 0;
        if (clsIdx >= 0 && clsIdx < cntCls)
        {
          var colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
          var firstcls = firstClasses[clsIdx];
          this.CurrentSymbolImage = Utilities.QueryLegendPatchForColorSettings(firstcls, colorSettings);
        }

        // Base initialization runs only after Label, Description and the patch are filled in.
        await base.InitializeAsync(null);

        // A disconnected layer leaves ViewModelInitialized false, which disables both commands,
        // and shows the invalid-source message instead of failing.
        if (this.SelectedLayer.ConnectionStatus != ConnectionStatus.Connected)
        {
          this.ViewModelInitialized = false;
          this.DockPaneErrorState = true;
          this.DockPaneErrorInfo = LocalResources.NetworkDatasetLayerRendererRes.LayerInvalidSource;
          return;
        }

        this.ViewModelInitialized = true;

      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerSimpleSymbolizerViewModel::InitializeAsync ---");
        Trace.WriteLine(ex.Message);
        // An exception anywhere above leaves ViewModelInitialized unset, so the commands stay
        // disabled until a later successful Refresh.
        this.DockPaneErrorState = true;
        this.DockPaneErrorInfo = LocalResources.NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        this.ShowLoadingMessage = false;
      }
    }

    public override async Task Refresh(bool background = false)
    {
      // Records whether an indicator is already showing; if so, this refresh neither shows nor
      // hides it, leaving the outer operation in control.
      bool updateShowLoadingMessageState = !this.ShowLoadingMessage;
      try
      {
        if (this.SelectedLayer == null)
          throw new Exception("no selected layer");

        var selectedNetworkDatasetLayer = this.SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dastaset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        if (updateShowLoadingMessageState)
          this.ShowLoadingMessage = true;

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        var renderers = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int targetIdx = -1;
        var ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(renderers, out targetIdx);
        var ndSimpleRenderer = ndRenderer as CIMNetworkDatasetSimpleRenderer;
        if (ndSimpleRenderer == null)
          throw new Exception("simple renderer is null");

        int groupIdx, clsIdx;
        var groupIndexAndclsIndex = NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, renderers)[targetIdx];
        groupIdx = groupIndexAndclsIndex.Item1;
        clsIdx = groupIndexAndclsIndex.Item2;

        // ViewModelInitialized is cleared while the fields are reloaded, disabling the commands;
        // if a later step throws, it stays false.
        this.ViewModelInitialized = false;
        this.DockPaneErrorState = false;
        this.DockPaneErrorInfo = string.Empty;

        this.Label = ndSimpleRenderer.Label;
        this.Description = ndSimpleRenderer.Description;

        var colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
        // Unlike InitializeAsync, these indexes are not range-checked; an out-of-range pair throws
        // and is reported through the catch block.
        var legendClass = this.SelectedLayer.LegendGroups[groupIdx].LegendClasses[clsIdx];
        this.CurrentSymbolImage = Utilities.QueryLegendPatchForColorSettings(legendClass, colorSettings);

        this.ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerSimpleSymbolizerViewModel::Refresh ---");
        Trace.WriteLine(ex.Message);
        this.DockPaneErrorState = true;
        this.DockPaneErrorInfo = LocalResources.NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        if (updateShowLoadingMessageState)
          this.ShowLoadingMessage = false;
      }
    }
    #endregion Overrides

    // Interface
    async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
    {
      try
      {
        // A simple renderer has one symbol, so anything other than exactly one XML string is
        // rejected; for example, an empty list or two entries both throw.
        if (symbolsXml == null || symbolsXml.Count != 1)
          throw new Exception("symbol count not in expected range");

        var selectedNetworkDatasetLayer = this.SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        var renderers = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int ndRendererIndex = -1;
        var ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(renderers, out ndRendererIndex);
        var ndSimpleRenderer = ndRenderer as CIMNetworkDatasetSimpleRenderer;
        if (ndSimpleRenderer == null)
          throw new Exception("simple renderer is null");
        var groupIndexAndclsIndex = Utility.NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(selectedNetworkDatasetLayer, renderers)[ndRendererIndex];
        int legendGroupIndex = groupIndexAndclsIndex.Item1;
        int legendClassIndex = groupIndexAndclsIndex.Item2;

        this.ShowLoadingMessage = true;
        var colorSettings = Utilities.GetColorManagementSettingsFromActiveView(false);
        // When the view model is not initialized, the chosen symbol goes to the legend class held
        // in _selectedLegendClass rather than into the renderer.
        if (this.ViewModelInitialized == false)
        {
          // change the symbol for the layer itself...
          if (this._selectedLegendClass == null)
            throw new Exception("legend class is null");

          // Outside test mode the layer symbol queried for that legend class is passed with the
          // new XML to an operation run through the content provider; in test mode the layer
          // symbol is updated directly.
          if ((ndsSymbologyContentProvider != null) && (!FrameworkApplication.TestMode))
          {
            var ctab = await NetworkAnalysisTransportationModule.MappingInternal.QueryLayerSymbolAsync(
              Project.Current.GetID(), this.SelectedLayer.Map.URI, this.SelectedLayer.URI,
              this._selectedLegendClass.GroupIndex, this._selectedLegendClass.ClassIndex, -1,
              RendererTarget.Default, Progressor.None);

            await NetworkDatasetLayerSymbologyContentProvider.DoOperation(
              new NetworkDatasetLayerSymbolizerUpdateTOCSymbolOperation(
                this.SelectedLayer as NetworkDatasetLayer, (NDSRendererTarget)ndRendererIndex, symbolsXml.First(), ctab,
                this._selectedLegendClass.GroupIndex, this._selectedLegendClass.ClassIndex));
          }
          else
          {
            await NetworkAnalysisTransportationModule.MappingInternal.UpdateLayerSymbolAsync(
              Project.Current.GetID(), this.SelectedLayer.Map.URI, this.SelectedLayer.URI,
              this._selectedLegendClass.GroupIndex, this._selectedLegendClass.ClassIndex, -1,
              symbolsXml.First(), string.Empty, RendererTarget.Default, Progressor.None);
          }

          // The patch is refreshed only if the view model became initialized while the updates
          // above were awaited; otherwise the image is left as it was.
          if (this.ViewModelInitialized == true)
          {
            var newlegendClass = this.SelectedLayer.LegendGroups[legendGroupIndex].LegendClasses[legendClassIndex];
            this.CurrentSymbolImage = Utilities.QueryLegendPatchForColorSettings(newlegendClass, colorSettings);
          }
          return;
        }

        // oldSymbolsXML & newSymbolsXML 
        var oldSymbolsXML = new List<string>();
        var oldSymbolxml = await Util.SerializeCIMObjectAsync(ndSimpleRenderer.Symbol);
        oldSymbolsXML.Add(oldSymbolxml);

        var newSymbolsXml = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml.First());
        // The deserialized symbol replaces the renderer's symbol on the fetched object; a null
        // result throws before the renderer is replaced on the layer.
        ndSimpleRenderer.Symbol = newSymbolsXml ?? throw new Exception("update symbol reference is null");

        // The patch is built from the new XML, so the pane image changes before the renderer
        // replacement is awaited.
        var symbol = await NetworkDatasetLayerUtils.CreateSymbolPatchBMPAsync(NetworkAnalysisTransportationModule.MappingInternal, colorSettings, symbolsXml.First());
        this.CurrentSymbolImage = symbol;

        this.ShowLoadingMessage = true;
        var saveOp = Internal.NetworkAnalysis.Transportation.LocalResources.OperationsRes.Operation_AdditionalMessage_SymbolUpdated;
        // The modified renderer replaces the one at ndRendererIndex, the same list position the
        // helper reported.
        await NetworkDatasetLayerUtils.DoReplaceRendererForTargetIndexAsync(selectedNetworkDatasetLayer, ndRendererIndex, ndSimpleRenderer, saveOp, oldSymbolsXML, symbolsXml);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerSimpleSymbolizerViewModel::ISymbolApply.ApplySymbols ---");
        Trace.WriteLine(ex.Message);
        this.DockPaneErrorState = true;
        this.DockPaneErrorInfo = LocalResources.NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        this.ShowLoadingMessage = false;
      }
    }

    #region UpdateSymbolizerCmd

    public ICommand UpdateSymbolizerCmd
    {
      get
      {
        return _updateSymbolizerCmd;
      }
    }

    private bool CanUpdateSimpleRenderer()
    {
      // Saving edits requires a completed initialization, because the renderer lookup and legend
      // indexes come from that state.
      if (!this.ViewModelInitialized)
        return false;

      return true;
    }

    internal async Task UpdateSimpleRenderer()
    {
      try
      {
        if (!this.ViewModelInitialized)
        {
          // Awaiting a completed task just ends the async method with no work.
          await System.Threading.Tasks.Task.FromResult(0);
          return;
        }

        if (this.SelectedLayer == null)
          throw new Exception("no selected layer");

        var selectedNetworkDatasetLayer = this.SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dastaset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        var renderers = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int targetIdx = -1;
        var ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(renderers, out targetIdx);
        var ndSimpleRenderer = ndRenderer as CIMNetworkDatasetSimpleRenderer;
        if (ndSimpleRenderer == null)
          throw new Exception("simple renderer is null");

        int groupIdx, clsIdx;
        var groupIndexAndclsIndex = NetworkDatasetLayerUtils.FindGroupAndFirstLegendClassIndexesOfRenderers(
          selectedNetworkDatasetLayer, renderers)[targetIdx];
        groupIdx = groupIndexAndclsIndex.Item1;
        clsIdx = groupIndexAndclsIndex.Item2;

        this.ShowLoadingMessage = true;
        // Only one edit is saved per call, and the label wins: if both label and description
        // differ, only the label is sent, and the description is saved on a later call if it still
        // differs. String.Compare returns 0 only for equal strings, and it also accepts null.
        if (String.Compare(Label, ndSimpleRenderer.Label) != 0)
        {
          if ((ndsSymbologyContentProvider != null) && (!FrameworkApplication.TestMode))
          {
            // The operation carries both the new and the stored label; the renderer's list index
            // is cast to the renderer target value.
            await NetworkDatasetLayerSymbologyContentProvider.DoOperation(
              new NetworkDatasetLayerUpdateLegendClassLabelOperation(
                this.SelectedLayer as NetworkDatasetLayer, (NDSRendererTarget)targetIdx, groupIdx, clsIdx, Label, ndSimpleRenderer.Label));
          }
          else
          {
            // In test mode only the new label is sent, straight to the module call.
            await NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassLabelAsync(
              Project.Current.GetID(), this.SelectedLayer.Map.URI, this.SelectedLayer.URI,
              groupIdx, clsIdx, Label, Progressor.None);
          }
        }
        else if (String.Compare(Description, ndSimpleRenderer.Description) != 0)
        {
          if ((ndsSymbologyContentProvider != null) && (!FrameworkApplication.TestMode))
          {
            // Same routing as the label update, with the new and stored descriptions.
            await NetworkDatasetLayerSymbologyContentProvider.DoOperation(
              new NetworkDatasetLayerUpdateLegendClassDescriptionOperation(
                this.SelectedLayer as NetworkDatasetLayer, (NDSRendererTarget)targetIdx, groupIdx, clsIdx, Description, ndSimpleRenderer.Description));
          }
          else
          {
            await NetworkAnalysisTransportationModule.UpdateNetworkDatasetLayerLegendClassDescriptionAsync(
              Project.Current.GetID(), this.SelectedLayer.Map.URI, this.SelectedLayer.URI,
              groupIdx, clsIdx, Description, Progressor.None);
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerSimpleSymbolizerViewModel::UpdateSimpleRenderer ---");
        Trace.WriteLine(ex.Message);
        this.DockPaneErrorState = true;
        this.DockPaneErrorInfo = LocalResources.NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
      finally
      {
        this.ShowLoadingMessage = false;
      }
    }

    #endregion

    #region SymbolImageClickedCmd

    public ICommand SymbolImageClickedCmd
    {
      get
      {
        return _symbolImageClickedCmd;
      }
    }

    internal bool CanClickSymbolImage()
    {
      // The picker needs the map's viewing mode, so a missing layer or map disables the command as
      // well as an uninitialized view model.
      if (!this.ViewModelInitialized || this.SelectedLayer == null || this.SelectedLayer.Map == null)
        return false;

      return true;
    }

    internal async Task SymbolImageClicked(object sender)
    {
      try
      {
        // The check is repeated because the method is internal and can be called without going
        // through the command.
        if (!this.CanClickSymbolImage())
        {
          await System.Threading.Tasks.Task.FromResult(0);
          return;
        }

        var selectedNetworkDatasetLayer = this.SelectedLayer as NetworkDatasetLayer;
        if (selectedNetworkDatasetLayer == null)
          throw new Exception("network dataset layer not selected");

        var ndsSymbologyContentProvider = NetworkDatasetLayerSymbologyContentProvider.QueryContentProvider(selectedNetworkDatasetLayer);
        if (ndsSymbologyContentProvider == null)
          throw new Exception("symbology pane content provider is null");

        var internalSelectedNetworkDatasetLayer = selectedNetworkDatasetLayer as IInternalNetworkDatasetLayer;
        if (!internalSelectedNetworkDatasetLayer.AreRenderersInitialized)
          await internalSelectedNetworkDatasetLayer.InitializeRenderers(ndsSymbologyContentProvider.QueryNextRendererTypeNames());

        var renderers = NetworkDatasetLayerUtils.SafeGetRenderers(internalSelectedNetworkDatasetLayer);
        int targetIdx = -1;
        var ndRenderer = _symbolizerVMBaseHelper.QueryCIMNetworkDatasetRenderer<T>(renderers, out targetIdx);
        var ndSimpleRenderer = ndRenderer as CIMNetworkDatasetSimpleRenderer;
        if (ndSimpleRenderer == null)
          throw new Exception("simple renderer is null");

        // The current symbol is serialized to seed the picker; an empty result throws rather than
        // opening an empty picker.
        var symbolXml = await Util.SerializeCIMObjectAsync(ndSimpleRenderer.Symbol);
        if (String.IsNullOrEmpty(symbolXml))
          throw new Exception("symbol xml is null");

        var symbolsXml = new List<string>();
        symbolsXml.Add(symbolXml);

        // A symbol whose style item type cannot be determined ends the call quietly, with no
        // picker and no error shown.
        var itemType = SymbolizerUtils.GetStyleItemTypeFromSymbol(ndSimpleRenderer.Symbol);
        if (itemType == StyleItemType.Unknown)
        {
          await System.Threading.Tasks.Task.FromResult(0);
          return;
        }

        // This view model implements ISymbolApply through ApplySymbols and is passed to the picker
        // as its target; the loading indicator is not touched on this path.
        await ndsSymbologyContentProvider.ShowSymbolPickerPage(
          this, itemType, this.SelectedLayer.Map.DefaultViewingMode, symbolsXml);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- NetworkDatasetLayerSimpleSymbolizerViewModel::SymbolImageClicked ---");
        Trace.WriteLine(ex.Message);
        this.DockPaneErrorState = true;
        this.DockPaneErrorInfo = LocalResources.NetworkDatasetLayerRendererRes.RendererOperationFailed + " [" + ex.Message + "]";
      }
    }

    #endregion
  }
}
