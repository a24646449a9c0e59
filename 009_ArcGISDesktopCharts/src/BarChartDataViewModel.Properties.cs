using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using FieldDescription = ArcGIS.Desktop.Mapping.FieldDescription;

// Written for this repo from its callers (the first commit lacks it): the bar chart's data page beyond its fields
// and the methods of BarChartDataViewModel.CategorySort: its construction, its lists (the category fields, the numeric fields
// with their checks, the categories' custom order, the series rows) and the writing of the page into the chart's
// bar series, one series for each checked numeric field, as the scatter plot's and combination chart's pages do.
namespace ArcGIS.Desktop.Charts
{
  internal partial class BarChartDataViewModel
  {
    private bool _canUpdateChart;
    private List<FieldInfo> _categoryList = new List<FieldInfo>();
    private FieldInfo _categorySelectedItem;
    private FieldInfoWithCheck _yAxisSelectedItem;
    private ObservableCollection<FieldInfoWithCheck> _fieldInfoCollection = new ObservableCollection<FieldInfoWithCheck>();
    private ObservableCollection<CategorySortInfo> _categoryOrderCollection = new ObservableCollection<CategorySortInfo>();
    private ObservableCollection<ValueInfoWithList> _seriesInfoCollection = new ObservableCollection<ValueInfoWithList>();
    private List<string> _seriesValuesList = new List<string>();
    private DataGridToolbar _categoryToolbar = new DataGridToolbar(false, false);
    private DataGridToolbar _seriesToolbar = new DataGridToolbar(false, false);
    private bool _isCustomSortExpanded;
    private SeriesDisplayType _eCheckedSeriesDisplay = SeriesDisplayType.enumSeriesDisplay_SideBySide;
    private List<CIMColor> _paletteColors;
    private int _numberOfPaletteClasses = 10;

    public BarChartDataViewModel(MapMember mapMember, Chart chart) : base(true)
    {
      SelectedMapMember = mapMember;
      SelectedChart = chart;
      _categoryOrderSelectionChangeCmd = new ArcGIS.Desktop.Framework.RelayCommand(sender => OnCategoryOrderSelectionChange(sender), () => true);
      _applyButtonHelper = new BatchProcessHelper(this, () => UpdateChartProperties(true), () => IsFieldsListPopup = false, null);
    }

    /// <summary>How the field lists show their fields; the guides page lists them the same way.</summary>
    public FieldSettingsViewModel FieldSettingsVM { get; } = new FieldSettingsViewModel();

    /// <summary>Tells the editor of a change: MultiSeriesChart, CategorySelectedIndex.</summary>
    public event TabPropertyChange OnTabPropertyChange;

    /// <summary>
    /// Reads the fields (any as a category, the numeric ones as values) and the chart's bar series: the first one's
    /// first field is the category, each series' second field a checked value; the categories' order is read last.
    /// </summary>
    public override async Task InitializeAsync()
    {
      if (ViewModelInitialized || SelectedMapMember == null || SelectedChart == null)
        return;
      _canUpdateChart = false;
      var fields = await QueuedTask.Run(() => (SelectedMapMember as IDisplayTable)?.GetFieldDescriptions() ?? new List<FieldDescription>());
      var cimChart = await SelectedChart.getCIMChartAsync();
      var series = cimChart?.Series?.OfType<CIMChartBarSeries>().ToList() ?? new List<CIMChartBarSeries>();
      var valueFields = series.Select(s => s.Fields?.ElementAtOrDefault(1)).Where(f => !string.IsNullOrEmpty(f)).ToList();

      CategoryList = FieldSettingsVM.SortList(fields.Select(fd => new FieldInfo(fd.Name, fd.Alias, fd.Type))).ToList();
      YAxisList = FieldSettingsVM.SortList(fields.Where(fd => ChartUtils.IsNumeric2(fd.Type))
        .Select(fd => new FieldInfoWithCheck(fd.Name, fd.Alias, fd.Type, valueFields.Contains(fd.Name)))).ToList();
      foreach (var field in YAxisList)
        field.PropertyChanged += OnFieldPropertyChanged;
      _checkedFieldCount = YAxisList.Count(f => f.Checked);
      FieldInfoCollection = new ObservableCollection<FieldInfoWithCheck>(YAxisList.Where(f => f.Checked));

      string category = series.FirstOrDefault()?.Fields?.ElementAtOrDefault(0);
      _categorySelectedItem = CategoryList.FirstOrDefault(fi => fi.FieldName == category);
      NotifyPropertyChanged(nameof(CategorySelectedItem));
      _multiSeriesChart_GridChart = (cimChart?.MultiSeriesChartProperties as CIMGridChartProperties)?.Enabled ?? false;
      _miniChartsPerRow = (cimChart?.MultiSeriesChartProperties as CIMGridChartProperties)?.MiniChartsPerRow ?? _miniChartsPerRow;
      _eCheckedSeriesDisplay = _multiSeriesChart_GridChart ? SeriesDisplayType.enumSeriesDisplay_Grid : SeriesDisplay(series.FirstOrDefault()?.MultipleBarType ?? ChartMultiBarType.SideBySide);
      _paletteColors = cimChart?.GeneralProperties?.PaletteColorRamp is CIMFixedColorRamp ramp ? ramp.Colors?.ToList() : null;

      SeriesInfoCollection.Clear();
      foreach (var barSeries in series)
        SeriesInfoCollection.Add(new ValueInfoWithList(barSeries.Fields?.ElementAtOrDefault(1) ?? "", barSeries.Name, null, _seriesValuesList, SeriesInfoCollection));
      await LoadCategoryOrderAsync(series.FirstOrDefault()?.SortedCategoryValues);
      ViewModelInitialized = true;
      _canUpdateChart = true;
      UpdateSortEnabledState();
    }

