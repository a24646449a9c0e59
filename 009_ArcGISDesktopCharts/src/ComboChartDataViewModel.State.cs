using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using SR = ArcGIS.Desktop.Charts.Properties.Resources;

// Written for this repo from its callers (the first commit lacks it): the combination chart data page's state,
// as its other pieces read and write it (the category field, the left and right series, the series and category
// grids, the colours, the time bins, the moving average, the null category and server-side processing).
namespace ArcGIS.Desktop.Charts
{
  internal partial class ComboChartDataViewModel
  {
    /// <summary>The value field of a series that counts rows.</summary>
    static string _ROW = "<" + Charts.LocalResources.ChartPaneRes.Row + ">";

    /// <summary>The bars' empty time bins (SelectedEmptyBinsPolicy): zero, or no data (a gap).</summary>
    internal static class EmptyBinsPolicy
    {
      public const int Zero = 0;
      public const int NoData = 1;
    }

    private bool _canUpdateChart;
    private bool _bMetadataUpdating = false;
    private bool _bSeriesUpdating = false;
    private bool _bCategoryUpdating = false;
    private bool _bPreserveCustomSort = false;
    private bool _bScrollToBottom = false;
    private bool _bGridChartReset = false;
    private bool _bDBMSEngineEnabled = false;

    #region Fields and series
    private List<FieldInfo> _xAxisList = null;
    private CollectionViewSource _xAxisCollectionVS = null;
    private FieldInfo _xAxisSelectedItem = null;
    private List<FieldInfoCombo> _yAxisListLeft = null;
    private List<FieldInfoCombo> _yAxisListRight = null;
    private List<FieldInfoWithCheck> _numericFieldListLeft = null;
    private List<FieldInfoWithCheck> _numericFieldListRight = null;
    private ObservableCollection<ValueInfoWithList> _seriesInfoCollection = new ObservableCollection<ValueInfoWithList>();
    private List<string> _seriesValuesList = new List<string>();
    private DataGridToolbar _seriesToolbar = new DataGridToolbar(false, false);
    /// <summary>
    /// Starts at -1, the value WPF uses for no selection, so no series row counts as a valid selection until one is
    /// recorded.
    /// </summary>
    private int _seriesInfoCollectionLastValidSelectedIndex = -1;
    private ObservableCollection<ComboBoxOption<SeriesDisplayType>> _seriesOptionList = null;
    private SeriesDisplayType _eCheckedSeriesDisplay = SeriesDisplayType.enumSeriesDisplay_SideBySide;
    private int _seriesDisplaySelectedIndex = 0;
    private bool _multiSeriesChart_GridChart = false;
    private bool _bIsSymbolColumnVisible = true;
    private bool _isExpressionEditorEnabled = true;
    #endregion

    #region Categories and sort
    private ObservableCollection<CategorySortInfo> _categoryOrderCollection = new ObservableCollection<CategorySortInfo>();
    private DataGridToolbar _categoryToolbar = new DataGridToolbar(false, false);
    private ArcGIS.Desktop.Framework.RelayCommand _categoryOrderSelectionChangeCmd = null;
    private bool _isCustomSortExpanded;
    private ObservableCollection<ComboBoxOption<SortType>> _sortOptionList = null;
    /// <summary>Starts at SortType.enumSortType_UNKNOWN, so no sort is checked at first.</summary>
    private SortType _eCheckedSort = SortType.enumSortType_UNKNOWN;
    private int _sortSelectedIndex = 0;
    private bool _isSortEnabled = false;
    #endregion

    #region Colours
    private System.Windows.UIElement _currentColorButton = null;
    private ColorSwatchesImageType _currentSeriesColorSwatchesType = ColorSwatchesImageType.None;
    private bool _bShowColorPicker = false;
    private CIMColor _selectedColor = null;
    private CIMChartLineSymbolProperties _selectedLineSymbol;
    private CIMChartLineSymbolProperties _selectedSeriesLineSymbol;
    private CIMChartMarkerSymbolProperties _selectedMarkerSymbol;
    private CIMChartTextProperties _selectedTextSymbol = null;
    private ObservableCollection<string> _paletteColorRampCategories = null;
    private ColorRampItem _paletteColorRamp = null;
    private List<CIMColor> _paletteColors;
    private int _numberOfPaletteClasses = 10;
    private bool _bMixedColorSwatches = false;
    private bool _bIsDataLabelOn = true;
    #endregion

