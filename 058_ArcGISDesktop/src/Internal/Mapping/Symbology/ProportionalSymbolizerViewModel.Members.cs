using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The proportional page's state that its other pieces read, and the steps they call: reading the
  /// page from the renderer, making a renderer, and writing the page's state back as an undoable edit.
  /// </summary>
  internal partial class ProportionalSymbolizerViewModel
  {
    /// <summary>The legend groups of a proportional renderer (the CIM group index).</summary>
    private enum ProportionalGroupOption
    {
      BoundedSymbol = 0,
      DefaultSymbol = 1,
      OtherSymbol = 2
    }

    /// <summary>What the symbol's size shows of the value: its area, its radius, or (in a scene) its height.</summary>
    internal enum DataRepresentationType
    {
      Area,
      Radius,
      Height
    }

    private const string c_ProportionalSymbolizer_BackgroundSymbolButton_UnknownUnit = "ProportionalSymbolizer_BackgroundSymbolButton_UnknownUnit";
    private const string c_ProportionalSymbolizer_BackgroundSymbolButton_KnownUnit = "ProportionalSymbolizer_BackgroundSymbolButton_KnownUnit";

    /// <summary>The name of the symbol button whose color menu is open (empty when none).</summary>
    private string _currentPlacementTargetName = string.Empty;
    private readonly PolygonSymbolViewModel _markerPolygonSymbolVM;

    public ProportionalSymbolizerViewModel(FeatureLayer selectedLayer, RendererTarget rendererTarget) : base(selectedLayer, rendererTarget)
    {
      MarkerPolygonSymbolVM = _markerPolygonSymbolVM = new PolygonSymbolViewModel();
      HistogramProperties = new HistogramProperties();
      HistogramProperties.PropertyChanged += HistogramProperties_PropertyChanged;
      MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged);
      LayerFieldDescriptionChangedEvents.Subscribe(OnLayerFieldDescriptionChanged);
      MapMemberConnectionStatusReconnectedEvent.Subscribe(OnMapMemberReconnected);
    }

    /// <summary>Small symbols are drawn larger (the Flannery compensation of perceived circle sizes).</summary>
    public bool FlanneryCompensation { get; set; }

    /// <summary>The symbols have no maximum size (they grow with the value alone).</summary>
    public bool IsSizeUnbounded => !IsSizeBounded;

    public DataRepresentationType SelectedDataRepresentationType { get; set; }

    /// <summary>The sizes in the unit symbol sizes are shown in (page or real-world, see SymbolEditorUnits).</summary>
    public string MinimumSymbolSizeWithUnit => $"{SymbolEditorUnits.Convert(MinimumSymbolSize, UseRealWorldForSizes())} {SymbolEditorUnits.Unit(UseRealWorldForSizes())}";

    public string MaximumSymbolSizeWithUnit => $"{SymbolEditorUnits.Convert(MaximumSymbolSize, UseRealWorldForSizes())} {SymbolEditorUnits.Unit(UseRealWorldForSizes())}";

    private bool IsLineFeature() => GetFeatureRendererInfo("IsLineFeature").GetShapeType(CurrentRendererTarget) == mitaDorType.mitaDorPolyline;

    private bool IsPolygonFeature() => GetFeatureRendererInfo("IsPolygonFeature").GetShapeType(CurrentRendererTarget) == mitaDorType.mitaDorPolygon;

    private IInternalFeatureRendererInfo GetFeatureRendererInfo() => GetFeatureRendererInfo(nameof(ProportionalSymbolizerViewModel));

    /// <summary>The layer's proportional renderer; throws (naming the caller) when it has another one.</summary>
    private async Task<CIMProportionalRenderer> GetProportionalRendererRenderer(string caller)
    {
      var renderer = await GetFeatureRendererInfo(caller).GetRendererAsync(CurrentRendererTarget) as CIMProportionalRenderer;
      if (renderer == null)
        throw new Exception($"{caller} : Proportional renderer is null");
      return renderer;
    }

    /// <summary>
    /// Flannery compensation is kept only for a circular template symbol (it corrects how circles' areas
    /// are seen).
    /// </summary>
    private async Task CheckFlanneryState(CIMSymbolReference symbolRef)
    {
      if (FlanneryCompensation && !await IsSymbolCircular(symbolRef))
        FlanneryCompensation = false;
    }

    /// <summary>
    /// Fills the page from the layer's proportional renderer and the previews the engine draws of its
    /// symbols. With background, the pane's busy state is left alone.
    /// </summary>
    private async Task InitUIFromExistingRenderer(bool refresh = false, bool background = false)
    {
      bool errorMessage = false;
      string message = null;
      try
      {
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, false, errorMessage, null, true, null);
        var featureRendererInfo = GetFeatureRendererInfo("InitUIFromExistingRenderer");
        await InitPatchShapeCollection(featureRendererInfo);
        CIMProportionalRenderer renderer = null;
        IProportionalResultInterop result = null;
        await QueuedTask.Run(() =>
        {
          renderer = featureRendererInfo.GetRendererWorkerThread(CurrentRendererTarget) as CIMProportionalRenderer;
          MappingModule.Current.RendererService.QueryProportionalRendererProperties(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
            SymbolizerUtils.GetMapScale(), CurrentRendererTarget, out result);
        });
        if (renderer == null || result == null)
          throw new Exception("ProportionalSymbolizerViewModel InitUIFromExistingRenderer : QueryProportionalRendererProperties failed");

        SetSymbols(renderer, result);
        _valueRepresentation = SetSymbolSizes(renderer);
        SelectedDataRepresentationType = _valueRepresentation == ValueRepresentations.Radius ? DataRepresentationType.Radius : DataRepresentationType.Area;
        FlanneryCompensation = renderer.FlanneryCompensation;
        AscendingOrder = renderer.ShowInAscendingOrder;
        SampleSize = renderer.SampleSize > 0 ? renderer.SampleSize : c_defaultSampleSize;
        NullValuesEnabled = renderer.UseDefaultSymbol;
        if (renderer.MinSymbol?.Symbol is CIMMultiLayerSymbol markerSymbol)
        {
          _markerFillSymbol = markerSymbol.SymbolLayers?.OfType<CIMVectorMarker>().FirstOrDefault()?.MarkerGraphics?.FirstOrDefault()?.Symbol as CIMPolygonSymbol;
          if (_markerFillSymbol != null)
            await _markerPolygonSymbolVM.Init(_markerFillSymbol);
        }

        SetFieldPicker(FieldPickerProps = NewFieldPicker(renderer.Field), FieldPickerProps_PropertyChanged);
        SetFieldPicker(NormalizationFieldPickerProps = NewFieldPicker(renderer.NormalizationField), NormalizationFieldPickerProps_PropertyChanged);

        if (!SymbolizerUtils.IsLayerValid(SelectedLayer))
        {
          message = SymbolizerRes.LayerInvalidSource;
          errorMessage = true;
          return;
        }
        ViewModelInitialized = true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        if (!background)
          SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, message, false, null);
        else if (errorMessage)
          SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, message);
      }
    }

    /// <summary>
    /// Makes a proportional renderer for the layer (the engine picks its first numeric field and its
    /// statistics), records the change as an undoable edit and fills the page from it.
    /// </summary>
    private async Task CreateNewProportionalRenderer(string identifier)
    {
      var featureRendererInfo = GetFeatureRendererInfo("CreateNewProportionalRenderer");
      var oldRenderer = await featureRendererInfo.GetRendererAsync(CurrentRendererTarget);
      bool noFieldAvailable = false;
      string featureSortInfosXML = null;
      await QueuedTask.Run(() =>
      {
        featureSortInfosXML = SymbolizerUtils.GetFeatureSortInfoXML(SelectedLayer);
        var args = new GenerateClassBreaksArgs
        {
          repositoryID = SelectedLayer.ProjectID,
          mapURI = SelectedLayer.Map.URI,
          layerURI = SelectedLayer.URI,
          sampleSize = SampleSize,
          minimumSymbolSize = MinimumSymbolSize,
          maximumSymbolSize = MaximumSymbolSize,
          activeMapViewScale = SymbolizerUtils.GetMapScale()
        };
        MappingModule.Current.RendererService.CreateProportionalRendererAndStatistics(ref args, null, true, out noFieldAvailable, out _, out _);
      });
      if (noFieldAvailable)
      {
        SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true, SymbolizerRes.ProportionalNoField);
        return;
      }

      var newRenderer = await featureRendererInfo.GetRendererAsync(CurrentRendererTarget);
      var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
      if (provider != null && !FrameworkApplication.TestMode && oldRenderer != null)
      {
        var (oldPayload, newPayload) = await QueuedTask.Run(() => (MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(oldRenderer),
          MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(newRenderer)));
        var oldItem = new FeatureRendererUpdateItem(identifier)
        {
          SymbolizerPayload = oldPayload,
          SymbologyDockPaneViewModelType = "Basic",
          RendererType = featureRendererInfo.GetRendererType(CurrentRendererTarget) == FeatureRendererType.ProportionalRenderer ? FeatureRendererType.SimpleRenderer : featureRendererInfo.GetRendererType(CurrentRendererTarget),
          FeatureSortInfosXML = featureSortInfosXML
        };
        var newItem = new FeatureRendererUpdateItem(GetIdentifier())
        {
          SymbolizerPayload = newPayload,
          SymbologyDockPaneViewModelType = "Basic",
          RendererType = FeatureRendererType.ProportionalRenderer
        };
        await provider.DoOperation(new SymbolizerUpdateOperation(SelectedLayer, oldItem, newItem, SymbolizerRes.PropSymbolsOperationMessage, CurrentRendererTarget));
      }
      await InitUIFromExistingRenderer();
    }

    /// <summary>
    /// Writes the page's state (field, normalization, sizes, template, background, default and exclusion
    /// symbols and their labels) into the layer's proportional renderer as an undoable edit.
    /// </summary>
    private async Task ApplyAsync(string operationName)
    {
      if (!ViewModelInitialized)
        return;
      bool errorMessage = false;
      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        var current = await GetProportionalRendererRenderer("ApplyAsync");
        var oldPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(current));
        var renderer = current;
        renderer.Field = FieldPickerProps?.SelectedFieldName;
        renderer.NormalizationField = NormalizationFieldPickerProps?.SelectedFieldName;
        renderer.FlanneryCompensation = FlanneryCompensation;
        renderer.ShowInAscendingOrder = AscendingOrder;
        renderer.SampleSize = SampleSize;
        renderer.MinSymbol = _formSymbol ?? _templateSymbol ?? renderer.MinSymbol;
        renderer.BackgroundSymbol = _backgroundSymbol ?? renderer.BackgroundSymbol;
        renderer.UseDefaultSymbol = UseDefaultSymbol;
        renderer.DefaultSymbol = _defaultSymbolRef ?? renderer.DefaultSymbol;
        renderer.DefaultLabel = DefaultSymbolLabel;
        renderer.DefaultDescription = DefaultSymbolDescription;
        renderer.UseExclusionSymbol = ShowExclusion;
        renderer.ExclusionSymbol = _exclusionSymbol ?? renderer.ExclusionSymbol;
        renderer.ExclusionLabel = ExclusionLabel;
        renderer.ExclusionDescription = ExclusionDescription;
        var sizeVariable = renderer.VisualVariables?.OfType<CIMSizeVisualVariable>().FirstOrDefault();
        if (sizeVariable != null)
        {
          sizeVariable.MinSize = MinimumSymbolSize;
          sizeVariable.MaxSize = IsSizeBounded ? MaximumSymbolSize : 0;
          sizeVariable.ValueRepresentation = SelectedDataRepresentationType == DataRepresentationType.Radius ? ValueRepresentations.Radius : ValueRepresentations.Area;
        }
        var newPayload = await QueuedTask.Run(() => MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer));

        var provider = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
        if (provider != null && !FrameworkApplication.TestMode)
        {
          var oldItem = new FeatureRendererUpdateItem(GetIdentifier()) { SymbolizerPayload = oldPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.ProportionalRenderer };
          var newItem = new FeatureRendererUpdateItem(GetIdentifier()) { SymbolizerPayload = newPayload, SymbologyDockPaneViewModelType = "Basic", RendererType = FeatureRendererType.ProportionalRenderer };
          await provider.DoOperation(new SymbolizerUpdateOperation(SelectedLayer, oldItem, newItem, operationName, CurrentRendererTarget));
        }
        else
          await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, newPayload, GetIdentifier(), CurrentRendererTarget);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    private FieldsPickerProperties NewFieldPicker(string fieldName) => new FieldsPickerProperties(SelectedLayer, true, true)
    {
      TargetToQueryFields = CurrentRendererTarget,
      SelectedFieldName = fieldName,
      FieldTypesToDisplay = new List<esriFieldType> { esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeBigInteger }
    };

    private static void SetFieldPicker(FieldsPickerProperties picker, PropertyChangedEventHandler handler) => picker.PropertyChanged += handler;

    /// <summary>A new value field is written into the renderer.</summary>
    private async void FieldPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldName) && ViewModelInitialized)
        await ApplyAsync(SymbolizerRes.PropClassificationFieldOperationMessage);
    }

    /// <summary>A new normalization field is written into the renderer.</summary>
    private async void NormalizationFieldPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(FieldsPickerProperties.SelectedFieldName) && ViewModelInitialized)
        await ApplyAsync(SymbolizerRes.PropNormFieldOperationMessage);
    }

    /// <summary>The histogram's stops were replaced: the page follows the moves of the new ones.</summary>
    private void HistogramProperties_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(HistogramProperties.Stops) || HistogramProperties.Stops == null)
        return;
      foreach (var stop in HistogramProperties.Stops)
      {
        stop.StopValueChanged -= stop_StopValueChanged;
        stop.StopValueChanged += stop_StopValueChanged;
      }
    }

    /// <summary>A stop moved on the histogram: its ends are the values the smallest and largest symbols stand for.</summary>
    private async void stop_StopValueChanged(object sender, EventArgs e)
    {
      if (!ViewModelInitialized || HistogramProperties.Stops.Count < 2)
        return;
      MinStopValue = HistogramProperties.Stops.First().Value;
      MaxStopValue = HistogramProperties.Stops.Last().Value;
      await ApplyAsync(SymbolizerRes.PropSymbolsOperationMessage);
    }

    /// <summary>The page reads the renderer again when its layer's map changes (its reference scale sizes the symbols).</summary>
    private void OnMapPropertyChanged(MapPropertyChangedEventArgs args)
    {
      if (ViewModelInitialized && args.Maps.Contains(SelectedLayer.Map))
        Models.Utilities.Util.NonAwaitCall(() => Refresh(true), "OnMapPropertyChanged");
    }

    /// <summary>The layer's fields were renamed or changed: the field pickers and statistics are read again.</summary>
    private void OnLayerFieldDescriptionChanged(LayerFieldDescriptionChangedEventsArgs args)
    {
      if (ViewModelInitialized && args.ParentLayer == SelectedLayer)
        Models.Utilities.Util.NonAwaitCall(() => Refresh(true), "OnLayerFieldDescriptionChanged");
    }

    /// <summary>The layer's data source was found again: the page reads its renderer again.</summary>
    private void OnMapMemberReconnected(MapMemberConnectionStatusReconnectedEventArgs args)
    {
      if (ViewModelInitialized && args.MapMember == SelectedLayer)
        Models.Utilities.Util.NonAwaitCall(() => Refresh(true), "OnMapMemberReconnected");
    }

    /// <summary>The page follows the default symbol units (with register, from now on) and shows its sizes in them.</summary>
    private void InitUnitsList(bool register)
    {
      if (register)
        SymbolEditorUnits.RegisterHandler(this);
      UnitChanged();
    }

    /// <summary>A point symbol whose vector marker draws the fill in the shape (a circle or a square of size 10).</summary>
    private static CIMSymbolReference CreatePointSymbolFromFill(CIMPolygonSymbol fill, SymbolShapes shape)
    {
      var geometry = CIMGeomertyHelper.ToCoreGeometry<Polygon>(shape == SymbolShapes.Square ? SymbolUtil.ShapeAsSquare() : SymbolUtil.ShapeAsCircle());
      var marker = new CIMVectorMarker
      {
        Enable = true,
        Size = 10,
        Frame = geometry.Extent,
        RespectFrame = true,
        MarkerGraphics = new[] { new CIMMarkerGraphic { Geometry = geometry, Symbol = fill } }
      };
      return new CIMSymbolReference { Symbol = new CIMPointSymbol { ScaleX = 1, SymbolLayers = new CIMSymbolLayer[] { marker } } };
    }

    /// <summary>The histogram's stops can be dragged only while the sizes are bounded (between a smallest and a largest).</summary>
    public bool HistogramCanEditMinMax { get; private set; }

    /// <summary>What the symbols' sizes can show: area or radius, and in a scene also height.</summary>
    public List<DataRepresentationType> DataRepresentations { get; private set; }

    /// <summary>
    /// Reads the statistics of the renderer's field (normalized as the renderer is) for the histogram:
    /// its range, and with updateStops its stops at the values the smallest and largest symbols stand for.
    /// </summary>
    private async Task QueryStatisticsAsync(bool updateStops)
    {
      var renderer = await GetProportionalRendererRenderer("QueryStatisticsAsync");
      var args = new GenerateClassBreaksArgs
      {
        repositoryID = SelectedLayer.ProjectID,
        mapURI = SelectedLayer.Map.URI,
        layerURI = SelectedLayer.URI,
        breakField = renderer.Field,
        normalizationField = renderer.NormalizationField,
        cimDataNormalizationMethod = (int)renderer.NormalizationType,
        requestedNumberOfBreaksOrHistogramBins = HistogramProperties.NumberOfBins,
        sampleSize = SampleSize,
        rendererTarget = CurrentRendererTarget,
        isTrueProportional = !IsSizeBounded
      };
      var statistics = await QueuedTask.Run(() => MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args, false, true)?.GetStatistics());
      if (statistics == null)
        return;
      HistogramProperties.Min = statistics.GetMinimumBreak();
      HistogramProperties.Max = statistics.GetMaximumBreak();
      if (updateStops)
        HistogramProperties.Stops = new ObservableCollection<HistogramStop> { new HistogramStop(MinStopValue), new HistogramStop(MaxStopValue) };
    }

    /// <summary>The renderer keeps the histogram's new number of bins, and the histogram is read again.</summary>
    private async Task UpdateNumberOfHistogramBins(ValueChangedEventArgs args, bool calledFromOperationStack)
    {
      await QueuedTask.Run(() => MappingModule.Current.RendererService.UpdateRendererNumberOfHistogramBins(SelectedLayer.ProjectID, SelectedLayer.URI,
        HistogramProperties.NumberOfBins, FeatureRendererType.ProportionalRenderer, CurrentRendererTarget, GetIdentifier()));
      await QueryStatisticsAsync(false);
    }

    /// <summary>The histogram's stops take the template symbol's color.</summary>
    private void UpdateHistogramColors()
    {
      var color = _templateSymbol?.Symbol?.GetColor();
      foreach (var stop in HistogramProperties.Stops)
        stop.Color = color;
    }

    private void UpdateHistogramCanEditMinMax()
    {
      HistogramCanEditMinMax = IsSizeBounded;
      NotifyPropertyChanged(nameof(HistogramCanEditMinMax));
    }

    private void UpdateDataRepresentationsList()
    {
      DataRepresentations = SelectedLayer.Map.IsScene
        ? new List<DataRepresentationType> { DataRepresentationType.Area, DataRepresentationType.Radius, DataRepresentationType.Height }
        : new List<DataRepresentationType> { DataRepresentationType.Area, DataRepresentationType.Radius };
      NotifyPropertyChanged(nameof(DataRepresentations));
    }

    #region ISampleSizeUpdated, ISymbolPatchUpdatedCallback

    /// <summary>The renderer takes the sample size its statistics are taken from.</summary>
    async Task ISampleSizeUpdated.SampleSizeChanged(int updatedSampleSize, string identifier)
    {
      SampleSize = updatedSampleSize;
      await ApplyAsync(SymbolizerRes.PropSampleSizeOperationMessage);
    }

    /// <summary>The engine drew the default or exclusion patch anew: the page shows the legend's patches.</summary>
    void ISymbolPatchUpdatedCallback.OnUpdated(int[] legendGroupIndexes, int[] legendClassIndexes, string identifier)
    {
      var groups = SelectedLayer.LegendGroups.Where(g => g.RendererTarget == CurrentRendererTarget).ToList();
      var colorSettings = Utilities.GetColorManagementSettingsFromActiveView();
      foreach (var groupIndex in legendGroupIndexes ?? new int[0])
      {
        if (groupIndex < 1 || groupIndex >= groups.Count || groups[groupIndex].LegendClasses.Count < 1)
          continue;
        var patch = groups[groupIndex].LegendClasses[0].GetPatchForColorSettings(colorSettings);
        if (groupIndex == 1 && UseDefaultSymbol)
          DefaultSymbolImage = patch;
        else
          ExclusionSymbolImage = patch;
      }
    }

    #endregion
  }
}
