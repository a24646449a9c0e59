/*
 * Loads a color or size class breaks visual variable from the callback into observable rows and
 * properties, and writes edited variables back through the same callback. The constructor reads
 * the variable, turns its breaks into rows with CreateRows, and sets Initialized last.
 * Classification, histogram statistics and feature counts come from the renderer service, which is
 * always called inside QueuedTask.Run. Engine breaks become CIMClassBreak arrays through ToBreaks,
 * and any statistics returned update Statistics and the callback's sampled flag. Symbol edits from
 * the color menu, the symbol picker or a resize all end in ApplyRowSymbols, which matches rows to
 * breaks by upper bound and writes the variable once. UpdateShowOutOfRangeValues and RefreshCount
 * take _classBreaksCollectionLock while they rewrite or walk the rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The classification and histogram control's state that its other piece reads, and the steps it calls:
  /// the rows of a color or size class breaks visual variable, the engine's classification and histogram
  /// queries for the callback's field, the color menu, and writing the variable back through the callback.
  /// </summary>
  internal partial class ClassificationAndHistogramViewModel
  {
    /// <summary>
    /// Source of everything this class reads and writes: the visual variable, the layer, the field
    /// or expression, normalization, renderer target and histogram bin count.
    /// </summary>
    private readonly IClassificationAndHistogramCallback _classificationAndHistogramCallback;
    /// <summary>
    /// Held by UpdateShowOutOfRangeValues while it swaps the rows, and by RefreshCount while it
    /// writes counts into them.
    /// </summary>
    private readonly object _classBreaksCollectionLock = new object();
    private readonly object _classificationsCollectionLock = new object();
    /// <summary>
    /// Filled once in the constructor with seven methods, Manual among them; a variable's method is
    /// matched against this list by value, never by instance.
    /// </summary>
    private readonly ObservableCollection<ClassBreakClassificationMethod> _classificationMethods;
    private readonly ICommand _classificationMethodChangedCmd;
    private readonly ICommand _classifyDataCmd;
    private readonly ICommand _classifyDataToggledCmd;
    private readonly ICommand _histogramBinsChangedCommand;
    /// <summary>
    /// Built lazily by InitColorPalette on its first call and then reused, so its event handlers
    /// are attached only once.
    /// </summary>
    private ContextMenu _colorPickerContextMenu;
    /// <summary>The rows the open color menu colors.</summary>
    private List<ClassBreakContainer> _colorTargets;

    /// <summary>
    /// Stays false for the whole constructor, so color menu handlers that check it do nothing until
    /// the rows have been read.
    /// </summary>
    private bool _initialized;
    private bool _isDataClassified;
    private bool _showOutOfRangeValues;
    private bool _showStdDeviationIntervalSize;
    private bool _showDefinedInternalSize;
    private ClassBreakClassificationMethod _selectedClassificationMethod;
    private ClassBreakContainer _selectedClassBreak;
    private int _selectedNumberOfClassBreaks;
    private int _numberOfClasses;
    private double _minimumBreak;
    private double _minimumSymbolSize;
    private double _maximumSymbolSize;
    private double _lowStop;
    private double _highStop;
    /// <summary>
    /// Replaced only when an engine query returns statistics; otherwise the previous value stays,
    /// and it is null before the first query.
    /// </summary>
    private ClassBreaksStatistics _statistics;

    /// <summary>
    /// Reads the callback's visual variable: classified or not, its method, its rows, its range and sizes.
    /// </summary>
    public ClassificationAndHistogramViewModel(IClassificationAndHistogramCallback callback, bool isMarkerSizeVisualVariable = false)
    {
      // The callback is stored first because every later step, including the bin count below,
      // reads through it.
      _classificationAndHistogramCallback = callback;
      IsMarkerSizeVisualVariable = isMarkerSizeVisualVariable;
      // The method list exists before the variable is read, because the switch below looks up the
      // variable's method in it.
      _classificationMethods = new ObservableCollection<ClassBreakClassificationMethod>(new[]
      {
        ClassificationMethod.NaturalBreaks, ClassificationMethod.EqualInterval, ClassificationMethod.Quantile,
        ClassificationMethod.DefinedInterval, ClassificationMethod.GeometricalInterval, ClassificationMethod.StandardDeviation,
        ClassificationMethod.Manual
      }.Select(m => new ClassBreakClassificationMethod(m)));
      // Three of the four commands can always execute; only the classify command has a real check,
      // CanClassifyData.
      _classificationMethodChangedCmd = new RelayCommand(ClassificationMethodChanged, () => true);
      _classifyDataCmd = new RelayCommand(ClassifyData, CanClassifyData);
      _classifyDataToggledCmd = new RelayCommand(ClassifyDataToggled, () => true);
      // The histogram bins command passes the command parameter through and always gives false as
      // the second argument.
      _histogramBinsChangedCommand = new RelayCommand(p => UpdateNumberOfHistogramBins(p, false), () => true);
      // The bin count comes from the callback, not from the variable.
      HistogramProperties.NumberOfBins = callback.GetNumberOfHistogramBins();

      // When the variable is neither a size nor a color class breaks variable, no case matches,
      // rows stays null and every value keeps its default.
      var vv = GetClassBreaksVisualVariable(callback);
      Tuple<List<ClassBreakContainer>, bool> rows = null;
      switch (vv)
      {
        case CIMColorClassBreaksVisualVariable color:
          IsDataClassified = color.UseClassBreaks;
          // FirstOrDefault yields null when the variable's method is not one of the seven listed.
          SelectedClassificationMethod = _classificationMethods.FirstOrDefault(m => m.Method == color.ClassificationMethod);
          MinimumBreak = color.MinimumBreak;
          LowStop = color.MinValue;
          HighStop = color.MaxValue;
          rows = CreateClassBreakContainers(color);
          break;
        case CIMSizeClassBreaksVisualVariable size:
          IsDataClassified = size.UseClassBreaks;
          SelectedClassificationMethod = _classificationMethods.FirstOrDefault(m => m.Method == size.ClassificationMethod);
          MinimumBreak = size.MinimumBreak;
          LowStop = size.MinValue;
          HighStop = size.MaxValue;
          MinimumSymbolSize = size.MinSize;
          MaximumSymbolSize = size.MaxSize;
          rows = CreateClassBreakContainers(size, IsMarkerSizeVisualVariable);
          break;
      }
      // An unclassed variable shows no method, whatever method it stores.
      if (!IsDataClassified)
        SelectedClassificationMethod = null;
      if (rows != null)
        AddClassBreaks(rows.Item1, false, rows.Item2);
      // Both counts are the number of breaks, so a default row is not counted: 5 breaks plus a
      // default row gives 6 rows but NumberOfClasses 5. With no variable or null breaks both are
      // 0.
      NumberOfClasses = SelectedNumberOfClassBreaks = GetBreaks(callback)?.Length ?? 0;
      // Set last, so handlers gated on it see a finished state.
      Initialized = true;
    }

    #region Properties

    /// <summary>The state is read; changes now go to the visual variable.</summary>
    public bool Initialized
    {
      get => _initialized;
      set => SetProperty(ref _initialized, value);
    }

    /// <summary>The values are classified (class breaks) rather than shown on a continuous range.</summary>
    public bool IsDataClassified
    {
      get => _isDataClassified;
      set => SetProperty(ref _isDataClassified, value);
    }

    /// <summary>The variable sizes markers (rather than lines or outlines).</summary>
    public bool IsMarkerSizeVisualVariable { get; }

    /// <summary>
    /// Asks the callback on every read; nothing is cached.
    /// </summary>
    public bool ShowClassifyData => _classificationAndHistogramCallback.IsClassifyDataAvailable();

    /// <summary>A default row draws the values outside the breaks.</summary>
    public bool ShowOutOfRangeValues
    {
      get => _showOutOfRangeValues;
      set => SetProperty(ref _showOutOfRangeValues, value);
    }

    public bool ShowStdDeviationIntervalSize
    {
      get => _showStdDeviationIntervalSize;
      set => SetProperty(ref _showStdDeviationIntervalSize, value);
    }

    public bool ShowDefinedInternalSize
    {
      get => _showDefinedInternalSize;
      set => SetProperty(ref _showDefinedInternalSize, value);
    }

    public ObservableCollection<ClassBreakClassificationMethod> ClassificationMethods => _classificationMethods;

    public ClassBreakClassificationMethod SelectedClassificationMethod
    {
      get => _selectedClassificationMethod;
      set => SetProperty(ref _selectedClassificationMethod, value);
    }

    /// <summary>
    /// One row per break, followed by at most one default row for out-of-range values.
    /// </summary>
    public ObservableCollection<ClassBreakContainer> ClassBreaksCollection { get; } = new ObservableCollection<ClassBreakContainer>();

    /// <summary>
    /// Can hold several rows, but the SelectedClassBreak setter narrows it to one.
    /// </summary>
    public ObservableCollection<ClassBreakContainer> SelectedClassBreaksCollection { get; } = new ObservableCollection<ClassBreakContainer>();

    public ClassBreakContainer SelectedClassBreak
    {
      get => _selectedClassBreak;
      set
      {
        // Nothing happens when the value is unchanged, is null, or is already selected. Setting
        // null, or picking a row that is already part of a multi-selection, therefore leaves the
        // selection as it is.
        if (!SetProperty(ref _selectedClassBreak, value) || value == null || SelectedClassBreaksCollection.Contains(value))
          return;
        // Otherwise every previously selected row is cleared and the selection becomes just this
        // row.
        foreach (var row in SelectedClassBreaksCollection)
          row.IsSelected = false;
        SelectedClassBreaksCollection.Clear();
        value.IsSelected = true;
        SelectedClassBreaksCollection.Add(value);
      }
    }

    /// <summary>The number of classes the classification asks for.</summary>
    public int SelectedNumberOfClassBreaks
    {
      get => _selectedNumberOfClassBreaks;
      set => SetProperty(ref _selectedNumberOfClassBreaks, value);
    }

    /// <summary>The number of classes shown.</summary>
    public int NumberOfClasses
    {
      get => _numberOfClasses;
      set => SetProperty(ref _numberOfClasses, value);
    }

    /// <summary>The lower bound of the first class.</summary>
    public double MinimumBreak
    {
      get => _minimumBreak;
      set => SetProperty(ref _minimumBreak, value);
    }

    public double MinimumSymbolSize
    {
      get => _minimumSymbolSize;
      set => SetProperty(ref _minimumSymbolSize, value);
    }

    public double MaximumSymbolSize
    {
      get => _maximumSymbolSize;
      set => SetProperty(ref _maximumSymbolSize, value);
    }

    /// <summary>The low end of an unclassed variable's range (its minimum value).</summary>
    public double LowStop
    {
      get => _lowStop;
      set => SetProperty(ref _lowStop, value);
    }

    /// <summary>The high end of an unclassed variable's range (its maximum value).</summary>
    public double HighStop
    {
      get => _highStop;
      set => SetProperty(ref _highStop, value);
    }

    public ClassBreaksStatistics Statistics
    {
      get => _statistics;
      set => SetProperty(ref _statistics, value);
    }

    /// <summary>
    /// Bin count, range and stops of the histogram; DisplayHistogram and UpdateHistogramStops fill
    /// it.
    /// </summary>
    public HistogramProperties HistogramProperties { get; } = new HistogramProperties();

    /// <summary>The color menu's palette is made and its colors are loaded.</summary>
    public bool ColorPaletteInitialized { get; private set; }

    #endregion Properties

    #region Visual variable

    /// <summary>The callback's class breaks variable: the size variable for size, else the color variable.</summary>
    private static CIMVisualVariable GetClassBreaksVisualVariable(IClassificationAndHistogramCallback callback)
    {
      // The type is compared exactly. Any other reported type falls through to asking for the
      // color variable.
      if (callback.GetVisualVariableType() == typeof(CIMSizeClassBreaksVisualVariable))
        return callback.GetVisualVariable<CIMSizeClassBreaksVisualVariable>();
      return callback.GetVisualVariable<CIMColorClassBreaksVisualVariable>();
    }

    /// <summary>
    /// Re-reads the variable through the callback on each call; null when the variable is neither
    /// kind.
    /// </summary>
    private static CIMClassBreak[] GetBreaks(IClassificationAndHistogramCallback callback) => GetClassBreaksVisualVariable(callback) switch
    {
      CIMSizeClassBreaksVisualVariable size => size.Breaks,
      CIMColorClassBreaksVisualVariable color => color.Breaks,
      _ => null
    };

    /// <summary>Which variable of the renderer the engine's class break calls read (size variables as the assistant's, on the height axis).</summary>
    private static UseClassBreaksPropertiesFrom GetClassBreaksPropertiesFrom(IClassificationAndHistogramCallback callback) =>
      callback is ISizeClassificationAndHistogramCallback || callback.GetVisualVariableType() == typeof(CIMSizeClassBreaksVisualVariable)
        ? UseClassBreaksPropertiesFrom.SizeVisualVariable_HeightAxis
        : UseClassBreaksPropertiesFrom.ColorVisualVariable;

    /// <summary>
    /// Sets the method on the variable the callback returns, but writes nothing back. It returns
    /// that variable, or null, so a caller can pass it to SetPropertyAndUpdateVisualVariable, which
    /// ignores null.
    /// </summary>
    private static CIMVisualVariable SetClassificationMethod(ClassificationMethod method, IClassificationAndHistogramCallback callback)
    {
      var vv = GetClassBreaksVisualVariable(callback);
      if (vv is CIMSizeClassBreaksVisualVariable size)
        size.ClassificationMethod = method;
      else if (vv is CIMColorClassBreaksVisualVariable color)
        color.ClassificationMethod = method;
      return vv;
    }

    /// <summary>Writes the variable through the callback, then tells the view.</summary>
    private async Task SetPropertyAndUpdateVisualVariable(string propertyName, CIMVisualVariable vv,
      IClassificationAndHistogramCallback callback, bool skipFullUpdate)
    {
      // A null variable means no callback update and no notification.
      if (vv == null)
        return;
      // The notification is raised only after the callback's update has finished; skipFullUpdate
      // is passed through unchanged.
      await callback.UpdateVisualVariable(vv, skipFullUpdate);
      NotifyPropertyChanged(propertyName);
    }

    /// <summary>
    /// The symbol sizes step evenly from the minimum symbol size (first break) to the maximum (last break);
    /// a break without a symbol takes a copy of the template symbol.
    /// </summary>
    private void UpdateSymbolSizesFromBreaks(ref CIMSizeClassBreaksVisualVariable vv)
    {
      // The variable's size range is overwritten with this view model's values before the breaks
      // are sized.
      vv.MinSize = MinimumSymbolSize;
      vv.MaxSize = MaximumSymbolSize;
      // A null break array is treated as empty, so the loop is skipped.
      var breaks = vv.Breaks ?? new CIMClassBreak[0];
      for (int i = 0; i < breaks.Length; i++)
      {
        // With min 4, max 16 and 4 breaks, i = 0..3 gives 4, 8, 12, 16. A single break gets the
        // maximum size, which also avoids dividing by zero.
        double size = breaks.Length == 1 ? MaximumSymbolSize
          : MinimumSymbolSize + (MaximumSymbolSize - MinimumSymbolSize) * i / (breaks.Length - 1);
        // The template goes through an XML round trip, so each break gets its own symbol object.
        // SetSize below then changes that copy, not the template.
        if (breaks[i].Symbol?.Symbol == null && vv.TemplateSymbol != null)
          breaks[i].Symbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(vv.TemplateSymbol.ToXml(), false);
        // A break with no symbol and no template is skipped by the null-conditional calls.
        breaks[i].Symbol?.Symbol?.SetSize(size);
      }
    }

    /// <summary>The engine adds or drops the default symbol of the values out of the breaks; the rows follow.</summary>
    private async Task UpdateShowOutOfRangeValues()
    {
      // The layer is read before queuing; the engine call runs on the worker thread.
      var layer = _classificationAndHistogramCallback.GetLayer();
      CIMVisualVariable updatedVV = null;
      await QueuedTask.Run(() =>
      {
        var resultPropSet = MappingModule.Current.RendererService.UpdateOutOfRangeSymbolForClassBreaksVisualVariable(layer.ProjectID,
          layer.Map.URI, layer.URI, SymbolizerUtils.GetMapScale(), GetClassBreaksPropertiesFrom(_classificationAndHistogramCallback),
          ShowOutOfRangeValues, _classificationAndHistogramCallback.GetRendererTarget());
        // When the result lacks this key or it is not a payload, updatedVV stays null and nothing
        // changes.
        if (resultPropSet?.GetValue("UpdatedClassBreaksVisualVariable") is ICIMPayload payload)
          updatedVV = MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMVisualVariable>(payload);
      });
      if (updatedVV == null)
        return;
      // The new variable is written first, and the rows are then rebuilt from that same variable.
      await SetPropertyAndUpdateVisualVariable("CIMVisualVariable", updatedVV, _classificationAndHistogramCallback, false);
      // Item2 is the new variable's UseDefaultSymbol, so ShowOutOfRangeValues follows what the
      // engine produced.
      var rows = updatedVV switch
      {
        CIMSizeClassBreaksVisualVariable size => CreateClassBreakContainers(size, IsMarkerSizeVisualVariable),
        CIMColorClassBreaksVisualVariable color => CreateClassBreakContainers(color),
        _ => null
      };
      if (rows == null)
        return;
      // Old row objects are dropped, so the selection is cleared with them. The new rows also
      // refresh the histogram stops.
      lock (_classBreaksCollectionLock)
      {
        ClearClassBreaks(true);
        AddClassBreaks(rows.Item1, true, rows.Item2);
      }
    }

    #endregion Visual variable

    #region Rows

    /// <summary>A row per break, and the default row when the variable draws values out of range; Item2 tells whether it does.</summary>
    private Tuple<List<ClassBreakContainer>, bool> CreateClassBreakContainers(CIMColorClassBreaksVisualVariable vv) =>
      CreateRows(vv.Breaks, null, vv.UseDefaultSymbol, vv.DefaultLabel, vv.DefaultDescription, vv.DefaultSymbol);

    /// <summary>
    /// The template only fills in symbols of breaks that have none, and only for marker size
    /// variables; other size variables leave those rows without a symbol.
    /// </summary>
    private Tuple<List<ClassBreakContainer>, bool> CreateClassBreakContainers(CIMSizeClassBreaksVisualVariable vv, bool isMarkerSizeVisualVariable) =>
      CreateRows(vv.Breaks, isMarkerSizeVisualVariable ? vv.TemplateSymbol : null, vv.UseDefaultSymbol, vv.DefaultLabel, vv.DefaultDescription, vv.DefaultSymbol);

    private Tuple<List<ClassBreakContainer>, bool> CreateRows(CIMClassBreak[] breaks, CIMSymbolReference templateSymbol, bool useDefaultSymbol,
      string defaultLabel, string defaultDescription, CIMSymbolReference defaultSymbol)
    {
      var rows = new List<ClassBreakContainer>();
      // Null breaks give no break rows, but a default row may still be added below.
      foreach (var cimBreak in breaks ?? new CIMClassBreak[0])
      {
        // A break's own symbol wins over the template.
        var symbol = cimBreak.Symbol ?? templateSymbol;
        // The fill color is read from the symbol; a row with no symbol gets a null color.
        rows.Add(new ClassBreakContainer(cimBreak.Label, cimBreak.UpperBound, null, cimBreak.CriticalBreak, symbol?.Symbol?.GetColor(),
          null, false, cimBreak.Description, false, false, null) { SymbolReference = symbol });
      }
      // The default row comes last with upper bound 0. Other code tells it apart by
      // IsDefaultBreak, not by its bound.
      if (useDefaultSymbol)
        rows.Add(new ClassBreakContainer(defaultLabel, 0, null, false, defaultSymbol?.Symbol?.GetColor(), null, false, defaultDescription,
          false, true, null) { SymbolReference = defaultSymbol });
      // Item2 is exactly useDefaultSymbol, so a caller can sync ShowOutOfRangeValues with the
      // rows.
      return Tuple.Create(rows, useDefaultSymbol);
    }

    /// <summary>Adds the rows; with updateHistogram the histogram's stops follow them; showOutOfRangeValues tells whether a default row is among them.</summary>
    private void AddClassBreaks(List<ClassBreakContainer> rows, bool updateHistogram, bool? showOutOfRangeValues = null)
    {
      // Rows are appended, not replaced; UpdateShowOutOfRangeValues clears first, and the
      // constructor starts from an empty collection.
      foreach (var row in rows)
        ClassBreaksCollection.Add(row);
      // Null leaves ShowOutOfRangeValues unchanged.
      if (showOutOfRangeValues.HasValue)
        ShowOutOfRangeValues = showOutOfRangeValues.Value;
      // The constructor passes false, so the stops are not built while the variable is first read.
      if (updateHistogram)
      {
        UpdateHistogramStops();
        NotifyPropertyChanged(nameof(ClassBreaksCollection));
      }
    }

    /// <summary>Empties the rows; with clearSelection the selection goes too.</summary>
    private void ClearClassBreaks(bool clearSelection)
    {
      // The backing field is set directly because the SelectedClassBreak setter returns early on
      // null; the notification is then raised by hand.
      if (clearSelection)
      {
        foreach (var row in SelectedClassBreaksCollection)
          row.IsSelected = false;
        SelectedClassBreaksCollection.Clear();
        _selectedClassBreak = null;
        NotifyPropertyChanged(nameof(SelectedClassBreak));
      }
      ClassBreaksCollection.Clear();
    }

    /// <summary>Each row takes the count of features it draws, as the engine counts them for the layer's renderer.</summary>
    private async Task RefreshCount()
    {
      // Layer, renderer info and target are read before queuing; the renderer itself is fetched on
      // the worker thread.
      var layer = _classificationAndHistogramCallback.GetLayer();
      var rendererInfo = _classificationAndHistogramCallback.GetFeatureRendererInfo();
      var target = _classificationAndHistogramCallback.GetRendererTarget();
      IClassBreakResultInterop result = null;
      await QueuedTask.Run(() =>
      {
        // With no renderer the queued work returns early, result stays null and no count changes.
        var renderer = rendererInfo?.GetRendererWorkerThread(target);
        if (renderer == null)
          return;
        // The renderer is sent to the engine as an XML payload, along with the current
        // out-of-range setting.
        var payload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(renderer, CIMPayloadFormat.XML);
        result = MappingModule.Current.RendererService.QueryFeatureCountsForClassBreaks(layer.ProjectID, layer.Map.URI, layer.URI, payload,
          ShowOutOfRangeValues, GetClassBreaksPropertiesFrom(_classificationAndHistogramCallback), SymbolizerUtils.GetMapScale(), target);
      });
      if (result == null)
        return;
      // Null engine breaks count as none, so every non-default row keeps its current count.
      var counts = (result.GetBreaks() ?? new IClassBreakInterop[0]).ToList();
      lock (_classBreaksCollectionLock)
      {
        foreach (var row in ClassBreaksCollection)
        {
          // The default row takes the out-of-range count; other rows match an engine break by
          // exact upper bound, and a row with no match keeps its earlier count.
          if (row.IsDefaultBreak)
            row.FeatureCount = result.GetFeatureCountForOutOfRange();
          else
            row.FeatureCount = counts.FirstOrDefault(c => c.GetUpperBound() == row.UpperBound)?.GetFeatureCount() ?? row.FeatureCount;
        }
      }
    }

    #endregion Rows

    #region Classification and histogram

    /// <summary>The engine's arguments for the callback's field or expression, with its normalization.</summary>
    private GenerateClassBreaksArgs CreateClassBreaksArgs(ArcGIS.Desktop.Mapping.Layer layer, int numberOfBreaksOrBins)
    {
      var callback = _classificationAndHistogramCallback;
      // Arcade or VB expressions both count as an expression. In that case the field is sent empty
      // and the expression filled; otherwise the reverse.
      bool expression = callback.IsArcadeExpressionSelected() || callback.IsVBExpressionSelected();
      // Normalization is either by the callback's field or none, and the normalization field is
      // only sent in the first case. The same arguments serve break and bin requests through
      // numberOfBreaksOrBins.
      return new GenerateClassBreaksArgs
      {
        repositoryID = layer.ProjectID,
        mapURI = layer.Map.URI,
        layerURI = layer.URI,
        breakField = expression ? string.Empty : callback.GetField(),
        breakExpression = expression ? callback.GetExpression() : string.Empty,
        expressionTypeIsArcade = callback.IsArcadeExpressionSelected(),
        cimDataNormalizationMethod = Convert.ToInt32(callback.DoesNormalizationUseField() ? DataNormalizationMethod.ByField : DataNormalizationMethod.NoChange),
        normalizationField = callback.DoesNormalizationUseField() ? callback.GetNormalizationField() : null,
        requestedNumberOfBreaksOrHistogramBins = numberOfBreaksOrBins,
        standardDeviationIntervalSize = GenerateClassBreaksArgs.standardDeviationIntervalSizeLookup[DataNormalizationMethod.NoChange],
        activeMapViewScale = SymbolizerUtils.GetMapScale(),
        rendererTarget = callback.GetRendererTarget(),
        propertiesComeFrom = GetClassBreaksPropertiesFrom(callback)
      };
    }

    /// <summary>Classifies with the selected method into the selected number of classes (5 when none); null when the engine can't.</summary>
    private async Task<IClassBreakResultInterop> QueryClassBreaks(ClassBreakType classBreakType, string colorRampXML = null, string symbolTemplateXML = null)
    {
      var layer = _classificationAndHistogramCallback.GetLayer();
      // Without a selected method, such as for unclassed data, natural breaks are used.
      var method = SelectedClassificationMethod?.Method ?? ClassificationMethod.NaturalBreaks;
      // A count of 0, as when the variable had no breaks, asks for 5 classes.
      int count = SelectedNumberOfClassBreaks == 0 ? 5 : SelectedNumberOfClassBreaks;
      var result = await QueuedTask.Run(() =>
      {
        // The arguments are built inside the queued task, so the callback's field and expression
        // are read on the worker thread.
        var args = CreateClassBreaksArgs(layer, count);
        // Break type and method are sent as their integer values.
        args.cimClassBreakType = Convert.ToInt32(classBreakType);
        args.cimClassificationMethod = Convert.ToInt32(method);
        args.colorRampXML = colorRampXML;
        args.symbolTemplateXML = symbolTemplateXML;
        // The symbol size range is sent for both color and size requests.
        args.minimumSymbolSize = MinimumSymbolSize;
        args.maximumSymbolSize = MaximumSymbolSize;
        return MappingModule.Current.RendererService.QueryLayerClassBreaks(ref args);
      });
      // A result without statistics, or a null result, leaves Statistics and the sampled flag as
      // they were.
      var statistics = result?.GetStatistics();
      if (statistics != null)
      {
        Statistics = new ClassBreaksStatistics(statistics);
        _classificationAndHistogramCallback.SetMaxSampleSizeReached(Statistics.IsSampled);
      }
      return result;
    }

    /// <summary>
    /// Null engine breaks give an empty array. Empty symbol XML gives a break with a null symbol,
    /// which UpdateSymbolSizesFromBreaks later fills from the template for size variables.
    /// </summary>
    private static CIMClassBreak[] ToBreaks(IClassBreakResultInterop result) => (result.GetBreaks() ?? new IClassBreakInterop[0]).Select(b =>
    {
      var symbolXML = b.GetSymbolXML();
      return new CIMClassBreak
      {
        UpperBound = b.GetUpperBound(),
        Label = b.GetLabel(),
        Description = b.GetDescription(),
        Symbol = string.IsNullOrEmpty(symbolXML) ? null : XmlUtil.DeserializeXMLEx<CIMSymbolReference>(symbolXML, false)
      };
    }).ToArray();

    /// <summary>A classified color variable over the callback's (or the given) color ramp; Item2 is the message when it can't be made.</summary>
    private async Task<Tuple<CIMColorClassBreaksVisualVariable, string>> QueryClassBreaksForColor(CIMColorRamp colorRamp)
    {
      // The cast throws when the callback does not implement the color callback interface.
      var colorCallback = (IColorClassificationAndHistogramCallback)_classificationAndHistogramCallback;
      // A ramp passed in wins over the callback's ramp.
      colorRamp ??= colorCallback.GetCIMColorRamp();
      var result = await QueryClassBreaks(ClassBreakType.GraduatedColor, colorRampXML: colorRamp == null ? null : XmlUtil.SerializeCartoXObject(colorRamp));
      // A failed query yields no variable and the unable-to-classify message in Item2.
      if (result == null)
        return Tuple.Create<CIMColorClassBreaksVisualVariable, string>(null, SymbolizerRes.ClassBreaksUnableToClassify);
      // The new variable is passed by ref, so the callback can fill or replace it; the cast after
      // it requires the result to still be a color variable.
      CIMVisualVariable vv = new CIMColorClassBreaksVisualVariable { UseClassBreaks = true };
      _classificationAndHistogramCallback.SetProperties(ref vv);
      var colorVV = (CIMColorClassBreaksVisualVariable)vv;
      colorVV.ClassificationMethod = SelectedClassificationMethod?.Method ?? ClassificationMethod.NaturalBreaks;
      colorVV.Breaks = ToBreaks(result);
      // The minimum comes from Statistics, which still holds earlier statistics if this query
      // returned none, and is 0 when there never were any.
      colorVV.MinimumBreak = Statistics?.Minimum ?? 0;
      colorVV.ColorRamp = colorRamp;
      colorVV.ColorChannelTarget = colorCallback.GetColorChannelTarget();
      colorVV.PolygonSymbolColorTarget = colorCallback.GetPolygonSymbolColorTarget();
      // Whether the new variable draws out-of-range values follows the current toggle.
      colorVV.UseDefaultSymbol = ShowOutOfRangeValues;
      colorVV.ShowInAscendingOrder = true;
      // A number format is set only when the engine returns one.
      var numberFormatXML = result.GetNumberFormatXML();
      if (!string.IsNullOrEmpty(numberFormatXML))
        colorVV.NumberFormat = XmlUtil.DeserializeXMLEx<CIMNumberFormat>(numberFormatXML, false);
      return Tuple.Create(colorVV, (string)null);
    }

    /// <summary>A classified size variable over the template symbol (given as XML, else the variable's), its sizes from the minimum to the maximum size.</summary>
    private async Task<Tuple<CIMSizeClassBreaksVisualVariable, string>> QueryClassBreaksForSize(string symbolTemplateXML)
    {
      // The current variable supplies the template when no XML is given, and its VariableType is
      // carried over.
      var current = _classificationAndHistogramCallback.GetVisualVariable<CIMSizeClassBreaksVisualVariable>();
      // Given XML wins; otherwise the current template is serialized, or null when there is none.
      symbolTemplateXML ??= current?.TemplateSymbol == null ? null : XmlUtil.SerializeCartoXObject(current.TemplateSymbol);
      var result = await QueryClassBreaks(ClassBreakType.GraduatedSymbol, symbolTemplateXML: symbolTemplateXML);
      if (result == null)
        return Tuple.Create<CIMSizeClassBreaksVisualVariable, string>(null, SymbolizerRes.ClassBreaksUnableToClassify);
      CIMVisualVariable vv = new CIMSizeClassBreaksVisualVariable { UseClassBreaks = true };
      _classificationAndHistogramCallback.SetProperties(ref vv);
      var sizeVV = (CIMSizeClassBreaksVisualVariable)vv;
      sizeVV.ClassificationMethod = SelectedClassificationMethod?.Method ?? ClassificationMethod.NaturalBreaks;
      sizeVV.Breaks = ToBreaks(result);
      sizeVV.MinimumBreak = Statistics?.Minimum ?? 0;
      // The template is rebuilt from the same XML, so the new variable has its own copy.
      sizeVV.TemplateSymbol = string.IsNullOrEmpty(symbolTemplateXML) ? null : XmlUtil.DeserializeXMLEx<CIMSymbolReference>(symbolTemplateXML, false);
      if (current != null)
        sizeVV.VariableType = current.VariableType;
      sizeVV.UseDefaultSymbol = ShowOutOfRangeValues;
      sizeVV.ShowInAscendingOrder = true;
      var numberFormatXML = result.GetNumberFormatXML();
      if (!string.IsNullOrEmpty(numberFormatXML))
        sizeVV.NumberFormat = XmlUtil.DeserializeXMLEx<CIMNumberFormat>(numberFormatXML, false);
      // Runs after breaks and template are set, so breaks without a symbol take template copies
      // before sizing: 3 breaks with sizes 2 to 10 get 2, 6 and 10.
      UpdateSymbolSizesFromBreaks(ref sizeVV);
      return Tuple.Create(sizeVV, (string)null);
    }

    /// <summary>
    /// With queryData the engine's statistics of the field give the histogram's range (in its number of bins);
    /// with updateStops its stops are the breaks' upper bounds, or, unclassified, the range's ends (LowStop, HighStop).
    /// </summary>
    private async Task DisplayHistogram(bool queryData, bool updateStops)
    {
      if (queryData)
      {
        var layer = _classificationAndHistogramCallback.GetLayer();
        // The bin count is read before queuing and sent as the requested number of bins.
        int bins = HistogramProperties.NumberOfBins;
        var statistics = await QueuedTask.Run(() =>
        {
          var args = CreateClassBreaksArgs(layer, bins);
          // Only the statistics of the result are used; any breaks it returns are ignored.
          return MappingModule.Current.RendererService.QueryDataStatisticsAndClassBreaksForHistogram(ref args, false, true)?.GetStatistics();
        });
        // Without statistics, the histogram range stays as it was.
        if (statistics != null)
        {
          Statistics = new ClassBreaksStatistics(statistics);
          HistogramProperties.Min = Statistics.Minimum;
          HistogramProperties.Max = Statistics.Maximum;
          _classificationAndHistogramCallback.SetMaxSampleSizeReached(Statistics.IsSampled);
        }
      }
      if (!updateStops)
        return;
      // For unclassed data the range ends replace LowStop and HighStop, including the values read
      // from the variable.
      if (!IsDataClassified)
      {
        LowStop = HistogramProperties.Min;
        HighStop = HistogramProperties.Max;
      }
      UpdateHistogramStops();
    }

    private void UpdateHistogramStops()
    {
      // Classified stops are the upper bounds of rows that are neither default nor excluded:
      // bounds 10, 20 and 30 plus a default row give stops 10, 20, 30. Unclassed data gives the
      // two stops LowStop and HighStop.
      IEnumerable<double> values = IsDataClassified
        ? ClassBreaksCollection.Where(row => !row.IsDefaultBreak && !row.IsExcluded).Select(row => row.UpperBound).ToList()
        : new[] { LowStop, HighStop };
      // A new stop collection replaces the old one on each call.
      HistogramProperties.Stops = new ObservableCollection<HistogramStop>(values.Select(v => new HistogramStop(v)));
      // Each stop takes the fill color of the non-default row with exactly its value, or null when
      // no row matches, which is always the case for unclassed stops unless a bound happens to
      // equal one.
      foreach (var stop in HistogramProperties.Stops)
        stop.Color = ClassBreaksCollection.FirstOrDefault(row => !row.IsDefaultBreak && row.UpperBound == stop.Value)?.FillColor;
    }

    #endregion Classification and histogram

    #region Color menu and symbols

    /// <summary>Makes the color menu (its palette first, opened on the selected rows) and loads its colors.</summary>
    private async Task InitColorPalette()
    {
      // The palette is created once, before the menu, and its handlers are attached only then.
      if (_colorPickerContextMenu == null)
      {
        var palette = new ColorPalette();
        palette.SelectedColorChanged += SelectedColorChanged;
        _colorPickerContextMenu = new ContextMenu();
        _colorPickerContextMenu.Items.Add(palette);
        _colorPickerContextMenu.Opened += SetSelectedColor;
        _colorPickerContextMenu.Closed += ResetSelectedColor;
      }
      // Set before the colors load, so it is already true while RefreshColorPalette runs.
      ColorPaletteInitialized = true;
      await RefreshColorPalette();
    }

    /// <summary>The color menu opens on the selected rows, showing their color when they share one.</summary>
    public void SetSelectedColor(object sender, RoutedEventArgs e)
    {
      // Cleared first, so an early return leaves no targets for SelectedColorChanged.
      _colorTargets = null;
      if (!Initialized || (sender as ContextMenu)?.HasItems != true || ((ContextMenu)sender).Items[0] is not ColorPalette colorPalette)
        return;
      // A copy of the selection taken at opening, so later selection changes do not alter which
      // rows get colored.
      _colorTargets = SelectedClassBreaksCollection.ToList();
      // Colors are compared by their XML. Two red rows give one distinct value and the palette
      // shows red; red and blue give two, and it shows none.
      var colors = _colorTargets.Select(row => row.FillColor?.ToXml()).Distinct().ToList();
      colorPalette.SelectedColor = colors.Count == 1 ? _colorTargets[0].FillColor : null;
    }

    public void ResetSelectedColor(object sender, RoutedEventArgs e)
    {
      // Closing the menu drops the targets.
      _colorTargets = null;
      if ((sender as ContextMenu)?.HasItems == true && ((ContextMenu)sender).Items[0] is ColorPalette colorPalette)
        colorPalette.SelectedColor = null;
    }

    /// <summary>The picked color colors the symbols of the rows the menu was opened on.</summary>
    public async void SelectedColorChanged(object sender, RoutedEventArgs e)
    {
      // Marked handled before any early return, so the event stops here even when nothing is
      // colored.
      e.Handled = true;
      var color = (sender as ColorPalette)?.SelectedColor;
      // Copied to a local before the menu is closed below, because closing leads to
      // ResetSelectedColor, which sets the field to null.
      var targets = _colorTargets;
      if (!Initialized || color == null || targets == null || targets.Count == 0)
        return;
      if ((sender as ColorPalette)?.Parent is ContextMenu contextMenu)
        contextMenu.IsOpen = false;
      foreach (var row in targets)
      {
        // A row without a symbol still gets the new fill color, but ApplyRowSymbols then skips it.
        row.SymbolReference?.Symbol?.SetColor(color);
        row.FillColor = color;
      }
      await ApplyRowSymbols(targets);
    }

    /// <summary>The symbols the picker made go to the selected rows, in order.</summary>
    public async Task ApplySymbols(List<string> symbolsXml)
    {
      // The current selection, in collection order, is paired with the symbols by index.
      var rows = SelectedClassBreaksCollection.ToList();
      // Stops at the shorter list: 3 rows and 2 symbols update the first two. A null list updates
      // none, but ApplyRowSymbols still runs.
      for (int i = 0; i < rows.Count && i < (symbolsXml?.Count ?? 0); i++)
      {
        // Each row's fill color follows its new symbol, and is null when that symbol has none.
        var symbol = XmlUtil.DeserializeXMLEx<CIMSymbolReference>(symbolsXml[i], false);
        rows[i].SymbolReference = symbol;
        rows[i].FillColor = symbol?.Symbol?.GetColor();
      }
      await ApplyRowSymbols(rows);
    }

    /// <summary>The symbol of a row (by its upper bound, or the default row) was resized; the variable takes it.</summary>
    public Task SymbolSizeUpdated(double upperBound, bool defaultBreak)
    {
      // Either all default rows, or the non-default rows whose upper bound equals upperBound
      // exactly.
      var rows = ClassBreaksCollection.Where(row => defaultBreak ? row.IsDefaultBreak : !row.IsDefaultBreak && row.UpperBound == upperBound).ToList();
      return ApplyRowSymbols(rows);
    }

    public bool? RealWorldForSizesUsed() => UseRealWorldForSizes();

    /// <summary>Puts the rows' symbols in the variable (the break of the same upper bound, or the default symbol) and writes it.</summary>
    private async Task ApplyRowSymbols(List<ClassBreakContainer> rows)
    {
      // The variable and its breaks are each fetched from the callback.
      var vv = GetClassBreaksVisualVariable(_classificationAndHistogramCallback);
      var breaks = GetBreaks(_classificationAndHistogramCallback) ?? new CIMClassBreak[0];
      // Nothing is written without a variable or without rows.
      if (vv == null || rows.Count == 0)
        return;
      // Rows without a symbol are skipped.
      foreach (var row in rows.Where(r => r.SymbolReference != null))
      {
        if (!row.IsDefaultBreak)
        {
          // Every break with an equal upper bound takes the row's symbol, so duplicate bounds all
          // change.
          foreach (var cimBreak in breaks.Where(b => b.UpperBound == row.UpperBound))
            cimBreak.Symbol = row.SymbolReference;
        }
        else if (vv is CIMSizeClassBreaksVisualVariable size)
          size.DefaultSymbol = row.SymbolReference;
        else if (vv is CIMColorClassBreaksVisualVariable color)
          color.DefaultSymbol = row.SymbolReference;
      }
      // The variable is written once, after all the rows have been applied.
      await SetPropertyAndUpdateVisualVariable("CIMVisualVariable", vv, _classificationAndHistogramCallback, false);
    }

    #endregion Color menu and symbols
  }
}
