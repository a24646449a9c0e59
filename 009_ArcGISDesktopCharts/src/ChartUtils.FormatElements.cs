using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using ChartPaneRes = ArcGIS.Desktop.Charts.LocalResources.ChartPaneRes;

namespace ArcGIS.Desktop.Charts
{
  internal static partial class ChartUtils
  {
    /// <summary>
    /// Create a CIMChart definition
    /// </summary>
    /// <param name="seriesType">string containing the series type (eg "SCATTER", "BAR")</param>
    /// <param name="layerURI">The layer URI the chart should be attached to</param>
    /// <param name="chartName">Name for the chart</param>
    /// <param name="parameters">Collection containing name value pairs. Supported names - XAxisField, YAxisField1,</param>
    /// <returns></returns>
    internal static async Task<bool> CreateChartCIMDefinition(string seriesType, string layerURI, string chartName, object parameters)
    {
      var chart = new Chart(layerURI, chartName);
      if (chart == null) { return false; }
      await chart.setNoFireOnChartPropertiesChanged(false);

      //have to commit before we can get the cim chart
      await chart.CommitAsync(false);

      var cimChart = await chart.getCIMChartAsync();

      var series = cimChart.Series.FirstOrDefault();
      if (parameters is Dictionary<string, string> dict)
      {
        // Only entries whose key contains "Axis", ignoring case, become series fields, and only
        // their values are kept. For example, {"XAxisField":"POP", "YAxisField1":"AREA",
        // "Color":"red"} gives Fields = ["POP","AREA"]. If parameters is not a
        // Dictionary<string,string>, the series fields stay as created.
        series.Fields = dict.Where(it => it.Key.Contains("Axis", StringComparison.InvariantCultureIgnoreCase)).Select(it => it.Value).ToArray(); ;
      }

      await chart.setDataChanged(false);
      await chart.updateCIMChart(cimChart, false);

      await chart.CommitAsync(false);

      return true;
    }

    public async static Task<bool> SetUpProfileGraphChartCIM(string layerURI, string chartName, string fieldName, bool useSelection)
    {

      // The chart is committed before its CIM definition is read, as in CreateChartCIMDefinition.
      var chart = new Chart(layerURI, chartName);
      await chart.setNoFireOnChartPropertiesChanged(false);
      await chart.CommitAsync(false);

      var cimChart = await chart.getCIMChartAsync();

      var XScatterGraph_scatter = new ArcGIS.Core.CIM.CIMScatterChart();
      XScatterGraph_scatter.Name = chartName;
      // The chart-level field is the OID field, while the single series plots "Z_VALUE". Together
      // they form the profile's data.
      XScatterGraph_scatter.Fields = new String[] { ChartUtils.STR_OID_FLD };
      XScatterGraph_scatter.UseSelectedFeatures = useSelection; ;
      XScatterGraph_scatter.PlotType = ArcGIS.Core.CIM.ScatterPlotType.Profile;
      XScatterGraph_scatter.Type = ArcGIS.Core.CIM.ChartType.Scatter;

      XScatterGraph_scatter.Series = new ArcGIS.Core.CIM.CIMChartSeries[]{new CIMScatterChartSeries() {
        Name = chartName,
        ShowTrendLine = false,
        Fields = new [] { "Z_VALUE" }
       }
      };

      var valueAxis = new ArcGIS.Core.CIM.CIMValueAxis();
      valueAxis.UnitType = ArcGIS.Core.CIM.UnitType.Custom;
      valueAxis.CustomUnit = new ArcGIS.Core.CIM.CIMChartUnit();
      // The Y axis carries fieldName as its unit text only when the chart does not use selected
      // features. Otherwise the custom unit has no text set.
      if (!useSelection)
      {
        valueAxis.CustomUnit.Text = fieldName;
      }

      XScatterGraph_scatter.YAxis = valueAxis;

      // This replaces the whole chart definition in cimChart with the profile scatter chart built
      // above.
      cimChart.Chart = XScatterGraph_scatter;

      // The steps follow the same order as in CreateChartCIMDefinition: mark data, push the edited
      // definition, then commit.
      await chart.setDataChanged(false);
      await chart.updateCIMChart(cimChart, false);

      await chart.CommitAsync(false);
      return true;
    }

    /// <summary>
    /// Shared static state for the selected format element. IsFormatStyleEnabled falls back to it
    /// when no element is passed.
    /// </summary>
    public static FormatElement CurrentFormatElement
    {
      get { return _currentFormatElement; }
      set { _currentFormatElement = value; }
    }

    /// <summary>
    /// Get the active chart object.
    /// </summary>
    /// <returns></returns>
    internal static Chart GetActiveChart()
    {
      var pane = ChartPropertiesDockPaneViewModel.GetChartPropertiesDockingPane();
      // With no chart properties pane open there is no active chart, so callers get null.
      if (pane == null) { return null; }

      return pane.ActiveChart;
    }