    public List<FieldInfo> CategoryList
    {
      get { return _categoryList; }
      set
      {
        if (SetProperty(ref _categoryList, value, () => CategoryList))
        {
          _categoryCollectionVS = new System.Windows.Data.CollectionViewSource { Source = _categoryList };
          NotifyPropertyChanged("CategoryCollectionView");
        }
      }
    }

    public ICollectionView CategoryCollectionView => FieldSettingsVM.GetCollectionView(_categoryCollectionVS);

    /// <summary>The category (x axis) field: a new one reloads its categories and rewrites the series.</summary>
    public FieldInfo CategorySelectedItem
    {
      get { return _categorySelectedItem; }
      set
      {
        FieldInfo oldSelection = _categorySelectedItem;
        if (SetProperty(ref _categorySelectedItem, value, () => CategorySelectedItem))
        {
          MiniChartsPerRow = 0;
          _ = LoadUniqueValuesAndSeriesInfo(oldSelection, true);
        }
      }
    }

    /// <summary>The numeric fields, checked where a series shows them.</summary>
    public List<FieldInfoWithCheck> YAxisList
    {
      get { return _yAxisList; }
      set
      {
        if (SetProperty(ref _yAxisList, value, () => YAxisList))
        {
          _yAxisCollectionVS = new System.Windows.Data.CollectionViewSource { Source = _yAxisList };
          NotifyPropertyChanged("YAxisCollectionView");
        }
      }
    }

    public ICollectionView YAxisCollectionView => FieldSettingsVM.GetCollectionView(_yAxisCollectionVS);

    public FieldInfoWithCheck YAxisSelectedItem
    {
      get { return _yAxisSelectedItem; }
      set { SetProperty(ref _yAxisSelectedItem, value, () => YAxisSelectedItem); }
    }

    /// <summary>The checked numeric fields, as the field list's button shows them.</summary>
    public ObservableCollection<FieldInfoWithCheck> FieldInfoCollection
    {
      get { return _fieldInfoCollection; }
      set { SetProperty(ref _fieldInfoCollection, value, () => FieldInfoCollection); }
    }

    public bool IsFieldsListPopup
    {
      get { return _isFieldsListPopup; }
      set { SetProperty(ref _isFieldsListPopup, value, () => IsFieldsListPopup); }
    }

    /// <summary>Keeps the numeric fields' checks until the field list's Apply writes them (or Cancel puts them back).</summary>
    public BatchProcessHelper ApplyButtonHelper => _applyButtonHelper;

