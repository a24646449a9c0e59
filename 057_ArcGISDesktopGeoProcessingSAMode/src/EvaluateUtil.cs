using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// Draws the evaluate panel's charts in a tab's browser: a histogram of the statistics row of the page that the
  /// evaluate type names (criteria influence, locate criteria, summarized suitable or criterion areas), as the
  /// summarize page's histogram tabs draw theirs: 20 bins of the row's raster, colored by the row's ramp; and the
  /// validate page's charts of its point observations.
  /// </summary>
  internal class EvaluateUtil
  {
    internal void PlotEvaluateHistogram(JSEvaluateHelper jsHelper, eEvaluateType evaluateType)
    {
      if (jsHelper == null)
        return;
      var samUtil = new SAModelsUtil();
      var panel = samUtil.GetSuitabilityEvaluatePaneVM();
      if (panel == null)
        return;

      EvaluateSummarizeViewModel.AreaStatInfo row;
      string statisticName;
      switch (evaluateType)
      {
        case eEvaluateType.CriteriaInfluence:
          row = panel.EvaluateCriteria?.CriteriaInfluenceRow;
          statisticName = panel.EvaluateCriteria?.CriteriaInfluenceStatisticSelectedItem?.StatisticName;
          break;
        case eEvaluateType.LocateCriteria:
          row = panel.EvaluateLocate?.LocateCriteriaStatisticRow;
          statisticName = panel.EvaluateLocate?.SelectedLocateCriteriaStatisticItem?.StatisticName;
          break;
        case eEvaluateType.SummarizeSuitability:
          row = panel.EvaluateSummarize?.SummarizeSAHistogramItem;
          statisticName = panel.EvaluateSummarize?.SelectedSummarizeSAStatisticItem?.StatisticName;
          break;
        case eEvaluateType.SummarizeCriteria:
          row = panel.EvaluateSummarize?.SummarizeCAHistogramItem;
          statisticName = panel.EvaluateSummarize?.SelectedSummarizeCAStatisticItem?.StatisticName;
          break;
        case eEvaluateType.ValidateCriteria:
          row = panel.EvaluateValidate?.ValidateCriteriaStatisticRow;
          statisticName = panel.EvaluateValidate?.ValidateCriteriaStatisticRow?.StatName;
          break;
        default:
          // The other pages keep no statistics row to draw.
          return;
      }
      if (row == null || !ComputeContinuousChartSeries(samUtil, row))
        return;

      var cimChart = SuitabilityChartModule.getSuitabilityCIMChart();
      if (cimChart == null)
        return;
      cimChart.GeneralProperties.Title = LocalResources.SaModelsResources.HistoTitle1 + statisticName;
      if (!SetChartDisplay(jsHelper, cimChart))
        return;

      var selectSeries = new ChartSeriesData(new object[] { row.Series });
      jsHelper.CreateChart(JsonConvert.SerializeObject(row.SeriesData), ((CIMObject)cimChart).ToJson(), JsonConvert.SerializeObject(selectSeries), null);
    }

    /// <summary>The histogram of the values at the point observations (the statistics row's value field).</summary>
    internal Task PlotEvaluateHistogramForPoints(JSEvaluateHelper jsHelper, eEvaluateType evaluateType) =>
      PlotPointsChart(jsHelper, evaluateType, row => new CIMChartHistogramSeries { BinCount = 20, ShowMean = true, Fields = new[] { row.Fields[0] } },
        row => LocalResources.SaModelsResources.HistoTitle1 + row.StatName);

    /// <summary>The point observations' scatter plot of the statistics row's x and y fields.</summary>
    internal Task PlotEvaluateScatterStatistics(JSEvaluateHelper jsHelper, eEvaluateType evaluateType) =>
      PlotPointsChart(jsHelper, evaluateType, row => new CIMChartScatterSeries { Fields = new[] { row.Fields[0], row.Fields[1] } },
        row => LocalResources.SaModelsResources.ScatterPlotTitlePart + row.StatName);

    /// <summary>The point observations counted by the statistics row's category field.</summary>
    internal Task PlotEvaluateBarChartStatistics(JSEvaluateHelper jsHelper, eEvaluateType evaluateType) =>
      PlotPointsChart(jsHelper, evaluateType, row => new CIMChartBarSeries
      {
        Fields = new[] { row.Fields[0], row.Fields[1] },
        FieldAggregation = new[] { "", "COUNT" },
        GroupFields = new[] { row.Fields[0] },
        OrderFields = new[] { row.Fields[0] },
        OrderFieldsSortTypes = new int[1],
        VerticalOrientation = true
      }, row => row.StatName);

    /// <summary>The box plot of the statistics row's value field by its category field at the point observations.</summary>
    internal Task PlotEvaluateBoxPlotStatistics(JSEvaluateHelper jsHelper, eEvaluateType evaluateType) =>
      PlotPointsChart(jsHelper, evaluateType, row => new CIMChartBoxPlotSeries { Fields = new[] { row.Fields[0], row.Fields[1] } },
        row => LocalResources.SaModelsResources.ValidatePointsBoxPlotTitle);

    /// <summary>
    /// Draws a chart of the validate page's point observations: the series that the statistics row gives over the
    /// observations' layer, its data computed by the engine's chart service (as the comparison charts are).
    /// </summary>
    private static async Task PlotPointsChart(JSEvaluateHelper jsHelper, eEvaluateType evaluateType,
      Func<EvaluateValidateViewModel.ValidateCriteriaStatInfo, CIMChartSeries> makeSeries,
      Func<EvaluateValidateViewModel.ValidateCriteriaStatInfo, string> makeTitle)
    {
      if (jsHelper == null || evaluateType != eEvaluateType.ValidateCriteria)
        return;
      var validate = new SAModelsUtil().GetSuitabilityEvaluatePaneVM()?.EvaluateValidate;
      var row = validate?.ValidateCriteriaStatisticRow;
      var layer = validate?.ValidateCriteriaObservations;
      var saService = GeoprocessingModule.SAService;
      if (row?.Fields == null || row.Fields.Length == 0 || layer == null || saService == null)
        return;

      var cimChart = SuitabilityChartModule.getValidatePointsChart(makeSeries(row), makeTitle(row));
      if (!SetChartDisplay(jsHelper, cimChart))
        return;
      INativePropertySet props = saService.CreateNativePropertySet();
      if (props == null)
        return;
      props.SetValue("RepositoryID", ArcGIS.Desktop.Core.Project.Current.GetID());
      props.SetValue("LayerDataPath", layer.URI);
      props.SetValue("ChartXML", XmlUtil.SerializeCartoXObject(cimChart));
      var respNP = await QueuedTask.Run(() => saService.GetChartData(props));
      if (respNP == null)
        return;
      jsHelper.CreateChart((string)respNP.GetValue("ChartSeriesData"), JsonConvert.SerializeObject(cimChart), (string)respNP.GetValue("ChartSeriesMetaData"), null);
    }

    /// <summary>The chart's culture, background, selection and tooltip colors and mouse mode; false when the engine has no color service.</summary>
    private static bool SetChartDisplay(JSEvaluateHelper jsHelper, CIMChart cimChart)
    {
      var svc = ServiceManager.Find<IColorService>();
      if (svc == null)
        return false;

      IColorMgmtArgsInterop colorSettingsArgs = Utilities.CreateColorSettingsArgsFromActiveView(true);
      var colChart = cimChart.GeneralProperties.BackgroundSymbolProperties.Color;
      var bgColor = XmlUtil.DeserializeXMLEx<CIMRGBColor>(svc.ConvertToColorSpace(XmlUtil.SerializeCartoXObject(colChart), NativeColorSpaceType.NativeColorSpaceType_CIMRGBColor, colorSettingsArgs), false);
      jsHelper.SetCulture(CultureInfo.CurrentCulture.Name, ChartCulture(), bgColor);
      jsHelper.SetMiscColor(SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection);
      jsHelper.SetMouseModeType(MouseModeType.MouseModeType_Select, DisplaySettingsInternal.MouseWheelZoomsIn);
      SetTooltipColor(jsHelper, "Esri_Gray100", MiscColorType.enumMiscColorType_TooltipBG);
      SetTooltipColor(jsHelper, "Esri_Gray155", MiscColorType.enumMiscColorType_TooltipText);
      SetTooltipColor(jsHelper, "Esri_Gray140", MiscColorType.enumMiscColorType_TooltipBorder);
      return true;
    }

    /// <summary>The charts' culture: the UI culture's name, else its language, where the install has charts in it; else en-US.</summary>
    private static string ChartCulture()
    {
      string culture = CultureInfo.CurrentUICulture.Name;
      if (culture == "en-US" || Directory.Exists(Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts", culture)))
        return culture;
      culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
      return Directory.Exists(Path.Combine(SysToolsUtil.InstallPath, @"Resources\Charts", culture)) ? culture : "en-US";
    }

    private static void SetTooltipColor(JSEvaluateHelper jsHelper, string resourceKey, MiscColorType colorType)
    {
      if (System.Windows.Application.Current.FindResource(resourceKey) is SolidColorBrush brush)
        jsHelper.SetMiscColor(CIMColor.CreateRGBColor(brush.Color.R, brush.Color.G, brush.Color.B), colorType);
    }

    /// <summary>
    /// The row's histogram series (20 bins of its raster, two decimals), made once; false when the row has no raster or
    /// the engine gives no histogram.
    /// </summary>
    private static bool ComputeContinuousChartSeries(SAModelsUtil samUtil, EvaluateSummarizeViewModel.AreaStatInfo row)
    {
      if (string.IsNullOrEmpty(row.Connect))
        return false;
      if (row.SeriesData != null && row.Series != null)
        return true;
      const int roundType = 2;
      const int numberOfBins = 20;
      try
      {
        var profs = samUtil.GetHistogramProperties(row.Connect, numberOfBins, false, "");
        var histoCounts = profs?.GetValue("HistogramCounts") as double[];
        var histoBins = profs?.GetValue("HistogramBreaks") as double[];
        if (histoCounts == null || histoBins == null)
          return false;
        int binCount = histoCounts.Length;
        CIMColor[] cimColors = null;
        if (row.RampType == eRampType.Suitable)
          SAMColors.Instance.colors.TryGetValue(binCount, out cimColors);
        else if (row.RampType == eRampType.EvaluateStat)
          SAMColors.Instance.evaluate_stat_colors.TryGetValue(binCount, out cimColors);
        var series = new ContinuousSeries[0];
        if (cimColors != null && cimColors.Length == binCount)
        {
          series = Enumerable.Range(0, binCount).Select(i =>
          {
            var bar = new ContinuousSeries { x = histoBins[i], y = histoCounts[i] };
            bar.SetValues(cimColors[i].Values);
            return bar;
          }).ToArray();
        }
        row.Series = new Series(row.Min, row.Max, numberOfBins, binCount, binCount > 0 ? histoCounts.Max() : 0, row.Mean, roundType, row.Stdv);
        row.SeriesData = new ContinuousSeriesArray(new[] { "histogram" }, new[] { series });
        return true;
      }
      catch
      {
        return false;
      }
    }
  }
}