    /// <summary>
    /// Return a collection of FormatElement objects.
    /// </summary>
    /// <returns></returns>
    internal static ObservableCollection<FormatElement> GetAvailableFormatElements()
    {
      // The list is built once, on first call, and cached. Every later call returns the same
      // collection instance, so changes made by one caller are seen by all.
      if (_formatElements == null)
      {
        // Elements are added in a fixed order, and the collection exposes them in that order.
        _formatElements = new ObservableCollection<FormatElement>();

        //CIMChartElement.Background
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementBackground, FormatElementType.enumElementType_Background, null, true, true));

        //CIMChartElement.ChartTitle
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementChartTitle, FormatElementType.enumElementType_ChartTitle, null, true, true));

        //CIMChartElement.XAxis, CIMChartElement.YAxis
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementAxisTitles, FormatElementType.enumElementType_AxisTitles, null, true, true));

        //CIMChartElement.XAxis, CIMChartElement.YAxis, CIMChartElement.XAxisTickLabels, CIMChartElement.YAxisTickLabels
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementAxisLabels, FormatElementType.enumElementType_AxisLabels, null, true, true));

        //CIMChartElement.XAxis, CIMChartElement.YAxis, CIMChartElement.XAxisTickLabels, CIMChartElement.YAxisTickLabels, CIMChartElement.XAxisTicks, CIMChartElement.YAxisTicks
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementAxisLines, FormatElementType.enumElementType_AxisLines, null, true, true));

        //CIMChartElement.XAxis, CIMChartElement.XAxisTickLabels
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementXAxisLine, FormatElementType.enumElementType_XAxisLine, null, true, true));

        //CIMChartElement.YAxis, CIMChartElement.YAxisTickLabels
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementYAxisLine, FormatElementType.enumElementType_YAxisLine, null, true, true));

        //CIMChartElement.XGridLines, CIMChartElement.YGridLines
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementGridLines, FormatElementType.enumElementType_GridLines, null, true, true));

        //CIMChartElement.XGridLines
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementVerticalGridLines, FormatElementType.enumElementType_VerticalGridLines, null, true, true));

        //CIMChartElement.LegendLabels
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementLegendText, FormatElementType.enumElementType_LegendText, null, true, true));

        //CIMChartElement.Legend
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementLegendTitle, FormatElementType.enumElementType_LegendTitle, null, true, true));

        //CIMChartElement.Description
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementDescriptionText, FormatElementType.enumElementType_DescriptionText, null, true, true));

        //CIMChartElement.Background, CIMChartElement.ChartTitle, CIMChartElement.XAxis, CIMChartElement.YAxis, CIMChartElement.XAxisTickLabels, CIMChartElement.YAxisTickLabels,
        //CIMChartElement.XGridLines, CIMChartElement.XScatterSeries,.YAxis, CIMChartElement.YGridLines, CIMChartElement.YScatterSeries, CIMChartElement.Legend,
        //CIMChartElement.LegendLabels, CIMChartElement.Description, CIMChartElement.DataLabels, CIMChartElement.GuideLabels
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementAllText, FormatElementType.enumElementType_AllText, null, true, true));

        //CIMChartElement.Background, CIMChartElement.XAxis, ..YAxis, CIMChartElement.XAxisTicks, CIMChartElement.YAxisTicks, .XGridLines...XScatterSeries,YAxis, CIMChartElement.YGridLines...YScatterSeries
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementAllLines, FormatElementType.enumElementType_AllLines, null, true, true));

        //CIMChartElement.DataLabels
        _formatElements.Add(new FormatElement(ChartPaneRes.DataLabel, FormatElementType.enumElementType_DataLabels, null, true, true));

        //CIMChartElement.GuideLabels
        _formatElements.Add(new FormatElement(ChartPaneRes.ElementGuideLabel, FormatElementType.enumElementType_GuideLabels, null, true, true));
      }

      return _formatElements;
    }

    /// <summary>
    /// This method determines, based on the current active chart, if formatStyle is valid for the current FormatElement or supplied FormatElement object.
    /// </summary>
    /// <param name="formatStyle">A FormatStyleType enum value.</param>
    /// <param name="formatElement">A FormatElement object you want to test. If not supplied, the CurrentFormatElement is used.</param>
    /// <returns></returns>
    internal static bool IsFormatStyleEnabled(FormatStyleType formatStyle, FormatElement formatElement = null)
    {
      var chart = GetActiveChart();
      // An active chart is required even when formatElement is supplied. With no active chart,
      // every style reports disabled.
      if ((chart == null) || ((formatElement == null) && (CurrentFormatElement == null))) { return false; }

      // A supplied formatElement takes precedence over CurrentFormatElement.
      if (formatElement != null)
      {
        return (formatElement.EnabledFormatStyleTypes.Contains(formatStyle));
      }
      else
      {
        return (CurrentFormatElement.EnabledFormatStyleTypes.Contains(formatStyle));
      }
    }
  }
}