    #region Time bins and moving average
    private CIMChartTimeBinningProperties _timeBinningProperties = null;
    private bool _bUseTimeIntervals = false;
    private int _selectedEmptyBinsPolicy = EmptyBinsPolicy.Zero;
    private bool _bEnableMovingAverage = false;
    private bool _bShowMovingAverage = false;
    private long _movingAveragePeriod = 0;
    private ColorSwatchesHelper _movingAverageLineSwatchesHelper = new ColorSwatchesHelper(ColorSwatchesType.TrendLine, null);
    #endregion

    #region Null category
    private bool _bNullCategorySupported = false;
    private bool _bNullCategoryEnabled = false;
    private string _strNullCategoryLabel = SR.NullCategoryTag;
    private ColorSwatchesHelper _nullCategorySwatchesHelper = new ColorSwatchesHelper(null, ColorSwatchesImageType.Fill);
    private CIMColor _selectedColorNullCategory = null;
    private bool _bShowColorPickerNullCategory = false;
    private ArcGIS.Desktop.Framework.RelayCommand _updateNullCategoryLabelCmd = null;
    #endregion

    #region SSP
    private bool _bSSPSupported = false;
    private bool _bSSPEnabled = false;
    private ArcGIS.Desktop.Framework.RelayCommand _onSSPHelpCmd = new ArcGIS.Desktop.Framework.RelayCommand(() =>
    {
      FrameworkApplication.ShowHelpTopic(Local.SSPBannerHelpID);
    }, () => true, false, false);
    #endregion

    /// <summary>How the field lists show their fields; the guides page lists them the same way.</summary>
    public FieldSettingsViewModel FieldSettingsVM { get; } = new FieldSettingsViewModel();

    /// <summary>Tells the editor of a change: XAxisSelectedIndex and the axes' number formats.</summary>
    public event TabPropertyChange OnTabPropertyChange;

    /// <summary>The series on the left axis (bars, by default), the last row empty for a new one.</summary>
    public List<FieldInfoCombo> YAxisListLeft
    {
      get { return _yAxisListLeft; }
      set { SetProperty(ref _yAxisListLeft, value, () => YAxisListLeft); }
    }

    /// <summary>The series on the right axis (lines, by default), the last row empty for a new one.</summary>
    public List<FieldInfoCombo> YAxisListRight
    {
      get { return _yAxisListRight; }
      set { SetProperty(ref _yAxisListRight, value, () => YAxisListRight); }
    }

    /// <summary>The numeric fields (and the row count) the left series may show.</summary>
    public List<FieldInfoWithCheck> NumericFieldListLeft
    {
      get { return _numericFieldListLeft; }
      set { SetProperty(ref _numericFieldListLeft, value, () => NumericFieldListLeft); }
    }

    /// <summary>The numeric fields (and the row count) the right series may show.</summary>
    public List<FieldInfoWithCheck> NumericFieldListRight
    {
      get { return _numericFieldListRight; }
      set { SetProperty(ref _numericFieldListRight, value, () => NumericFieldListRight); }
    }

    public ObservableCollection<ValueInfoWithList> SeriesInfoCollection
    {
      get { return _seriesInfoCollection; }
      set { SetProperty(ref _seriesInfoCollection, value, () => SeriesInfoCollection); }
    }

    public DataGridToolbar SeriesToolbar
    {
      get { return _seriesToolbar; }
      set { SetProperty(ref _seriesToolbar, value, () => SeriesToolbar); }
    }

    public ObservableCollection<CategorySortInfo> CategoryOrderCollection
    {
      get { return _categoryOrderCollection; }
      set { SetProperty(ref _categoryOrderCollection, value, () => CategoryOrderCollection); }
    }

    public ObservableCollection<ComboBoxOption<SortType>> SortOptionList
    {
      get { return _sortOptionList; }
      set { SetProperty(ref _sortOptionList, value, () => SortOptionList); }
    }

    public SortType CheckedSort
    {
      get { return _eCheckedSort; }
      set { SetProperty(ref _eCheckedSort, value, () => CheckedSort); }
    }