    public ObservableCollection<CategorySortInfo> CategoryOrderCollection
    {
      get { return _categoryOrderCollection; }
      set { SetProperty(ref _categoryOrderCollection, value, () => CategoryOrderCollection); }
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

    public SortType CheckedSort
    {
      get { return _eCheckedSort; }
      set { SetProperty(ref _eCheckedSort, value, () => CheckedSort); }
    }

    public bool IsSortEnabled
    {
      get { return _isSortEnabled; }
      set { SetProperty(ref _isSortEnabled, value, () => IsSortEnabled); }
    }

    public SeriesDisplayType CheckedSeriesDisplay
    {
      get { return _eCheckedSeriesDisplay; }
      set { SetProperty(ref _eCheckedSeriesDisplay, value, () => CheckedSeriesDisplay); }
    }

    public bool MultiSeriesChart_GridChart
    {
      get { return _multiSeriesChart_GridChart; }
      set
      {
        if (SetProperty(ref _multiSeriesChart_GridChart, value, () => MultiSeriesChart_GridChart))
        {
          _bGridChartReset = true;
          OnTabPropertyChange?.Invoke("MultiSeriesChart", MultiSeriesChart_GridChart, _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized);
        }
      }
    }

    /// <summary>A value below 1 is kept but draws nothing anew (0 clears the grid's layout before a reload).</summary>
    public int MiniChartsPerRow
    {
      get { return _miniChartsPerRow; }
      set
      {
        if (SetProperty(ref _miniChartsPerRow, value, () => MiniChartsPerRow) && value >= 1)
          UpdateChartProperties(false);
      }
    }

    public int NumberOfPaletteClasses
    {
      get { return _numberOfPaletteClasses; }
      set { SetProperty(ref _numberOfPaletteClasses, value, () => NumberOfPaletteClasses); }
    }

    /// <summary>A numeric field checked or unchecked: counted, and the checked ones shown on the field list's button.</summary>
    private void OnFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(FieldInfoWithCheck.Checked))
        return;
      _checkedFieldCount = YAxisList.Count(f => f.Checked);
      _bIsYFieldValid = _checkedFieldCount > 0;
      FieldInfoCollection = new ObservableCollection<FieldInfoWithCheck>(FieldSettingsVM.SortList(YAxisList.Where(a => a.Checked)));
    }

    /// <summary>Runs the given action with chart updates switched off, then puts back the previous setting.</summary>
    private void CallNoUpdate(Action func)
    {
      bool bCanUpdate = _canUpdateChart;
      _canUpdateChart = false;
      func();
      _canUpdateChart = bCanUpdate;
    }

    /// <summary>
    /// Reads the categories of the selected category field (or expression) into the custom order's grid and rewrites
    /// the series; with no values read back (the field's values could not be queried) the previous category is put
    /// back and false returned.
    /// </summary>
    private async Task<bool> LoadUniqueValuesAndSeriesInfo(FieldInfo previousCategorySelectedItem, bool resetNavigation = false)
    {
      if (!_canUpdateChart || _categorySelectedItem == null)
        return true;
      string[] uniqueValues = await UniqueCategoryValuesAsync();
      if (uniqueValues == null)
      {
        SetProperty(ref _categorySelectedItem, previousCategorySelectedItem, () => CategorySelectedItem);
        return false;
      }
      _bPreserveCustomSort = false;
      FillCategoryOrder(uniqueValues, null);
      if (resetNavigation && OnTabPropertyChange != null)
        await OnTabPropertyChange("CategorySelectedIndex", _categorySelectedItem, _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized);
      UpdateSortEnabledState();
      UpdateChartProperties(true);
      return true;
    }

    private async Task LoadCategoryOrderAsync(string[] sortedCategoryValues)
    {
      if (_categorySelectedItem == null)
        return;
      string[] uniqueValues = await UniqueCategoryValuesAsync();
      if (uniqueValues != null)
        FillCategoryOrder(uniqueValues, sortedCategoryValues);
    }

    private async Task<string[]> UniqueCategoryValuesAsync()
    {
      string fieldForUVals = _categorySelectedItem.Expression != null
        ? await QueuedTask.Run(() => ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(_categorySelectedItem.Expression))
        : _categorySelectedItem.FieldName;
      return fieldForUVals.Length > 0 ? await SelectedChart.getUniqueValuesAsync(fieldForUVals) : new string[0];
    }

    /// <summary>The categories in their own order (Pos), shown in the custom order where one is kept (its values first).</summary>
    private void FillCategoryOrder(string[] uniqueValues, string[] sortedCategoryValues)
    {
      var infos = uniqueValues.Where(v => v != null).Select((v, i) => new CategorySortInfo(v, i)).ToList();
      if (sortedCategoryValues != null && sortedCategoryValues.Length > 0)
        infos = infos.OrderBy(ci => Array.IndexOf(sortedCategoryValues, ci.Value) is int i && i >= 0 ? i : sortedCategoryValues.Length + ci.Pos).ToList();
      CategoryOrderCollection = new ObservableCollection<CategorySortInfo>(infos);
      ChartUtils.UpdateDataGridToolbarState(CategoryOrderCollection, CategoryToolbar);
    }

