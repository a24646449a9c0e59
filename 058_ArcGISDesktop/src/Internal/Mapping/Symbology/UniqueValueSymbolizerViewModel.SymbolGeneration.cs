/*
 * Generates unique-value renderer symbology for the selected layer and sets up the symbolizer's
 * state before that. InitSymbolizerPropertiesAsync reads the layer's renderer info into view-model
 * flags. GenerateUniqueSymbolsAsync then gathers up to three value fields or an expression, runs a
 * native preview query, and decides whether all values are needed. It asks the user only when the
 * native check reports more values. It then fetches the results and passes them to
 * SetGeneratedUniqueValues. Native and CIM work runs inside QueuedTask.Run, and the shared fields
 * _totalCount, _uvFieldTypes and _cancelableProgressorSource are reset or replaced on each
 * generation.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;


namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal partial class UniqueValueSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbolQuery,
                                                    ISymbologyUpdateColorCallback, DesktopService.IQueryUniqueValuesCallback,
                                                    ISymbolPatchUpdatedCallback, ISampleSizeUpdated, IQuerySampleSize
  {
    #region Private Methods

    /// <summary>
    /// Fills the symbolizer's flags from the layer and the current renderer target; uvRenderer may
    /// be null, and then the polygon color target stays at Fill. The patch shape collection is
    /// initialized last, after every flag has been set.
    /// </summary>
    private async Task InitSymbolizerPropertiesAsync(IInternalFeatureRendererInfo featureRendererInfo, CIMUniqueValueRenderer uvRenderer)
    {
      this.SymbologyPickerProps = CommonControls.RendererPickerProperties.CreateFromFeatureRendererInfo(featureRendererInfo, FeatureRendererType.UniqueValueRenderer, CurrentRendererTarget);
      this.IsMultiPatch = featureRendererInfo.GetShapeType(CurrentRendererTarget) == ArcGIS.Core.CIM.mitaDorType.mitaDorMultiPatch;
      // Evaluates to false when there is no active map view, because the null-conditional
      // comparison is then false.
      this.IsIn2DViewingMode = (MappingModule.ActiveMapView?.ViewingMode == ArcGIS.Core.CIM.MapViewingMode.Map);
      UpdateScales();
      this.SupportsScaleRendering = SymbolizerUtils.DoesLayerSupportScaleBasedSymbology(featureRendererInfo);
      // Range slider mode is forced off when the layer cannot use scale-based symbology, so it
      // cannot stay on for such a layer.
      if (!SupportsScaleRendering)
        this.IsInRangeSliderMode = false;
      InitPreviousObservationAndTrackLinesProperties();

      SelectedPolygonSymbolColorTarget = PolygonSymbolColorTarget.Fill;
      // The color target options are shown only for a FeatureLayer whose shape type for the
      // current target is polygon; other layers still get a target value but never show the
      // choice.
      ShowPolygonSymbolColorTargetOptions = (featureRendererInfo is FeatureLayer && featureRendererInfo.GetShapeType(CurrentRendererTarget) == mitaDorType.mitaDorPolygon);
      if (uvRenderer != null)
        SelectedPolygonSymbolColorTarget = uvRenderer.PolygonSymbolColorTarget;

      var featureSceneLayer = SelectedLayer as FeatureSceneLayer;
      if (featureSceneLayer != null && featureSceneLayer.FeatureSceneLayerType == FeatureSceneLayerType.Object3D)
      {
        // Only the first renderer field is checked for the legacy date-time case, and only for
        // Object3D feature scene layers.
        if (uvRenderer?.Fields?.Length > 0)
        {
          await CheckForLegacyDateTimeField(uvRenderer.Fields[0]);
        }
      }
      if (MappingModule.IsTransientFeatureLayer(SelectedLayer))
      {
        EnableShowClassVisibility = false;
      }

      await InitPatchShapeCollection(featureRendererInfo, false);
    }

    /// <summary>
    /// Returns a pair of a warning message and a help ID. Early exits return two empty strings. The
    /// scene-layer Default path can return a null message and an empty help ID when there is
    /// nothing to warn about.
    /// </summary>
    private async Task<Tuple<string, string>> GenerateUniqueSymbolsAsync(bool regenerateSymbols)
    {
      if (!IsDataGridInitialized())
        return new Tuple<string, string>("", "");

      // The total count is reset before any early return, so a failed or skipped generation never
      // keeps the previous total.
      _totalCount = 0;

      var activeFieldDescriptions = await SymbolizerUtils.QueryFieldDescriptionsBasedOnRendererTargetAsync(SelectedLayer, CurrentRendererTarget);
      var isDataGridSceneLayerUnsupportedFieldType = false;
      var valueFieldNames = new List<String>();
      // _uvFieldTypes stays null when an expression is used or when no field descriptions are
      // found.
      _uvFieldTypes = null;
      if (ValueExpressionInfo == null) // if an expression present, field type is unknown
      {
        // SelectedValueFields is read under its lock; empty field slots are skipped, so the list
        // holds only chosen field names, in slot order.
        lock (_selectedValueFieldsCollectionLock)
        {
          for (int i = 0; i < SelectedValueFields.Count; i++)
          {
            if (!string.IsNullOrEmpty(SelectedValueFields[i].SelectedField))
            {
              valueFieldNames.Add(SelectedValueFields[i].SelectedField);
              // Once one unsupported field type is found, the flag stays true and later fields are
              // not checked.
              if (!isDataGridSceneLayerUnsupportedFieldType)
                isDataGridSceneLayerUnsupportedFieldType = !IsFieldTypeSupportForSceneServiceLayer(SelectedValueFields[i].SelectedField, activeFieldDescriptions);
            }
          }
        }

        // This early exit applies only without an expression; with an expression, the field list
        // stays empty and generation continues.
        if (valueFieldNames.Count == 0)
          return new Tuple<string, string>("", "");

        // Type for each field
        if (activeFieldDescriptions != null && activeFieldDescriptions.Length > 0)
        {
          var fieldTypes = new List<esriFieldType>();
          foreach (var uvFieldName in valueFieldNames)
          {
            // Fields with no matching description are skipped, so _uvFieldTypes can be shorter
            // than valueFieldNames and its entries may not line up with them by index.
            var fieldDesc = activeFieldDescriptions.DefaultIfEmpty(null).FirstOrDefault(f => f.Name == uvFieldName);
            if (fieldDesc != null)
              fieldTypes.Add((esriFieldType)fieldDesc.Type);
          }
          _uvFieldTypes = fieldTypes.AsReadOnly();
        }
      }

      // Check for cluster layer without field names
      if (CurrentRendererTarget == RendererTarget.Clusters)
      {
        // A cluster target needs field descriptions; this check also ensures the lookup in the
        // loop below never runs on a null array.
        if (activeFieldDescriptions == null || activeFieldDescriptions.Length == 0)
          return new Tuple<string, string>("", "");
      }

      var colorRampXML = string.Empty;
      if (CurrentColorRamp?.ColorRamp != null)
      {
        // The color ramp is serialized inside QueuedTask.Run; with no ramp, an empty string is
        // sent.
        colorRampXML = await QueuedTask.Run(() =>
        {
          return CurrentColorRamp.ColorRamp.ToXml();
        });
      }

      var fieldToQueryForOne = string.Empty;
      var fieldToQueryForTwo = string.Empty;
      var fieldToQueryForThree = string.Empty;

      if (valueFieldNames != null)
      {
        // Only the first three names fill the query slots. For fields A, B, C and D, D is never
        // queried; unused slots stay empty strings.
        for (int i = 0; i < valueFieldNames.Count(); i++)
        {
          var nextValueField = valueFieldNames[i];

          // Translate the fields for cluster layers (which might be aggregate)
          if (CurrentRendererTarget == RendererTarget.Clusters)
          {
            var fieldDesc = activeFieldDescriptions.FirstOrDefault(x => x.Name == nextValueField);
            if (fieldDesc != null)
            {
              // For clusters, an aggregate field is queried by the name of the field it
              // aggregates, not by its own name.
              if (fieldDesc.CIMFieldDescription is CIMAggregateField agField)
                nextValueField = agField.AggregatedFieldName;
            }
          }

          if (i == 0)
          {
            fieldToQueryForOne = nextValueField;
          }
          else if (i == 1)
          {
            fieldToQueryForTwo = nextValueField;
          }
          else if (i == 2)
          {
            fieldToQueryForThree = nextValueField;
          }
        }
      }
      // generateAllValues starts as false for the preview query; the same args object is changed
      // and reused for the final results query.
      var inputArgs = new DesktopService.QueryUniqueValueArgs()
      {
        repositoryID = SelectedLayer.ProjectID,
        mapURI = SelectedLayer.Map.URI,
        layerURI = SelectedLayer.URI,
        colorRampXML = colorRampXML,
        valueFieldOne = fieldToQueryForOne,
        valueFieldTwo = fieldToQueryForTwo,
        valueFieldThree = fieldToQueryForThree,
        expression = ValueExpressionInfo?.Expression,
        expressionAlias = ValueExpressionInfo?.Title,
        updatedIdentifierGUID = GetIdentifier(),
        scale = SymbolizerUtils.GetMapScale(),
        generateAllValues = false,
        generateCounts = ShowCount,
        target = CurrentRendererTarget,
        regenerateSymbols = regenerateSymbols
      };

      var uvMode = DesktopService.UniqueValueGenerationMode.None;
      using (var progressor = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(SymbolizerRes.GenerateUniqueValues, true))
      {
        progressor.Status = SymbolizerRes.UniqueValueProgressorQueryDatabase;
        // The preview's generation mode decides the path below: Default or Static for scene
        // layers, otherwise the row checks and a possible prompt.
        uvMode = await QueuedTask.Run(() => SymbolizerUtils.Host.NativeUtils.GenerateUniqueValueRenderPreview(inputArgs),
                                          progressor.Progressor);
      }

      // For feature scene or integrated mesh scene layers in Default mode, values are added as for
      // a table with no rows and no results query is made. A warning is returned only for a
      // FeatureSceneLayer without an associated feature service that has an unsupported field
      // type. Only the Point and Object3D types get a help ID.
      if ((SelectedLayer is FeatureSceneLayer || SelectedLayer is IntegratedMeshSceneLayer)
          && uvMode == DesktopService.UniqueValueGenerationMode.Default)
      {
        await AddAllUniquesForTableWithNoRows();
        String warningMessage = null;
        String helpID = string.Empty;
        if (isDataGridSceneLayerUnsupportedFieldType)
        {
          var layer = SelectedLayer as FeatureSceneLayer;
          if (layer != null && !layer.HasAssociatedFeatureService)
          {
            warningMessage = SymbolizerRes.SceneServiceLayerUniqueValuesNotAvailable;
            switch (layer.FeatureSceneLayerType)
            {
              case FeatureSceneLayerType.Point:
                helpID = "120001266";
                break;
              case FeatureSceneLayerType.Object3D:
                helpID = "120001267";
                break;
            }
          }
        }
        return new Tuple<string, string>(warningMessage, helpID);
      }

      // default to no for "all values"
      MessageBoxResult userDecidedAllValues = MessageBoxResult.No;
      if ((SelectedLayer is FeatureSceneLayer || SelectedLayer is IntegratedMeshSceneLayer) && uvMode == DesktopService.UniqueValueGenerationMode.Static)
      {
        userDecidedAllValues = MessageBoxResult.Yes; // yes to "all values" for static values
      }
      else
      {
        // ask user about more values than the maximum
        var doWehaveMoreThan100Values = false;
        var tableHasNoRows = false;
        // One custom cancelable object is shared by both native checks; the no-rows check runs
        // only when the more-values check returns false.
        using (var progressor = new ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressorSource(SymbolizerRes.GenerateUniqueValues, String.Empty, true))
        {
          progressor.Status = SymbolizerRes.UniqueValueProgressorProcessRows;
          await QueuedTask.Run(() =>
          {
            ICustomCancelable cancelable = SymbolizerUtils.Host.NativeUtils.CreateCustomCancelable();

            doWehaveMoreThan100Values = SymbolizerUtils.Host.NativeUtils.UniqueValueRendererHasMoreValues(cancelable);
            if (doWehaveMoreThan100Values == false)
            {
              // check for no rows
              tableHasNoRows = SymbolizerUtils.Host.NativeUtils.UniqueValueRendererDataHasNoRows(cancelable);
            }
          }, progressor.Progressor);
        }

        // A table with no rows ends here like the scene Default path, with empty strings returned
        // and no results query.
        if (tableHasNoRows)
        {
          await AddAllUniquesForTableWithNoRows();
          return new Tuple<string, string>("", "");
        }
        else if (doWehaveMoreThan100Values)
        {
          // ask about all values
          userDecidedAllValues = DialogManager.ShowMessageBox(SymbolizerRes.UniqueValueSymbolizerWarning,
                                                              SymbolizerRes.UniqueValueSymbolizer,
                                                             MessageBoxButton.YesNo, MessageBoxImage.Warning);
        }
        else
        {
          // dont prompt user about all values
          userDecidedAllValues = MessageBoxResult.No;
        }
      }
      // our tests can't run if the 'all values' message box is shown
      if (FrameworkApplication.TestMode)
        userDecidedAllValues = MessageBoxResult.Yes;

      // Only a Yes answer requests all values; No, a closed dialog, or the default gives the
      // limited set.
      inputArgs.generateAllValues = (userDecidedAllValues == MessageBoxResult.Yes);

      // The field is cleared before the results query and again after its using block. This way it
      // refers to a source only while that query runs, never to a disposed one.
      _cancelableProgressorSource = null;
      if (!FrameworkApplication.TestMode)
      {
        // Outside test mode, the layer symbology content provider's loading message is hidden
        // before the long query; a missing provider is skipped.
        var lscp = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer, false);
        lscp?.DisplayLoadingMessage(false);
      }

      IUniqueValueResultInterop uniqueValueResult = null;
      using (_cancelableProgressorSource = new ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressorSource(SymbolizerRes.GenerateUniqueValues, SymbolizerRes.UniqueValueProgressorCancelled, true))
      {
        _cancelableProgressorSource.Status = SymbolizerRes.UniqueValueProgressorProcessRows;
        uniqueValueResult = await QueuedTask.Run(() => SymbolizerUtils.Host.NativeUtils.GetUniqueValueRendererResults(inputArgs),
                                                 _cancelableProgressorSource.Progressor);
      }
      _cancelableProgressorSource = null;

      // The native results, the scene-layer field type flag and true are passed on, and that
      // call's message and help ID pair becomes this method's return value.
      return await SetGeneratedUniqueValues(uniqueValueResult, isDataGridSceneLayerUnsupportedFieldType, true);
    }

    #endregion Private Methods

  }
}