    /// <summary>The sort option chosen: its type is checked and the chart rewritten with it.</summary>
    public int SortSelectedIndex
    {
      get { return _sortSelectedIndex; }
      set
      {
        if (SetProperty(ref _sortSelectedIndex, value, () => SortSelectedIndex) && value >= 0 && SortOptionList != null && value < SortOptionList.Count)
          SortChartAxisAsync(SortOptionList[value].ItemType);
      }
    }

    public bool IsSortEnabled
    {
      get { return _isSortEnabled; }
      set { SetProperty(ref _isSortEnabled, value, () => IsSortEnabled); }
    }

    public ObservableCollection<ComboBoxOption<SeriesDisplayType>> SeriesOptionList
    {
      get { return _seriesOptionList; }
      set { SetProperty(ref _seriesOptionList, value, () => SeriesOptionList); }
    }

    public SeriesDisplayType CheckedSeriesDisplay
    {
      get { return _eCheckedSeriesDisplay; }
      set { SetProperty(ref _eCheckedSeriesDisplay, value, () => CheckedSeriesDisplay); }
    }

    /// <summary>The display option chosen (side by side, stacked, overlapped or grid): the chart is rewritten with it.</summary>
    public int SeriesDisplaySelectedIndex
    {
      get { return _seriesDisplaySelectedIndex; }
      set
      {
        if (SetProperty(ref _seriesDisplaySelectedIndex, value, () => SeriesDisplaySelectedIndex) && value >= 0 && SeriesOptionList != null && value < SeriesOptionList.Count)
          SelectSeriesDisplayOptionAsync(SeriesOptionList[value].ItemType);
      }
    }

    public bool MultiSeriesChart_GridChart
    {
      get { return _multiSeriesChart_GridChart; }
      set
      {
        if (SetProperty(ref _multiSeriesChart_GridChart, value, () => MultiSeriesChart_GridChart))
          _bGridChartReset = true;
      }
    }

    public bool IsExpressionEditorEnabled
    {
      get { return _isExpressionEditorEnabled; }
      set { SetProperty(ref _isExpressionEditorEnabled, value, () => IsExpressionEditorEnabled); }
    }

    /// <summary>The series colours differ inside a series (the layer's renderer varies them): the grid shows the mixed swatch.</summary>
    public bool MixedColorSwatches
    {
      get { return _bMixedColorSwatches; }
      set { SetProperty(ref _bMixedColorSwatches, value, () => MixedColorSwatches); }
    }

    public bool IsDataLabelOn
    {
      get { return _bIsDataLabelOn; }
      set
      {
        if (SetProperty(ref _bIsDataLabelOn, value, () => IsDataLabelOn) && _canUpdateChart)
          UpdateChartProperties(false);
      }
    }

    public CIMChartTimeBinningProperties TimeBinningProperties
    {
      get { return _timeBinningProperties; }
      set { SetProperty(ref _timeBinningProperties, value, () => TimeBinningProperties); }
    }

    /// <summary>Time intervals are offered for a date category only.</summary>
    public bool UseTimeIntervals
    {
      get { return _bUseTimeIntervals; }
      set { SetProperty(ref _bUseTimeIntervals, value, () => UseTimeIntervals); }
    }

    /// <summary>How empty time bins are drawn: for bars 0 zero and 1 a gap, for lines 0 zero, 1 skipped and 2 a gap.</summary>
    public int SelectedEmptyBinsPolicy
    {
      get { return _selectedEmptyBinsPolicy; }
      set
      {
        if (SetProperty(ref _selectedEmptyBinsPolicy, value, () => SelectedEmptyBinsPolicy) && _canUpdateChart)
          UpdateChartProperties(false);
      }
    }

    /// <summary>A moving average is offered for one bar series over a date category, side by side.</summary>
    public bool EnableMovingAverage
    {
      get { return _bEnableMovingAverage; }
      set { SetProperty(ref _bEnableMovingAverage, value, () => EnableMovingAverage); }
    }

    public bool ShowMovingAverage
    {
      get { return _bShowMovingAverage; }
      set
      {
        if (SetProperty(ref _bShowMovingAverage, value, () => ShowMovingAverage) && _canUpdateChart)
          UpdateChartProperties(false);
      }
    }

    public long MovingAveragePeriod
    {
      get { return _movingAveragePeriod; }
      set
      {
        if (SetProperty(ref _movingAveragePeriod, value, () => MovingAveragePeriod) && _canUpdateChart)
          UpdateChartProperties(false);
      }
    }