    /// <summary>
    /// Writes the page into the chart: one bar series for each checked numeric field (an existing series of that
    /// field kept, a new one made from the first), each over the category with the chosen aggregation, drawn as the
    /// series display says (side by side, stacked, stacked to 100 percent, or as a grid of small charts).
    /// </summary>
    internal async void UpdateChartProperties(bool resetCIM = true)
    {
      if (!_canUpdateChart || _bMetadataUpdating || !ViewModelInitialized || SelectedChart == null)
        return;
      _canUpdateChart = false;
      try
      {
        CIMChart cimChart = await SelectedChart.getCIMChartAsync();
        if (cimChart == null)
          return;
        var oldSeries = cimChart.Series?.OfType<CIMChartBarSeries>().ToList() ?? new List<CIMChartBarSeries>();
        string category = _categorySelectedItem?.FieldName ?? "";
        string aggregation = _aggregationKeyWords?.ElementAtOrDefault(_aggregationSelectedIndex) ?? "";
        var valueFields = (YAxisList ?? new List<FieldInfoWithCheck>()).Where(f => f.Checked).ToList();
        var expressions = new[] { _categorySelectedItem?.Expression }.Concat(valueFields.Select(f => f.Expression)).Where(e => e != null).ToArray();

        if (resetCIM && valueFields.Count > 0)
        {
          var newSeries = new List<CIMChartBarSeries>();
          for (int i = 0; i < valueFields.Count; i++)
          {
            var series = oldSeries.FirstOrDefault(s => s.Fields?.ElementAtOrDefault(1) == valueFields[i].FieldName)
              ?? oldSeries.FirstOrDefault()?.Clone() ?? new CIMChartBarSeries { Visible = true, FillSymbolProperties = new CIMChartFillSymbolProperties() };
            series.Name = valueFields[i].FieldAlias;
            series.UniqueName = valueFields[i].FieldName;
            if (series.FillSymbolProperties != null && _paletteColors != null && _paletteColors.Count > 0 && !oldSeries.Contains(series))
              series.FillSymbolProperties.Color = _paletteColors[i % _paletteColors.Count];
            newSeries.Add(series);
          }
          cimChart.Series = newSeries.ToArray();
        }

        foreach (var series in cimChart.Series.OfType<CIMChartBarSeries>())
        {
          string value = series.Fields?.ElementAtOrDefault(1) ?? "";
          series.Fields = new[] { category, value };
          series.FieldAggregation = new[] { "", aggregation };
          series.FieldExpressions = expressions;
          series.MultiSeries = cimChart.Series.Length > 1;
          series.MultipleBarType = MultiBarType(CheckedSeriesDisplay);
          series.ShowLabels = _bIsDataLabelOn;
          series.ShowNullCategory = _bNullCategoryEnabled;
          series.NullCategoryLabel = _strNullCategoryLabel;
          series.TimeBinningProperties = _bUseTimeIntervals ? _timeBinningProperties : null;
          if (CheckedSort == SortType.enumSortType_CUSTOM || _bPreserveCustomSort)
            series.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
        }

        var gridProps = cimChart.MultiSeriesChartProperties as CIMGridChartProperties;
        if (MultiSeriesChart_GridChart)
        {
          if (gridProps == null)
            cimChart.MultiSeriesChartProperties = gridProps = new CIMGridChartProperties { UseSeriesMinMaxForAxisX = true, UseSeriesMinMaxForAxisY = true };
          gridProps.Enabled = true;
          gridProps.MiniChartsPerRow = MiniChartsPerRow;
          gridProps.ShowPreviewChart = _bShowPreviewChart;
        }
        else if (gridProps != null)
          gridProps.Enabled = false;

        if (Cancelled)
          await SelectedChart.setDataChanged(false);
        else
          await SelectedChart.setDataChanged(resetCIM);
        await SelectedChart.updateCIMChart(cimChart, false);
        await SelectedChart.CommitAsync(saveAs: false);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Bar Chart Properties UpdateChartProperties : " + ex.Message);
      }
      finally
      {
        _canUpdateChart = true;
      }
    }

    private static ChartMultiBarType MultiBarType(SeriesDisplayType display)
    {
      switch (display)
      {
        case SeriesDisplayType.enumSeriesDisplay_Stacked: return ChartMultiBarType.Stacked;
        case SeriesDisplayType.enumSeriesDisplay_Stacked100: return ChartMultiBarType.Stacked100;
        case SeriesDisplayType.enumSeriesDisplay_SideBySide:
        case SeriesDisplayType.enumSeriesDisplay_Grid: return ChartMultiBarType.SideBySide;
        default: return ChartMultiBarType.None;
      }
    }

    private static SeriesDisplayType SeriesDisplay(ChartMultiBarType type)
    {
      switch (type)
      {
        case ChartMultiBarType.Stacked: return SeriesDisplayType.enumSeriesDisplay_Stacked;
        case ChartMultiBarType.Stacked100: return SeriesDisplayType.enumSeriesDisplay_Stacked100;
        case ChartMultiBarType.None: return SeriesDisplayType.enumSeriesDisplay_Single;
        default: return SeriesDisplayType.enumSeriesDisplay_SideBySide;
      }
    }
  }

  /// <summary>How the bar chart draws several series (written for this repo: the page starts at Bar).</summary>
  internal enum BarChartType
  {
    Bar = 0,
  }
}
