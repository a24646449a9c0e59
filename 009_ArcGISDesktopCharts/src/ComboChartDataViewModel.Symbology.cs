/*
 * Edits combo chart symbology and ordering from the properties pane by changing the chart's CIM
 * definition. A swatch click loads the clicked series' current colour and symbols into the
 * Selected* properties while chart writes are off, then opens a colour picker popup. Later picker
 * edits pass through those setters, which, once _canUpdateChart is true again, fetch the CIM chart
 * from SelectedChart, change it and push it with updateCIMChart followed by CommitAsync. The same
 * fetch, change and push pattern serves palette ramps, data label visibility, series drag-and-drop
 * and category reordering. Rows of SeriesInfoCollection with an empty Value have no CIM series, so
 * row indexes are shifted past them before indexing Series.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using CIMSymbol = ArcGIS.Core.CIM.CIMSymbol;

namespace ArcGIS.Desktop.Charts
{
  internal partial class ComboChartDataViewModel : ChartViewModelBase
  {
    /// <summary>
    /// Both click handlers set this from the second element of their command argument array before
    /// the popup is shown.
    /// </summary>
    public UIElement CurrentColorButton { 
      get
      {
        return _currentColorButton;
      }

      set
      {
        SetProperty(ref _currentColorButton, value, () => CurrentColorButton);
      }
    }

    /// <summary>
    /// The sender is an object array: element 0 is the clicked series row and element 1 is the
    /// swatch control that was clicked. Any exception, including a failed cast of either element,
    /// is swallowed and no picker opens.
    /// </summary>
    internal async Task SymbolImageClicked(object sender)
    {
      try
      {
        var args = (object[])sender;
        ValueInfoWithList clickedSeriesInfo = args[0] as ValueInfoWithList;
        if (clickedSeriesInfo == null || clickedSeriesInfo.Value.Length == 0)
          return;
        // Writes are switched off while the Selected* properties are loaded with the series'
        // current values, so those setters do not write the same values back. The finally block
        // restores the earlier state.
        var canUpdateChartPrev = _canUpdateChart;
        _canUpdateChart = false;
        // UpdateSeriesSymbol later applies picker edits to every row whose IsSelected is true.
        clickedSeriesInfo.IsSelected = true;
        int clickedSeriesIndex = SeriesInfoCollection.IndexOf(clickedSeriesInfo);
        // Converts the row index to a CIM series index by subtracting the empty-Value rows above
        // it. Example: rows [A, "", B] and a click on B gives 2 - 1 = series 1.
        clickedSeriesIndex -= SeriesInfoCollection.Take(clickedSeriesIndex).Count(si => si.Value.Length == 0);
        CurrentColorButton = args[1] as UIElement;
        try
        {
          // The swatch must be a ContentControl that holds an Image. If it is not, the chained
          // casts throw and the outer catch ends the handler. A "FontImage" tag selects data-label
          // text editing, and any other tag selects line editing.
          if ((((args[1] as ContentControl).Content as Image).Tag as string == "FontImage"))
          {
            _currentSeriesColorSwatchesType = ColorSwatchesImageType.Font;
          }
          else
          {
            _currentSeriesColorSwatchesType = ColorSwatchesImageType.Line;
          }

          // In font mode with no DataLabelTextProps, control falls to the line branch, but the
          // swatch type stays Font. Later edits therefore still go down the font path in
          // UpdateSeriesSymbol.
          if (_currentSeriesColorSwatchesType == ColorSwatchesImageType.Font && clickedSeriesInfo.DataLabelTextProps != null)
          {
            SelectedColor = clickedSeriesInfo.DataLabelTextProps.FontFillColor;
            SelectedTextSymbol = clickedSeriesInfo.DataLabelTextProps;
            SelectedSeriesLineSymbol = null;
            SelectedMarkerSymbol = null;
          }
          else
          {
            SelectedTextSymbol = null;
            SelectedColor = clickedSeriesInfo.Symbol?.GetColor();
            // A bar series fails the line-series cast, which clears the line and marker symbol
            // selections.
            var series = (await SelectedChart.getCIMChartAsync()).Series[clickedSeriesIndex] as CIMChartLineSeries;
            if (series != null)
            {
              SelectedSeriesLineSymbol = series.LineSymbolProperties;
              SelectedMarkerSymbol = series.MarkerSymbolProperties;
            }
            else
            {
              SelectedSeriesLineSymbol = null;
              SelectedMarkerSymbol = null;
            }
          }
          // The popup opens while writes are still off. The flag is restored only after this
          // await.
          await ShowColorPicker();
        }
        finally
        {
          _canUpdateChart = canUpdateChartPrev;
        }
      }
      catch (Exception e)
      {
        // do nothing
      }
    }

    /// <summary>
    /// Element 0 of the sender array must be the null-category ColorSwatchesHelper, and element 1
    /// is the clicked control.
    /// </summary>
    internal async Task SymbolImageNullCategoryClicked(object sender)
    {
      try
      {
        var canUpdateChartPrev = _canUpdateChart;
        _canUpdateChart = false;
        try
        {

          var args = (object[])sender;
          CurrentColorButton = args[1] as UIElement;
          NullCategorySwatchesHelper = args[0] as ColorSwatchesHelper;

          // Any other argument restores the write flag and returns without opening a picker.
          if (NullCategorySwatchesHelper == null)
          {
            _canUpdateChart = canUpdateChartPrev;
            return;
          }

          // This is loaded while writes are off, so the setter does not recolour the bars with
          // their own colour.
          SelectedColorNullCategory = NullCategorySwatchesHelper.ColorSwatchesSymbol.GetColor();
          // Setting this to null never triggers an update, because the setter ignores null values.
          SelectedLineSymbol = null;
        }
        catch (Exception e)
        {
          // do nothing
        }
        // This also runs when the inner block threw, because the inner catch swallows the
        // exception.
        await ShowColorPickerNullCategory();
        _canUpdateChart = canUpdateChartPrev;
      }
      catch (Exception e)
      {
        // do nothing
      }
    }

    internal async Task ShowColorPicker()
    {
      // close the popup first 
      ShowColorPickerPopup = false;//notify property changed to false.
                                   // and now ensure we re-show it!
      ShowColorPickerPopup = true;
      // Completes synchronously, so callers can await the popup toggle like the other async steps.
      await Task.FromResult(0);
    }

    public bool ShowColorPickerPopup
    {
      get { return _bShowColorPicker; }
      set
      {
        SetProperty(ref _bShowColorPicker, value, () => ShowColorPickerPopup);
      }
    }


    internal async Task ShowColorPickerNullCategory()
    {
      // close the popup first 
      ShowColorPickerPopupNullCategory = false;//notify property changed to false.
                                               // and now ensure we re-show it!
      ShowColorPickerPopupNullCategory = true;
      await Task.FromResult(0);
    }

    public bool ShowColorPickerPopupNullCategory
    {
      get { return _bShowColorPickerNullCategory; }
      set
      {
        SetProperty(ref _bShowColorPickerNullCategory, value, () => ShowColorPickerPopupNullCategory);
      }
    }

    /// <summary>
    /// Non-null picker colour changes made while writes are on are applied to the selected series
    /// through UpdateSeriesSymbol.
    /// </summary>
    public CIMColor SelectedColor 
    {
      get { return _selectedColor; }

      set
      {
        // Must run before SetProperty overwrites _selectedColor, because it compares the old value
        // with the new one to find which element changed.
        var changeElem = ChartUtils.CompareColorPickerChanges(_selectedColor, value);
        if (SetProperty(ref _selectedColor, value, () => SelectedColor) && _canUpdateChart && _selectedColor != null)
        {
          UpdateSeriesSymbol(modified: changeElem);
        }
      }
    }

    public CIMColor SelectedColorNullCategory
    {
      get { return _selectedColorNullCategory; }

      set
      {
        // Recolours the null-category fill of every bar series, but only when the value actually
        // changed, writes are on and the value is non-null.
        if (SetProperty(ref _selectedColorNullCategory, value, () => SelectedColorNullCategory) && _canUpdateChart && _selectedColorNullCategory != null)
        {
          UpdateColorSwatchesNullCategory();
        }
      }
    }

    /// <summary>
    /// Set by the null-category click handler. UpdateColorSwatchesNullCategory replaces its swatch
    /// symbol after a colour change.
    /// </summary>
    public ColorSwatchesHelper NullCategorySwatchesHelper
    {
      get
      {
        return _nullCategorySwatchesHelper;
      }

      set
      {
        SetProperty(ref _nullCategorySwatchesHelper, value, () => NullCategorySwatchesHelper);
      }
    }

    /// <summary>
    /// Every bar series gets the same null-category fill colour, and the swatch is rebuilt from that
    /// colour.
    /// </summary>
    private async void UpdateColorSwatchesNullCategory()
    {
      // Line and other non-bar series are left as they are.
      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

      foreach (CIMChartSeries chartSeries in CurrentCIMChart.Series)
      {
        if (chartSeries is CIMChartBarSeries)
          ((chartSeries as CIMChartBarSeries).NullCategoryFillSymbolProperties).Color = SelectedColorNullCategory;
      }

      NullCategorySwatchesHelper.ColorSwatchesSymbol = SymbolUtil.DefaultPolygonSymbol(SelectedColorNullCategory);

      // When Cancelled is set, the chart's data-changed state is cleared before the definition is
      // pushed. The same step appears before every push in this class.
      if (Cancelled)
        await SelectedChart.setDataChanged(false);

      // The changed definition reaches the chart only through updateCIMChart, and CommitAsync
      // follows it.
      await SelectedChart.updateCIMChart(CurrentCIMChart, false);
      await SelectedChart.CommitAsync(false);
    }

    /// <summary>
    /// The arguments pick what is applied. textProps, lineSymbol and markerSymbol take precedence
    /// in their branches, and otherwise _selectedColor is applied. The modified value from
    /// CompareColorPickerChanges limits what ApplyColorPickerChanges copies. Setters call this
    /// method without awaiting it.
    /// </summary>
    private async void UpdateSeriesSymbol(CIMChartLineSymbolProperties lineSymbol = null, CIMChartMarkerSymbolProperties markerSymbol = null, ArcGIS.Core.CIM.CIMChartTextProperties textProps = null, ColorPickerElement modified = ColorPickerElement.None)
    {
      int iSeries = _seriesInfoCollectionLastValidSelectedIndex;
      if (iSeries < 0 || iSeries >= SeriesInfoCollection.Count)
        return;

      // Counts the empty-Value rows up to and including the last valid selected row. That count is
      // the offset from row index to CIM series index.
      int nEmptySeries = 0;
      for (int n = 0; n <= iSeries; n++)
      {
        if (SeriesInfoCollection[n].Value.Length == 0)
          nEmptySeries++;
      }

      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
      // Exits when the offset index falls outside the chart's series array.
      if (iSeries - nEmptySeries >= CurrentCIMChart.Series.Length)
        return;

      // Every selected row is edited with the same offset that was computed for the last valid
      // selected row. Example: rows [A, "", B] with B selected give nEmptySeries = 1, so B maps to
      // series 1.
      for (int n = 0; n < SeriesInfoCollection.Count; n++)
      {
        if (SeriesInfoCollection[n].IsSelected)
        {
          iSeries = n;
          var comboSeries = CurrentCIMChart.Series[iSeries - nEmptySeries];
          var barSeries = CurrentCIMChart.Series[iSeries - nEmptySeries] as CIMChartBarSeries;
          var lineSeries = CurrentCIMChart.Series[iSeries - nEmptySeries] as CIMChartLineSeries;
          // Font mode edits the series' data-label text whether the series is a bar or a line.
          if (_currentSeriesColorSwatchesType == ColorSwatchesImageType.Font)
          {
            if (textProps != null)
            {
              ChartUtils.ApplyColorPickerChanges(comboSeries.DataLabelText, textProps, (p) => { comboSeries.DataLabelText = p as CIMChartTextProperties; }, modified);
              SeriesInfoCollection[iSeries].DataLabelTextProps = comboSeries.DataLabelText;
            }
            else
            {
              // Without full text properties, only the font fill colour is copied from
              // _selectedColor. The row's text props are then synced, and its preview image is
              // rebuilt from them.
              ChartUtils.ApplyColorPickerChanges(comboSeries.DataLabelText.FontFillColor, _selectedColor, (p) => { comboSeries.DataLabelText.FontFillColor = p as CIMColor; }, modified);
              if (SeriesInfoCollection[iSeries].DataLabelTextProps != null)
                SeriesInfoCollection[iSeries].DataLabelTextProps.FontFillColor = comboSeries.DataLabelText.FontFillColor;

              SeriesInfoCollection[iSeries].DataLabelTextImage = ColorSwatchesHelper.CreateTextSymbolImage(SeriesInfoCollection[iSeries].DataLabelTextProps);
            }
          }
          else
          {
            if (barSeries != null)
            {
              ChartUtils.ApplyColorPickerChanges(barSeries.FillSymbolProperties.Color, _selectedColor, (p) => { barSeries.FillSymbolProperties.Color = p as CIMColor; }, modified);
              // The row's swatch is rebuilt as a default polygon symbol from the new fill colour.
              SeriesInfoCollection[iSeries].Symbol = SymbolUtil.DefaultPolygonSymbol(barSeries.FillSymbolProperties.Color);
            }
            else if (lineSeries != null)
            {
              // A full line symbol or a full marker symbol replaces its own part. A bare colour
              // recolours both the line and the marker, and the swatch is rebuilt from the line
              // colour.
              if (lineSymbol != null)
              {
                ChartUtils.ApplyColorPickerChanges(lineSeries.LineSymbolProperties, lineSymbol, (p) => { lineSeries.LineSymbolProperties = p as CIMChartLineSymbolProperties; }, modified);
              }
              else if (markerSymbol != null)
              {
                ChartUtils.ApplyColorPickerChanges(lineSeries.MarkerSymbolProperties, markerSymbol, (p) => { lineSeries.MarkerSymbolProperties = p as CIMChartMarkerSymbolProperties; }, modified);
              }
              else
              {
                ChartUtils.ApplyColorPickerChanges(lineSeries.LineSymbolProperties.Color, _selectedColor, (p) => { lineSeries.LineSymbolProperties.Color = p as CIMColor; }, modified);
                ChartUtils.ApplyColorPickerChanges(lineSeries.MarkerSymbolProperties.Color, _selectedColor, (p) => { lineSeries.MarkerSymbolProperties.Color = p as CIMColor; }, modified);
                SeriesInfoCollection[iSeries].Symbol = SymbolUtil.DefaultLineSymbol(lineSeries.LineSymbolProperties.Color);
              }
            }

            // Marks the series as coloured by its own symbol rather than by the palette, which
            // UpdatePaletteColors sets.
            CurrentCIMChart.Series[iSeries - nEmptySeries].ColorType = ChartColorType.Symbol;
          }
        }
      }

      if (Cancelled)
        await SelectedChart.setDataChanged(false);

      await SelectedChart.updateCIMChart(CurrentCIMChart, false);
      await SelectedChart.CommitAsync(false);
    }

    public CIMChartLineSymbolProperties SelectedLineSymbol
    {
      get { return _selectedLineSymbol; }

      set
      {
        if (SetProperty(ref _selectedLineSymbol, value, () => SelectedLineSymbol) && _canUpdateChart && _selectedLineSymbol != null)
        {
          UpdateColorSwatchesSymbol(_selectedLineSymbol);
        }
      }
    }

    public CIMChartLineSymbolProperties SelectedSeriesLineSymbol
    {
      get { return _selectedSeriesLineSymbol; }

      set
      {
        // The comparison is taken before SetProperty, which makes the old value unavailable.
        var changeElem=ChartUtils.CompareColorPickerChanges(_selectedSeriesLineSymbol, value);
        if (SetProperty(ref _selectedSeriesLineSymbol, value, () => SelectedSeriesLineSymbol) && _canUpdateChart && _selectedSeriesLineSymbol != null)
        {
          // Passing only the line symbol sends line series down the whole-line-symbol path in
          // UpdateSeriesSymbol.
          UpdateSeriesSymbol(_selectedSeriesLineSymbol, null, null, changeElem);
        }
      }
    }

    public CIMChartMarkerSymbolProperties SelectedMarkerSymbol
    {
      get { return _selectedMarkerSymbol; }
      set 
      {
        var changeElem = ChartUtils.CompareColorPickerChanges(_selectedMarkerSymbol, value);
        if (SetProperty(ref _selectedMarkerSymbol, value, () => SelectedMarkerSymbol) && _canUpdateChart && _selectedMarkerSymbol != null)
        {
          // Passing only the marker symbol replaces the marker symbol properties of line series.
          UpdateSeriesSymbol(null, _selectedMarkerSymbol, null,changeElem);
        }
      }
    }

    public ArcGIS.Core.CIM.CIMChartTextProperties SelectedTextSymbol
    {
      get { return _selectedTextSymbol; }
      set 
      {
        var changeElm = ChartUtils.CompareColorPickerChanges(_selectedTextSymbol, value);
        if (SetProperty(ref _selectedTextSymbol, value, () => SelectedTextSymbol) && _canUpdateChart && _selectedTextSymbol != null)
        {
          // Passing text properties replaces the series' whole DataLabelText in font mode.
          UpdateSeriesSymbol(null, null, _selectedTextSymbol, changeElm);
        }
      }
    }

    public ICommand OnDataLabelVisibilityChangedCmd { get; private set; }

    /// <summary>
    /// The vis argument must be a bool, or the unboxing cast throws. Rows map to series by the same
    /// empty-row offset that UpdateSeriesSymbol uses.
    /// </summary>
    private async void DataLabelVisibilityChanged(object vis)
    {
      int iSeries = _seriesInfoCollectionLastValidSelectedIndex;
      if (iSeries < 0 || iSeries >= SeriesInfoCollection.Count)
        return;

      int nEmptySeries = 0;
      for (int n = 0; n <= iSeries; n++)
      {
        if (SeriesInfoCollection[n].Value.Length == 0)
          nEmptySeries++;
      }

      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
      if (iSeries - nEmptySeries >= CurrentCIMChart.Series.Length)
        return;

      for (int n = 0; n < SeriesInfoCollection.Count; n++)
      {
        if (SeriesInfoCollection[n].IsSelected)
        {
          iSeries = n;
          // Sets visibility in the CIM series and mirrors it into the row's text props, so the row
          // matches the chart.
          CurrentCIMChart.Series[iSeries - nEmptySeries].DataLabelText.Visible = (bool)vis;
          if (SeriesInfoCollection[iSeries].DataLabelTextProps != null)
            SeriesInfoCollection[iSeries].DataLabelTextProps.Visible = (bool)vis;
        }
      }

      if (Cancelled)
        await SelectedChart.setDataChanged(false);

      await SelectedChart.updateCIMChart(CurrentCIMChart, false);
      await SelectedChart.CommitAsync(false);
    }

    public ObservableCollection<string> PaletteColorRampCategories
    {
      get { return _paletteColorRampCategories; }
      set
      {
        SetProperty(ref _paletteColorRampCategories, value, () => PaletteColorRampCategories);
      }
    }

    /// <summary>
    /// A new ramp is applied to every series only when writes are enabled.
    /// </summary>
    public ColorRampItem PaletteColorRamp
    {
      get { return _paletteColorRamp; }
      set
      {
        if (SetProperty(ref _paletteColorRamp, value, () => PaletteColorRamp) && _canUpdateChart)
        {
          UpdatePaletteColors();
        }
      }
    }

    /// <summary>
    /// UpdatePaletteColors writes the backing field directly, so its changes raise no change
    /// notification through this setter.
    /// </summary>
    public int NumberOfPaletteClasses
    {
      get { return _numberOfPaletteClasses; }
      set
      { 
        SetProperty(ref _numberOfPaletteClasses, value, () => NumberOfPaletteClasses);
      }
    }

    private async void UpdatePaletteColors()
    {
      if (_paletteColorRamp == null)
        return;

      // A fixed ramp supplies its own colours and sets the class count. An empty ramp sets the
      // count to 10, but the empty list then skips the update.
      if (_paletteColorRamp.ColorRamp is CIMFixedColorRamp)
      {
        _paletteColors = (_paletteColorRamp.ColorRamp as CIMFixedColorRamp).Colors.ToList();
        _numberOfPaletteClasses = _paletteColors.Count > 0 ? _paletteColors.Count : 10;
      }
      else
      {
        // The random ramp's seed is pinned to 1 before generating, so the same ramp gives the same
        // colours each time it is applied.
        if (_paletteColorRamp.ColorRamp is CIMRandomHSVColorRamp)
          (_paletteColorRamp.ColorRamp as CIMRandomHSVColorRamp).Seed = 1;

        _numberOfPaletteClasses = 10;
        // Generating ten colours from the ramp runs inside QueuedTask.Run.
        _paletteColors= await QueuedTask.Run(() => { return ColorFactory.Instance.GenerateColorsFromColorRamp(_paletteColorRamp.ColorRamp, NumberOfPaletteClasses); });
      }

      if (_paletteColors != null && _paletteColors.Count > 0)
      {
        // Chart writes from property setters stay off while the palette is applied and are turned
        // back on once it ends.
        _canUpdateChart = false;
        try
        {
        // Every palette colour gets an alpha value of 70 before any series uses it.
        _paletteColors.ForEach((CIMColor c) => { c.SetAlphaValue(70.0); });

        CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
        CurrentCIMChart.GeneralProperties.PaletteColorRamp = _paletteColorRamp.ColorRamp;

        // iRow walks the rows in step with series index n and skips empty-Value rows. Example:
        // rows [A, "", B] give n = 0 → row 0 and n = 1 → row 1, which is empty, so row 2.
        int iRow = -1;
        for (int n = 0; n < CurrentCIMChart.Series.Length; n++)
        {
          // Rows with an empty Value have no CIM series, so they are skipped.
          iRow++;
          while (iRow < SeriesInfoCollection.Count && SeriesInfoCollection[iRow].Value.Length == 0)
            iRow++;
          // Marks each series as palette-coloured, which undoes any per-series Symbol colouring.
          CurrentCIMChart.Series[n].ColorType = ChartColorType.Palette;

          var barSeries = CurrentCIMChart.Series[n] as CIMChartBarSeries;
          if (barSeries != null)
          {
            // Colours cycle by class count. With 10 classes, series 10 reuses colour 0.
            barSeries.FillSymbolProperties.Color = _paletteColors[n % _numberOfPaletteClasses];
            SeriesInfoCollection[iRow].Symbol = SymbolUtil.DefaultPolygonSymbol(barSeries.FillSymbolProperties.Color);
          }
          else
          {
            var lineSeries = CurrentCIMChart.Series[n] as CIMChartLineSeries;
            if (lineSeries != null)
            {
              lineSeries.LineSymbolProperties.Color = _paletteColors[n % _numberOfPaletteClasses];
              lineSeries.MarkerSymbolProperties.Color = _paletteColors[n % _numberOfPaletteClasses];
              SeriesInfoCollection[iRow].Symbol = SymbolUtil.DefaultLineSymbol(lineSeries.LineSymbolProperties.Color);
            }
          }
        }

        if (Cancelled)
          await SelectedChart.setDataChanged(false);

        await SelectedChart.updateCIMChart(CurrentCIMChart, false);
        await SelectedChart.CommitAsync(false);
        }
        finally
        {
          // Writes are switched back on even if they were off before this method ran.
          _canUpdateChart = true;
        }
      }
    }

    /// <summary>
    /// Returns at once when writes are off, the view model is not initialized, there is no chart or
    /// the sender is null. _bSeriesUpdating stays true for the rest of the operation.
    /// </summary>
    internal async Task DragDrop(object sender)
    {
      if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null || sender == null)
        return;

      _bSeriesUpdating = true;

      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

      // DragDropItem receives both the row collection and the CIM series array, and its result
      // decides whether the chart is pushed. The toolbar state is refreshed either way.
      bool bChanged = ChartUtils.DragDropItem<ValueInfoWithList, CIMChartSeries>(sender, SeriesInfoCollection, CurrentCIMChart.Series, 0);
      ChartUtils.UpdateDataGridToolbarState<ValueInfoWithList>(SeriesInfoCollection, SeriesToolbar);

      if (bChanged)
      {
        try
        {
          var validSeries = SeriesInfoCollection.Where(si => (si.Value != "")).ToList();
          if (validSeries.Count() == 0)
          {
            validSeries.Add(new ValueInfoWithList("", "", null, _seriesValuesList, SeriesInfoCollection));
          }

          if (Cancelled)
            await SelectedChart.setDataChanged(false);

          await SelectedChart.updateCIMChart(CurrentCIMChart, false);
          await SelectedChart.CommitAsync(false);
        }
        catch (Exception e)
        {
          // A failed push is only traced, and the updating flag is still cleared.
          _bSeriesUpdating = false;
          Trace.WriteLine("--- Combo Chart Properties Data DragDrop : begin ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- Combo Chart Properties Data DragDrop : end ---");
        }
      }
      _bSeriesUpdating = false;
    }

    public DataGridToolbar CategoryToolbar
    {
      get { return _categoryToolbar; }
      set { SetProperty(ref _categoryToolbar, value, () => CategoryToolbar); }
    }

    /// <summary>
    /// Receives the category grid's selected items and syncs each row's IsSelected flag.
    /// </summary>
    public ICommand CategoryOrderSelectionChangeCmd
    {
      get
      {
        return _categoryOrderSelectionChangeCmd;
      }
    }
    /// <summary>
    /// An argument that is not an IList clears the selection on every category. An empty list
    /// leaves the selection unchanged.
    /// </summary>
    private void OnCategoryOrderSelectionChange(object sender)
    {
      if (sender == null)
        return;

      var selectedItems = sender as IList;
      if (selectedItems == null)
      {
        foreach (var ci in CategoryOrderCollection)
          ci.IsSelected = false;
      }
      else if (selectedItems.Count > 0)
      {
        foreach (var ci in CategoryOrderCollection)
          ci.IsSelected = selectedItems.Contains(ci);
      }

      // Refreshes the toolbar buttons from the new selection.
      ChartUtils.UpdateDataGridToolbarState<CategorySortInfo>(CategoryOrderCollection, CategoryToolbar);
    }

    /// <summary>
    /// Moves the selected categories up one place. When anything moved, the full category order is
    /// written into every bar and line series, and _bPreserveCustomSort is set.
    /// </summary>
    private async Task MoveUpCategoryInfo()
    {
      if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
        return;

      _bCategoryUpdating = true;

      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

      bool bChanged = ChartUtils.MoveUpItems<CategorySortInfo, string>(CategoryOrderCollection, null, 0);
      ChartUtils.UpdateDataGridToolbarState<CategorySortInfo>(CategoryOrderCollection, CategoryToolbar);

      if (bChanged)
      {
        _bPreserveCustomSort = true;
        foreach (var series in CurrentCIMChart.Series)
        {
          var barSeries = series as CIMChartBarSeries;
          var lineSeries = series as CIMChartLineSeries;
          if (barSeries != null)
            barSeries.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
          else if (lineSeries != null)
            lineSeries.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
        }

        try
        {
          // When Cancelled is set the data-changed state is cleared. Otherwise
          // setChartSorted(false) is called before the push.
          if (Cancelled)
            await SelectedChart.setDataChanged(false);
          else
            await SelectedChart.setChartSorted(false);

          await SelectedChart.updateCIMChart(CurrentCIMChart, false);
          await SelectedChart.CommitAsync(false);
        }
       
        catch (Exception e)
        {
          // Errors are traced and the updating flag is cleared.
          _bCategoryUpdating = false;
          Trace.WriteLine("--- Combo Chart Properties MoveUpCategoryInfo : begin ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- Combo Chart Properties MoveUpCategoryInfo : end ---");
        }
      }

      _bCategoryUpdating = false;
    }

    /// <summary>
    /// Mirrors MoveUpCategoryInfo but moves the selected categories down through MoveDownItems.
    /// </summary>
    private async Task MoveDownCategoryInfo()
    {
      if (!_canUpdateChart || !ViewModelInitialized || SelectedChart == null)
        return;

      _bCategoryUpdating = true;

      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();
      
      bool bChanged = ChartUtils.MoveDownItems<CategorySortInfo, string>(CategoryOrderCollection, null, 0);
      ChartUtils.UpdateDataGridToolbarState<CategorySortInfo>(CategoryOrderCollection, CategoryToolbar);

      if (bChanged)
      {
        // Marks the category order as a user-defined sort. The same order is then copied into each
        // bar and line series.
        _bPreserveCustomSort = true;
        foreach (var series in CurrentCIMChart.Series)
        {
          var barSeries = series as CIMChartBarSeries;
          var lineSeries = series as CIMChartLineSeries;
          if (barSeries != null)
            barSeries.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
          else if (lineSeries != null)
            lineSeries.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
        }

        try
        {
          if (Cancelled)
            await SelectedChart.setDataChanged(false);
          else
            await SelectedChart.setChartSorted(false);

          await SelectedChart.updateCIMChart(CurrentCIMChart, false);
          await SelectedChart.CommitAsync(false);
        }
        catch (Exception e)
        {
          _bCategoryUpdating = false;
          Trace.WriteLine("--- Combo Chart Properties MoveDownCategoryInfo : begin ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- Combo Chart Properties MoveDownCategoryInfo : end ---");
        }
      }

      _bCategoryUpdating = false;
    }
  }
}
