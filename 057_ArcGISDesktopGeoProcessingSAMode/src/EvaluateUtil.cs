using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts;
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
  /// summarize page's histogram tabs draw theirs: 20 bins of the row's raster, colored by the row's ramp.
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
        default:
          // The other pages keep no statistics row to draw.
          return;
      }
      if (row == null || !ComputeContinuousChartSeries(samUtil, row))
        return;

      var svc = ServiceManager.Find<IColorService>();
      var cimChart = SuitabilityChartModule.getSuitabilityCIMChart();
      if (svc == null || cimChart == null)
        return;
      cimChart.GeneralProperties.Title = LocalResources.SaModelsResources.HistoTitle1 + statisticName;

      IColorMgmtArgsInterop colorSettingsArgs = Utilities.CreateColorSettingsArgsFromActiveView(true);
      var colChart = cimChart.GeneralProperties.BackgroundSymbolProperties.Color;
      var bgColor = XmlUtil.DeserializeXMLEx<CIMRGBColor>(svc.ConvertToColorSpace(XmlUtil.SerializeCartoXObject(colChart), NativeColorSpaceType.NativeColorSpaceType_CIMRGBColor, colorSettingsArgs), false);
      jsHelper.SetCulture(CultureInfo.CurrentCulture.Name, ChartCulture(), bgColor);
      jsHelper.SetMiscColor(SelectionEnvironment.DefaultColor, MiscColorType.enumMiscColorType_Selection);
      jsHelper.SetMouseModeType(MouseModeType.MouseModeType_Select, DisplaySettingsInternal.MouseWheelZoomsIn);
      SetTooltipColor(jsHelper, "Esri_Gray100", MiscColorType.enumMiscColorType_TooltipBG);
      SetTooltipColor(jsHelper, "Esri_Gray155", MiscColorType.enumMiscColorType_TooltipText);
      SetTooltipColor(jsHelper, "Esri_Gray140", MiscColorType.enumMiscColorType_TooltipBorder);

      var selectSeries = new ChartSeriesData(new object[] { row.Series });
      jsHelper.CreateChart(JsonConvert.SerializeObject(row.SeriesData), ((CIMObject)cimChart).ToJson(), JsonConvert.SerializeObject(selectSeries), null);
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
