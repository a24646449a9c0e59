/*
 * Rebuilds the scatter chart's CIM definition from the panel's field, symbol and statistics
 * selections and writes it back to the selected chart. UpdateChartProperties is the central
 * routine. It saves each existing series' marker and data-label customizations, keyed by name and
 * where clause. On a rebuild it recreates one series per non-empty series row. It then fills every
 * series' fields, expressions, filter, trend line, bubble sizes and area-of-interest location
 * before one commit. The axis, size-field and tooltip setters and the trend-line and p-value
 * toggles call it again. The shared _canUpdateChart flag is cleared while the method or the color
 * picker changes bound properties, so updates those changes trigger return early. The color picker
 * path runs from SymbolImageClicked through SelectedColor to UpdateColorSwatchesSymbol, which
 * edits only the trend-line symbol.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Linq;
using System.Data.Common;
using ArcGIS.Desktop.Charts.ViewModels;


namespace ArcGIS.Desktop.Charts
{
  internal partial class ScatterPlotDataViewModel : ChartViewModelBase
  {
    /// <summary>
    /// With resetCIM true, the chart's series are recreated from SeriesInfoCollection. With false
    /// (used by ShowTrendLine), addSeries is skipped and the loop rewrites the existing series in
    /// place, so the chart must already hold at least as many series as there are non-empty rows.
    /// </summary>
    internal async void UpdateChartProperties(bool resetCIM = true)
    {
      // Re-entry guard: the method clears _canUpdateChart while it changes bound properties, so a
      // nested call triggered by those changes stops here, as do calls during metadata loading.
      if (!_canUpdateChart || _bMetadataUpdating)
        return;

      if (!ViewModelInitialized)
        return;

      if (SelectedChart == null) return;

      // Only a full rebuild silently cancels the active chart pane's pending cancelable state
      // before the series are replaced.
      if (ChartsModule.ActiveChartPaneVM != null &&
        ChartsModule.ActiveChartPaneVM.CanCancel && resetCIM)
        ChartsModule.ActiveChartPaneVM.OnCancelSilent();
      try
      {
        CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
        // Cleared while the series display, SSP and expression properties below are changed. It is
        // set back once those checks finish, or in the catch block if anything throws.
        _canUpdateChart = false;
        // With no category field there is a single series. On a rebuild its row is labelled with
        // both axis aliases: X alias "Income" and Y alias "Age" give "Income & Age". It uses the
        // symbol of the current first series, and grid display is turned off.
        if (String.IsNullOrEmpty(CategorySelectedItem.FieldName))
        {
          if (resetCIM)
          {
            SeriesInfoCollection.Clear();
            string categoryLabel = _xAxisSelectedItem.FieldAlias + " & " + _yAxisSelectedItem.FieldAlias;
            SeriesInfoCollection.Add(new ValueInfoWithList(categoryLabel, categoryLabel, this.GetCIMSymbol(CurrentCIMChart.Series[0]), _seriesValuesList, SeriesInfoCollection));
          }
          MultiSeriesChart_GridChart = false;
          SeriesDisplaySelectedIndex = 0;
          CheckedSeriesDisplay = SeriesDisplayType.enumSeriesDisplay_Single;
        }
        // Server-side processing is only offered when the DBMS engine is enabled and points have a
        // fixed size (size type 0, no size field). When unsupported, it is switched off.
        SSPSupported = _bDBMSEngineEnabled && (SelectedSymbolSizeType == 0);
        if (!SSPSupported)
          SSPEnabled = false;
        // Expressions and server-side processing exclude each other. Turning SSP on resets every
        // selection that holds an expression back to its list's first entry.
        IsExpressionEditorEnabled = !SSPEnabled;
        if (!IsExpressionEditorEnabled)
          ClearExpressions();

        _canUpdateChart = true;
        // Only rows with a non-empty value become series. If none remain, one blank placeholder
        // row is added so the loop below still configures one series.
        List<ValueInfoWithList> siList = SeriesInfoCollection.Where(si => si.Value != "").ToList();
        if (siList.Count() == 0)
          siList.Add(new ValueInfoWithList("", "", null, _seriesValuesList, SeriesInfoCollection));
        // Snapshot of each current series' marker properties and color type, keyed as name + "_" +
        // where clause. Series "Red" filtered by "TYPE = 'Red'" gives the key "Red_TYPE = 'Red'".
        // Values are cloned because addSeries replaces the series they came from.
        Dictionary<string, Tuple<object, ChartColorType>> previousColorCustomed = new Dictionary<string, Tuple<object, ChartColorType>>();
        if (CurrentCIMChart.Series != null && CurrentCIMChart.Series.Length > 0)
        {
          for (int i = 0; i < CurrentCIMChart.Series.Length; i++)
            previousColorCustomed[CurrentCIMChart.Series[i].Name + "_" + CurrentCIMChart.Series[i].WhereClause] = new Tuple<object, ChartColorType>(CIMObject.Clone(((CIMChartSeries)(CurrentCIMChart.Series[i]) as CIMChartScatterSeries).MarkerSymbolProperties), CurrentCIMChart.Series[i].ColorType);
        }

        // Same key scheme for custom data-label text. Only series that carry label text are
        // recorded.
        Dictionary<string, object> previousCustomedText = new Dictionary<string, object>();
        if (CurrentCIMChart.Series != null && CurrentCIMChart.Series.Length > 0)
        {
          for (int i = 0; i < CurrentCIMChart.Series.Length; i++)
          {
            if (CurrentCIMChart.Series[i].DataLabelText != null)
              previousCustomedText[CurrentCIMChart.Series[i].Name + "_" + CurrentCIMChart.Series[i].WhereClause] = CIMObject.Clone(CurrentCIMChart.Series[i].DataLabelText);
          }
        }

        if (resetCIM)
        {
          // The series spec string is the scatter type name, the series count and "x". Three
          // category values produce "<type>;3;x". The chart is committed so the re-read below sees
          // the new series.
          await SelectedChart.addSeries(ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Scatter) + ";" + (siList.Count() > 0 ? siList.Count() : 1).ToString() + ";x");
          await SelectedChart.setNoFireOnChartPropertiesChanged(false);
          await SelectedChart.CommitAsync(false);
        }
        // Re-read after the rebuild so the loop edits the newly created series, not the snapshot
        // source.
        CurrentCIMChart = await SelectedChart.getCIMChartAsync();
        // Item1 is the color type given to series on a rebuild. Item2 chooses which swatch branch
        // runs below.
        Tuple<ChartColorType, bool> c_ct_cb = await GetColorType();

        for (int i = 0; i < siList.Count; i++)
        {
          // Series i is paired with row i. The name is the row label when non-empty, otherwise its
          // value.
          CIMChartScatterSeries sctr_series = (CIMChartSeries)(CurrentCIMChart.Series[i]) as CIMChartScatterSeries;
          sctr_series.Name = (siList[i].Label?.Length > 0) ? siList[i].Label : siList[i].Value;
          var exps_ = new List<CIMExpressionInfo>();
          // Reset first so a series without a category gets no stale filter and matches the
          // snapshot key "Name_".
          sctr_series.WhereClause = "";
          if (_categorySelectedItem.FieldName.Length > 0)
          {
            // The row value is mapped back to its stored key through _cvPairs when present.
            // Numeric fields are written unquoted and text fields quoted with embedded quotes
            // doubled: field TYPE and key O'Neil give "TYPE = 'O''Neil'", numeric CODE and key 3
            // give "CODE = 3".
            string fsk_ = _cvPairs != null ? _cvPairs.FirstOrDefault(x => x.Value == (siList[i].Value)).Key : siList[i].Value;
            sctr_series.WhereClause = _categorySelectedItem.FieldName + " = " + (ChartUtils.IsNumeric2(_categorySelectedItem.FieldType_) ? (fsk_) : ("'" + (fsk_).Replace("'", "''") + "'"));
            if (_categorySelectedItem.Expression != null)
              exps_.Add(_categorySelectedItem.Expression);
          }
          // Expressions are gathered for the x, y, size and tooltip selections, plus the category
          // expression only when a category field is set.
          if (_xAxisSelectedItem.Expression != null)
            exps_.Add(_xAxisSelectedItem.Expression);
          if (_yAxisSelectedItem.Expression != null)
            exps_.Add(_yAxisSelectedItem.Expression);
          if (_zFieldSelectedItem.Expression != null)
            exps_.Add(_zFieldSelectedItem.Expression);
          if (_tooltipSelectedItem.Expression != null)
            exps_.Add(_tooltipSelectedItem.Expression);
          sctr_series.FieldExpressions = exps_.ToArray();
          // The default color type is applied only on a rebuild. A matching snapshot below
          // overrides it either way.
          if (resetCIM)
            sctr_series.ColorType = c_ct_cb.Item1;
          // A saved customization with the same name and filter is restored. A series without
          // marker properties takes the saved object whole. Otherwise style, width and height are
          // copied, and color only in single-color mode.
          if (previousColorCustomed.ContainsKey(sctr_series.Name + "_" + sctr_series.WhereClause))
          {
            sctr_series.ColorType = previousColorCustomed[sctr_series.Name + "_" + sctr_series.WhereClause].Item2;

            if (sctr_series.MarkerSymbolProperties == null)
              sctr_series.MarkerSymbolProperties = previousColorCustomed[sctr_series.Name + "_" + sctr_series.WhereClause].Item1 as CIMChartMarkerSymbolProperties;
            else
            {
              if (sctr_series.ColorType == ChartColorType.SingleColor)
                sctr_series.MarkerSymbolProperties.Color = (previousColorCustomed[sctr_series.Name + "_" + sctr_series.WhereClause].Item1 as CIMChartMarkerSymbolProperties).Color;
              sctr_series.MarkerSymbolProperties.Style = (previousColorCustomed[sctr_series.Name + "_" + sctr_series.WhereClause].Item1 as CIMChartMarkerSymbolProperties).Style;
              sctr_series.MarkerSymbolProperties.Width = (previousColorCustomed[sctr_series.Name + "_" + sctr_series.WhereClause].Item1 as CIMChartMarkerSymbolProperties).Width;
              sctr_series.MarkerSymbolProperties.Height = (previousColorCustomed[sctr_series.Name + "_" + sctr_series.WhereClause].Item1 as CIMChartMarkerSymbolProperties).Height;
            }
            // A swatch symbol is created from the marker color only when the row has none.
            if (siList[i].Symbol == null)
              siList[i].Symbol = SymbolUtil.DefaultPolygonSymbol(sctr_series.MarkerSymbolProperties.Color);
          }
          else if (!c_ct_cb.Item2)
          {
            // When both the default and the series color type are color-match, the row shows a
            // mixed-color icon instead of a symbol.
            if (c_ct_cb.Item1 == ChartColorType.ColorMatch && sctr_series.ColorType == ChartColorType.ColorMatch)
            {
              siList[i].Symbol = null;
              siList[i].SymbolImage = ChartUtils.MixedColorIcon(true);
            }
            else
              siList[i].Symbol = SymbolUtil.DefaultPolygonSymbol(sctr_series.MarkerSymbolProperties.Color);
          }
          else if (sctr_series.MarkerSymbolProperties != null && siList[i].Symbol == null)
            siList[i].Symbol = SymbolUtil.DefaultPolygonSymbol(sctr_series.MarkerSymbolProperties.Color);
          // Saved label text is restored onto the series, and the row then refers to the series'
          // label properties.
          if (previousCustomedText.ContainsKey(sctr_series.Name + "_" + sctr_series.WhereClause))
            sctr_series.DataLabelText = (previousCustomedText[sctr_series.Name + "_" + sctr_series.WhereClause] as CIMChartTextProperties);
          siList[i].DataLabelTextProps = sctr_series.DataLabelText;

          // Field order is x, y, size, tooltip. Without a size field an empty third slot keeps the
          // tooltip at index 3: tooltip NAME gives {X, Y, "", NAME}. With a size field the slot
          // holds that field.
          if (SelectedSymbolSizeType == 0)
          {
            if (string.IsNullOrEmpty(_tooltipSelectedItem.FieldName))
              sctr_series.Fields = new string[] { _xAxisSelectedItem.FieldName, _yAxisSelectedItem.FieldName };
            else
              sctr_series.Fields = new string[] { _xAxisSelectedItem.FieldName, _yAxisSelectedItem.FieldName, "", _tooltipSelectedItem.FieldName };
          }
          else
          {
            if (string.IsNullOrEmpty(_tooltipSelectedItem.FieldName))
              sctr_series.Fields = new string[] { _xAxisSelectedItem.FieldName, _yAxisSelectedItem.FieldName, _zFieldSelectedItem.FieldName };
            else
              sctr_series.Fields = new string[] { _xAxisSelectedItem.FieldName, _yAxisSelectedItem.FieldName, _zFieldSelectedItem.FieldName, _tooltipSelectedItem.FieldName };
          }

          // Trend-line color comes from the trend-line swatch, which UpdateColorSwatchesSymbol
          // regenerates. Width and style come from fields it also sets. TrendLineFitSelectedIndex
          // must be a valid index into TrendLineFitList.
          sctr_series.TrendLineSymbolProperties.Color =  TrendLineSwatchesHelper.ColorSwatchesSymbol.GetColor();
          sctr_series.TrendLineSymbolProperties.Width = _trendLineWidth;
          sctr_series.TrendLineSymbolProperties.Style = _trendLineStyle;
          sctr_series.ShowTrendLine = ShowTrendLine;
          sctr_series.TrendLineFitType = TrendLineFitList[TrendLineFitSelectedIndex].ItemType;
          sctr_series.TrendOrder = TrendLineOrder;
          sctr_series.BubbleMinimumSize = BubbleMinSize;
          sctr_series.BubbleMaximumSize = BubbleMaxSize;

          // An empty array when there is no custom area geometry. Otherwise there is one location
          // whose Enabled follows UseCustomAOI, so the geometry is kept while the option is
          // toggled off.
          if (_customAOIGeom == null)
            sctr_series.Locations = new CIMChartLocationDefinition[] { };
          else
            sctr_series.Locations = new CIMChartLocationDefinition[] {
            new CIMChartLocationDefinition()
            {
                Geometry = _customAOIGeom,
                Enabled = UseCustomAOI
            }};
        }

        // For grid display, missing grid properties are created with per-series axis ranges.
        // Missing scatter properties get a separate-pattern sort and bold 9-point black R-squared
        // text. All are then overwritten from the current selections. When grid display is off,
        // existing grid properties are only disabled, keeping their settings.
        CIMGridChartProperties multiSeriesProps = CurrentCIMChart.MultiSeriesChartProperties as CIMGridChartProperties;
        if (MultiSeriesChart_GridChart)
        {
          if (multiSeriesProps == null)
          {
            multiSeriesProps = new ArcGIS.Core.CIM.CIMGridChartProperties();
            multiSeriesProps.UseSeriesMinMaxForAxisX = true;
            multiSeriesProps.UseSeriesMinMaxForAxisY = true;
            CurrentCIMChart.MultiSeriesChartProperties = multiSeriesProps;
          }
          multiSeriesProps.Enabled = true;
          multiSeriesProps.MiniChartsPerRow = MiniChartsPerRow;
          multiSeriesProps.ShowPreviewChart = ShowPreviewChart;
          if (multiSeriesProps.ScatterProperties == null)
          {
            multiSeriesProps.ScatterProperties = new CIMGridScatterProperties();
            multiSeriesProps.ScatterProperties.SortByType = ArcGIS.Core.CIM.ChartSPMSortByType.SeparatePattern;
            multiSeriesProps.ScatterProperties.RSquareText = new CIMChartTextProperties();
            multiSeriesProps.ScatterProperties.RSquareText.FontFamilyName = "Segoe UI";
            multiSeriesProps.ScatterProperties.RSquareText.FontFillColor = CIMColor.CreateRGBColor(0, 0, 0);
            multiSeriesProps.ScatterProperties.RSquareText.FontSize = 9.0;
            multiSeriesProps.ScatterProperties.RSquareText.FontWeight = ChartFontWeight.Bold;
          }

          multiSeriesProps.ScatterProperties.DisplayOption = DisplayOptionList[DisplaySelectedIndex].ItemType;
          multiSeriesProps.ScatterProperties.SortByType = SortByList[SortBySelectedIndex].ItemType;
          multiSeriesProps.ScatterProperties.SortDirection = SortDirectionList[SortDirectionSelectedIndex].ItemType;
          multiSeriesProps.ScatterProperties.ColorRamp = _displayColorRamp?.ColorRamp;
          multiSeriesProps.ScatterProperties.BreakColors = _displayColors?.ToArray();
          multiSeriesProps.ScatterProperties.ShowPValue = ShowPValue;
        }
        else if (multiSeriesProps != null)
          multiSeriesProps.Enabled = false;

        await UpdateColorsFromLayer();

        //Update tool bar buttons.
        ChartUtils.UpdateDataGridToolbarState(SeriesInfoCollection, SeriesToolbar);

        // With server-side processing on, the Highlight selection mode is replaced by
        // BuildFromSelectionSet.
        CurrentCIMChart.EnableServerSideProcessing = SSPEnabled;
        if (SSPEnabled && CurrentCIMChart.MapSelectionHandling == ChartMapSelectionHandling.Highlight)
          CurrentCIMChart.MapSelectionHandling = ChartMapSelectionHandling.BuildFromSelectionSet;
        // On a rebuild the data-changed flag is cleared. The CIM is then updated without commit
        // and committed once.
        if (resetCIM)
          await SelectedChart.setDataChanged(false);
        await SelectedChart.updateCIMChart(CurrentCIMChart, alsoCommit: false);
        await SelectedChart.CommitAsync(false);
      }
      catch (Exception se)
      {
        // The flag is restored here too, otherwise every later update would stop at the guard.
        // Errors are only traced.
        _canUpdateChart = true;
        Trace.WriteLine("--- Scatter Plot Properties Data UpdateChartProperties : begin ---");
        Trace.WriteLine(se.Message);
        Trace.WriteLine("--- Scatter Plot Properties Data UpdateChartProperties : end ---");
      }
    }
    /// <summary>
    /// Each selection holding an expression is reset to the first entry of its list, so those lists
    /// must be non-empty. The assignments run the full setters, which schedule further updates,
    /// recompute the size type or reload category series.
    /// </summary>
    internal void ClearExpressions()
    {
      if (_xAxisSelectedItem.Expression != null) XAxisSelectedItem = XAxisFieldList[0];
      if (_yAxisSelectedItem.Expression != null) YAxisSelectedItem = YAxisFieldList[0];
      if (_zFieldSelectedItem.Expression != null) ZFieldSelectedItem = ZFieldList[0];
      if (_tooltipSelectedItem.Expression != null) TooltipSelectedItem = TooltipList[0];
      if (_categorySelectedItem.Expression != null) CategorySelectedItem = CategoryList[0];
    }

    /// <summary>
    /// Replacing a field list rebuilds its CollectionViewSource and announces the matching view
    /// property. The view itself is produced by FieldSettingsVM.GetCollectionView. The Y, size,
    /// category and tooltip lists follow the same pattern.
    /// </summary>
    public List<FieldInfo> XAxisFieldList
    {
      get { return _xAxisFieldList; }
      set
      {
        if (SetProperty(ref _xAxisFieldList, value, () => XAxisFieldList))
        {
          // Refresh field editor
          _xAxisFieldsCollectionVS = new System.Windows.Data.CollectionViewSource { Source = _xAxisFieldList };
          NotifyPropertyChanged("XAxisFieldsCollectionView");
        }
      }
    }
    public ICollectionView XAxisFieldsCollectionView
    {
      get
      {
        return FieldSettingsVM.GetCollectionView(_xAxisFieldsCollectionVS);
      }
    }

    public FieldInfo XAxisSelectedItem
    {
      get { return _xAxisSelectedItem; }
      set
      {
        // Reports the change through OnTabPropertyChange, passing whether an update may run now.
        // After that task completes, UpdateChartProperties runs on the captured synchronization
        // context, so the setter must run where one exists, such as the UI thread. If no handler
        // is attached, the null-conditional skips the continuation and no update occurs.
        if (SetProperty(ref _xAxisSelectedItem, value, () => XAxisSelectedItem))
          OnTabPropertyChange?.Invoke("XAxisSelectedIndex", _xAxisSelectedItem, _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized).
            ContinueWith(t => UpdateChartProperties(), TaskScheduler.FromCurrentSynchronizationContext());
      }
    }

    public List<FieldInfo> YAxisFieldList
    {
      get { return _yAxisFieldList; }
      set
      {
        if (SetProperty(ref _yAxisFieldList, value, () => YAxisFieldList))
        {
          // Refresh field editor
          _yAxisFieldsCollectionVS = new System.Windows.Data.CollectionViewSource { Source = _yAxisFieldList };
          NotifyPropertyChanged("YAxisFieldsCollectionView");
        }
      }
    }
    public ICollectionView YAxisFieldsCollectionView
    {
      get
      {
        return FieldSettingsVM.GetCollectionView(_yAxisFieldsCollectionVS);
      }
    }

    public FieldInfo YAxisSelectedItem
    {
      get { return _yAxisSelectedItem; }
      set
      {
        // Same flow as the X axis: an update is queued after OnTabPropertyChange's task, or
        // skipped when there is no handler.
        if (SetProperty(ref _yAxisSelectedItem, value, () => YAxisSelectedItem))
          OnTabPropertyChange?.Invoke("YAxisSelectedIndex", _yAxisSelectedItem, _canUpdateChart && !_bMetadataUpdating && ViewModelInitialized).
            ContinueWith(t => UpdateChartProperties(), TaskScheduler.FromCurrentSynchronizationContext());
      }
    }

    public List<FieldInfo> ZFieldList
    {
      get { return _zFieldList; }
      set
      {
        if (SetProperty(ref _zFieldList, value, () => ZFieldList))
        {
          // Refresh field editor
          _zFieldsCollectionVS = new System.Windows.Data.CollectionViewSource { Source = _zFieldList };
          NotifyPropertyChanged("ZFieldsCollectionView");
        }
      }
    }
    public ICollectionView ZFieldsCollectionView
    {
      get
      {
        return FieldSettingsVM.GetCollectionView(_zFieldsCollectionVS);
      }
    }

    public FieldInfo ZFieldSelectedItem
    {
      get { return _zFieldSelectedItem; }
      set
      {
        if (SetProperty(ref _zFieldSelectedItem, value, () => ZFieldSelectedItem))
        {
          // A non-empty size field switches to size type 1 (sized points), an empty one to 0. This
          // decides the Fields layout and whether server-side processing is supported.
          SelectedSymbolSizeType = !string.IsNullOrEmpty(ZFieldSelectedItem.FieldName) ? 1 : 0;
          UpdateChartProperties();
        }
      }
    }

    public List<FieldInfo> CategoryList
    {
      get { return _categoryList; }
      set
      {
        if (SetProperty(ref _categoryList, value, () => CategoryList))
        {
          // Refresh field editor
          _categoryCollectionVS = new System.Windows.Data.CollectionViewSource { Source = _categoryList };
          NotifyPropertyChanged("CategoryCollectionView");
        }
      }
    }
    public ICollectionView CategoryCollectionView
    {
      get
      {
        return FieldSettingsVM.GetCollectionView(_categoryCollectionVS);
      }
    }

    public FieldInfo CategorySelectedItem
    {
      get { return _categorySelectedItem; }
      set
      {
        // The previous selection is captured before SetProperty replaces it, so the loader
        // receives both old and new. MiniChartsPerRow is reset to 0 for the new category.
        FieldInfo oldSelection = _categorySelectedItem;
        if (SetProperty(ref _categorySelectedItem, value, () => CategorySelectedItem))
        {
          MiniChartsPerRow = 0;
          LoadUniqueValuesAndSeriesInfo(oldSelection);
        }
      }
    }

    public List<FieldInfo> TooltipList
    {
      get { return _tooltipList; }
      set
      {
        if (SetProperty(ref _tooltipList, value, () => TooltipList))
        {
          // Refresh field editor
          _tooltipCollectionVS = new System.Windows.Data.CollectionViewSource { Source = _tooltipList };
          NotifyPropertyChanged("TooltipCollectionView");
        }
      }
    }
    public ICollectionView TooltipCollectionView
    {
      get
      {
        return FieldSettingsVM.GetCollectionView(_tooltipCollectionVS);
      }
    }

    public FieldInfo TooltipSelectedItem
    {
      get { return _tooltipSelectedItem; }
      set
      {
        // Tooltip changes trigger a full update directly, without OnTabPropertyChange.
        if (SetProperty(ref _tooltipSelectedItem, value, () => TooltipSelectedItem))
          UpdateChartProperties();
      }
    }

    #region Symbol Settings
    public bool SymbolExpanded
    {
      get { return _bSymbolExpanded; }
      set { SetProperty(ref _bSymbolExpanded, value, () => SymbolExpanded); }
    }
    public ColorSwatchesHelper PointColorSwatchesHelper
    {
      get { return _pointColorSwatchesHelper; }
      set
      {
        SetProperty(ref _pointColorSwatchesHelper, value, () => PointColorSwatchesHelper);
      }
    }
    public UIElement CurrentColorButton
    {
      get { return _currentColorButton; }
      set
      {
        SetProperty(ref _currentColorButton, value, () => CurrentColorButton);
      }
    }
    #endregion

    #region Statistics Settings
    public bool ShowTrendLine
    {
      get { return _bShowTrendLine; }
      set
      {
        // Passes false so existing series and their colors are kept and only their properties are
        // re-applied.
        if (SetProperty(ref _bShowTrendLine, value, () => ShowTrendLine))
          UpdateChartProperties(false);
      }
    }
    public bool ShowPValue
    {
      get { return _bShowPValue; }
      set
      {
        // A p-value change goes through a full rebuild, since it lives in the grid scatter
        // properties.
        if (SetProperty(ref _bShowPValue, value, () => ShowPValue))
          UpdateChartProperties();

      }
    }
    public string RegressionEquation
    {
      get { return _regressionEquation; }
      set
      {
        SetProperty(ref _regressionEquation, value, () => RegressionEquation);
      }
    }
    public string RSquared
    {
      get { return _rSquared; }
      set
      {
        SetProperty(ref _rSquared, value, () => RSquared);
      }
    }
    public bool StatisticsExpanded
    {
      get { return _bStatisticsExpanded; }
      set
      {
        SetProperty(ref _bStatisticsExpanded, value, () => StatisticsExpanded);
      }
    }
    public ColorSwatchesHelper TrendLineSwatchesHelper
    {
      get { return _trendLineSwatchesHelper; }
      set
      {
        SetProperty(ref _trendLineSwatchesHelper, value, () => TrendLineSwatchesHelper);
      }
    }

    /// <summary>
    /// The symbol image command is only enabled once the view model is initialized.
    /// </summary>
    internal bool CanClickSymbolImage()
    {
      return ViewModelInitialized;
    }
    public ICommand SymbolImageClickedCmd { get; private set; }

    /// <summary>
    /// The sender is an object array: element 0 is the swatch helper, element 1 the clicked button.
    /// _canUpdateChart is cleared so seeding SelectedColor does not write into the chart, and the
    /// finally block restores the prior value on every exit, including the early return. The inner
    /// catch lets the picker open even if reading the current color or first series fails.
    /// </summary>
    internal async Task SymbolImageClicked(object sender)
    {
      bool canUpdateChartPrev = _canUpdateChart;
      try
      {
        _canUpdateChart = false;
        object[] obj = sender as object[];
        ColorSwatchesHelper csHelper_ = obj[0] as ColorSwatchesHelper;
        if (csHelper_ == null)
          return;
        CurrentColorButton = obj[1] as UIElement;
        try
        {
          SelectedColor = csHelper_.ColorSwatchesSymbol.GetColor();
          CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
          CIMChartScatterSeries sctr_series = (CIMChartSeries)(CurrentCIMChart.Series[0]) as CIMChartScatterSeries;
          SelectedLineSymbol = sctr_series.TrendLineSymbolProperties;
        }
        catch (Exception) { }
        await ShowColorPicker();
        _canUpdateChart = canUpdateChartPrev;
      }
      catch (Exception) { }
      finally
      {
        _canUpdateChart = canUpdateChartPrev;
      }
    }

    internal async Task ShowColorPicker()
    {
      // The flag is toggled false then true so a change notification fires even when it was
      // already true, reopening the popup.
      ShowColorPickerPopup = false;
      ShowColorPickerPopup = true;
      await Task.FromResult(0);
    }

    public bool ShowColorPickerPopup
    {
      get
      {
        return this._bShowColorPicker;
      }
      set
      {
        SetProperty(ref _bShowColorPicker, value, () => ShowColorPickerPopup);
      }
    }

    public CIMColor SelectedColor
    {
      get
      {
        return _selectedColor;
      }
      set
      {
        // Picked colors reach the chart only while _canUpdateChart is set, which
        // SymbolImageClicked prevents during seeding.
        if (SetProperty(ref _selectedColor, value, () => SelectedColor))
          if (_canUpdateChart)
            UpdateColorSwatchesSymbol();
      }
    }

    private async void UpdateColorSwatchesSymbol(CIMChartLineSymbolProperties lineSymbol = null)
    {
      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
      // The last valid selected row is turned into a series position by subtracting the
      // empty-value rows up to and including it. Rows ["", "A", "B"] with index 2 give position 1.
      // The method returns if the index or that position is out of range.
      int idx = _seriesInfoCollectionLastValidSelectedIndex;
      if (idx < 0 || idx >= SeriesInfoCollection.Count)
        return;
      int c = 0;
      for (int i = 0; i <= idx; i++)
      {
        if (SeriesInfoCollection[i].Value.Length == 0)
          c++;
      }
      if ((idx - c) >= CurrentCIMChart.Series.Length)
        return;
      // Trend-line settings are written to the first series.
      var sctr_series = (CIMChartSeries)(CurrentCIMChart.Series[0]) as CIMChartScatterSeries;
      if (lineSymbol != null)
      {
        // A full line symbol replaces the trend-line properties, and its width and style are kept
        // in fields so the next UpdateChartProperties re-applies them. A plain color change only
        // recolors the line and regenerates the trend swatch, which UpdateChartProperties reads
        // back as the color.
        sctr_series.TrendLineSymbolProperties = lineSymbol;
        _trendLineWidth = lineSymbol.Width;
        _trendLineStyle = lineSymbol.Style;
      }
      else
      {
        sctr_series.TrendLineSymbolProperties.Color = _selectedColor;
        TrendLineSwatchesHelper.ColorSwatchesSymbol = SymbolUtil.DefaultLineSymbol(_selectedColor);
      }
      // When Cancelled is set, the data-changed flag is cleared before the update and commit.
      if (Cancelled)
        await SelectedChart.setDataChanged(false);
      await SelectedChart.updateCIMChart(CurrentCIMChart, alsoCommit: false);
      await SelectedChart.CommitAsync(false);
    }
    /// <summary>
    /// Fit-type options; UpdateChartProperties reads the entry at TrendLineFitSelectedIndex.
    /// </summary>
    public ObservableCollection<ComboBoxOption<ChartTrendLineFitType>> TrendLineFitList
    {
      get { return _trendLineFitList; }
      set { SetProperty(ref _trendLineFitList, value, () => TrendLineFitList); }
    }
    #endregion
  }
}