    /// <summary>The moving average line's swatch.</summary>
    public ColorSwatchesHelper MovingAverageLineSwatchesHelper
    {
      get { return _movingAverageLineSwatchesHelper; }
      set { SetProperty(ref _movingAverageLineSwatchesHelper, value, () => MovingAverageLineSwatchesHelper); }
    }

    /// <summary>The series grid's swatch: a fill of the bar colour, or a line of the line colour.</summary>
    internal CIMSymbol GetCIMSymbol(CIMChartSeries series)
    {
      if (series is CIMChartBarSeries barSeries)
        return barSeries.FillSymbolProperties?.Color == null ? null : SymbolUtil.DefaultPolygonSymbol(barSeries.FillSymbolProperties.Color);
      if (series is CIMChartLineSeries lineSeries)
        return lineSeries.LineSymbolProperties?.Color == null ? null : SymbolUtil.DefaultLineSymbol(lineSeries.LineSymbolProperties.Color);
      return null;
    }

    /// <summary>The null category's swatch: a fill of its colour (none without one).</summary>
    internal CIMSymbol GetCIMSymbolNullCategory(CIMChartBarSeries barSeries)
    {
      var color = barSeries?.NullCategoryFillSymbolProperties?.Color;
      return color == null ? null : SymbolUtil.DefaultPolygonSymbol(color);
    }

    /// <summary>
    /// The colour type that the layer's renderer gives the series (as many as the left and right lists have fields,
    /// at least one), by the category field: bars when the left axis has a series, else lines.
    /// </summary>
    private Task<Tuple<ChartColorType, bool>> GetColorType()
    {
      var left = YAxisListLeft?.Where(fi => fi.FieldName.Length > 0).ToList() ?? new List<FieldInfoCombo>();
      var right = YAxisListRight?.Where(fi => fi.FieldName.Length > 0).ToList() ?? new List<FieldInfoCombo>();
      int nSeries = Math.Max(left.Count + right.Count, 1);
      string category = _xAxisSelectedItem?.FieldName ?? "";
      if (left.Count > 0)
        return ChartUtils.GetColorType_Bar(SelectedMapMember, nSeries, category, left[0].ChartAggregationType, "");
      return ChartUtils.GetColorType_Line(SelectedMapMember, nSeries, category, right.FirstOrDefault()?.ChartAggregationType ?? "", "");
    }

    /// <summary>
    /// Colours match the layer when its renderer gives them; when the renderer varies the colour inside a series the
    /// swatches are mixed.
    /// </summary>
    private async Task UpdateColorsFromLayer()
    {
      var colorType = await GetColorType();
      MixedColorSwatches = colorType.Item1 == ChartColorType.ColorMatch && !colorType.Item2;
    }

    /// <summary>
    /// Writes a line symbol chosen in the picker into the selected line series and shows it in its row
    /// (bars have no line: nothing changes for them).
    /// </summary>
    private async void UpdateColorSwatchesSymbol(CIMChartLineSymbolProperties lineSymbol)
    {
      int iSeries = _seriesInfoCollectionLastValidSelectedIndex;
      if (iSeries < 0 || iSeries >= SeriesInfoCollection.Count)
        return;
      // Rows with an empty Value have no series, so they are left out of the series index.
      int nEmptySeries = SeriesInfoCollection.Take(iSeries + 1).Count(si => si.Value.Length == 0);
      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
      if (iSeries - nEmptySeries >= CurrentCIMChart.Series.Length)
        return;
      if (CurrentCIMChart.Series[iSeries - nEmptySeries] is not CIMChartLineSeries lineSeries)
        return;
      lineSeries.LineSymbolProperties = lineSymbol;
      lineSeries.ColorType = ChartColorType.Symbol;
      SeriesInfoCollection[iSeries].Symbol = SymbolUtil.DefaultLineSymbol(lineSymbol.Color);

      if (Cancelled)
        await SelectedChart.setDataChanged(false);
      await SelectedChart.updateCIMChart(CurrentCIMChart, false);
      await SelectedChart.CommitAsync(false);
    }

    /// <summary>Changing alias display or field sorting in the chart options refreshes the category list's view.</summary>
    private void OnOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "FieldsShowAlias" || e.PropertyName == "FieldsSorting")
        NotifyPropertyChanged("XAxisFieldsCollectionView");
    }
  }
}
