/*
 * Loads an existing chart renderer's CIM definition into the chart symbolizer view model, and
 * sends normalization changes back through the renderer service. InitializeUIFromCIM checks the
 * chart marker and sets the visibility flags. It renders preview bitmaps for the chart parts and
 * special symbols on the queued worker task, then builds the item containers and orientation
 * choices and hands the collection to the UI thread. Two helpers fill ref parameters for a pie
 * marker's threshold and invalid-value slices. UpdateNormalization fetches an updated renderer,
 * copies its field labels into the existing containers by position and applies it. Non-fatal
 * problems come back as newline-separated messages.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Controls;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal.CIM;
using System.Diagnostics;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Labeling;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal partial class ChartSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbologyUpdateColorCallback, IChartAppearanceUpdatedCallback,
    IDotDensityChartItemContainerCallback, ISymbolPatchUpdatedCallback, ISymbologyCalloutUpdated
  {
    /// <summary>
    /// Returns null when nothing needs reporting, otherwise one or more resource messages joined by
    /// newlines. It throws when the marker is missing, of the wrong type or inconsistent with the
    /// renderer's field arrays. The background flag only suppresses the exclusion warning, and
    /// refresh resets view model state before anything is rebuilt.
    /// </summary>
    private async Task<string> InitializeUIFromCIM(CIMChartRenderer chartRenderer,
      IInternalFeatureRendererInfo featureRendererInfo, bool background = false, bool refresh = false)
    {
      string errorString = null;

      CIMChartMarker cimChartMarkerSymbol = SymbolizerUtils.GetCIMChartMarkerFromChartRenderer(chartRenderer);

      if (cimChartMarkerSymbol == null)
      {
        // Both checks run before any state is touched, so a rejected renderer leaves the current
        // view model as it was.
        throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : ChartSymbol does not have a chart marker");
      }

      if (!ValidateChartMarkerTypeWithRendererType(cimChartMarkerSymbol))
      {
        throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : ChartMarkerType and FeatureRendererType do not match");
      }

      if (refresh)
      {
        // The reset comes after validation, so a renderer that fails the checks above never clears
        // the existing state.
        await ResetViewModelState();
      }      

      // Tilt is a pie-only setting; bar and stacked bar charts hide it.
      ShowTilt3D = (SelectedChartRendererType == FeatureRendererType.ChartPieRenderer);

      var geomType = featureRendererInfo.GetShapeType(CurrentRendererTarget);
      // Only polygon and line geometries show a background symbol, so point layers never get a
      // BackgroundSymbolImage below.
      ShowBackgroundSymbol = (geomType == mitaDorType.mitaDorPolygon) || (geomType == mitaDorType.mitaDorLine) || (geomType == mitaDorType.mitaDorPolyline);
      // Normalization is offered for bar and stacked bar charts only. UpdateNormalization and the
      // normalization block below both test this flag.
      ShowNormalization = (SelectedChartRendererType == FeatureRendererType.ChartBarRenderer) ||
                          (SelectedChartRendererType == FeatureRendererType.ChartStackedRenderer);

      // Any renderer type other than pie or bar falls through to the stacked bar appearance view
      // model.
      if (SelectedChartRendererType == FeatureRendererType.ChartPieRenderer)
      {
        _selectedChartAppearanceViewModel = new PieChartAppearanceViewModel(this);
      }
      else if (SelectedChartRendererType == FeatureRendererType.ChartBarRenderer)
      {
        _selectedChartAppearanceViewModel = new BarChartAppeareanceViewModel(this);
      }
      else
      {
        _selectedChartAppearanceViewModel = new StackedBarChartAppearanceViewModel(this);
      }

      await InitPatchShapeCollection(featureRendererInfo, false);

      // Both conditions are required. UseExclusionSymbol set with an empty ExclusionClause leaves
      // the exclusion row hidden.
      ShowExclusion = chartRenderer.UseExclusionSymbol && !string.IsNullOrEmpty(chartRenderer.ExclusionClause);

      // no exclusion SQL --> no excluded values
      _rendererHasExcludedValues = !string.IsNullOrEmpty(chartRenderer.ExclusionClause);


      // Create inner container collection
      if (chartRenderer.ColorRamp != null)
      {
        // When the renderer carries no ramp, CurrentColorRamp keeps whatever value it already had.
        CurrentColorRamp = new ColorRampItem(chartRenderer.ColorRamp, null);
      }

      // The collection is filled off the UI thread and assigned to ChartItemContainersCollection
      // in one step later, so bindings never see a half-built list.
      ThreadSafeObservableCollection<DotDensityChartItemContainer> temporaryChartItemsCollection =
        new ThreadSafeObservableCollection<DotDensityChartItemContainer>();

      // These two lists run in parallel with the marker parts: entry i of each belongs to part i
      // and to FieldNames[i].
      var chartPartSymbolXMLs = new List<string>();
      var chartPartSymbolImages = new List<ImageSource>();
      // One color settings object from the active view is shared by every preview rendered in the
      // worker task.
      IColorMgmtArgsInterop colorSettingsArgs = Utilities.CreateColorSettingsArgsFromActiveView(false);
      // the following variables are out params for CreateThresholdItemContainer 
      string exclusionSymbolXML = string.Empty;
      // The locals below are written inside the queued task and read only after it has been
      // awaited.
      ImageSource exclusionImg = null;
      FieldDescription[] fieldDescriptions = null;
      string slicethresholdSymbolXML = string.Empty;
      ImageSource slicethresholdImg = null;
      string sliceThresholdLabel = string.Empty;
      var showSliceThreshold = false;
      double sliceAggregationThreshold = 0;
      // the following variables are out params for CreateInvalidValuesItemContainer 
      string invalidSymbolXML = string.Empty;
      ImageSource invalidSymbolImg = null;
      string invalidSymbolLabel = string.Empty;
      var showInvalidSymbol = false;

      // Field queries and preview rendering run on the queued worker. Their results leave the
      // lambda only through the captured locals and BackgroundSymbolImage.
      await QueuedTask.Run(() =>
      {
        // These descriptions are used later to validate each part's field and the normalization
        // field.
        fieldDescriptions = SymbolizerUtils.QueryFieldDescriptionsBasedOnRendererTarget(SelectedLayer, CurrentRendererTarget);

        if (cimChartMarkerSymbol.Parts != null)
        {
          for (int i = 0; i < cimChartMarkerSymbol.Parts.Length; i++)
          {
            // The part's polygon symbol is wrapped in a symbol reference before serializing, which
            // gives the XML form that the size and preview calls take.
            var symbolRef = new CIMSymbolReference
            {
              Symbol = cimChartMarkerSymbol.Parts[i].PolygonSymbol
            };
            var xml = XmlUtil.SerializeCartoXObject(symbolRef);
            chartPartSymbolXMLs.Add(xml);
            // no need for custom shape here - use shape = square
            var size = SymbolizerUtils.QuerySymbolPatchSize(xml, featureRendererInfo.UsesRealWorldSymbolSizes, PatchShape.Undefined, null);
            // The size tuple holds width in Item1 and height in Item2. The int cast truncates, so
            // a 16.7 by 12.2 size gives a 16 by 12 patch.
            var patchHeight = (int)(size.Item2);
            var patchWidth = (int)(size.Item1);
            var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(xml, new PatchShapeArgs() { patchHeight = patchHeight, patchWidth = patchWidth }, null, colorSettingsArgs, false, SelectedLayer.Transparency);
            chartPartSymbolImages.Add(BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize()));
          }
        }

        // create exclusion preview symbol
        if (this.ShowExclusion && _rendererHasExcludedValues)
        {
          exclusionSymbolXML = XmlUtil.SerializeCartoXObject(chartRenderer.ExclusionSymbol);
          var symSize = SymbolizerUtils.QuerySymbolPatchSize(exclusionSymbolXML, featureRendererInfo.UsesRealWorldSymbolSizes, PatchShape.Undefined, null);
          var width = (int)(symSize.Item1);
          var height = (int)(symSize.Item2);
          // Unlike the other previews, the exclusion preview uses the renderer's own exclusion
          // patch and custom patch rather than a plain square.
          var patchInfo = CreatePatchShapeArgs(featureRendererInfo, chartRenderer.ExclusionSymbolPatch, chartRenderer.ExclusionSymbolCustomPatch, width, height);
          var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(exclusionSymbolXML, patchInfo, null, colorSettingsArgs, false, SelectedLayer.Transparency);
          exclusionImg = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
        }

        // create background symbol preview
        if (ShowBackgroundSymbol && chartRenderer.BaseSymbol != null)
        {
          // no need for custom shape here - use shape = square
          var xml = XmlUtil.SerializeCartoXObject(chartRenderer.BaseSymbol);
          var symSize = SymbolizerUtils.QuerySymbolPatchSize(xml, featureRendererInfo.UsesRealWorldSymbolSizes, PatchShape.Undefined, null);
          var patchHeight = (int)(symSize.Item2);
          var patchWidth = (int)(symSize.Item1);
          var patchInfo = new PatchShapeArgs() { patchHeight = patchHeight, patchWidth = patchWidth };
          var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(xml, patchInfo, null, colorSettingsArgs, false, SelectedLayer.Transparency);
          // The background preview is assigned straight to the property from the worker, not
          // through a local.
          BackgroundSymbolImage = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
        }


        // Only pie markers carry threshold and invalid-value slices. For bar markers the ref
        // locals keep their defaults, so those containers are skipped later.
        if (cimChartMarkerSymbol is CIMPieChartMarker cimPieChartMarker)
        {
          //check for threshold pie slice item               
          // no need for custom shape here - use shape = square

          CreateThresholdItemContainer(cimPieChartMarker,
                                         ref slicethresholdSymbolXML,
                                         ref slicethresholdImg,
                                         ref sliceThresholdLabel,
                                         ref showSliceThreshold,
                                         ref sliceAggregationThreshold);

          CreateInvalidValuesItemContainer(cimPieChartMarker,
                                            ref invalidSymbolXML,
                                            ref invalidSymbolImg,
                                            ref invalidSymbolLabel,
                                            ref showInvalidSymbol);

        }
      });

      // When the marker has no parts, no default containers are made and the count checks are
      // skipped as well.
      if (chartPartSymbolImages.Count > 0)
      {
        // Some sanity checks
        if (chartRenderer.FieldNames.Length != cimChartMarkerSymbol.Parts.Length)
        {
          // The image list has one entry per part, so indexing FieldNames and FieldTotals by the
          // loop counter depends on these lengths matching.
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : Field names and chart parts count do not match");
        }

        if (chartRenderer.FieldTotals.Length != cimChartMarkerSymbol.Parts.Length)
        {
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : Field totals and chart parts count do not match");
        }

        for (int i = 0; i < chartPartSymbolImages.Count; i++)
        {
          string fieldNameOfPart = chartRenderer.FieldNames[i];
          // A missing field doesn't stop the loop, and its container is still created. The message
          // is added only once, so two missing fields still give a single line.
          if (SymbolizerUtils.GetFieldDescription(fieldDescriptions, fieldNameOfPart) == null)
          {
            if (string.IsNullOrEmpty(errorString))
            {
              errorString = LocalResources.SymbolizerRes.PrimarySymbologyInvalidField;
            }
            else if (!errorString.Contains(LocalResources.SymbolizerRes.PrimarySymbologyInvalidField))
            {
              errorString += Environment.NewLine + LocalResources.SymbolizerRes.PrimarySymbologyInvalidField;
            }
          }

          List<string> fieldNameslist = null;
          // Each container gets every other field name. A field listed twice is dropped as a
          // whole, so FieldNames A, B, A gives part A the list B.
          var result = chartRenderer.FieldNames.Where(val => val != fieldNameOfPart);
          if (result != null)
          {
            fieldNameslist = result.ToList();
          }

          //Add additional label
          var fieldLabel = fieldNameOfPart;
          // The label falls back to the field name when FieldLabels is null or shorter than the
          // parts list.
          if ((chartRenderer.FieldLabels != null) && (i < chartRenderer.FieldLabels.Length))
          {
            fieldLabel = chartRenderer.FieldLabels[i];
          }
          var chIC = new DotDensityChartItemContainer(this.SelectedLayer as FeatureLayer, fieldNameOfPart, fieldLabel, null, chartPartSymbolXMLs[i], chartPartSymbolImages[i], this, fieldNameslist, DotDensityChartItemType.DefaultContainer, null);
          // Containers are added in a fixed order: parts, then the empty item, then threshold,
          // invalid and exclusion items. UpdateNormalization relies on the parts coming first.
          temporaryChartItemsCollection.AddEx(chIC, true);
        }
      }

      //check for empty pie slice item      
      List<string> pieFieldnamesList = chartRenderer.FieldNames.ToList();
      // The empty container is always added, even when there are no parts, and it receives the
      // full field list.
      var emptyChItemContainer = new DotDensityChartItemContainer(this.SelectedLayer as FeatureLayer, string.Empty, string.Empty, null, null, null, this, pieFieldnamesList, DotDensityChartItemType.EmptyContainer, null);
      temporaryChartItemsCollection.AddEx(emptyChItemContainer, true);

      //check for threshold pie slice item   
      ShowSliceThreshold = showSliceThreshold;
      if (showSliceThreshold)
      {        
        // no need for custom shape here - use shape = square
        var thresholdPieChartContainer = new DotDensityChartItemContainer(this.SelectedLayer as FeatureLayer, sliceThresholdLabel, sliceThresholdLabel, null, slicethresholdSymbolXML,
                                                                          slicethresholdImg, this, null, DotDensityChartItemType.ThresholdContainer, GetPatchShapeViewModel(featureRendererInfo, PatchShape.Undefined));
        // The marker stores the threshold as a percentage, while the container takes a fraction: 5
        // becomes 0.05.
        thresholdPieChartContainer.PieThreshold = sliceAggregationThreshold / 100; 
        temporaryChartItemsCollection.AddEx(thresholdPieChartContainer, true);
      }

      //check for Invalid values pie slice item   
      ShowInvalidValues = showInvalidSymbol;
      if (showInvalidSymbol)
      {        
        // no need for custom shape here - use shape = square
        var InvalidValuesChItemContainer = new DotDensityChartItemContainer(this.SelectedLayer as FeatureLayer, invalidSymbolLabel, invalidSymbolLabel, null, invalidSymbolXML,
                                                                            invalidSymbolImg, this, null, DotDensityChartItemType.InvalidContainer, GetPatchShapeViewModel(featureRendererInfo, PatchShape.Undefined));                
        temporaryChartItemsCollection.AddEx(InvalidValuesChItemContainer, true);
      }

      //check for Exclusion pie slice item     
      if (this.ShowExclusion && !string.IsNullOrEmpty(exclusionSymbolXML))
      {
        // A background load skips the warning text, but the exclusion container below is still
        // added.
        if (!background)
        {
          if (string.IsNullOrEmpty(errorString))
          {
            errorString = LocalResources.SymbolizerRes.RendererExclusionWarning;
          }
          else
          {
            errorString += Environment.NewLine + LocalResources.SymbolizerRes.RendererExclusionWarning;
          }
        }

        var exclusionChItemContainer = new DotDensityChartItemContainer(this.SelectedLayer as FeatureLayer, chartRenderer.ExclusionLabel, chartRenderer.ExclusionLabel, null,
                                                                          exclusionSymbolXML, exclusionImg, this, null, DotDensityChartItemType.ExclusionContainer, GetPatchShapeViewModel(featureRendererInfo, chartRenderer.ExclusionSymbolPatch));                
        temporaryChartItemsCollection.AddEx(exclusionChItemContainer, true);
      }

      if (ShowNormalization)
      {
        // The renderer's stored method picks the text shown in the normalization field slot.
        SelectedNormalizationMethod = chartRenderer.NormalizationType;
        switch (SelectedNormalizationMethod)
        {
          case DataNormalizationMethod.Field:
            // A matching description supplies its Name. Otherwise the raw renderer value is kept
            // and flagged with the invalid-field message, added only once.
            var normalizationFDescr = SymbolizerUtils.GetFieldDescription(fieldDescriptions, chartRenderer.NormalizationField);
            if (normalizationFDescr != null)
            {
              SelectedNormalizationField = normalizationFDescr.Name;
            }
            else
            {
              SelectedNormalizationField = chartRenderer.NormalizationField;
              if (string.IsNullOrEmpty(errorString))
              {
                errorString = LocalResources.SymbolizerRes.PrimarySymbologyInvalidField;
              }
              else if (!errorString.Contains(LocalResources.SymbolizerRes.PrimarySymbologyInvalidField))
              {
                errorString += Environment.NewLine + LocalResources.SymbolizerRes.PrimarySymbologyInvalidField;
              }
            }
            break;
          case DataNormalizationMethod.Log:
            // Log and percent-of-total have no field, so a localized label fills the field slot.
            SelectedNormalizationField = LocalResources.SymbolizerRes.log;
            break;
          case DataNormalizationMethod.PercentOfTotal:
            SelectedNormalizationField = LocalResources.SymbolizerRes.PercentageOfTotal;
            break;
          default:
            // None and any other method value show the localized None text.
            SelectedNormalizationField = LocalResources.SymbolizerRes.None;
            break;
        }
      }

      var fieldPickerProps = new FieldsPickerProperties(SelectedLayer)
      {
        AutomationTooltip = LocalResources.SymbolizerRes.SelectedNormalizationField,
        AdditionalValues = _additionalDisplayValues,
      };
      // The allowed field types are read under _allowedFieldTypesLock before being handed to the
      // picker.
      lock (_allowedFieldTypesLock)
      {
        fieldPickerProps.FieldTypesToDisplay = _allowedFieldTypes;
      }
      fieldPickerProps.UseFieldAliases = true;
      // When ShowNormalization is false, the picker gets whatever SelectedNormalizationField
      // already held.
      fieldPickerProps.SelectedFieldName = SelectedNormalizationField;
      NormalizationFieldPickerProps = fieldPickerProps;


      DisplayIn3D = cimChartMarkerSymbol.Display3D;
      Thickness3D = cimChartMarkerSymbol.Thickness3D;
      Tilt3D = cimChartMarkerSymbol.Tilt3D;


      ThreadSafeObservableCollection<ChartDisplayOrientationViewModel> tempAllSupportedOrientationViewModels =
        new ThreadSafeObservableCollection<ChartDisplayOrientationViewModel>();

      // Each renderer type adds exactly two orientations. Index 0 is clockwise or horizontal and
      // index 1 is counterclockwise or vertical, and the selection below depends on that order.
      if (SelectedChartRendererType == FeatureRendererType.ChartPieRenderer)
      {
        tempAllSupportedOrientationViewModels.AddEx(new ChartDisplayOrientationViewModel(ChartDisplayOrientationType.PieClockwise), true);
        tempAllSupportedOrientationViewModels.AddEx(new ChartDisplayOrientationViewModel(ChartDisplayOrientationType.PieCounterClockwise), true);


        CIMPieChartMarker cimPieChartMarker = cimChartMarkerSymbol as CIMPieChartMarker;

        // This cast fails only if the marker type disagrees with SelectedChartRendererType, which
        // the earlier validation is meant to rule out.
        if (cimPieChartMarker == null)
        {
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : CIMPieChartMarker is null");
        }

        if (cimPieChartMarker.Clockwise)
        {
          // A clockwise pie selects index 0; counterclockwise selects index 1.
          _selectedOrientationViewModel = tempAllSupportedOrientationViewModels[0];
        }
        else
        {
          _selectedOrientationViewModel = tempAllSupportedOrientationViewModels[1];
        }
      }
      else if (SelectedChartRendererType == FeatureRendererType.ChartBarRenderer)
      {
        tempAllSupportedOrientationViewModels.AddEx(new ChartDisplayOrientationViewModel(ChartDisplayOrientationType.BarHorizontal), true);
        tempAllSupportedOrientationViewModels.AddEx(new ChartDisplayOrientationViewModel(ChartDisplayOrientationType.BarVertical), true);

        CIMBarChartMarker cimBarChartMarker = cimChartMarkerSymbol as CIMBarChartMarker;

        if (cimBarChartMarker == null)
        {
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : CIMBarChartMarker is null");
        }

        // For bars, vertical maps to index 1, the reverse sense of the pie clockwise flag.
        if (cimBarChartMarker.VerticalBars)
        {
          _selectedOrientationViewModel = tempAllSupportedOrientationViewModels[1];
        }
        else
        {
          _selectedOrientationViewModel = tempAllSupportedOrientationViewModels[0];
        }
      }
      else if (SelectedChartRendererType == FeatureRendererType.ChartStackedRenderer)
      {
        tempAllSupportedOrientationViewModels.AddEx(new ChartDisplayOrientationViewModel(ChartDisplayOrientationType.StackedHorizontal), true);
        tempAllSupportedOrientationViewModels.AddEx(new ChartDisplayOrientationViewModel(ChartDisplayOrientationType.StackedVertical), true);

        CIMStackedBarChartMarker cimStackedBarChartMarker = cimChartMarkerSymbol as CIMStackedBarChartMarker;

        if (cimStackedBarChartMarker == null)
        {
          throw new Exception("ChartSymbolizerViewModel InitUIFromExistingRenderer : CIMStackedBarChartMarker is null");
        }

        // The stacked marker names this flag VerticalBar, singular, unlike the bar marker's
        // VerticalBars.
        if (cimStackedBarChartMarker.VerticalBar)
        {
          _selectedOrientationViewModel = tempAllSupportedOrientationViewModels[1];
        }
        else
        {
          _selectedOrientationViewModel = tempAllSupportedOrientationViewModels[0];
        }
      }

      PreventChartOverlap = chartRenderer.PreventChartOverlap;

      // A callout is loaded only when the chart symbol is a point symbol with a callout. Otherwise
      // CalloutProperties is left as it was.
      CIMPointSymbol cimPointSym = chartRenderer.ChartSymbol.Symbol as CIMPointSymbol;

      if (cimPointSym != null && cimPointSym.Callout != null)
      {
        SelectedLeaderLineType = LocalResources.LabelClassTextSymbolRes.CalloutBackgroundHeader;
        CalloutProperties = new BackgroundCalloutViewModel(this, new List<CIMCallout>() { cimPointSym.Callout });
        await CalloutProperties.InitializeAsync();
      }

      // The finished collection is published on the UI thread before the appearance view model and
      // the grouping below read it.
      Utilities.RunOnUIThread(() => ChartItemContainersCollection = temporaryChartItemsCollection);

      // Appearance initialization is awaited after the collection is assigned and before grouping
      // and the class count update.
      await _selectedChartAppearanceViewModel.Initialize(chartRenderer, featureRendererInfo);

      //Update GroupDescription
      Utilities.RunOnUIThread(() =>
      {
        ICollectionView collectionView = CollectionViewSource.GetDefaultView((ChartItemContainersCollection));
        // Clearing the current item stops the view from auto-selecting the first container. Only
        // pie charts group their rows by PieChartGroupType.
        collectionView.MoveCurrentTo(null);

        if (SelectedChartRendererType == FeatureRendererType.ChartPieRenderer)
        {
          collectionView.GroupDescriptions.Clear();
          collectionView.GroupDescriptions.Add(new PropertyGroupDescription("PieChartGroupType"));
        }
      });

      // The class count for the color scheme is updated once the containers exist.
      UpdateNumberOfClassesForColorScheme();

      // The selected orientation and appearance were set through backing fields, so explicit
      // notifications are raised once the orientation list is in place.
      AllSupportedOrientationViewModels = tempAllSupportedOrientationViewModels;
      NotifyPropertyChanged("SelectedOrientationViewModel");
      NotifyPropertyChanged("SelectedChartAppearanceViewModel");

      //Can't process further as the layer's source is invalid
      if (!SymbolizerUtils.IsLayerValid(SelectedLayer))
      {
        // An invalid layer source replaces any earlier messages, and the color palette is never
        // initialized.
        errorString = LocalResources.SymbolizerRes.LayerInvalidSource;
        return errorString;
      }

      #region color ramp
      // Start the color ramp task here.
      // Everything else in this method gets accomplished first.

      await Utilities.StartOnUIThread(async () =>
      {
        // Palette initialization runs last on the UI thread, after all other state has been set.
        await InitColorPalette(this);
      });

      #endregion

      return errorString;
    }

     

    /// <summary>
    /// Fills the threshold slice outputs from a pie marker. With a null marker nothing changes.
    /// With AggregateSmallSlices false, only show is written, as false, and the other ref values
    /// keep what the caller passed.
    /// </summary>
    private void CreateThresholdItemContainer( CIMPieChartMarker cIMPieChartMarker,
                                               ref string symbolXML, 
                                               ref ImageSource symbolImage, 
                                               ref string label,
                                               ref bool show,
                                               ref double sliceAggregationThreshold)
    {
      if (cIMPieChartMarker == null)
      {
        return;
      }

      show = cIMPieChartMarker.AggregateSmallSlices;
      if (!show)
      {
        return;
      }

      label = cIMPieChartMarker.AggregateSliceLabel;   
      sliceAggregationThreshold = cIMPieChartMarker.SliceAggregationThreshold;

      // The rendering info comes from SelectedLayer itself rather than from the caller, and it is
      // used only for the real-world size flag.
      var featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;
      // no need for custom shape here - use shape = square
      IColorMgmtArgsInterop colorSettingsArgs = Utilities.CreateColorSettingsArgsFromActiveView(false);

      var symRef = new CIMSymbolReference();
      symRef.Symbol = cIMPieChartMarker.AggregateSliceSymbol;
      symbolXML = XmlUtil.SerializeCartoXObject(symRef);
      // As with the part previews, the size tuple gives width then height and is truncated to
      // whole pixels for a square patch.
      var size = SymbolizerUtils.QuerySymbolPatchSize(symbolXML, featureRendererInfo.UsesRealWorldSymbolSizes, PatchShape.Undefined, null);
      var height = (int)(size.Item2);
      var width = (int)(size.Item1);
      var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolXML, new PatchShapeArgs() { patchHeight = height, patchWidth = width }, null, colorSettingsArgs, false, SelectedLayer.Transparency);
      symbolImage = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
    }

    /// <summary>
    /// Fills the invalid-values slice outputs from a pie marker. It returns before writing anything
    /// unless the marker exists and ShowInvalidValues is set, so show is only ever written as true.
    /// </summary>
    private void CreateInvalidValuesItemContainer( CIMPieChartMarker cIMPieChartMarker,
                                                   ref string symbolXML, 
                                                   ref ImageSource symbolImage, 
                                                   ref string label,
                                                   ref bool show)
    {
      if (cIMPieChartMarker == null || !cIMPieChartMarker.ShowInvalidValues)
      {
        return;
      }

      show = cIMPieChartMarker.ShowInvalidValues;
      if (!show)
      {
        return;
      }

      // Label, XML and image are written only on this path; the caller keeps its defaults
      // otherwise.
      label = cIMPieChartMarker.InvalidValuesLabel;

      var featureRendererInfo = SelectedLayer as IInternalFeatureRendererInfo;
      // no need for custom shape here - use shape = square
      IColorMgmtArgsInterop colorSettingsArgs = Utilities.CreateColorSettingsArgsFromActiveView(false);

      var symRef = new CIMSymbolReference();
      symRef.Symbol = cIMPieChartMarker.InvalidValuesSymbol;
      symbolXML = XmlUtil.SerializeCartoXObject(symRef);
      var size = SymbolizerUtils.QuerySymbolPatchSize(symbolXML, featureRendererInfo.UsesRealWorldSymbolSizes, PatchShape.Undefined, null);
      var height = (int)(size.Item2);
      var width = (int)(size.Item1);
      var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolXML, new PatchShapeArgs() { patchHeight = height, patchWidth = width }, null, colorSettingsArgs, false, SelectedLayer.Transparency);
      symbolImage = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
    }

    /// <summary>
    /// Asks the renderer service for a chart renderer recomputed with the selected normalization,
    /// relabels the item containers from it and applies it to the layer. Failures are traced, not
    /// thrown.
    /// </summary>
    private async Task UpdateNormalization()
    {
      // Nothing happens before initialization completes, or for pie charts, which never show
      // normalization.
      if (!ViewModelInitialized || !ShowNormalization)
      {
        return;
      }

      bool errorMessage = false;

      // The content provider flags are raised before the service call and always lowered in the
      // finally block, which also reports whether an error occurred.
      SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);

      try
      {
        //Get updated CIMChartRenderer
        CIMChartRenderer updatedChartRenderer = null;
        await QueuedTask.Run(() =>
        {
          // The normalization method is sent to the service as its integer value, together with
          // the field name and renderer target.
          ICIMPayload renderer =
            MappingModule.Current.RendererService.NormalizationUpdatedChartRenderer
              (SelectedLayer.ProjectID, SelectedLayer.URI, Convert.ToInt32(SelectedNormalizationMethod), SelectedNormalizationField,
               this.CurrentRendererTarget);

          //We should always have a renderer as part of the return.
          if (renderer == null)
          {
            throw new Exception("ChartSymbolizerViewModel: UpdateNormalization - NormalizationUpdatedChartRenderer failed");
          }

          updatedChartRenderer = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMChartRenderer>(renderer); 
        });

        
        if (updatedChartRenderer == null)
        {
          throw new Exception("ChartSymbolizerViewModel: UpdateNormalization - NormalizationUpdatedChartRenderer failed");
        }

        // There must be at least one container per returned label. Extra containers, such as the
        // always-present empty item, are left alone.
        if (ChartItemContainersCollection.CountEx < updatedChartRenderer.FieldLabels.Length)
        {
          throw new Exception("ChartSymbolizerViewModel: UpdateNormalization - NormalizationUpdatedChartRenderer failed");
        }

        for (int i = 0; i < updatedChartRenderer.FieldLabels.Length; i++)
        {
          // Labels are copied by position, relying on part containers occupying the first slots in
          // field order.
          ChartItemContainersCollection.ElementAtEx(i).Label = updatedChartRenderer.FieldLabels[i];
        }

        //change the display / symbol properties and update cim
        await UpdateCIMAsync(updatedChartRenderer, ChartRendererTypeString + LocalResources.SymbolizerRes.NormalizationUpdated);
      }
      catch (System.Exception ex)
      {
        // Any exception inside the try, including the explicit failures above, is written to the
        // trace and recorded in errorMessage instead of reaching the caller.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        // The flags are lowered whether or not the update succeeded, passing errorMessage so the
        // failure state is reported.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }
  }
}
