/*
 * Holds the state of the colour-coded layer symbology panel and writes its choices into the
 * layer's renderer. InitializeAsync reads the selected group layer's first feature sublayer and
 * the project's data source settings, then goes on to Init. A contents selection change runs it
 * again when the layer manager takes up the new selection. The native colour-coded layer, opened
 * through OpenColorCodedLayer on the worker thread, supplies the areas of interest and levels of
 * detail. Setting the style, the ramp or a variable's presentation calls UpdateSymbology, and the
 * _CIM methods edit the feature layer's renderer on the worker thread and set it back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.Common.Utils.Context.Util;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.Shared.Controls.GalleryControl;
using ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.Common;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using SelectionMode = ArcGIS.Desktop.BusinessAnalyst.DataBrowser.SelectionMode;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels
{
  using ServiceContracts = global::ServiceContracts;

  /// <summary>
  /// The colour-coded layer symbology view model's state: the selected colour-coded layer and its
  /// feature layer, the data source, the renderer style, classification, sizes and ramp the panel
  /// shows, the layer's variables, areas of interest and levels of detail, and the applying of the
  /// choices to the layer's renderer (on the map's worker thread).
  /// </summary>
  internal partial class BAColorCodedLayerSymbologyViewModel
  {
    /// <summary>The largest symbol size of graduated symbols when the renderer gives none.</summary>
    private const double _defaultMaxSize_ = 18;

    internal class GridSizeItem
    {
      public GridSizeItem(BivariateGridSizeOption option) => BivariateGridSizeOption = option;
      public BivariateGridSizeOption BivariateGridSizeOption { get; }
    }

    internal class OrientationItem
    {
      public OrientationItem(BivariateGridLegendOrientationType orientation) => Orientation = orientation;
      public BivariateGridLegendOrientationType Orientation { get; }
    }

    /// <summary>A standard deviation interval: its multiplier and its size in standard deviations.</summary>
    internal class StdDevIntervalInfo
    {
      /// <summary>
      /// E.g. TwoThird pairs with an interval of 2/3 standard deviation.
      /// </summary>
      public StdDevIntervalInfo(StandardDeviationMultiplier multiplier, double interval)
      {
        Multiplier = multiplier;
        Interval = interval;
      }
      public StandardDeviationMultiplier Multiplier { get; }
      public double Interval { get; }
    }

    internal class ValueField
    {
      public ValueField(string fieldName) => FieldName = fieldName;
      public string FieldName { get; }
    }

    /// <summary>
    /// LayerId is matched against the colour-coded layer's active level of detail when the
    /// selection is restored.
    /// </summary>
    internal class LevelOfDetailItem
    {
      public LevelOfDetailItem(string layerId, string itemName)
      {
        LayerId = layerId;
        ItemName = itemName;
      }
      public string LayerId { get; }
      public string ItemName { get; }
    }

    /// <summary>What the renderer editor keeps from the restored renderer.</summary>
    internal class EditorState
    {
      public string RestoredNormalizationField { get; set; }
    }

    private ServiceContracts.CalcSource _currentSourceType;
    private IDataSourceSettings _dataSourceSettings;
    private FeatureLayer _featureLayer;
    private readonly EditorState editorViewModel = new EditorState();
    private string _primaryValueNameOriginal;
    /// <summary>
    /// Passed to the service each time the colour-coded layer is opened.
    /// </summary>
    private bool useSegmentNames_;
    private readonly AsyncLock _updateSymbologyLock = new AsyncLock();
    /// <summary>
    /// Caches the style ramps between refreshes.
    /// </summary>
    private readonly ColorRampService _colorRampService = new ColorRampService();

    private List<EnabledRendererGalleryItem> _allStyleItems = new List<EnabledRendererGalleryItem>();
    private EnabledRendererGalleryItem _selectedStyleItem;
    /// <summary>
    /// The bivariate grid sizes the panel offers: two options.
    /// </summary>
    private readonly List<GridSizeItem> _gridSizes = new List<GridSizeItem> { new GridSizeItem(BivariateGridSizeOption.Medium), new GridSizeItem(BivariateGridSizeOption.ThreeByThree) };
    private GridSizeItem _selectedGridSize;
    /// <summary>
    /// Horizontal is the only legend orientation offered.
    /// </summary>
    private readonly List<OrientationItem> _orientations = new List<OrientationItem> { new OrientationItem(BivariateGridLegendOrientationType.Horizontal) };
    private OrientationItem _selectedOrientation;
    /// <summary>
    /// Graduated symbol sizes run from 4 to the default maximum until the renderer gives others.
    /// </summary>
    private double _selectedMinSize = 4;
    private double _selectedMaxSize = _defaultMaxSize_;
    private ColorRampItem _selectedColorRampItem;
    /// <summary>
    /// CIM colours take alpha as a percentage, so 100 is fully opaque.
    /// </summary>
    private CIMRGBColor _selectedTemplateColor = new CIMRGBColor { R = 0, G = 112, B = 255, Alpha = 100 };
    private ClassBreakClassificationMethod _selectedClassificationMethod;
    private int _selectedNumberOfClassBreaks = 5;
    private StdDevIntervalInfo _stdDevIntervalInfo;
    private bool _boundaryModeIsAvailable;
    private BABoundaryMode _boundaryMode;
    /// <summary>
    /// Holds a null field until ReadTOCLayers reads the renderer's field.
    /// </summary>
    private ValueField _selectedValueField = new ValueField(null);
    private ObservableCollection<ClassBreakContainer> _breaksToDisplayWithNullOrNa;
    /// <summary>
    /// The row collection the view shows; Reconcile updates it in place.
    /// </summary>
    private ObservableCollection<ClassBreakContainer> _classBreaksToDisplayWithNullOrNa = new ObservableCollection<ClassBreakContainer>();

    private ValueRow _primaryVariable;
    private ValueRow _secondaryVariable;
    private IResultItem _currentPrimaryVariable;
    private IResultItem _currentSecondaryVariable;
    private ObservableCollection<ValueRow> _selectedVariables = new ObservableCollection<ValueRow>();
    private bool _isSecondVariableSupported;

    private bool _calculating;
    private bool _isCclValid = true;
    private string _aoiSearchText;
    private LevelOfDetailItem _selectedLevelOfDetail;

    public BAColorCodedLayerSymbologyViewModel(SelectedGroupLayerManager layerManager)
    {
      SelectedGroupLayerManager = layerManager;
      // The first entry, one standard deviation, is the fallback for a multiplier not in the list.
      AllInvervalSizes = new List<StdDevIntervalInfo>
      {
        new StdDevIntervalInfo(StandardDeviationMultiplier.One, 1),
        new StdDevIntervalInfo(StandardDeviationMultiplier.OneHalf, 0.5),
        new StdDevIntervalInfo(StandardDeviationMultiplier.TwoThird, 2.0 / 3),
        new StdDevIntervalInfo(StandardDeviationMultiplier.ThreeQuarter, 0.75),
        new StdDevIntervalInfo(StandardDeviationMultiplier.Two, 2),
        new StdDevIntervalInfo(StandardDeviationMultiplier.Three, 3)
      };
      // Offers the class breaks methods from the start, so the method list is not empty before any
      // layer is read.
      UpdateAvailableClassificationMethods(FeatureRendererType.ClassBreaks);
      // Lets a new selection in the contents pane re-read the panel.
      TOCSelectionChangedEvent.Subscribe(OnTocSelectionChanged);
    }

    #region Layer and data source

    public SelectedGroupLayerManager SelectedGroupLayerManager { get; }

    private BAServicesManager ServiceManager => BAServicesManager.Instance;

    /// <summary>
    /// Reads the selected colour-coded layer anew: its feature layer, the project's data source and
    /// the panel's settings from the layer's renderer.
    /// </summary>
    internal async Task InitializeAsync()
    {
      // Validity is reset here because ValidateColorCodedLayer only ANDs onto the current value:
      // once false, it stays false until the next initialization.
      IsCclValid = true;
      // Null when the group layer has no feature sublayer.
      _featureLayer = await QueuedTask.Run(() => SelectedGroupLayerManager.SubLayers?.OfType<FeatureLayer>().FirstOrDefault());
      _dataSourceSettings = await DataSourceSettingsTools.GetDatasourceSettings();
      await Init();
    }

    private async void OnTocSelectionChanged(MapViewEventArgs args)
    {
      // Re-reads only when the manager reports that the selection changed the selected layer.
      if (SelectedGroupLayerManager.UpdateSelectedLayerFromTOC(args))
        await InitializeAsync();
    }

    /// <summary>Whether two data sources are the same kind of source with the same dataset, country and hierarchy.</summary>
    internal static bool AreDataSourcesEqual(ServiceContracts.DataSourceInfo first, ServiceContracts.DataSourceInfo second)
    {
      // Null ids compare as empty, and case is ignored, so null and "" match, as do "usa" and
      // "USA".
      return first.source == second.source
        && string.Equals(first.datasetID ?? "", second.datasetID ?? "", StringComparison.OrdinalIgnoreCase)
        && string.Equals(first.countryID ?? "", second.countryID ?? "", StringComparison.OrdinalIgnoreCase)
        && string.Equals(first.countryHierarchy ?? "", second.countryHierarchy ?? "", StringComparison.OrdinalIgnoreCase);
    }

    public bool IsValidDatasource { get; private set; } = true;

    public bool Calculating
    {
      get => _calculating;
      set => SetProperty(ref _calculating, value);
    }

    public bool IsCclValid
    {
      get => _isCclValid;
      private set => SetProperty(ref _isCclValid, value);
    }

    /// <summary>The layer is valid while it is selected, all its sublayers are valid and its data source is.</summary>
    private Task ValidateColorCodedLayer()
    {
      // Every check must hold for the layer to stay valid.
      IsCclValid = IsCclValid && IsValidDatasource && SelectedGroupLayerManager.IsColorCodedLayerSelected && SelectedGroupLayerManager.AllSublayersIsValid;
      return Task.CompletedTask;
    }

    private ServiceContracts.IColorCodedLayerInterop OpenColorCodedLayer()
    {
      ServiceContracts.IColorCodedLayerService service = ServiceManager.ColorCodedLayerService;
      // Returns null without the service or without a selected colour-coded layer; callers then
      // show empty lists.
      if (service == null || !SelectedGroupLayerManager.IsColorCodedLayerSelected)
        return null;
      var info = service.GetColorCodedLayerDataSourceInfo(SelectedGroupLayerManager.ProjectID, SelectedGroupLayerManager.LayerURI);
      // The layer's data source info is read first and handed to the open call by reference.
      return service.OpenColorCodedLayer(ref info, SelectedGroupLayerManager.ProjectID, SelectedGroupLayerManager.MapURI, SelectedGroupLayerManager.LayerURI, useSegmentNames_);
    }

    #endregion

    #region Areas of interest, levels of detail, layers

    public ObservableCollection<string> AreaOfInterestItems { get; } = new ObservableCollection<string>();

    public ObservableCollection<LevelOfDetailItem> LevelsOfDetail { get; } = new ObservableCollection<LevelOfDetailItem>();

    public ObservableCollection<string> TOCLayers { get; } = new ObservableCollection<string>();

    public bool IsStdGeoSearchEnabled { get; set; } = true;

    public string AoiSearchText
    {
      get => _aoiSearchText;
      set => SetProperty(ref _aoiSearchText, value);
    }

    public LevelOfDetailItem SelectedLevelOfDetail
    {
      get => _selectedLevelOfDetail;
      set => SetProperty(ref _selectedLevelOfDetail, value);
    }

    private async Task UpdateAreaOfInterestItems()
    {
      // The names are read on the worker thread; the bound collection is only changed after the
      // await.
      var names = await QueuedTask.Run(() =>
      {
        var ccl = OpenColorCodedLayer();
        if (ccl == null)
          return new List<string>();
        // Asks for each item by index, from 0 to the count less one.
        return Enumerable.Range(0, ccl.GetAreaOfInterestItemCount()).Select(i => ccl.GetAreaOfInterestItem(i).Name).ToList();
      });
      AreaOfInterestItems.Clear();
      foreach (var name in names)
        AreaOfInterestItems.Add(name);
    }

    private async Task UpdateLevelsOfDetail()
    {
      // Set inside the worker lambda and read after the await, when the lambda has finished.
      string active = null;
      var levels = await QueuedTask.Run(() =>
      {
        var ccl = OpenColorCodedLayer();
        if (ccl == null)
          return new List<LevelOfDetailItem>();
        active = ccl.GetActiveLevelOfDetail();
        // Disabled levels are left out of the list.
        return Enumerable.Range(0, ccl.GetLevelOfDetailCount()).Select(i => ccl.GetLeveOfDetailInfo(i))
          .Where(info => !info.Disabled).Select(info => new LevelOfDetailItem(info.LayerId, info.LayerName)).ToList();
      });
      LevelsOfDetail.Clear();
      foreach (var level in levels)
        LevelsOfDetail.Add(level);
      // Restores the layer's active level, or the first one when it is not among them; null when
      // none are enabled.
      SelectedLevelOfDetail = levels.FirstOrDefault(level => level.LayerId == active) ?? levels.FirstOrDefault();
    }

    /// <summary>The map's other feature layers (those an area of interest can be taken from), and the field the layer is drawn by.</summary>
    private async Task ReadTOCLayers()
    {
      // The selected layer is read before the worker thread runs.
      var ccl = SelectedGroupLayerManager.SelectedLayer;
      string field = null;
      var names = await QueuedTask.Run(() =>
      {
        // Only a class breaks renderer gives a field; any other renderer leaves it null.
        field = (_featureLayer?.GetRenderer() as CIMClassBreaksRenderer)?.Field;
        var map = MapView.Active?.Map;
        if (map == null)
          return new List<string>();
        // Lists the map's feature layers except those of the colour-coded layer itself (all of
        // them when none is selected).
        return map.GetLayersAsFlattenedList().OfType<FeatureLayer>().Where(layer => ccl == null || !ccl.Layers.Contains(layer)).Select(layer => layer.Name).ToList();
      });
      _selectedValueField = new ValueField(field);
      TOCLayers.Clear();
      foreach (var name in names)
        TOCLayers.Add(name);
    }

    #endregion

    #region Variables

    public ObservableCollection<ValueRow> SelectedVariables
    {
      get => _selectedVariables;
      set => SetProperty(ref _selectedVariables, value);
    }

    /// <summary>
    /// The bivariate style needs two variables.
    /// </summary>
    public bool IsBivariableEnabled => _selectedVariables.Count > 1;

    public bool IsSecondVariableSupported => _isSecondVariableSupported;

    /// <summary>
    /// At most two variables when a second is supported, otherwise one.
    /// </summary>
    public bool CanAddVariables => _isSecondVariableSupported ? _selectedVariables.Count < 2 : _selectedVariables.Count < 1;

    /// <summary>A variable's picked forms changed: the layer shows the new one.</summary>
    private void _variable_IsPresentationTypeChanged()
    {
      // Each row's first value in single selection becomes its current variable; a missing row
      // gives null.
      _currentPrimaryVariable = _primaryVariable?.GetValues(SelectionMode.Single).FirstOrDefault();
      _currentSecondaryVariable = _secondaryVariable?.GetValues(SelectionMode.Single).FirstOrDefault();
      UpdateSymbology();
    }

    #endregion

    #region Style, sizes, classification

    public List<EnabledRendererGalleryItem> AllStyleItems => _allStyleItems;

    public EnabledRendererGalleryItem SelectedStyleItem
    {
      get => _selectedStyleItem;
      set
      {
        // SetProperty answers true only on a change, so selecting the same style again does not
        // apply it again.
        if (SetProperty(ref _selectedStyleItem, value))
          UpdateSymbology();
      }
    }

    public GridSizeItem SelectedGridSize
    {
      get => _selectedGridSize;
      set => SetProperty(ref _selectedGridSize, value);
    }

    /// <summary>Classes per variable of the bivariate grid.</summary>
    public int BivariateNumberOfClasses => 3;

    public OrientationItem SelectedOrientation
    {
      get => _selectedOrientation;
      set => SetProperty(ref _selectedOrientation, value);
    }

    public BivariateGridLegendOrientationType Orientation { get; set; }

    /// <summary>
    /// Shares its field with SelectedBoundaryMode but announces nothing when set.
    /// </summary>
    public BABoundaryMode BoundaryMode
    {
      get => _boundaryMode;
      set => _boundaryMode = value;
    }

    public BABoundaryMode SelectedBoundaryMode
    {
      get => _boundaryMode;
      set => SetProperty(ref _boundaryMode, value);
    }

    public bool BoundaryModeIsAvailable => _boundaryModeIsAvailable;

    public double SelectedMinSize
    {
      get => _selectedMinSize;
      set => SetProperty(ref _selectedMinSize, value);
    }

    public double SelectedMaxSize
    {
      get => _selectedMaxSize;
      set => SetProperty(ref _selectedMaxSize, value);
    }

    public ColorRampItem SelectedColorRamp
    {
      get => _selectedColorRampItem;
      set
      {
        if (SetProperty(ref _selectedColorRampItem, value))
          UpdateSymbology();
      }
    }

    public ObservableCollection<string> ColorRampCategories { get; set; } = new ObservableCollection<string>();

    public CIMRGBColor SelectedTemplateColor
    {
      get => _selectedTemplateColor;
      set => SetProperty(ref _selectedTemplateColor, value);
    }

    /// <summary>The template colour as the colour picker shows it.</summary>
    public System.Windows.Media.Color TemplateUIColor
    {
      get => _selectedTemplateColor.ToUIColor();
      // Scales the picker's 0 to 255 alpha to CIM's percentage, e.g. A = 255 gives 100 and A = 128
      // gives about 50.2. SelectedTemplateColor is not announced.
      set => _selectedTemplateColor = new CIMRGBColor { R = value.R, G = value.G, B = value.B, Alpha = value.A * 100f / 255 };
    }

    public ObservableCollection<ClassBreakClassificationMethod> ClassificationMethods { get; private set; } = new ObservableCollection<ClassBreakClassificationMethod>();

    public ClassBreakClassificationMethod SelectedClassificationMethod
    {
      get => _selectedClassificationMethod;
      set
      {
        // IsStdDevMethodSelected depends on the method, so it is announced with it.
        if (SetProperty(ref _selectedClassificationMethod, value))
          NotifyPropertyChanged(() => IsStdDevMethodSelected);
      }
    }

    public bool IsStdDevMethodSelected => _selectedClassificationMethod?.Method == ClassificationMethod.StandardDeviation;

    public int SelectedNumberOfClassBreaks
    {
      get => _selectedNumberOfClassBreaks;
      set => SetProperty(ref _selectedNumberOfClassBreaks, value);
    }

    public List<StdDevIntervalInfo> AllInvervalSizes { get; }

    public StdDevIntervalInfo SelectedStdDevIntervalInfo
    {
      get => _stdDevIntervalInfo;
      set => SetProperty(ref _stdDevIntervalInfo, value);
    }

    private StdDevIntervalInfo IntervalSizeToStdDevInfo(StandardDeviationMultiplier multiplier) =>
      AllInvervalSizes.FirstOrDefault(info => info.Multiplier == multiplier) ?? AllInvervalSizes[0];

    public bool ShowClassBreaksParams { get; set; }
    public bool ShowClassMethodParams { get; set; }
    public bool ShowBivarParams { get; set; }
    public bool ShowGradSymbParams { get; set; }
    public bool ShowTemplateColorParams { get; set; }
    public bool ShowSingleVariableColorPicker => ShowTemplateColorParams;

    /// <summary>
    /// A ramp item made from the ramp's XML alone, with no style item behind it.
    /// </summary>
    private static ColorRampItem CreateColorRampItem(string colorRampXml) => new ColorRampItem(null, colorRampXml);

    /// <summary>The classification methods a renderer type offers (a bivariate grid has no standard deviation).</summary>
    private void UpdateAvailableClassificationMethods(FeatureRendererType rendererType)
    {
      // Standard deviation comes last and is left out for a bivariate renderer.
      var methods = new List<ClassificationMethod> { ClassificationMethod.NaturalBreaks, ClassificationMethod.EqualInterval, ClassificationMethod.Quantile };
      if (rendererType != FeatureRendererType.Bivariate)
        methods.Add(ClassificationMethod.StandardDeviation);
      // A new collection each time, so bound lists are replaced rather than edited.
      ClassificationMethods = new ObservableCollection<ClassBreakClassificationMethod>(methods.Select(method => new ClassBreakClassificationMethod(method)));
      NotifyPropertyChanged(() => ClassificationMethods);
    }

    /// <summary>Offers the renderer type's methods, keeping the selected method where it is among them.</summary>
    private void UpdateClassificationMethod(FeatureRendererType? rendererType)
    {
      var method = _selectedClassificationMethod?.Method;
      // With no renderer type, the class breaks methods are offered.
      UpdateAvailableClassificationMethods(rendererType ?? FeatureRendererType.ClassBreaks);
      // Matched by method value, because the list holds new instances. E.g. standard deviation
      // selected and a switch to bivariate gives natural breaks, the first.
      _selectedClassificationMethod = ClassificationMethods.FirstOrDefault(cm => cm.Method == method) ?? ClassificationMethods[0];
      NotifyPropertyChanged(() => SelectedClassificationMethod);
    }

    #endregion

    #region Class breaks

    /// <summary>The rows shown for the breaks: the classes, with the rows of null (excluded) and out of range values.</summary>
    private static ObservableCollection<ClassBreakContainer> GetBreaksToDisplayWithNullOrNa(IEnumerable<ClassBreakContainer> breaks) =>
      new ObservableCollection<ClassBreakContainer>(breaks ?? Enumerable.Empty<ClassBreakContainer>());

    /// <summary>Makes the shown rows those of the new list: rows at the same place take the new values, the rest are added or removed.</summary>
    private static void Reconcile(ObservableCollection<ClassBreakContainer> source, ref ObservableCollection<ClassBreakContainer> target)
    {
      // Rows at the same place keep their objects and take the new values, so the bound view keeps
      // them. E.g. 5 shown and 3 new: three are updated and two removed; 3 shown and 5 new: three
      // are updated and the new list's last two are added.
      for (int i = 0; i < source.Count; i++)
      {
        if (i < target.Count)
        {
          target[i].Label = source[i].Label;
          target[i].UpperBound = source[i].UpperBound;
          target[i].FillColor = source[i].FillColor;
        }
        else
          target.Add(source[i]);
      }
      while (target.Count > source.Count)
        target.RemoveAt(target.Count - 1);
    }

    #endregion

    #region Applying to the layer

    /// <summary>
    /// Gives the layer's renderer the selected ramp, and its classes the ramp's colors. Answers
    /// whether the renderer changed. Runs on the worker thread.
    /// </summary>
    private bool UpdateColorRamp_CIM()
    {
      var ramp = _selectedColorRampItem?.ColorRamp;
      var renderer = _featureLayer?.GetRenderer();
      // Nothing changes without a selected ramp and a renderer.
      if (ramp == null || renderer == null)
        return false;
      switch (renderer)
      {
        case CIMClassBreaksRenderer cbRenderer:
          cbRenderer.ColorRamp = ramp;
          if (cbRenderer.Breaks != null)
          {
            // One colour per break; the loop stops at the shorter of breaks and colours.
            var colors = ColorFactory.Instance.GenerateColorsFromColorRamp(ramp, cbRenderer.Breaks.Length);
            for (int i = 0; i < cbRenderer.Breaks.Length && i < colors.Count; i++)
              cbRenderer.Breaks[i].Symbol?.Symbol?.SetColor(colors[i]);
          }
          break;
        case CIMGradientColorRenderer gcRenderer:
          gcRenderer.ColorRamp = ramp;
          break;
        case CIMGradientSizeRenderer gsRenderer:
          gsRenderer.ColorRamp = ramp;
          break;
        default:
          // Other renderer types are left as they are and answer false.
          return false;
      }
      // The edited renderer definition is written back to the layer.
      _featureLayer.SetRenderer(renderer);
      return true;
    }

    /// <summary>
    /// Gives the layer's class breaks renderer the selected method, number of classes and symbol
    /// sizes: the engine classes the layer's field anew into the breaks. Runs on the worker thread.
    /// </summary>
    private void UpdateSymbologyImpl_CIM()
    {
      // Only a class breaks renderer is reclassed.
      if (!(_featureLayer?.GetRenderer() is CIMClassBreaksRenderer renderer))
        return;
      // Without a selected method, the renderer keeps its own.
      var method = _selectedClassificationMethod?.Method ?? renderer.ClassificationMethod;
      renderer.ClassificationMethod = method;
      renderer.UseSymbolMinMax = ShowGradSymbParams;
      // The size pair is min first, then max; it only applies when graduated symbol parameters are
      // shown.
      renderer.SymbolMinMax = new[] { _selectedMinSize, _selectedMaxSize };
      if (_stdDevIntervalInfo != null)
        renderer.ClassificationMethodDetails = _stdDevIntervalInfo.Interval;
      var field = SymbolizerUtils.GetFixedFieldName(renderer.Field);
      // Reclasses only when there is a field, existing breaks to take symbols from, and the engine
      // gives back breaks.
      if (field != null && renderer.Breaks != null && renderer.Breaks.Length > 0
        && _featureLayer.CreateRenderer(new GraduatedColorsRendererDefinition { ClassificationField = field, ClassificationMethod = method, BreakCount = _selectedNumberOfClassBreaks })
          is CIMClassBreaksRenderer classed && classed.Breaks?.Length > 0)
      {
        // The last existing break lends its symbol to classes beyond the old count.
        var template = renderer.Breaks[renderer.Breaks.Length - 1];
        // Symbols are kept by position. E.g. 5 old breaks and 7 new: breaks 0 to 4 keep theirs and
        // 5 and 6 take the last one's; with 3 new, the first three symbols stay.
        renderer.Breaks = classed.Breaks.Select((classBreak, i) => new CIMClassBreak
        {
          UpperBound = classBreak.UpperBound,
          Label = classBreak.Label,
          Symbol = (i < renderer.Breaks.Length ? renderer.Breaks[i] : template).Symbol
        }).ToArray();
      }
      // Set even when no reclassing happened, so the method, sizes and interval still reach the
      // layer.
      _featureLayer.SetRenderer(renderer);
    }

    #endregion
  }
}
