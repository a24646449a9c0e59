/*
 * The chart symbology page's view model keeps the page's display state and sends each edit to the
 * layer's chart renderer. A property setter stores its value through SetProperty first. Only when
 * the value changed and the view model is initialized does it start an update it does not wait
 * for, through Util.NonAwaitCall. UpdateRendererAsync is the shared path: it fetches the renderer,
 * applies a change delegate and writes the result with UpdateCIMAsync. UpdateMarkerAsync and
 * UpdateCalloutAsync build on it. Field edits instead go to the renderer service on a QueuedTask,
 * and the rows are then rebuilt from the returned renderer.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Models.Utilities;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The chart page's state (chart type, parts, normalization, 3D display, orientation, callout) and
  /// the callbacks its rows, appearance panel and pickers call. Every change made once the page is
  /// initialized is written to the layer's chart renderer as an operation named after the change.
  /// </summary>
  internal partial class ChartSymbolizerViewModel
  {
    private bool _removeClustering;
    private bool _rendererHasExcludedValues;
    private bool _isBackgroundSymbolUpdating;
    private ChartAppearanceViewModelBase _selectedChartAppearanceViewModel;
    private ChartDisplayOrientationViewModel _selectedOrientationViewModel;
    private string _selectedLeaderLineType = LayerPropertyManagerRes.ExtrusionNone;
    /// <summary>
    /// Holds the same three names that NormalizationFieldPickerProps_PropertyChanged maps to the
    /// Nothing, Log and PercentOfTotal methods; every other picker entry counts as a field.
    /// </summary>
    private readonly List<string> _additionalDisplayValues = new List<string> { SymbolizerRes.None, SymbolizerRes.log, SymbolizerRes.PercentageOfTotal };
    private readonly object _allowedFieldTypesLock = new object();
    /// <summary>
    /// The numeric field types: the three integer sizes and the two floating-point types.
    /// </summary>
    private List<esriFieldType> _allowedFieldTypes = new List<esriFieldType>
      { esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeBigInteger,
        esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeDouble };

    /// <summary>
    /// The chart type is fixed for the life of the view model, because SelectedChartRendererType
    /// has only a getter; the layer and renderer target go to the base class.
    /// </summary>
    public ChartSymbolizerViewModel(FeatureLayer layer, FeatureRendererType chartRendererType, RendererTarget rendererTarget, bool removeClustering = false)
      : base(layer, rendererTarget)
    {
      SelectedChartRendererType = chartRendererType;
      _removeClustering = removeClustering;
    }

    #region Properties

    /// <summary>Pie, bar or stacked bar charts.</summary>
    public FeatureRendererType SelectedChartRendererType { get; }

    /// <summary>
    /// Pie maps to PieChart, bar to BarChart, and any other type to StackedChart.
    /// UpdateRendererAsync and UpdateFromEngineAsync put this string in front of each operation
    /// message, giving for example the pie name followed by the orientation message.
    /// </summary>
    public string ChartRendererTypeString =>
      SelectedChartRendererType == FeatureRendererType.ChartPieRenderer ? SymbolizerRes.PieChart
      : SelectedChartRendererType == FeatureRendererType.ChartBarRenderer ? SymbolizerRes.BarChart : SymbolizerRes.StackedChart;

    /// <summary>
    /// Written by UpdateNumberOfClassesForColorScheme; as a plain auto-property it raises no change
    /// notification.
    /// </summary>
    public int NumberOfClasses { get; set; }

    /// <summary>
    /// ColorSchemeChanged replaces this with a new ColorRampItem wrapping the picked ramp before
    /// the renderer is written; no notification is raised.
    /// </summary>
    public ColorRampItem CurrentColorRamp { get; set; }

    private ImageSource _backgroundSymbolImage;
    public ImageSource BackgroundSymbolImage
    {
      get => _backgroundSymbolImage;
      set => SetProperty(ref _backgroundSymbolImage, value);
    }

    private bool _appearanceExpanded = true;
    public bool AppearanceExpanded
    {
      get => _appearanceExpanded;
      set => SetProperty(ref _appearanceExpanded, value);
    }

    /// <summary>
    /// Has no setter, so reading it never changes the page and it raises no notification of its
    /// own.
    /// </summary>
    public ChartAppearanceViewModelBase SelectedChartAppearanceViewModel => _selectedChartAppearanceViewModel;

    /// <summary>
    /// These flags only show or hide optional sections through SetProperty; none of them writes to
    /// the renderer. ShowCalloutProperties is also set by SelectedLeaderLineType.
    /// </summary>
    private bool _showExclusion, _showBackgroundSymbol, _showNormalization, _showTilt3D, _showSliceThreshold, _showInvalidValues, _showCalloutProperties;
    public bool ShowExclusion { get => _showExclusion; set => SetProperty(ref _showExclusion, value); }
    public bool ShowBackgroundSymbol { get => _showBackgroundSymbol; set => SetProperty(ref _showBackgroundSymbol, value); }
    public bool ShowNormalization { get => _showNormalization; set => SetProperty(ref _showNormalization, value); }
    public bool ShowTilt3D { get => _showTilt3D; set => SetProperty(ref _showTilt3D, value); }
    public bool ShowSliceThreshold { get => _showSliceThreshold; set => SetProperty(ref _showSliceThreshold, value); }
    public bool ShowInvalidValues { get => _showInvalidValues; set => SetProperty(ref _showInvalidValues, value); }
    public bool ShowCalloutProperties { get => _showCalloutProperties; set => SetProperty(ref _showCalloutProperties, value); }

    private ThreadSafeObservableCollection<DotDensityChartItemContainer> _chartItemContainersCollection = new ThreadSafeObservableCollection<DotDensityChartItemContainer>();
    /// <summary>The chart's part rows, then the empty, threshold, invalid values and exclusion rows.</summary>
    public ThreadSafeObservableCollection<DotDensityChartItemContainer> ChartItemContainersCollection
    {
      get => _chartItemContainersCollection;
      set => SetProperty(ref _chartItemContainersCollection, value);
    }

    /// <summary>
    /// Multi-selection of rows; ApplySymbols uses only the entries that are also part rows.
    /// </summary>
    public ObservableCollection<DotDensityChartItemContainer> SelectedChartItemContainers { get; } = new ObservableCollection<DotDensityChartItemContainer>();

    private DotDensityChartItemContainer _selectedChartItemContainer;
    public DotDensityChartItemContainer SelectedChartItemContainer
    {
      get => _selectedChartItemContainer;
      set => SetProperty(ref _selectedChartItemContainer, value);
    }

    private ThreadSafeObservableCollection<ChartDisplayOrientationViewModel> _allSupportedOrientationViewModels = new ThreadSafeObservableCollection<ChartDisplayOrientationViewModel>();
    public ThreadSafeObservableCollection<ChartDisplayOrientationViewModel> AllSupportedOrientationViewModels
    {
      get => _allSupportedOrientationViewModels;
      set => SetProperty(ref _allSupportedOrientationViewModels, value);
    }

    /// <summary>Pies turn clockwise or not, bars stand vertical or lie horizontal.</summary>
    public ChartDisplayOrientationViewModel SelectedOrientationViewModel
    {
      get => _selectedOrientationViewModel;
      set
      {
        // SetProperty runs first, so the value is stored even before initialization, while the
        // page is being filled from the renderer, without being written back. A null value is
        // stored but never written to the marker.
        if (!SetProperty(ref _selectedOrientationViewModel, value) || !ViewModelInitialized || value == null)
          return;
        // The setter returns before the renderer is written; the property name goes along as the
        // name of the call.
        Util.NonAwaitCall(() => UpdateMarkerAsync(marker =>
        {
          // Each marker type has its own flag, set true only for its matching orientation. For
          // example, picking StackedVertical while the marker is a pie sets Clockwise to false. A
          // marker of another type is left unchanged but still written back.
          if (marker is CIMPieChartMarker pie)
            pie.Clockwise = value.OrientationType == ChartDisplayOrientationType.PieClockwise;
          else if (marker is CIMBarChartMarker bar)
            bar.VerticalBars = value.OrientationType == ChartDisplayOrientationType.BarVertical;
          else if (marker is CIMStackedBarChartMarker stacked)
            stacked.VerticalBar = value.OrientationType == ChartDisplayOrientationType.StackedVertical;
        }, SymbolizerRes.OrientationUpdated), nameof(SelectedOrientationViewModel));
      }
    }

    private bool _preventChartOverlap;
    public bool PreventChartOverlap
    {
      get => _preventChartOverlap;
      set
      {
        // Unlike the 3D options, this flag lives on the renderer itself, not on its marker.
        if (!SetProperty(ref _preventChartOverlap, value) || !ViewModelInitialized)
          return;
        Util.NonAwaitCall(() => UpdateRendererAsync(renderer => renderer.PreventChartOverlap = value, SymbolizerRes.PreventChartOverlapUpdated), nameof(PreventChartOverlap));
      }
    }

    private bool _displayIn3D;
    public bool DisplayIn3D
    {
      get => _displayIn3D;
      set
      {
        // Display3D, Thickness3D and Tilt3D share one operation message, but each change starts
        // its own renderer write.
        if (SetProperty(ref _displayIn3D, value) && ViewModelInitialized)
          Util.NonAwaitCall(() => UpdateMarkerAsync(marker => marker.Display3D = value, SymbolizerRes.DIsplayOptionsUpdated), nameof(DisplayIn3D));
      }
    }

    private double _thickness3D;
    public double Thickness3D
    {
      get => _thickness3D;
      set
      {
        if (SetProperty(ref _thickness3D, value) && ViewModelInitialized)
          Util.NonAwaitCall(() => UpdateMarkerAsync(marker => marker.Thickness3D = value, SymbolizerRes.DIsplayOptionsUpdated), nameof(Thickness3D));
      }
    }

    private double _tilt3D;
    public double Tilt3D
    {
      get => _tilt3D;
      set
      {
        if (SetProperty(ref _tilt3D, value) && ViewModelInitialized)
          Util.NonAwaitCall(() => UpdateMarkerAsync(marker => marker.Tilt3D = value, SymbolizerRes.DIsplayOptionsUpdated), nameof(Tilt3D));
      }
    }

    /// <summary>
    /// Set together with SelectedNormalizationField by the picker handler, before
    /// UpdateNormalization runs; no notification is raised.
    /// </summary>
    public DataNormalizationMethod SelectedNormalizationMethod { get; set; }

    public string SelectedNormalizationField { get; set; }

    private FieldsPickerProperties _normalizationFieldPickerProps;
    /// <summary>The normalization picker: None, log, percentage of total, or a numeric field.</summary>
    public FieldsPickerProperties NormalizationFieldPickerProps
    {
      get => _normalizationFieldPickerProps;
      set
      {
        // The reference check keeps a picker from being subscribed twice. Unsubscribing the old
        // picker stops a replaced picker from still driving normalization.
        if (_normalizationFieldPickerProps == value)
          return;
        if (_normalizationFieldPickerProps != null)
          _normalizationFieldPickerProps.PropertyChanged -= NormalizationFieldPickerProps_PropertyChanged;
        _normalizationFieldPickerProps = value;
        if (value != null)
          value.PropertyChanged += NormalizationFieldPickerProps_PropertyChanged;
        // Raised by hand because the handler swap above cannot go through SetProperty.
        NotifyPropertyChanged();
      }
    }

    /// <summary>The leader line drawn to the chart: none, or a background callout.</summary>
    public string SelectedLeaderLineType
    {
      get => _selectedLeaderLineType;
      set
      {
        if (!SetProperty(ref _selectedLeaderLineType, value))
          return;
        // Updated before the initialization check, so the callout panel matches a renderer being
        // loaded. Picking ExtrusionNone gives false here, which leaves callout null and removes
        // the callout from the point symbol.
        ShowCalloutProperties = value != LayerPropertyManagerRes.ExtrusionNone;
        if (!ViewModelInitialized)
          return;
        CIMCallout callout = null;
        if (ShowCalloutProperties)
        {
          // Created once, on first need, around a new CIMBackgroundCallout. It is reused later, so
          // switching back from None brings back the earlier callout settings.
          CalloutProperties ??= new BackgroundCalloutViewModel(this, new List<CIMCallout>() { new CIMBackgroundCallout() });
          callout = CalloutProperties.Callout;
        }
        // The callout is picked before the call starts, so the update writes the value chosen by
        // this assignment.
        Util.NonAwaitCall(() => UpdateCalloutAsync(callout, SymbolizerRes.LeaderLineTypeUpdated), nameof(SelectedLeaderLineType));
      }
    }

    private BackgroundCalloutViewModel _calloutProperties;
    public BackgroundCalloutViewModel CalloutProperties
    {
      get => _calloutProperties;
      set => SetProperty(ref _calloutProperties, value);
    }

    #endregion

    #region Page steps

    /// <summary>
    /// Example: opening the pie page on a layer drawn with a bar chart renderer fails the type
    /// test, so a new pie chart renderer is created instead of the page being read from the bar
    /// renderer.
    /// </summary>
    public override Task InitializeAsync(string identifier = null)
    {
      // The page edits the layer's chart renderer of its type; any other renderer is replaced by one.
      if (GetFeatureRendererInfo(nameof(InitializeAsync)).GetRendererType(CurrentRendererTarget) == SelectedChartRendererType)
        return InitUIFromExistingRenderer(false);
      return CreateChartRenderer(SelectedChartRendererType, identifier);
    }

    public override Task Refresh(bool background = false)
    {
      // Returns early only when the view model is uninitialized and the layer is also invalid; in
      // every other case the page is read from the renderer again.
      if (!ViewModelInitialized && !SymbolizerUtils.IsLayerValid(SelectedLayer))
        return Task.CompletedTask;
      return InitUIFromExistingRenderer(true, background);
    }

    /// <summary>
    /// A transparency change has no handling of its own; it reloads the whole page with the same
    /// background flag.
    /// </summary>
    public override Task LayerTransparencyUpdated(bool background = false) => Refresh(background);

    /// <summary>
    /// Throws when the layer's renderer is not a chart renderer, so no update runs on null; the
    /// message names the caller.
    /// </summary>
    private async Task<CIMChartRenderer> GetChartRendererAsync(string caller) =>
      await GetFeatureRendererInfo(caller).GetRendererAsync(CurrentRendererTarget) as CIMChartRenderer
      ?? throw new Exception(caller + " : the layer's renderer is not a chart renderer");

    /// <summary>Changes the layer's chart renderer and writes it back as the named operation.</summary>
    private async Task UpdateRendererAsync(Action<CIMChartRenderer> change, string operationMessage)
    {
      // The renderer is fetched fresh for every change and edited in place; the delegate runs
      // before the write, so the written object carries the change.
      var renderer = await GetChartRendererAsync(nameof(UpdateRendererAsync));
      change(renderer);
      await UpdateCIMAsync(renderer, ChartRendererTypeString + operationMessage);
    }

    /// <summary>
    /// The marker is taken from the renderer, changed and put back before UpdateRendererAsync
    /// writes the renderer; without the put-back the change would not reach the written renderer.
    /// The bool that PutCIMChartMarkerInChartRenderer returns is not read here, whereas
    /// UpdateCIMChartMarker stops when it is false.
    /// </summary>
    private Task UpdateMarkerAsync(Action<CIMChartMarker> change, string operationMessage) =>
      UpdateRendererAsync(renderer =>
      {
        var marker = SymbolizerUtils.GetCIMChartMarkerFromChartRenderer(renderer);
        change(marker);
        PutCIMChartMarkerInChartRenderer(renderer, marker);
      }, operationMessage);

    private Task UpdateCalloutAsync(CIMCallout callout, string operationMessage) =>
      UpdateRendererAsync(renderer =>
      {
        // The callout is set only when the chart symbol is a point symbol; otherwise the renderer
        // is written back unchanged.
        if (renderer.ChartSymbol?.Symbol is CIMPointSymbol pointSymbol)
          pointSymbol.Callout = callout;
      }, operationMessage);

    private void UpdateNumberOfClassesForColorScheme()
    {
      // Counts only the part rows, not the empty, threshold, invalid values or exclusion rows.
      var defaultContainers = ChartItemContainersCollection.Where(val => val.ContainerType == DotDensityChartItemType.DefaultContainer).Count();
      // Gives at least three classes: 0, 1 or 2 part rows give 3, and 5 part rows give 5.
      NumberOfClasses = defaultContainers <= 2 ? 3 : defaultContainers;
    }

    /// <summary>
    /// The normalization picker's selection: None, log and percentage of total pick their method,
    /// any other entry is the field to normalize by.
    /// </summary>
    private void NormalizationFieldPickerProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Reacts only to a change of the picked field name from a FieldsPickerProperties sender.
      if (e.PropertyName != nameof(FieldsPickerProperties.SelectedFieldName) || sender is not FieldsPickerProperties picker)
        return;
      var selected = picker.SelectedFieldName;
      // Picking the current entry again does nothing, so no repeat renderer update starts.
      if (selected == SelectedNormalizationField)
        return;
      SelectedNormalizationField = selected;
      // For example, the log entry gives Log, the percentage entry gives PercentOfTotal, null,
      // empty or None give Nothing, and any other name gives Field.
      SelectedNormalizationMethod = selected == SymbolizerRes.log ? DataNormalizationMethod.Log
        : selected == SymbolizerRes.PercentageOfTotal ? DataNormalizationMethod.PercentOfTotal
        : string.IsNullOrEmpty(selected) || selected == SymbolizerRes.None ? DataNormalizationMethod.Nothing : DataNormalizationMethod.Field;
      // Both properties are set before UpdateNormalization starts, so it reads the new field and
      // method.
      Util.NonAwaitCall(UpdateNormalization, nameof(UpdateNormalization));
    }

    #endregion

    #region IChartAppearanceUpdatedCallback

    /// <summary>
    /// This member and the ones below give the chart appearance panel the layer, target, viewing
    /// mode and renderer access.
    /// </summary>
    public MapViewingMode ViewingMode => SymbolViewingMode;

    public string RefreshIdentifier => GetIdentifier();

    /// <summary>
    /// False when the layer does not implement IInternalFeatureRendererInfo.
    /// </summary>
    public bool UsesRealWorldSymbolSizes => (SelectedLayer as IInternalFeatureRendererInfo)?.UsesRealWorldSymbolSizes ?? false;

    public Layer GetSelectedLayer() => SelectedLayer;

    public RendererTarget GetCurrentRendererTarget() => CurrentRendererTarget;

    /// <summary>
    /// Returns the same value as RefreshIdentifier; both call GetIdentifier.
    /// </summary>
    public string GetRefreshIdentifier() => GetIdentifier();

    /// <summary>The layer's chart renderer; called on the worker thread.</summary>
    public CIMChartRenderer GetCIMChartRenderer() =>
      (SelectedLayer as IInternalFeatureRendererInfo)?.GetRendererWorkerThread(CurrentRendererTarget) as CIMChartRenderer;

    /// <summary>
    /// Reads through GetCIMChartRenderer, so it too belongs on the worker thread.
    /// </summary>
    public CIMChartMarker GetCIMChartMarker() => SymbolizerUtils.GetCIMChartMarkerFromChartRenderer(GetCIMChartRenderer());

    /// <summary>
    /// Null when there is no chart renderer or it has no proportional pie size options.
    /// </summary>
    public CIMProportionalPieSizeOptions GetCIMProportionalPieSizeOptions() => GetCIMChartRenderer()?.ProportionalPieSizeOptions;

    /// <summary>
    /// Fetches a fresh renderer and puts the marker in. When that step returns false nothing is
    /// written. The operation message is used as given, without the chart type prefix that
    /// UpdateRendererAsync adds.
    /// </summary>
    public async Task UpdateCIMChartMarker(CIMChartMarker updatedChartMarker, bool resetScaleDependentSizeVariation, string operationMessage)
    {
      var renderer = await GetChartRendererAsync(nameof(UpdateCIMChartMarker));
      if (!PutCIMChartMarkerInChartRenderer(renderer, updatedChartMarker))
        return;
      if (resetScaleDependentSizeVariation)
        renderer.ChartSymbol.ScaleDependentSizeVariation = null;
      await UpdateCIMAsync(renderer, operationMessage);
    }

    public Task UpdateCIMProportionalPieSizeOptions(CIMProportionalPieSizeOptions updated, string operationMessage) =>
      UpdateRendererAsync(renderer => renderer.ProportionalPieSizeOptions = updated, operationMessage);

    /// <summary>
    /// The caller's renderer is written as given, with no fetch and no prefix on the message.
    /// </summary>
    public Task UpdateCIMChartRenderer(CIMChartRenderer updated, string operationMessage) => UpdateCIMAsync(updated, operationMessage);

    /// <summary>
    /// All four size legend settings go to the renderer in one operation.
    /// </summary>
    public Task UpdateSizeLegendProperties(bool showSizeLegend, string sizeLegendHeading, CIMColor sizeLegendOutlineColor, CIMColor sizeLegendLeaderlineColor, string operationMessage) =>
      UpdateRendererAsync(renderer =>
      {
        renderer.ShowSizeLegend = showSizeLegend;
        renderer.SizeLegendHeading = sizeLegendHeading;
        renderer.SizeLegendOutlineColor = sizeLegendOutlineColor;
        renderer.SizeLegendLeaderlineColor = sizeLegendLeaderlineColor;
      }, operationMessage);

    /// <summary>A chart field the layer no longer has.</summary>
    public bool AreThereInvalidChartFields(FieldDescription[] fieldDescriptions)
    {
      // False when there is no chart renderer or it lists no field names; otherwise true if any
      // listed name has no matching description.
      var fieldNames = GetCIMChartRenderer()?.FieldNames;
      return fieldNames != null && fieldNames.Any(name => SymbolizerUtils.GetFieldDescription(fieldDescriptions, name) == null);
    }

    /// <summary>The part rows take the labels of the renderer's fields, in the renderer's order.</summary>
    public void RefreshLegendHeading(CIMChartRenderer chartRenderer)
    {
      var labels = chartRenderer?.FieldLabels;
      if (labels == null)
        return;
      // Labels pair with part rows by position, and the loop stops at the shorter list. For
      // example, three labels and two part rows update only the first two rows.
      var parts = ChartItemContainersCollection.Where(c => c.ContainerType == DotDensityChartItemType.DefaultContainer).ToList();
      for (int i = 0; i < labels.Length && i < parts.Count; i++)
        parts[i].Label = labels[i];
    }

    #endregion

    #region ISymbolApply, ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback, ISymbologyCalloutUpdated

    /// <summary>
    /// The picked polygon symbols fill the selected part rows, in the order the rows stand.
    /// </summary>
    async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
    {
      // Ignored before initialization or when no symbols are given.
      if (!ViewModelInitialized || symbolsXml == null)
        return;
      var parts = ChartItemContainersCollection.Where(c => c.ContainerType == DotDensityChartItemType.DefaultContainer).ToList();
      // Keeps the selection's own order, filtered to part rows, so symbolsXml[i] goes to
      // selected[i]. With rows A, B and C and selection [C, A], part 2 gets the first symbol and
      // part 0 the second.
      var selected = SelectedChartItemContainers.Where(parts.Contains).ToList();
      // The counts must match exactly; three selected rows with two symbols change nothing.
      if (selected.Count == 0 || selected.Count != symbolsXml.Count)
        return;
      await UpdateMarkerAsync(marker =>
      {
        for (int i = 0; i < selected.Count; i++)
        {
          var symbolRef = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeCIMObject(symbolsXml[i]) as CIMSymbolReference;
          // An entry that does not deserialize to a reference to a polygon symbol is skipped, and
          // its part keeps its symbol. The part index is the row's position among part rows, which
          // assumes marker.Parts follows the same order.
          if (symbolRef?.Symbol is CIMPolygonSymbol polygonSymbol)
            marker.Parts[parts.IndexOf(selected[i])].PolygonSymbol = polygonSymbol;
        }
      }, SymbolizerRes.SymbolsUpdated);
    }

    /// <summary>The color scheme's pick colors the parts along the ramp.</summary>
    void ISymbologyUpdateColorCallback.SetSelectedColor(object sender, RoutedEventArgs e) => ColorSchemeChanged(sender);

    void ISymbologyUpdateColorCallback.ResetSelectedColor(object sender, RoutedEventArgs e) => ColorSchemeChanged(sender);

    void ISymbologyUpdateColorCallback.SelectedColorChanged(object sender, RoutedEventArgs e) => ColorSchemeChanged(sender);

    private void ColorSchemeChanged(object sender)
    {
      // The sender is either the ColorRampItem itself or an element whose DataContext is one.
      var colorRamp = (sender as ColorRampItem)?.ColorRamp ?? ((sender as FrameworkElement)?.DataContext as ColorRampItem)?.ColorRamp;
      if (!ViewModelInitialized || colorRamp == null)
        return;
      CurrentColorRamp = new ColorRampItem(colorRamp);
      Util.NonAwaitCall(() => UpdateRendererAsync(renderer => renderer.ColorRamp = colorRamp, SymbolizerRes.ChartColorUpdated), nameof(ColorSchemeChanged));
    }

    /// <summary>A patch shape changed elsewhere: the page reads the renderer again, quietly.</summary>
    void ISymbolPatchUpdatedCallback.OnUpdated(int[] legendGroupIndexes, int[] legendClassIndexes, string identifier)
    {
      // Passes true as the background flag to Refresh and does not wait for it.
      Util.NonAwaitCall(() => Refresh(true), nameof(ISymbolPatchUpdatedCallback.OnUpdated));
    }

    public Task CalloutUpdated()
    {
      // Nothing is written until SelectedLeaderLineType has created the callout view model.
      if (!ViewModelInitialized || CalloutProperties == null)
        return Task.CompletedTask;
      return UpdateCalloutAsync(CalloutProperties.Callout, SymbolizerRes.LeaderLinePropertiesUpdated);
    }

    #endregion

    #region IDotDensityChartItemContainerCallback

    /// <summary>
    /// Returns the same target as CurrentRendererTarget.
    /// </summary>
    public RendererTarget SelectedRendererTarget => CurrentRendererTarget;

    /// <summary>The empty row took a field: the engine gives the chart a part for it.</summary>
    public Task FieldAdded(DotDensityChartItemContainer container) =>
      UpdateFromEngineAsync(scale => MappingModule.Current.RendererService.AddFieldChartRenderer(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
        container.FieldPickerProps?.SelectedFieldName, CurrentRendererTarget, scale));

    /// <summary>A part row took another field: the engine makes its part show that field.</summary>
    public Task SelectedFieldUpdated(DotDensityChartItemContainer container)
    {
      // The engine addresses a part by its position among part rows. For example, the third part
      // row gives index 2. A row that is not a part row gives -1, and nothing is sent.
      var index = ChartItemContainersCollection.Where(c => c.ContainerType == DotDensityChartItemType.DefaultContainer).ToList().IndexOf(container);
      if (index < 0)
        return Task.CompletedTask;
      return UpdateFromEngineAsync(scale => MappingModule.Current.RendererService.FieldChangedChartRenderer(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
        index, container.FieldPickerProps?.SelectedFieldName, CurrentRendererTarget, scale));
    }

    /// <summary>Writes the chart renderer the engine returns (at the map's scale) and reads the rows from it again.</summary>
    private async Task UpdateFromEngineAsync(Func<double, ICIMPayload> engineCall)
    {
      if (!ViewModelInitialized)
        return;
      // The map scale is read, the engine called and its payload deserialized, all inside
      // QueuedTask.Run. A null payload yields a null renderer, and the method stops.
      var renderer = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        var payload = engineCall(SymbolizerUtils.GetMapScale());
        return payload == null ? null : MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMChartRenderer>(payload);
      });
      if (renderer == null)
        return;
      // The renderer is written first, then the rows are rebuilt from the layer, so the page
      // matches what the engine returned.
      await UpdateCIMAsync(renderer, ChartRendererTypeString + SymbolizerRes.FieldSelectionUpdated);
      await InitUIFromExistingRenderer(true, true);
    }

    /// <summary>The pie's small slices are gathered below the threshold row's fraction (the CIM keeps a percentage).</summary>
    public Task PieAggregateThresholdUpdated(DotDensityChartItemContainer container)
    {
      // Only the threshold row changes the slice threshold.
      if (!ViewModelInitialized || container.ContainerType != DotDensityChartItemType.ThresholdContainer)
        return Task.CompletedTask;
      return UpdateMarkerAsync(marker =>
      {
        // The row holds a fraction and the pie marker a percentage: a PieThreshold of 0.05 is
        // written as 5. A marker that is not a pie is written back unchanged.
        if (marker is CIMPieChartMarker pie)
          pie.SliceAggregationThreshold = container.PieThreshold * 100;
      }, SymbolizerRes.SymbolsUpdated);
    }

    public Task ExclusionPatchShapeChanged(DotDensityChartItemContainer container, PatchShapeViewModel oldPatchShapeVM, PatchShapeViewModel updatedPatchShapeVM)
    {
      // Nothing is written when the patch did not change, the exclusion section is hidden, the row
      // is not the exclusion row, or there is no new patch.
      if (!ViewModelInitialized || oldPatchShapeVM == updatedPatchShapeVM || !ShowExclusion
          || container.ContainerType != DotDensityChartItemType.ExclusionContainer || updatedPatchShapeVM == null)
        return Task.CompletedTask;
      return UpdateRendererAsync(renderer =>
      {
        // The patch shape and custom patch are copied together, so the exclusion symbol's two
        // patch settings stay paired.
        renderer.ExclusionSymbolPatch = updatedPatchShapeVM.CIMPatchShape;
        renderer.ExclusionSymbolCustomPatch = updatedPatchShapeVM.CustomPatch;
      }, SymbolizerRes.SymbolsUpdated);
    }

    /// <summary>
    /// Passes the call to GetCustomPatchShapeViewModelFromPicker, so the exclusion row uses the
    /// same custom patch picker.
    /// </summary>
    public Task<PatchShapeViewModel> GetExclusionCustomPatchShapeViewModelFromPicker() => GetCustomPatchShapeViewModelFromPicker();

    #endregion
  }
}
