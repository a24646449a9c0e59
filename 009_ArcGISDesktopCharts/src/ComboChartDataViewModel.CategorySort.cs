/*
 * Keeps a combo chart's category order, sort mode, series display, X-axis expression and
 * null-category settings in step with the chart's CIM definition. Most chart-changing handlers
 * return early unless _canUpdateChart, ViewModelInitialized and SelectedChart allow it. They then
 * fetch the CIM chart and write SortedCategoryValues onto its bar and line series. Next they call
 * setDataChanged(false) when Cancelled or setChartSorted(false) otherwise, and finally
 * updateCIMChart followed by CommitAsync. CategoryOrderCollection is the shared source of the
 * custom order. Other setters route their changes through UpdateChartProperties instead.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using MahApps.Metro.Controls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using ArcGIS.Core.Geometry;
using System.Windows.Threading;
using FieldType = ArcGIS.Core.Data.FieldType;
using static ArcGIS.Desktop.Charts.ChartUtils;

namespace ArcGIS.Desktop.Charts
{
  internal partial class ComboChartDataViewModel : ChartViewModelBase
  {
    /// <summary>
    /// Reorders the category grid by drag and drop and, only when the order really changed, pushes
    /// the new order to the chart; exceptions are written to the trace and never reach the awaiting
    /// caller.
    /// </summary>
    internal async Task DragDropCategoryInfo(object sender)
    {
      if (!_canUpdateChart || !ViewModelInitialized) return;
      if (SelectedChart == null) return;

      // The flag stays raised across every await below and is cleared at the end whether the
      // commit succeeds or throws.
      _bCategoryUpdating = true;
      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

      // DragDropItem reports whether the collection order changed; a drop that leaves the order as
      // it was skips the chart rewrite entirely.
      bool bChangedFields = DragDropItem<CategorySortInfo, string>(sender, this.CategoryOrderCollection);
      UpdateDataGridToolbarState<CategorySortInfo>(this.CategoryOrderCollection, this.CategoryToolbar);

      if (bChangedFields)
      {
        // Marks the current order as a user-made custom order; ResetCategoryInfo clears this flag
        // again.
        _bPreserveCustomSort = true;
        foreach (var series in CurrentCIMChart.Series)
        {
          // get the series
          var csb = series as CIMChartBarSeries;
          // Only bar and line series carry SortedCategoryValues here, and other series types are
          // left unchanged. Each series gets its own array built from the collection's current
          // order, so items shown as A, C, B give ["A","C","B"].
          var csl = series as CIMChartLineSeries;
          if (csb != null)
          {
            csb.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
          }
          else if (csl != null)
          {
            csl.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
          }
        }

        try
        {
          // The CIM chart must be pushed with updateCIMChart before CommitAsync, so the commit
          // sees the edited series.
          if (Cancelled)
            await SelectedChart.setDataChanged(false);
          else
            await SelectedChart.setChartSorted(false);

          // update the internal chart obj
          await SelectedChart.updateCIMChart(CurrentCIMChart, false);
          // update the chart and commit
          await SelectedChart.CommitAsync(false);
        }
        catch (Exception e)
        {
          // The error is only traced, so the caller sees a completed task even though the chart
          // was not committed.
          _bCategoryUpdating = false;
          Trace.WriteLine("--- Combo Chart Properties DragDropCategory : begin ---");
          Trace.WriteLine(e.Message);
          Trace.WriteLine("--- Combo Chart Properties DragDropCategory : end ---");
        }
      }
      _bCategoryUpdating = false;
    }

    public bool IsCustomSortExpanded
    {
      get { return _isCustomSortExpanded; }
      set
      {
        // Copying the value into ScrollToBottom makes expanding the group ask the view to scroll,
        // and collapsing it resets that request.
        base.SetProperty(ref _isCustomSortExpanded, value, () => this.IsCustomSortExpanded);

        // inform the View to scroll to the need for update when necessary; basically if the value has been selected
        // and has been hidden because the groupbox has been collapsed
        ScrollToBottom = value;
      }
    }

    public bool ScrollToBottom
    {
      get { return _bScrollToBottom; }
      set { SetProperty(ref _bScrollToBottom, value, () => this.ScrollToBottom); }
    }

    /// <summary>
    /// Restores the default category order and commits it, clearing the custom-sort flag. Being
    /// async void, callers cannot await it or observe its errors.
    /// </summary>
    internal async void ResetCategoryInfo()
    {
      if (!_canUpdateChart || !ViewModelInitialized) return;
      if (SelectedChart == null) return;
      CIMChart CurrentCIMChart = await SelectedChart.getCIMChartAsync();

      // Sorting by Pos, the position each item was created with, undoes any drag reordering. For
      // example, items displayed with Pos 2, 0, 1 become 0, 1, 2. A new collection instance
      // replaces the old one rather than being sorted in place.
      this.CategoryOrderCollection = new ObservableCollection<CategorySortInfo>(this.CategoryOrderCollection.OrderBy(ci => ci.Pos));
      UpdateDataGridToolbarState<CategorySortInfo>(this.CategoryOrderCollection, this.CategoryToolbar);

      foreach (var series in CurrentCIMChart.Series)
      {
        // get the series
        var csb = series as CIMChartBarSeries;
        var csl = series as CIMChartLineSeries;
        if (csb != null)
        {
          csb.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
        }
        else if (csl != null)
        {
          csl.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
        }
      }

      _bPreserveCustomSort = false;

      try
      {
        if (Cancelled)
          await SelectedChart.setDataChanged(false);
        else
          await SelectedChart.setChartSorted(false);

        // update the internal chart obj
        await SelectedChart.updateCIMChart(CurrentCIMChart, false);
        // update the chart and commit
        await SelectedChart.CommitAsync(false);
      }
      catch (Exception e)
      {
        // Failures here reuse the DragDropCategory trace markers.
        Trace.WriteLine("--- Combo Chart Properties DragDropCategory : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Combo Chart Properties DragDropCategory : end ---");
      }
    }

    /// <summary>
    /// Applies the chosen SortType to the chart; param must be a SortType. CUSTOM writes the grid
    /// order to each bar and line series, and any other sort clears that order with empty arrays.
    /// </summary>
    internal async void SortChartAxisAsync(object param)
    {
      if (!_canUpdateChart || !ViewModelInitialized) return;
      if (SelectedChart == null) return;

      try
      {
        CIMChart cimChart = await SelectedChart.getCIMChartAsync();

        try
        {
          // CheckedSort is assigned before UpdateOrderFields runs, so a later failure in this
          // block leaves the selection changed while the chart stays uncommitted.
          CheckedSort = (SortType)param;
          ChartUtils.UpdateOrderFields(cimChart, (SortType)param, null, "");
          if (CheckedSort == SortType.enumSortType_CUSTOM)
          {
            foreach (var series in cimChart.Series)
            {
              // get the series
              var csb = series as CIMChartBarSeries;
              var csl = series as CIMChartLineSeries;
              if (csb != null)
              {
                csb.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
              }
              else if (csl != null)
              {
                csl.SortedCategoryValues = CategoryOrderCollection.Select(c => c.Value).ToArray();
              }
            }
          }
          else
          {
            foreach (var series in cimChart.Series)
            {
              // get the series
              var csb = series as CIMChartBarSeries;
              var csl = series as CIMChartLineSeries;
              if (csb != null)
              {
                // An empty array, not null, is written so the series holds no custom order.
                csb.SortedCategoryValues = new List<string>().ToArray();
              }
              else if (csl != null)
              {
                csl.SortedCategoryValues = new List<string>().ToArray();
              }
            }
          }
        }
        catch (Exception)
        {
          // Any failure in the cast, UpdateOrderFields or the series loop abandons the sort
          // silently, before anything is committed.
          return; // if no new field, do nothing
        }

        if (Cancelled)
          await SelectedChart.setDataChanged(false);
        else
          await SelectedChart.setChartSorted(false);

        // update the internal chart obj
        await SelectedChart.updateCIMChart(cimChart, false);
        // update the chart and commit
        await SelectedChart.CommitAsync(false);
      }
      catch (Exception e)
      {
        // Errors from fetching, updating or committing the chart are only traced.
        Trace.WriteLine("SortChartAxis : " + e.Message);
      }
    }

    /// <summary>
    /// Runs synchronously despite its name and acts only when the chosen display type differs from
    /// the current one. Grid display sets MultiSeriesChart_GridChart to true and every other type
    /// sets it to false.
    /// </summary>
    internal void SelectSeriesDisplayOptionAsync(object param)
    {
      if (!_canUpdateChart || !ViewModelInitialized) return;
      if (SelectedChart == null) return;

      bool bSeriesDisplayTypeChanged = false;
      if (this.CheckedSeriesDisplay != (SeriesDisplayType)param)
      {
        bSeriesDisplayTypeChanged = true;
        this.CheckedSeriesDisplay = (SeriesDisplayType)param;

        if (this.CheckedSeriesDisplay != SeriesDisplayType.enumSeriesDisplay_Grid)
        {
          this.MultiSeriesChart_GridChart = false;
        }
        else
        {
          this.MultiSeriesChart_GridChart = true;
        }
      }

      if (bSeriesDisplayTypeChanged)
      {
        UpdateChartProperties(_bGridChartReset);
        // The reset flag is passed once and then cleared, so it applies to a single display-type
        // change only.
        _bGridChartReset = false;
      }
    }

    /// <summary>
    /// Allows sorting only when an X-axis field with a non-empty name is selected and its type is
    /// neither a date nor numeric type.
    /// </summary>
    private async void UpdateSortEnabledState()
    {
      CIMChart cimChart = await SelectedChart.getCIMChartAsync();
      if (this._xAxisSelectedItem == null || string.IsNullOrEmpty(this._xAxisSelectedItem.FieldName))
      {
        this.IsSortEnabled = false;
      }
      else
      {
        // A text field, for example, enables sorting, while a numeric or date field disables it.
        this.IsSortEnabled = !ChartUtils.IsDate2(this._xAxisSelectedItem.FieldType_) && !ChartUtils.IsNumeric2(this._xAxisSelectedItem.FieldType_);
      }
    }

    ///////////////////////// Expressions Builder /////////////////////////

    internal bool CanShowExpressionBuilderX
    {
      get
      {
        return ViewModelInitialized;
      }

    }

    public ICommand OnShowExpressionBuilderXCmd { get; private set; }

    /// <summary>
    /// Opens an Arcade expression builder seeded with the selected X item's expression, or with one
    /// built from its field name. On OK it names the result uniquely, serializes it on the
    /// QueuedTask thread and asks the chart for the expression's return type. It then adds or
    /// updates the matching X-axis entry and selects it.
    /// </summary>
    internal async Task ShowExpressionBuilderX()
    {
      try
      {
        if (!CanShowExpressionBuilderX)
        {
          // Awaits a completed task so this early exit still returns normally from the async
          // method.
          await Task.FromResult(0);
          return;
        }

        CIMExpressionInfo xExpressionInfo = this._xAxisSelectedItem.Expression;

        var exProxy = new BasicExpressionViewModel(this.SelectedMapMember, xExpressionInfo != null ? xExpressionInfo.Expression : SymbolizerUtils.MakeArcadeExpressionFromFieldName(_xAxisSelectedItem.FieldName), xExpressionInfo != null ? xExpressionInfo.Title : null, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, true, true, false);
        exProxy.ExpressionReturnType = ExpressionReturnType.Numeric;
        exProxy.ExpressionType = ServiceContracts.ExpressionType.FeatureLayer_FeatureReduction_Selection;
        var popMod = new ExpressionBuilderPopupViewModel(exProxy);

        DialogManager.ShowDialog(popMod);
        //If the user saves, at a new field and select it
        if (popMod.DialogResult != true)
          return;

        // get the new expression info 
        CIMExpressionInfo updatedExpressionInfo = new CIMExpressionInfo() { Expression = exProxy.Expression, Title = exProxy.Title };
        // A new GUID is generated on every save, so even a re-edited expression gets a fresh name,
        // which is written back to an existing entry below.
        updatedExpressionInfo.Name = "e_" + System.Guid.NewGuid().ToString();
        // serialize it
        string xml = await QueuedTask.Run(() => ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(updatedExpressionInfo));

        // get an expression return type
        FieldType exprRetType;
        bool valid;
        (exprRetType, valid) = await SelectedChart.getExpressionReturnTypeAsync(xml);
        if (!valid)
        {
          // should not happen...
          return;
        }

        //see if it's added already
        FieldInfo found = XAxisList.FirstOrDefault(e => e.Expression != null && e.Expression.Title == updatedExpressionInfo.Title);

        if (found == null)
        {
          // The display text wraps the title in angle brackets, so a title Ratio appears as
          // "<Ratio>".
          XAxisList.Add(new FieldInfo(updatedExpressionInfo.Name, "<" + updatedExpressionInfo.Title + ">", exprRetType, updatedExpressionInfo));
          // Assigning a new list instance makes the property setter see a change and refresh bound
          // views.
          XAxisList = XAxisList.ToList(); //cause refresh

          //Make sure to select the expression
          XAxisSelectedItem = XAxisList[XAxisList.Count() - 1];
        }
        else
        {
          found.Expression = updatedExpressionInfo;
          found.FieldName = updatedExpressionInfo.Name;
          found.FieldType_ = exprRetType;
          XAxisList = XAxisList.ToList(); //cause refresh

          //if this option is the selected one, it does not change, need to force chart refresh
          if (found == XAxisSelectedItem)
          {
            // Reselecting the item that is already selected would not trigger a change, so the
            // chart refresh is forced explicitly.
            UpdateChartProperties(true);
          }
          else //make sure its' selected
            XAxisSelectedItem = found;
        }

      }
      catch (Exception e)
      {
        Trace.WriteLine("--- Combo data pane : begin ---");
        Trace.WriteLine(e.Message);
        Trace.WriteLine("--- Combo data pane : end ---");
      }

    }

    public ICommand OnSSPHelp
    {
      get { return _onSSPHelpCmd; }
    }


    public bool SSPSupported
    {
      get { return _bSSPSupported; }

      set
      {
        SetProperty(ref _bSSPSupported, value, () => this.SSPSupported);

      }
    }

    public bool SSPEnabled
    {
      get { return _bSSPEnabled; }

      set
      {
        // Acts only on an actual change. It cancels a cancellable operation on the active chart
        // pane when updates are allowed and no metadata update is running, and then refreshes the
        // chart in every case.
        if (SetProperty(ref _bSSPEnabled, value, () => this.SSPEnabled))
        {
          if (_canUpdateChart && !_bMetadataUpdating)
          {
            if (ChartsModule.ActiveChartPaneVM != null && ChartsModule.ActiveChartPaneVM.CanCancel)
              ChartsModule.ActiveChartPaneVM.OnCancel();
          }
          UpdateChartProperties(true);
        }
      }
    }

    public bool IsSymbolColumnVisible
    {
      get { return _bIsSymbolColumnVisible; }
      set
      {
        SetProperty(ref _bIsSymbolColumnVisible, value, () => this.IsSymbolColumnVisible);
      }
    }

    /// <summary>
    /// Returns true only for a feature layer whose renderer is unique-value, or class-breaks with
    /// the graduated-color break type; the renderer is read on the QueuedTask thread.
    /// </summary>
    public async Task<bool> LayerSymbologyMatchSupported()
    {
      FeatureLayer fLayer = this.SelectedMapMember as FeatureLayer;
      if (fLayer == null)
        return false;

      CIMRenderer cimRenderer = await QueuedTask.Run(() => fLayer.GetRenderer());
      CIMUniqueValueRenderer uvr = cimRenderer as CIMUniqueValueRenderer;
      CIMClassBreaksRenderer cir = cimRenderer as CIMClassBreaksRenderer;
      return (uvr != null || (cir != null && cir.ClassBreakType == ClassBreakType.GraduatedColor));
    }

    public bool NullCategorySupported
    {
      get { return _bNullCategorySupported; }
      set { SetProperty(ref _bNullCategorySupported, value, () => this.NullCategorySupported); }
    }

    public bool NullCategoryEnabled
    {
      get { return _bNullCategoryEnabled; }

      set
      {
        // The chart is refreshed only when the value actually changes.
        if (SetProperty(ref _bNullCategoryEnabled, value, () => this.NullCategoryEnabled))
        {
          UpdateChartProperties(true);
        }
      }
    }

    public string NullCategoryLabel
    {
      get { return _strNullCategoryLabel; }

      set
      {
        // Setting the label does not refresh the chart; UpdateNullCategoryLabel, exposed through
        // UpdateNullCategoryLabelCmd, applies it.
        SetProperty(ref _strNullCategoryLabel, value, () => this.NullCategoryLabel);
      }
    }

    public ICommand UpdateNullCategoryLabelCmd
    {
      get
      {
        return _updateNullCategoryLabelCmd;
      }
    }

    internal void UpdateNullCategoryLabel()
    {
      UpdateChartProperties(true);
    }

    /// <summary>
    /// Runs func with _canUpdateChart cleared, so handlers guarded by that flag return early during
    /// the call, and then restores the earlier value rather than forcing it to true.
    /// </summary>
    private void CallNoUpdate(Action func)
    {
      bool bCanUpdate = _canUpdateChart;
      _canUpdateChart = false;
      func();
      _canUpdateChart = bCanUpdate;
    }

    /// <summary>
    /// Maps an aggregation keyword, ignoring case, to its localized label. For example, "mean"
    /// gives MEAN and an empty string gives NONE, while any unrecognized keyword yields an empty
    /// string.
    /// </summary>
    string GetAggregationType(string aggr)
    {
      switch (aggr.ToUpper())
      {
        case "":
          return LocalResources.ChartPaneRes.NONE;
        case "COUNT":
          return LocalResources.ChartPaneRes.COUNT;
        case "SUM":
          return LocalResources.ChartPaneRes.SUM;
        case "MEAN":
          return LocalResources.ChartPaneRes.MEAN;
        case "MEDIAN":
          return LocalResources.ChartPaneRes.MEDIAN;
        case "MIN":
          return LocalResources.ChartPaneRes.StatMin;
        case "MAX":
          return LocalResources.ChartPaneRes.StatMax;
      }

      return "";
    }
  }
}
