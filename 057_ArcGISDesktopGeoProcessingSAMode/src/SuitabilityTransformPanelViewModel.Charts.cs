/*
 * Draws the transform panel's charts from the suitability panel's state. Each plot method gets the
 * panel parameters from SAModelsUtil, directly or through ActivePanel, builds a chart series and
 * raises a property change so the bound chart redraws. Unique and range transforms become bars
 * colored by their suitability value through Bars. A continuous transform gets the criterion's
 * histogram and the chosen function's curve from TransformUtil. The suitability chart is a
 * histogram of the suitability map's connection, and every call reads the state as it stands at
 * that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using static ArcGIS.Desktop.GeoProcessing.SAModels.SuitabilityParameters;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  internal partial class SuitabilityTransformPanelViewModel
  {
    public UniqueTransformViewModel UniqueTransform { get; } = new UniqueTransformViewModel();
    public RangeTransformViewModel RangeTransform { get; } = new RangeTransformViewModel();
    public ContinuousTransformViewModel ContinuousTransform { get; } = new ContinuousTransformViewModel();

    /// <summary>The suitability chart's data: the histogram of the suitability map's values (the engine's histogram of its connection).</summary>
    public ContinuousChartSeries SuitabilityChartData { get; private set; }

    internal void PlotSuitabilityChart()
    {
      var sp = new SAModelsUtil().GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      SuitabilityChartData = TransformCharts.Histogram(sp?.SuitabilityMapDataXML);
      NotifyPropertyChanged("SuitabilityChartData");
    }
  }

  /// <summary>The active criterion and the charts' shared pieces: class bars colored by suitability value, and a raster's histogram.</summary>
  internal static class TransformCharts
  {
    internal static SuitabilityParameters ActivePanel(out SuitabilityRow row)
    {
      var sp = new SAModelsUtil().GetPanelParameters(SAModelConstants.SUITABILITY) as SuitabilityParameters;
      // ActiveRow wins; without it the first row flagged IsActive is used, and row is null when
      // the panel or both are missing.
      row = sp?.ActiveRow ?? sp?.SuitRows?.FirstOrDefault(x => x.IsActive);
      return sp;
    }

    internal static DiscreteChartSeries Bars(SuitabilityParameters sp, IEnumerable<Tuple<string, long>> classes)
    {
      int from = (int)sp.FromScale;
      // The color tables are keyed by the number of steps on the scale, so a scale running 1 to 9
      // looks up a table of 9 colors; if there is no such key, colors stays null and the bars are
      // left uncolored.
      SAMColors.Instance.colors.TryGetValue((int)sp.ToScale - from + 1, out CIMColor[] colors);
      var bars = classes.Select(c =>
      {
        var bar = new DiscreteSeries { x = c.Item1, y = c.Item2 };
        // A bar's color is picked by its value's offset from the scale's low end: on a 1 to 9
        // scale, value 1 takes colors[0] and 9 takes colors[8], while values outside the scale
        // keep no color.
        int idx = (int)c.Item2 - from;
        if (colors != null && idx >= 0 && idx < colors.Length)
          bar.SetValues(colors[idx].Values);
        return bar;
      }).ToArray();
      return new DiscreteChartSeries { SeriesType = new[] { "histogram" }, Series = new[] { bars } };
    }

    internal static ContinuousChartSeries Histogram(string connect, int bins = 50)
    {
      // A missing connection, such as a map never produced, gives no chart instead of a call into
      // the engine.
      if (string.IsNullOrEmpty(connect))
        return null;
      var props = new SAModelsUtil().GetHistogramProperties(connect, bins, false, "");
      var counts = props?.GetValue("HistogramCounts") as double[];
      var breaks = props?.GetValue("HistogramBreaks") as double[];
      if (counts == null || breaks == null)
        return null;
      // Each count is placed at the break of the same index; any counts beyond the end of breaks
      // get a NaN x.
      var bars = counts.Select((c, i) => new ContinuousSeries { x = i < breaks.Length ? breaks[i] : double.NaN, y = c }).ToArray();
      return new ContinuousChartSeries { SeriesType = new[] { "histogram" }, Series = new[] { bars } };
    }
  }

  internal partial class UniqueTransformViewModel : PropertyChangedBase
  {
    /// <summary>The unique transform's chart: a bar a class (its category) at its suitability value.</summary>
    public DiscreteChartSeries ChartData { get; private set; }

    internal void PlotUniqueTransformChart()
    {
      var sp = TransformCharts.ActivePanel(out var row);
      if (sp == null || row?.UniqueXFormValues == null)
        return;
      // A class without category text is labeled by its class number.
      ChartData = TransformCharts.Bars(sp, row.UniqueXFormValues.Select(r => Tuple.Create(r.UniqueCategory ?? r.UniqueClass.ToString(), r.UniqueSuitValue)));
      NotifyPropertyChanged("ChartData");
    }
  }

  internal partial class RangeTransformViewModel : PropertyChangedBase
  {
    /// <summary>The range transform's chart: a bar a range ("from - to") at its suitability value.</summary>
    public DiscreteChartSeries ChartData { get; private set; }

    internal void PlotRangeTransformChart()
    {
      var sp = TransformCharts.ActivePanel(out var row);
      if (sp == null || row?.RangeXFormValues == null)
        return;
      // The label joins the range's two ends with default number formatting, so from 0 to 10.5
      // reads "0 - 10.5".
      ChartData = TransformCharts.Bars(sp, row.RangeXFormValues.Select(r => Tuple.Create(r.RangeFrom + " - " + r.RangeTo, r.RangeSuitValue)));
      NotifyPropertyChanged("ChartData");
    }
  }

  /// <summary>The continuous transform's charts: the criterion's histogram and the chosen function's curve over it.</summary>
  internal class ContinuousTransformViewModel : PropertyChangedBase
  {
    /// <summary>
    /// These parameters go to the curve one by one, by type; every other parameter counts as one of
    /// the function's own.
    /// </summary>
    private static readonly XFormParameter[] Thresholds =
      { XFormParameter.LowerThreshold, XFormParameter.BelowThreshold, XFormParameter.UpperThreshold, XFormParameter.AboveThreshold, XFormParameter.UseInvert };

    /// <summary>Set while the function's parameters are not valid (the model can't run with them).</summary>
    public bool ShowXfmError { get; set; }

    public ContinuousChartSeries ChartData { get; private set; }
    public SuitabilityChartSeries CurveData { get; private set; }

    internal void PlotContinuousTransformChart()
    {
      TransformCharts.ActivePanel(out var row);
      if (row == null)
        return;
      ChartData = TransformCharts.Histogram(row.XmlDataConn);
      NotifyPropertyChanged("ChartData");
    }

    internal void PlotTransformCurve()
    {
      var sp = TransformCharts.ActivePanel(out var row);
      var func = row?.ContinuousFunctions?.FirstOrDefault(f => f.FuncType == row.ContinuousTransformType);
      if (func == null)
        return;
      double Param(XFormParameter p) => func.ParamContainer.FirstOrDefault(c => c.ParamType == p)?.ParamValue ?? double.NaN;
      // The function's own parameters (all but the thresholds), in the order it lists them.
      var funcParams = func.ParamContainer.Where(c => c.ParamType.HasValue && !Thresholds.Contains(c.ParamType.Value)).Select(c => c.ParamValue).ToList();
      // GetTransformCurve takes exactly three function parameters, so a function with fewer is
      // padded with NaN and one with more passes only its first three.
      while (funcParams.Count < 3)
        funcParams.Add(double.NaN);
      // With fewer than four items the flags fall back to four trues, so a function with two items
      // still sends four.
      bool[] enable = func.EnableItems.Count >= 4 ? func.EnableItems.Select(i => i.EnableUpdate).ToArray() : new[] { true, true, true, true }; // no items: no cuts
      // The curve is sampled at 100 points from the criterion's statistics, which stay NaN until
      // read, and is mapped onto the panel's scale.
      var curve = new TransformUtil().GetTransformCurve((int)func.FuncType, 100, row.CriterionMin, row.CriterionMax, row.CriterionMean, row.CriterionStdv,
        sp.FromScale, sp.ToScale, funcParams[0], funcParams[1], funcParams[2], Param(XFormParameter.LowerThreshold), Param(XFormParameter.BelowThreshold),
        Param(XFormParameter.UpperThreshold), Param(XFormParameter.AboveThreshold), enable);
      // Item1 holds the x values and Item2 the y values, paired by index; a null curve clears the
      // chart.
      CurveData = curve == null ? null : new SuitabilityChartSeries
      {
        SeriesType = new[] { "Line" },
        Series = new[] { curve.Item1.Select((x, i) => new SASeries { x = x, y = curve.Item2[i] }).ToArray() }
      };
      NotifyPropertyChanged("CurveData");
    }
  }
}
