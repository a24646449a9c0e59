/*
 * Creates, loads and applies chart renderers (pie, bar or stacked) for the selected layer's
 * symbology. CreateChartRenderer builds a new renderer on the worker thread, keeping the current
 * renderer's field names, then fills the UI from it and applies it. InitUIFromExistingRenderer
 * reads the layer's current chart renderer, checks that its marker matches the selected chart
 * type, and fills the UI from it. Both claim the busy state through SetBusy, mark the layer's
 * symbology content provider as working, and report errors and release the busy state in their
 * finally blocks. UpdateCIMAsync and CreateChartRenderer apply a renderer as an undoable operation
 * when a content provider exists outside test mode, and otherwise update the layer directly.
 * ResetViewModelState clears per-layer state and empties the container collections on the UI
 * thread.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal partial class ChartSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbologyUpdateColorCallback, IChartAppearanceUpdatedCallback, IDotDensityChartItemContainerCallback, ISymbolPatchUpdatedCallback, ISymbologyCalloutUpdated
  {
    #region private functions

    /// <summary>
    /// Attempt to create a default chart renderer.
    /// </summary>
    private async Task CreateChartRenderer(FeatureRendererType chartRendererType, string identifier)
    {
      // errorMessage and message are read by the finally block, which reports them whether the
      // method returns early, finishes or throws.
      bool errorMessage = false;
      string message = null;
      bool busySet = false;
      try
      {
        // An already initialized view model creates nothing; the finally block still runs but has
        // no busy state to clear.
        if (ViewModelInitialized)
          return;

        // When SetBusy fails, busySet stays false so the finally block does not clear a busy state
        // this call never took.
        if (!SetBusy())
          return;
        busySet = true;

        // Marks the content provider as working before any renderer work; the finally block resets
        // these flags.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, false, null, true);

        if (SelectedLayer == null)
          throw new Exception("ChartSymbolizerViewModel CreateChartRenderer : SelectedLayer is null");

        // The renderer info interface supplies both the current renderer and its type, used for
        // the undo item.
        IInternalFeatureRendererInfo featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;
        if (featureRendererInfo == null)
          throw new Exception("ChartSymbolizerViewModel CreateChartRenderer: SelectedLayer does not implement IInternalFeatureRendererInfo.");
        ICIMPayload createdRendererPayload = null;
        ICIMPayload currentRendererPayload = null;
        bool noValidFields = false;
        CIMChartRenderer createdChartRenderer = null;
        // These locals are assigned inside the worker-thread lambda and read after the await
        // completes.
        string featureSortInfosXML = string.Empty;

        // Sort info, renderer reads and payload serialization all run inside this QueuedTask.Run
        // call.
        await QueuedTask.Run( () =>
        {
          //Do this inside the MCT
          featureSortInfosXML = SymbolizerUtils.GetFeatureSortInfoXML(SelectedLayer);

          //Get the chart fields from the current renderer
          List<string> chartFields = new List<string>();
          // Field names from a current chart renderer carry into the new definition, so a pie on
          // fields A and B becomes a bar on A and B; a non-chart renderer or one with no fields
          // leaves the list empty and the definition's own fields apply.
          var currentChartRenderer = featureRendererInfo.GetRendererWorkerThread(CurrentRendererTarget) as CIMChartRenderer;
          if (currentChartRenderer != null && currentChartRenderer.FieldNames != null && currentChartRenderer.FieldNames.Length > 0)
            chartFields = currentChartRenderer.FieldNames.ToList();

          RendererDefinition rendererDefinition;

          // Any renderer type other than pie or bar yields a stacked chart definition.
          if (chartRendererType == FeatureRendererType.ChartPieRenderer)
            rendererDefinition = new PieChartRendererDefinition();
          else if (chartRendererType == FeatureRendererType.ChartBarRenderer)
            rendererDefinition = new BarChartRendererDefinition();
          else
            rendererDefinition = new StackedChartRendererDefinition();

          if (chartFields.Count > 0)
            (rendererDefinition as ChartRendererDefinition).ChartFields = chartFields;

          // The service reports through out parameters; noValidFields is set when the layer offers
          // no field usable for a chart.
          MappingModule.Current.RendererService.CreateChartRenderer(SelectedLayer.ProjectID, SelectedLayer.Map.URI, 
              SelectedLayer.URI,
              rendererDefinition.GetProperties(),
              SymbolizerUtils.GetMapScale(), 
              CurrentRendererTarget, 
              out createdRendererPayload, out noValidFields);

          // This return leaves only the lambda; the same flag is tested again after the await.
          if (noValidFields)
            return;

          if (createdRendererPayload == null)
            throw new Exception("ChartSymbolizerViewModel CreateChartRenderer: CreateChartRenderer failed.");

          createdChartRenderer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMChartRenderer>(createdRendererPayload);

          //get the current renderer as a CIM payload
          currentRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(featureRendererInfo?.GetRendererWorkerThread(CurrentRendererTarget));
          
        });//MCT

        // With no valid fields the warning is shown, nothing is applied and ViewModelInitialized
        // stays false.
        if (noValidFields)
        {
          message = SymbolizerRes.ChartRendererWarning;
          errorMessage = true;
          return;
        }

        // The UI is filled from the new renderer before it is applied; a non-empty message flags
        // an error but does not stop the apply.
        message = await InitializeUIFromCIM(createdChartRenderer, featureRendererInfo);

        if (!String.IsNullOrEmpty(message))
            errorMessage = true;

        LayerSymbologyContentProvider lscp = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer, false);

        //Run in the SLSCP if it exists (embedded in map/scene properties pane)
        if ((lscp != null) && !FrameworkApplication.TestMode)
        {
          // The undo item restores the previous payload, renderer type and feature sort info, and
          // carries the caller's identifier, while the redo item uses GetIdentifier().
          FeatureRendererUpdateItem undoFRUI = new FeatureRendererUpdateItem(identifier);
          undoFRUI.SymbolizerPayload = currentRendererPayload;
          undoFRUI.SymbologyDockPaneViewModelType = "Basic";
          undoFRUI.RendererType = featureRendererInfo.GetRendererType(CurrentRendererTarget);
          undoFRUI.FeatureSortInfosXML = featureSortInfosXML;
          FeatureRendererUpdateItem redoFRUI = new FeatureRendererUpdateItem(GetIdentifier());
          redoFRUI.SymbolizerPayload = createdRendererPayload;
          redoFRUI.SymbologyDockPaneViewModelType = undoFRUI.SymbologyDockPaneViewModelType;
          // The redo item records the selected chart type rather than reading the type from the
          // layer.
          redoFRUI.RendererType = SelectedChartRendererType;
          SymbolizerUpdateOperation sup = new SymbolizerUpdateOperation(SelectedLayer, undoFRUI, redoFRUI, SymbolizerRes.ChangedTo + ChartRendererTypeString, CurrentRendererTarget, false, false);

          // The flag is consumed once, so the renderer change and the removal of aggregation form
          // a single undo step.
          if (_removeClustering)
          {
            _removeClustering = false;
            UpdateAggregationTypeOperation uate = new UpdateAggregationTypeOperation(SelectedLayer.Map, SelectedLayer as FeatureLayer, FeatureLayerAggregationType.None);
            CompositeOperation co = new CompositeOperation(new Operation[] { sup, uate }, String.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.ChangedTo + ChartRendererTypeString, SelectedLayer.Name), LocalResources.OperationsRes.CategoryMapping);
            await lscp.DoOperation(co);
          }
          else
          {
            await lscp.DoOperation(sup);
          }
          
        }
        else
          await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
            createdRendererPayload, GetIdentifier(), CurrentRendererTarget);

        // Reached only after the renderer was applied; any exception leaves ViewModelInitialized
        // false.
        ViewModelInitialized = true;

        return;
      }
      catch (Exception ex)
      {
        // Exceptions are traced and swallowed; the finally block reports the error flag together
        // with whatever message was set before the failure.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
        return;
      }
      finally
      {

        // Clears the working flags and publishes the error state and message gathered above.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage , message,false);
        if (busySet)
          ClearBusy();
      }
    }


    /// <summary>
    /// Returns false only when the marker is pie, bar or stacked bar and the selected renderer type
    /// differs; any other marker type passes.
    /// </summary>
    private bool ValidateChartMarkerTypeWithRendererType(CIMChartMarker chartMarker)
    {
      if (chartMarker is CIMPieChartMarker && this.SelectedChartRendererType != FeatureRendererType.ChartPieRenderer)
        return false;

      if (chartMarker is CIMBarChartMarker && this.SelectedChartRendererType != FeatureRendererType.ChartBarRenderer)
        return false;

      if (chartMarker is CIMStackedBarChartMarker && this.SelectedChartRendererType != FeatureRendererType.ChartStackedRenderer)
        return false;

      return true;
    }

    /// <summary>
    /// Replaces the first symbol layer only when it already is a chart marker, changing the passed
    /// renderer in place; missing renderer, chart symbol, multilayer symbol or symbol layers give
    /// false.
    /// </summary>
    private bool PutCIMChartMarkerInChartRenderer(CIMChartRenderer cimChartRenderer, CIMChartMarker updatedMarker)
    {
      if (cimChartRenderer == null || cimChartRenderer.ChartSymbol == null)
        return false;

      CIMMultiLayerSymbol mlSymbol = cimChartRenderer.ChartSymbol.Symbol as CIMMultiLayerSymbol;
      if (mlSymbol == null || mlSymbol.SymbolLayers == null || mlSymbol.SymbolLayers.Count() < 1)
        return false;

      if( mlSymbol.SymbolLayers[0] is CIMChartMarker)
      {
        mlSymbol.SymbolLayers[0] = updatedMarker;
        cimChartRenderer.ChartSymbol.Symbol = mlSymbol;
        return true;
      }

      return false;
    }

    //Updates the layer with a modified chart renderer as an undoable operation.
    internal async Task UpdateCIMAsync(CIMChartRenderer updatedRenderer, string operationName)
    {
      //Retrieve the renderer using the slscp if we are embedded in the pane
      CIMChartRenderer currentRenderer = await GetChartRendererAsync("ChartSymbolizerViewModel - UpdateCIMAsync");
      // Both payloads are assigned on the worker thread and used after the await.
      ICIMPayload updatedRendererPayload= null;
      ICIMPayload currentRendererPayload = null;

      await QueuedTask.Run(() => 
      {
        currentRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(currentRenderer);
        updatedRendererPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(updatedRenderer);
      });


      // Without a content provider, or in test mode, the layer is updated directly and no undo
      // entry is recorded.
      LayerSymbologyContentProvider lscp = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer, false);

      if ((lscp != null) && !FrameworkApplication.TestMode)
      {
        // Undo and redo items share the current identifier; the undo renderer type is read from
        // the layer, the redo type from the selection.
        FeatureRendererUpdateItem undoFRUI = new FeatureRendererUpdateItem(GetIdentifier());
        undoFRUI.SymbolizerPayload = currentRendererPayload;
        undoFRUI.SymbologyDockPaneViewModelType = "Basic";
        undoFRUI.RendererType = (SelectedLayer as IInternalFeatureRendererInfo).GetRendererType(CurrentRendererTarget);

        FeatureRendererUpdateItem redoFRUI = new FeatureRendererUpdateItem(GetIdentifier());
        redoFRUI.SymbolizerPayload = updatedRendererPayload;
        redoFRUI.SymbologyDockPaneViewModelType = undoFRUI.SymbologyDockPaneViewModelType;
        redoFRUI.RendererType = this.SelectedChartRendererType;
        SymbolizerUpdateOperation sup = new SymbolizerUpdateOperation(SelectedLayer, undoFRUI, redoFRUI, operationName, CurrentRendererTarget, false, false);

        await lscp.DoOperation(sup);
      }
      else
        await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
          updatedRendererPayload, GetIdentifier(), CurrentRendererTarget);
    }

    /// <summary>
    /// Initializes the UI by retrieving the "current" layer renderer, checking its validity and then
    /// passing the retrieved CIMObject to InitializeUIFromCIM
    /// </summary>
    private async Task InitUIFromExistingRenderer(bool refresh, bool background = false)
    {
      string message = null;
      bool errorMessage = false;
      bool busySet = false;
      try
      {
        if (!SetBusy())
          return;
        busySet = true;

        // Cleared first so that any failure below leaves the view model uninitialized.
        ViewModelInitialized = false;

        // A background refresh leaves the visible working flags untouched.
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, false, false, null, true);

        if (SelectedLayer == null)
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : SelectedLayer is null");

        IInternalFeatureRendererInfo featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;
        if (featureRendererInfo == null)
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : SelectedLayer does not implement IInternalFeatureRendererInfo.");

        CIMChartRenderer currentCIMRenderer = null;
        // A renderer that is not a chart renderer becomes null here and is raised as an error.
        currentCIMRenderer = await featureRendererInfo.GetRendererAsync(CurrentRendererTarget) as CIMChartRenderer;

        if (currentCIMRenderer == null)
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : CIMChartRenderer is null");

        CIMChartMarker chartMarker = SymbolizerUtils.GetCIMChartMarkerFromChartRenderer(currentCIMRenderer);
        if (chartMarker == null)
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : ChartSymbol does not have a chart marker");

        // For example, a bar chart marker while the pie type is selected throws and ends in the
        // failure message.
        if (!ValidateChartMarkerTypeWithRendererType(chartMarker))
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : ChartMarkerType and FeatureRendererType do not match");

        message = await InitializeUIFromCIM(currentCIMRenderer, featureRendererInfo, background, refresh);

        if (!String.IsNullOrEmpty(message))
          errorMessage = true;

        // Only the invalid-source message keeps the view model uninitialized; other warnings still
        // count as initialized.
        if (String.Compare(message, SymbolizerRes.LayerInvalidSource) != 0)
          ViewModelInitialized = true;

        return;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
        // Any failure replaces the message with the generic renderer failure text reported in the
        // finally block.
        message = SymbolizerRes.RendererOperationFailed;
        return;
      }
      finally
      {
        // A disposed view model skips reporting to the content provider but still releases the
        // busy state.
        if (!Disposed)
        {
          // The new message is appended to any error already held by the content provider, and the
          // combined text is reported.
          string errorMessageOut = SymbolizerUtils.AppendToSymbologyContentProvideErrorMessage(SelectedLayer, message);

          //If we are running in the background, don't change the view errors/warnings, but destroy any in the SLSCP
          if (!background)
          {
            SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage || !String.IsNullOrEmpty(errorMessageOut), errorMessageOut, false);
          }
          else
          {
            // In the background only a non-empty combined error is passed on; the working flags
            // stay as they were.
            if (!String.IsNullOrEmpty(errorMessageOut))
              SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, errorMessageOut);
          }
        }
        if (busySet)
          ClearBusy();
      }
    }

    /// Resets the view model state between data context changes. 
    private async Task ResetViewModelState()
    {
      // Clearing the initialized flag makes the next data context load the renderer again.
      ViewModelInitialized = false;
      NumberOfClasses = 0;
      BackgroundSymbolImage = null;
      CurrentColorRamp = null;
      AppearanceExpanded = true;
      _isBackgroundSymbolUpdating = false;
      
      // The previous appearance view model is disposed before its reference is dropped.
      _selectedChartAppearanceViewModel?.Dispose(false);
      _selectedChartAppearanceViewModel = null;
      _selectedLeaderLineType = LocalResources.LayerPropertyManagerRes.ExtrusionNone;
      ShowCalloutProperties = false;
      this.CalloutProperties = null;
      this.PreventChartOverlap = false;
      ShowExclusion = false;
      ShowBackgroundSymbol = false;
      ShowNormalization = false;
      // The handler is removed before the field picker is dropped, so the old instance no longer
      // calls into this view model.
      if (this.NormalizationFieldPickerProps != null)
         this.NormalizationFieldPickerProps.PropertyChanged -= NormalizationFieldPickerProps_PropertyChanged;
      this.NormalizationFieldPickerProps = null;
      this.SelectedNormalizationMethod = DataNormalizationMethod.Nothing;
      SelectedNormalizationField = null;
      DisplayIn3D = false;
      // Thickness 3.0 and tilt 45.0 are the 3D defaults restored on reset.
      this.Thickness3D = 3.0;
      this.Tilt3D = 45.0;
      this.SelectedOrientationViewModel = null;

      // The container collections are changed on the UI thread; each container is deselected
      // before the selection list is cleared, and each item is disposed before the collection is
      // emptied.
      await Utilities.StartOnUIThread(() =>
       {
         foreach (DotDensityChartItemContainer container in this.SelectedChartItemContainers)
           container.IsSelected = false;
         SelectedChartItemContainers.Clear();
         SelectedChartItemContainer = null;
         this.ChartItemContainersCollection.ForEachEx(x => x.Dispose(false));
         this.ChartItemContainersCollection.ClearEx();
         this.AllSupportedOrientationViewModels.ClearEx();
       });
    }
    #endregion
  }
}
