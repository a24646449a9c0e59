/*
 * Creates, opens, deletes, duplicates and places charts attached to map members, serving as the
 * static handlers and enable conditions behind the chart commands. Most creation handlers follow
 * one path: find the map member from the TOC selection, the active table pane or a URI, derive a
 * unique chart name, fetch the charts service keyed by project ID, member URI and chart name, then
 * on the QueuedTask set a default theme and create the chart. After that,
 * CreateChartPropertiesPane sets up the shared charts dock pane, and only when it returns true
 * does CreateChartViewPane open and activate the chart view and mark the project dirty. The
 * table-field handlers also load the new chart's CIM definition, fill in its series, titles and
 * selection handling, and then update and commit it before the panes open.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// Class used to hold commands
  /// </summary>
  class Commands
  {
    #region New Charts
    /// <summary>
    /// Condition to create a new bar chart, since a BasicRasterLayer without attribute table does not allow aggregation.
    /// </summary>
    internal static bool CanNewBarChart
    {
      get
      {
        // The `as` cast yields null both when nothing is selected and when the selection is some
        // other kind of map member, so in both cases the bar chart command stays enabled.
        var layer = ChartUtils.GetSelectedMapMember() as BasicRasterLayer;
        if (layer == null)
          return true;

        // For a basic raster layer the command is enabled only when ChartUtils.HasRAT reports an
        // attribute table. For such a layer, exactly one of this condition and
        // CanCreateNewSpectralProfileChart is true, because the spectral condition negates the
        // same check.
        return ChartUtils.HasRAT(layer);
      }
    }

    /// <param name="layerURI">URI of parent map member</param>
    /// <param name="chartType">Chart type</param>
    /// <param name="parameters">e.g. query filter</param>
    internal static async Task NewChart(string layerURI, string chartType, object parameters, bool showPropertiesPane = true)
    {
      // Resolves the parent member asynchronously from its URI. An unknown URI ends the command
      // without creating anything and without any message.
      var layer = await ChartsModule.MappingInternal.GetMapMemberAsync(layerURI);
      if (layer == null)
        return;


      // The type name is mapped to a SeriesType value, which is needed for naming. "column" is let
      // through even when it maps to none. For example, chartType "column" mapping to
      // enumSeriesType_None continues, while any other name mapping to none returns before a name
      // or chart exists.
      SeriesType seriesType = ChartUtils.GetSeriesTypeFromName(chartType);
      if ((chartType != "column") && (seriesType == SeriesType.enumSeriesType_None))
        return;

      // The unique name must be known before the service is fetched, because the service instance
      // is bound to that name.
      var chartName = await ChartUtils.CreateUniqueChartName(layer, seriesType);

      var projectID = Project.Current.GetID();

      // The service is keyed by project ID, member URI and chart name, and every later call on it
      // acts on that single chart.
      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      // Theme selection and creation run on the QueuedTask thread. An exception there is written
      // to the trace output and swallowed, so the method still goes on to build the CIM definition
      // even when creation threw.
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          // The default theme follows the application theme at the moment of creation: "Dark" for
          // the dark theme and an empty string for any other.
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(chartType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart NewChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart NewChart : end ---");
        }
      });

      // ChartUtils.CreateChartCIMDefinition applies the caller's parameters to the new chart. When
      // it returns false, no pane is opened, although the service has already created the chart.
      if (await ChartUtils.CreateChartCIMDefinition(chartType, layer.URI, chartName, parameters))
      {
        // With showPropertiesPane true, the dock pane is shown for this chart, and a missing dock
        // pane aborts before the view opens. With false, the dock pane is not touched at all.
        if (showPropertiesPane)
        {
          if (!CreateChartPropertiesPane(chartName, chartType))
            return;
        }
        // canShowProperties receives the showPropertiesPane value here, and the pane's
        // NewChartCreated flag keeps its default of false, unlike the parameterless New*Chart
        // commands.
        CreateChartViewPane(layer, chartName, chartType, showPropertiesPane);
      }
    }

    /// <summary>
    /// Creates a column-series chart on the selected member. Unlike NewChart, it builds no CIM
    /// definition here, and it opens the panes as long as the dock pane exists.
    /// </summary>
    internal static async void NewBarChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      // The string name goes to the service and the panes, while the enum value drives the unique
      // chart name.
      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Column);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Column);
      
      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      // A service failure is only traced. The dock pane and the view pane are still opened
      // afterwards, for a chart that may not have been created.
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
            _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      // Passing false only records the series type on the dock pane view model instead of showing
      // the pane. A missing dock pane stops the command before the view opens.
      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      // The final true sets the pane's NewChartCreated flag. This is how freshly created charts
      // differ from charts reopened through OpenChart, which passes false.
      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    internal static async void NewComboChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      // Combo charts skip the name lookup, and the literal "combo" goes to the service and the
      // panes. OpenChart and DuplicateChart use the same literal for combo charts, so all three
      // must stay in step.
      var seriesType = "combo";
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Combo);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Create a new pie chart
    /// </summary>
    internal static async void NewPieChart()
    {
      // Pie variant of the shared TOC-selection sequence. An empty selection ends the command
      // silently.
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Pie);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Pie);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Line-series variant of the shared sequence: unique name, service, theme and creation on the
    /// QueuedTask, dock pane, then view pane.
    /// </summary>
    internal static async void NewLineChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Line);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Line);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Scatter variant. The unique name is derived from enumSeriesType_Scatter, so names are
    /// numbered separately from other chart types.
    /// </summary>
    internal static async void NewScatterChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Scatter);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Scatter);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Scatter plot matrix variant of the shared creation sequence.
    /// </summary>
    internal static async void NewScatterPlotMatrixChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ScatterPlotMatrix);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_ScatterPlotMatrix);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Data clock variant of the shared creation sequence.
    /// </summary>
    internal static async void NewDataClockChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_DataClock);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_DataClock);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Calendar heat variant of the shared creation sequence.
    /// </summary>
    internal static async void NewCalendarHeatChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_CalendarHeat);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_CalendarHeat);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Matrix heat variant of the shared creation sequence.
    /// </summary>
    internal static async void NewMatrixHeatChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_MatrixHeat);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_MatrixHeat);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Probability plot variant of the shared creation sequence.
    /// </summary>
    internal static async void NewProbabilityPlotChart()
    {
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ProbabilityPlot);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_ProbabilityPlot);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Histogram variant that can act on a given member and returns the opened pane. It returns
    /// null when no member is available or when CreateChartPropertiesPane fails.
    /// </summary>
    internal static async Task<ChartPaneViewModel> NewHistogramChart(MapMember mapMemberParam = null)
    {
      // A member passed by the caller takes precedence, and only a null argument falls back to the
      // TOC selection.
      var layer = mapMemberParam == null ? ChartUtils.GetSelectedMapMember() : mapMemberParam;
      if (layer == null)
        return null;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Histogram);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Histogram);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return null;

      // The pane from CreateChartViewPane is handed back so the caller can keep working with the
      // new view.
      return CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    internal static bool CanCreateNewSpectralProfileChart
    {
      get
      {
        // Any member that is not a basic raster layer, including no selection, disables the
        // command.
        var layer = ChartUtils.GetSelectedMapMember() as BasicRasterLayer;
        if (layer == null)
          return false;

        // Enabled only for a raster without an attribute table, the opposite of the bar chart
        // condition for the same layer.
        return !ChartUtils.HasRAT(layer);
      }
    }

    internal static async void CreateNewSpectralProfileChart()
    {
      // The condition is checked again when the command runs, so a selection that changed after
      // the button was enabled ends the command without creating anything.
      if (!CanCreateNewSpectralProfileChart) return;

      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_SpectralProfile);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_SpectralProfile);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    internal static bool CanNewTemporalProfileChart
    {
      get
      {
        // Delegates to ChartUtils.CanDoTemporalProfile. The change detection condition calls the
        // same method, so the two commands are enabled and disabled together.
        return ChartUtils.CanDoTemporalProfile();
      }
    }
    internal static async void NewTemporalProfileChart()
    {
      // Checked again on invocation, as in the spectral profile command.
      if (!CanNewTemporalProfileChart)
        return;

      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TemporalProfile);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_TemporalProfile);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    internal static bool CanNewChangeDetectionChart
    {
      get
      {
        // Same check as the temporal profile condition. A change to it affects both commands.
        return ChartUtils.CanDoTemporalProfile();
      }
    }
    internal static async void NewChangeDetectionChart()
    {
      // Checked again before any name or chart is created.
      if (!CanNewChangeDetectionChart)
        return;

      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ChangeDetection);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_ChangeDetection);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    internal static bool CanNewDimensionProfileChart
    {
      get
      {
        // Delegates to ChartUtils.CanDoDimensionProfile.
        return ChartUtils.CanDoDimensionProfile();
      }
    }
    internal static async void NewDimensionProfileChart()
    {
      // Checked again on invocation. A false result ends the command before a member is looked up.
      if (!CanNewDimensionProfileChart)
        return;

      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_DimensionProfile);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_DimensionProfile);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    internal static bool CanNewSurfaceProfileChart
    {
      get
      {
        // Delegates to ChartUtils.CanDoSurfaceProfile.
        return ChartUtils.CanDoSurfaceProfile();
      }
    }

    internal static async void NewSurfaceProfileChart()
    {
      // Checked again on invocation. A false result ends the command before a member is looked up.
      if (!CanNewSurfaceProfileChart)
        return;

      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_SurfaceProfile);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_SurfaceProfile);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    internal static bool CanNewTrajectoryProfileChart
    {
      get
      {
        // Delegates to ChartUtils.CanDoTrajectoryProfile.
        return ChartUtils.CanDoTrajectoryProfile();
      }
    }
    internal static async void NewTrajectoryProfileChart()
    {
      // Checked again on invocation. A false result ends the command before a member is looked up.
      if (!CanNewTrajectoryProfileChart)
        return;

      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_TrajectoryProfile);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_TrajectoryProfile);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          // No SetDefaultTheme call comes before creation for this series type, so the
          // application's dark theme is not passed to the service here.
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }

    /// <summary>
    /// Create the Bar Chart in the TableView.
    /// A New Bar Chart is created corresponding to the field accessed from.
    /// </summary>
    internal static async void NewBarChartTableField()
    {
      // The member comes from the active table pane rather than the TOC. With no active table
      // pane, the null-conditional yields null and the command ends.
      var layer = Internal.Mapping.Table.TableManager.ActiveTablePane?.MapMember;
      if (layer == null)
        return;

      // The column that is active in the table pane supplies the field the bar chart is built on.
      var activeField = Internal.Mapping.Table.TableManager.ActiveTablePane.ActiveColumn;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Bar);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Bar);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      // The member may be a display table or a basic raster layer, and each takes a different
      // alias lookup. When it is neither, the alias stays an empty string.
      var rasterLayer = layer as BasicRasterLayer;
      var dispTable = layer as IDisplayTable;
      String aliasName = "";

      try
      {
        if (dispTable != null)
        {
          // Field descriptions are read and then refreshed with the aliases stored in the
          // underlying dataset.
          var fieldDescriptions = await ChartUtils.GetFieldDescriptions(dispTable);
          fieldDescriptions = await ChartUtils.UpdateAliasFromDataset(fieldDescriptions, dispTable);
          // FirstOrDefault with ?. yields null when no description has the active field's name.
          aliasName = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.Alias;
          var numberFormat = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.NumberFormat;

          // When the alias equals the raw field name, the alias is looked up again in the table
          // definition's fields on the QueuedTask, which can replace it with null if that field is
          // missing.
          if (aliasName == activeField.Name)
          {
            var table = dispTable.GetTable();
            var fields = await QueuedTask.Run<IReadOnlyList<ArcGIS.Core.Data.Field>>(() => table.GetDefinition().GetFields());
            aliasName = fields.FirstOrDefault(fi => fi.Name == activeField.Name)?.AliasName;
          }
        }
        else if (rasterLayer != null)
        {
          // For a raster layer, the field descriptions come from the internal map member interface
          // instead of ChartUtils.
          var fieldDescriptions = new List<FieldDescription>(await ((IInternalMapMember)layer).GetFieldDescriptions());

          aliasName = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.Alias;
          var numberFormat = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.NumberFormat;

          // Only when the alias equals the field name are the raster's attribute table fields
          // read.
          if (aliasName == activeField.Name)
          {
            await QueuedTask.Run(() =>
            {
              try
              {
                // Inside, a missing alias falls back to the field name, and any exception is
                // swallowed, which leaves the earlier alias in place.
                using (var raster = rasterLayer.GetRaster())
                using (var rasterTable = raster?.GetAttributeTable())
                {
                  var fields = rasterTable?.GetDefinition()?.GetFields();
                  aliasName = fields?.FirstOrDefault(fi => fi.Name == activeField.Name).AliasName;
                  if (aliasName == null)
                    aliasName = activeField.Name;
                }
              }
              catch { }
            });
          }
        }
      }
      catch(Exception)
      {
        // Any failure during the whole lookup falls back to the raw field name, so the series and
        // axis still get a label.
        aliasName = activeField.Name;
      }

      // Opens the chart that the service just created, using its member URI and name, so its CIM
      // definition can be edited.
      var chart = new Chart(layer.URI, chartName);
      var cimChart = await chart.getCIMChartAsync();
      // Only the first series is edited. A null first series ends the command after the chart has
      // been created, with no pane opened.
      var cimSeries = cimChart.Series[0];

      if (cimSeries == null) return;
      cimSeries.Name = aliasName;
      // The first field is the category, paired with an empty second field whose aggregation is
      // "COUNT", and the same field is the group field, so rows are grouped by the active field
      // and counted.
      cimSeries.Fields = new string[] { activeField.Name, "" };
      cimSeries.FieldAggregation = new string[] { "", "COUNT" };
      cimSeries.GroupFields = new string[] { activeField.Name };
      // No order field is given. The sort-type array holds one entry, matching the single empty
      // order field.
      cimSeries.OrderFields = new string[] { "" };
      cimSeries.OrderFieldsSortTypes = new int[] { 1 };

      // The localized title format receives the alias. Axes[1] gets the count title and Axes[0]
      // the alias, so the definition must contain at least two axes.
      cimChart.GeneralProperties.Title = string.Format(LocalResources.Local.ChartTitleBarAggregatedCount, aliasName);
      cimChart.Axes[1].Title = LocalResources.Local.ChartTitleAxisYCount;
      cimChart.Axes[0].Title = aliasName;

      // Queries the map's current selection. When it holds any rows for this member, the chart is
      // built from the selection. For example, 3 selected rows give BuildFromSelectionSet and 0
      // give None.
      var selectionset = await SelectionSetInternal.QuerySelection(layer.Map, null, "");
      cimChart.MapSelectionHandling = selectionset.TotalCount(layer) > 0 ?
          ChartMapSelectionHandling.BuildFromSelectionSet : ChartMapSelectionHandling.None;

      // The data-changed flag is cleared, then the edited definition is written with
      // updateCIMChart and persisted with CommitAsync.
      await chart.setDataChanged(false);
      await chart.updateCIMChart(cimChart, false);
      await chart.CommitAsync(false);

      // Here the dock pane is shown for the chart (true), while the view pane's NewChartCreated
      // flag stays false.
      if (!CreateChartPropertiesPane(chartName, seriesType, true))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, false);
    }

    /// <summary>
    /// Create the Line Chart in the TableView.
    /// A New Line Chart is created corresponding to the field accessed from.
    /// </summary>
    internal static async void NewLineChartTableField()
    {
      // Line-chart counterpart of the table-field bar command, with one difference: only display
      // tables get an alias lookup. For other members the alias stays an empty string unless the
      // lookup throws.
      var layer = Internal.Mapping.Table.TableManager.ActiveTablePane?.MapMember;
      if (layer == null)
        return;

      var activeField = Internal.Mapping.Table.TableManager.ActiveTablePane.ActiveColumn;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Line);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Line);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      var dispTable = layer as IDisplayTable;
      String aliasName = "";

      try
      {
        if (dispTable != null)
        {
          var fieldDescriptions = await ChartUtils.GetFieldDescriptions(dispTable);
          fieldDescriptions = await ChartUtils.UpdateAliasFromDataset(fieldDescriptions, dispTable);
          aliasName = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.Alias;
          var numberFormat = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.NumberFormat;

          if (aliasName == activeField.Name)
          {
            var table = dispTable.GetTable();
            var fields = await QueuedTask.Run<IReadOnlyList<ArcGIS.Core.Data.Field>>(() => table.GetDefinition().GetFields());
            aliasName = fields.FirstOrDefault(fi => fi.Name == activeField.Name)?.AliasName;
          }
        }
      }
      catch (Exception)
      {
        aliasName = activeField.Name;
      }

      var chart = new Chart(layer.URI, chartName);
      var cimChart = await chart.getCIMChartAsync();
      var cimSeries = cimChart.Series[0];

      if (cimSeries == null) return;
      cimSeries.Name = aliasName;
      cimSeries.Fields = new string[] { activeField.Name, "" };
      cimSeries.FieldAggregation = new string[] { "", "COUNT" };
      cimSeries.GroupFields = new string[] { activeField.Name };
      // The active field is also the order field. new int[1] gives one sort type with value 0.
      cimSeries.OrderFields = new string[] { activeField.Name };
      // The series is then cast to CIMChartLineSeries to set total time aggregation and the
      // trimming of incomplete time intervals, which assumes the created series is a line series.
      cimSeries.OrderFieldsSortTypes = new int[1];
      (cimSeries as CIMChartLineSeries).TimeAggregationType = ChartTimeAggregationType.Total;
      (cimSeries as CIMChartLineSeries).TrimIncompleteTimeInterval = true;

      // The title, the count y-axis and the x-axis aliasing follow the same pattern as the bar
      // command.
      cimChart.GeneralProperties.Title = string.Format(LocalResources.Local.ChartTitleLineAggregatedCount, aliasName);
      cimChart.Axes[1].Title = LocalResources.Local.ChartTitleAxisYCount;
      cimChart.Axes[0].Title = aliasName;

      var selectionset = await SelectionSetInternal.QuerySelection(layer.Map, null, "");
      cimChart.MapSelectionHandling = selectionset.TotalCount(layer) > 0 ?
          ChartMapSelectionHandling.BuildFromSelectionSet : ChartMapSelectionHandling.None;
      
      chart.setDataChanged(false);
      await chart.updateCIMChart(cimChart, false);
      await chart.CommitAsync(false);

      if (!CreateChartPropertiesPane(chartName, seriesType, true))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, false);
    }

    /// <summary>
    /// Create the Histogram Chart in the TableView.
    /// A New Histogram Chart is created corresponding to the field accessed from.
    /// </summary>
    internal static async void NewHistogramChartTableField()
    {
      // Histogram counterpart of the table-field commands. It uses the same alias lookup for
      // display tables and raster layers, then adds a count field for raster VALUE fields.
      var layer = Internal.Mapping.Table.TableManager.ActiveTablePane?.MapMember;
      if (layer == null)
        return;
      var activeField = Internal.Mapping.Table.TableManager.ActiveTablePane.ActiveColumn;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_Histogram);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_Histogram);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      var rasterLayer = layer as BasicRasterLayer;
      var dispTable = layer as IDisplayTable;
      String aliasName = "";

      try
      {
        if (dispTable != null)
        {
          var fieldDescriptions = await ChartUtils.GetFieldDescriptions(dispTable);
          fieldDescriptions = await ChartUtils.UpdateAliasFromDataset(fieldDescriptions, dispTable);
          aliasName = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.Alias;

          if (aliasName == activeField.Name)
          {
            var table = dispTable.GetTable();
            var fields = await QueuedTask.Run<IReadOnlyList<ArcGIS.Core.Data.Field>>(() => table.GetDefinition().GetFields());
            aliasName = fields.FirstOrDefault(fi => fi.Name == activeField.Name)?.AliasName;
          }
        }
        else if (rasterLayer != null)
        {
          var fieldDescriptions = new List<FieldDescription>(await ((IInternalMapMember)layer).GetFieldDescriptions());

          aliasName = fieldDescriptions.FirstOrDefault(fi => fi.Name == activeField.Name)?.Alias;

          if (aliasName == activeField.Name)
          {
            await QueuedTask.Run(() =>
            {
              try
              {
                using (var raster = rasterLayer.GetRaster())
                using (var rasterTable = raster?.GetAttributeTable())
                {
                  var fields = rasterTable?.GetDefinition()?.GetFields();
                  aliasName = fields?.FirstOrDefault(fi => fi.Name == activeField.Name).AliasName;
                  if (aliasName == null)
                    aliasName = activeField.Name;
                }
              }
              catch { }
            });
          }
        }
      }
      catch (Exception)
      {
        aliasName = activeField.Name;
      }

      var chart = new Chart(layer.URI, chartName);
      var cimChart = await chart.getCIMChartAsync();
      var series = cimChart.Series[0];

      if (series != null)
      {
        series.Name = aliasName;
        // A histogram series takes the active field alone, with no aggregation or grouping arrays.
        series.Fields = new string[] { activeField.Name };
        if (rasterLayer != null)
        {
          // bRAT stays true only when reading the field descriptions throws nothing. The
          // descriptions themselves are not inspected.
          bool bRAT = true;
          try
          {
            var fieldDescriptions = new List<FieldDescription>(await ((IInternalMapMember)layer).GetFieldDescriptions());
          }
          catch (Exception)
          {
            bRAT = false;
          }
          if (bRAT)
          {
            // For a raster field named exactly "VALUE", the "COUNT" field is set as the histogram
            // series' count field.
            if (activeField.Name == "VALUE")
              (series as CIMChartHistogramSeries).CountField = "COUNT";
          }
        }
      }

      // The histogram title, the count y-axis and the aliased x-axis are set even when the first
      // series was null.
      cimChart.GeneralProperties.Title = string.Format(LocalResources.Local.ChartTitleHistogram, aliasName);
      cimChart.Axes[1].Title = LocalResources.Local.ChartTitleAxisYCount;
      cimChart.Axes[0].Title = aliasName;

      var selectionset = await SelectionSetInternal.QuerySelection(layer.Map, null, "");
      cimChart.MapSelectionHandling = selectionset.TotalCount(layer) > 0 ?
          ChartMapSelectionHandling.BuildFromSelectionSet : ChartMapSelectionHandling.None;

      chart.setDataChanged(false);
      await chart.updateCIMChart(cimChart, false);
      await chart.CommitAsync(false);

      if (!CreateChartPropertiesPane(chartName, seriesType, true))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, false);
    }

    /// <summary>
    /// Create the new chart from the selected Table Field in the TableView.
    /// Different type of charts can be created depending on the Field type numeric, Text, Date
    /// </summary>
    internal static async void NewChartFromTableField()
    {
      // Chooses the chart type from the active column's field type and hands off to one of the
      // three table-field commands.
      var layer = Internal.Mapping.Table.TableManager.ActiveTablePane?.MapMember;
      if (layer == null)
        return;
      var activeField = Internal.Mapping.Table.TableManager.ActiveTablePane.ActiveColumn;

      ArcGIS.Core.CIM.esriFieldType fldType;

      // When GetCVDPairsAsync returns any pairs, the field is treated as a string whatever its
      // stored type, so it gets a bar chart.
      var cvd = await ChartUtils.GetCVDPairsAsync(layer, activeField.Name);
      if (cvd != null && cvd.Count() > 0)
        fldType = ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString;
      else
        fldType = (ArcGIS.Core.CIM.esriFieldType)activeField.FieldType;

      // The checks run in order: numeric, then string, then date. For example, a numeric field
      // without pairs gets a histogram, the same field with pairs gets a bar chart, and a type
      // none of the three checks accepts does nothing. Each target method reads the active table
      // pane again for itself.
      if (ChartUtils.IsNumeric2(fldType)) NewHistogramChartTableField();
      else if (fldType == ArcGIS.Core.CIM.esriFieldType.esriFieldTypeString) NewBarChartTableField();
      else if (ChartUtils.IsDate2(fldType)) NewLineChartTableField();
    }

    internal static async void NewBoxPlotChart()
    {
      // Box plot variant of the shared TOC-selection creation sequence.
      var layer = ChartUtils.GetSelectedMapMember();
      if (layer == null)
        return;

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_BoxPlot);
      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_BoxPlot);

      var projectID = Project.Current.GetID();

      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);
      await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart CreateChart : end ---");
        }
      });

      if (!CreateChartPropertiesPane(chartName, seriesType, false))
        return;

      CreateChartViewPane(layer, chartName, seriesType, true, true);
    }


    internal static async void NewProfileGraphChart()
    {
      // The `is` test is false for null as well, so an empty selection or any member that is not a
      // feature layer ends the command.
      var layer = ChartUtils.GetSelectedMapMember();
      if (!(layer is FeatureLayer))
        return;

      var chartName = await ChartUtils.CreateUniqueChartName(layer, SeriesType.enumSeriesType_ProfileGraph);

      var projectID = Project.Current.GetID();
      var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartName);

      bool bCount = false;
      // The selected count decides what is limited. With a selection, only selected features are
      // counted. Without one, the service's row count is used.
      var cSelected = ((IInternalMapMember)layer).SelectedCount;
      if (cSelected == 0)
        bCount = await QueuedTask.Run(() =>
              {
                try
                {
                  // For example, with no selection, 1000 rows give true and 1001 give false. An
                  // exception also gives false, so the user sees the limit message.
                  return (_service.GetRowCount() <= 1000);
                }
                catch (Exception ex)
                {
                  System.Diagnostics.Trace.WriteLine("--- Chart NewProfileGraphChart: begin ---");
                  System.Diagnostics.Trace.WriteLine(ex.Message);
                  System.Diagnostics.Trace.WriteLine("--- Chart NewProfileGraphChart : end ---");
                }
                return false;
              });
      else
        bCount = (cSelected <= 1000);

      // Over the limit, the user is asked to select features, with 1000 as the format argument,
      // and the service never creates the chart.
      if (!bCount)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(string.Format(LocalResources.Local.ProfileGraphMustSelectFeatures, 1000L),
                              LocalResources.Local.ChartTitleProfileGraph);
        return;
      }

      var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.enumSeriesType_ProfileGraph);

      await QueuedTask.Run(() =>
      {
        try
        {
          _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
          _service.CreateChart(seriesType);
        }
        catch (Exception ex)
        {
          System.Diagnostics.Trace.WriteLine("--- Chart NewProfileGraphChart: begin ---");
          System.Diagnostics.Trace.WriteLine(ex.Message);
          System.Diagnostics.Trace.WriteLine("--- Chart NewProfileGraphChart : end ---");
        }
      });

      // A null name field is passed on, together with whether any features were selected, to
      // SetUpProfileGraphChartCIM, which must return true for panes to open.
      string theNameField = null;

      if (await ChartUtils.SetUpProfileGraphChartCIM(layer.URI, chartName, theNameField, (cSelected > 0L)))
      {
        if (!CreateChartPropertiesPane(chartName, seriesType, false))
          return;

        CreateChartViewPane(layer, chartName, seriesType, true, true);
      }
    }

    #endregion

    #region Themes
    /// <summary>
    /// Open a Chart into a view from the project
    /// </summary>
    internal static async void OpenChartCommand()
    {
      // Calls OpenChart without a chart, so the chart comes from the TOC selection and the
      // properties pane is opened.
      await OpenChart();
    }

    /// <summary>
    /// Open a Chart into a view.
    /// </summary>
    /// <param name="chart"></param>
    internal static async Task OpenChart(Chart chart = null, bool bOpenPropertyPane = true)
    {
      // With no chart argument, the first selected TOC item must be a chart item under a map
      // member node. Otherwise nothing happens.
      var chartTOC = chart;
      MapMember originalLayer = null;

      if (chartTOC == null)
      {
        var mapTOC = ChartsModule.MappingInternal?.ActiveTOC;
        var selectedItems = (mapTOC as IInternalMapTOC)?.TOC?.ItemSelection?.SelectedItems;
        var chartTOCItem = selectedItems?.FirstOrDefault() as ChartTOCViewModel;
        if (chartTOCItem == null)
          return;

        var layer = ((chartTOCItem.Parent as TOCMapMemberViewModel)?.Model as MapMember);
        if (layer == null)
          return;

        // A Chart handle is built from the parent member's URI and the item's chart name, and that
        // member is kept for the view pane.
        chartTOC = new Chart(layer.URI, chartTOCItem.ChartName);
        originalLayer = layer;
      }
      else
        originalLayer = await ChartsModule.MappingInternal.GetMapMemberAsync(chartTOC.LayerURI);

      // When a chart was passed in, its LayerURI is resolved first. A URI that no longer resolves
      // ends the method without opening anything.
      if (originalLayer != null) 
      {
        // A chart whose CIM definition cannot be loaded is not opened.
        var chartCim = await chartTOC.getCIMChartAsync();
        if (chartCim == null) return;
        
        string[] series;
        // Combo charts use the "combo" literal, as NewComboChart does. Other charts use their
        // first series type for both panes.
        if (chartCim.ChartType == ChartType.Combo) 
           series = new string[] { "combo" };
        else
          series = await chartTOC.getSeriesTypesAsync();
        if (series == null || series.Length == 0)
          return;

        // When requested, a missing dock pane aborts before any view pane is searched or opened.
        if (bOpenPropertyPane)
        {
          if (!Commands.CreateChartPropertiesPane(chartTOC.ChartName, series[0]))
            return;
        }

        // Open panes are searched for one already showing the same member URI and chart name. A
        // match is activated instead of opening a second view, and the project is marked dirty.
        var bFound = false;

        //Check for duplicate ChartPanes
        for (int i = 0; i < FrameworkApplication.Panes.Count(); i++)
        {
          var pane = FrameworkApplication.Panes[i];
          var chartPane = pane as ChartPaneViewModel;

          if (chartPane != null)
          {
            if (chartPane.ChartParentLayer == chartTOC.LayerURI &&
                chartPane.ChartName == chartTOC.ChartName)
            {
              pane.Activate();
              ArcGIS.Desktop.Core.Project.Current?.SetDirty(true);
              bFound = true;
              break;
            }
          }
        }

        // A reopened chart gets NewChartCreated false, which separates it from a freshly created
        // one.
        if (!bFound)
          CreateChartViewPane(originalLayer, chartTOC.ChartName, series[0], true, false);
      }
    }
    #endregion

    #region TOC

    /// <summary>
    /// Delete the Chart from the project.
    /// </summary>
    internal static async void DeleteChart()
    {
      // Deletes every selected chart item through its own service instance. Non-chart items, and
      // items whose parent is not a map member, are skipped.
      var mapTOC = ChartsModule.MappingInternal?.ActiveTOC;
      var selectedItems = (mapTOC as IInternalMapTOC)?.TOC?.ItemSelection?.SelectedItems;

      // With no TOC selection the count is null, and `i < null` is false, so the loop never runs.
      for (int i = 0; i < selectedItems?.Count(); i++)
      {
        var chartTOCItem = selectedItems[i] as ChartTOCViewModel;
        if (chartTOCItem != null)
        {
          var layer = ((chartTOCItem.Parent as TOCMapMemberViewModel)?.Model as MapMember);
          if (layer != null)
          {
            var projectID = Project.Current.GetID();
            var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, chartTOCItem.ChartName);
            // Deletions run one at a time, each awaited. A failure for one chart is traced and the
            // loop moves on to the next item.
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
              try
              {
                _service.DeleteChart();
              }
              catch (Exception ex)
              {
                System.Diagnostics.Trace.WriteLine("--- Chart DeleteChart: begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Chart DeleteChart : end ---");
              }
            });
          }
        }
      }
    }

    internal static async void DeleteAllCharts()
    {
      // Deletes every chart of the member that owns the first selected TOC item. That item must be
      // a chart node whose parent is a map member node.
      var mapTOC = ChartsModule.MappingInternal?.ActiveTOC;
      if (mapTOC == null)
        return;
      var selectedItems = (mapTOC as IInternalMapTOC)?.TOC?.ItemSelection?.SelectedItems;

      MapMember layer = null;
      if (selectedItems.Count() > 0)
      {
        var mapMemberTOC = ((selectedItems[0] as ChartNodeTOCViewModel)?.Parent as TOCMapMemberViewModel);
        layer = (mapMemberTOC as TOCMapMemberViewModel)?.Model as MapMember;
      }
      else
        return;

      if (layer == null)
        return;

      // A null result from GetChartsAsync is replaced by an empty array, so nothing is deleted.
      var charts = await ChartUtils.GetChartsAsync(layer);
      foreach (var cimChart in (charts ?? new CIMChart[] { }))
      {
        var projectID = Project.Current.GetID();
        // Each chart gets its own service keyed by its CIM name, and deletions run one after
        // another.
        var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, cimChart.Name);
        await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
        {
          try
          {
            _service.DeleteChart();
          }
          catch (Exception ex)
          {
            System.Diagnostics.Trace.WriteLine("--- Chart DeleteChart: begin ---");
            System.Diagnostics.Trace.WriteLine(ex.Message);
            System.Diagnostics.Trace.WriteLine("--- Chart DeleteChart : end ---");
          }
        });
      }
    }

    /// <summary>
    /// Duplicate the Selected Chart from the project
    /// Create a new Chart and replicate the CIM definition of the selected Chart
    /// </summary>
    internal static async void DuplicateChart()
    {
      // For each selected chart item, creates a new chart under a unique name and copies the
      // source chart's CIM definition into it.
      var mapTOC = ChartsModule.MappingInternal?.ActiveTOC;
      var selectedItems = (mapTOC as IInternalMapTOC)?.TOC?.ItemSelection?.SelectedItems;

      for (int i = 0; i < selectedItems?.Count(); i++)
      {
        var chartTOCItem = selectedItems[i] as ChartTOCViewModel;
        if (chartTOCItem != null)
        {
          var mapMemberTOC = chartTOCItem.Parent as TOCMapMemberViewModel;
          var layer = (mapMemberTOC as TOCMapMemberViewModel)?.Model as MapMember;
          if (layer != null)
          {
            var srcChart = new Chart(layer.URI, chartTOCItem.ChartName);
            var cimSrcChart = await srcChart.getCIMChartAsync();
            string[] seriesTypes;
            // Combo charts are created with the "combo" literal. Others take their series types
            // from the loaded CIM definition.
            if (cimSrcChart.ChartType == ChartType.Combo) 
              seriesTypes = new string[] { "combo" };
            else
              seriesTypes = ChartUtils.GetSeriesTypes(cimSrcChart);
            // An empty series-type result returns from the whole method, so any selected items
            // after it are not duplicated.
            if (seriesTypes == null || seriesTypes.Length == 0)
              return;

            // The unique name is derived from the first series type, in the same way as for a new
            // chart of that type.
            string dstChartName = await ChartUtils.CreateUniqueChartName(layer, ChartUtils.GetSeriesTypeFromName(seriesTypes[0]));
            var projectID = Project.Current.GetID();
            var _service = ChartsModule.GetModule().Service.GetChartsService(projectID, layer.URI, dstChartName);

            // An empty chart of the same first series type is created first, so the copied
            // definition has a chart to be written into.
            await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
              try
              {
                _service.SetDefaultTheme(FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark ? "Dark" : "");
                _service.CreateChart(seriesTypes[0]);
              }
              catch (Exception ex)
              {
                System.Diagnostics.Trace.WriteLine("--- Chart DuplicateChart : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- Chart DuplicateChart : end ---");
              }
            });

            var dstChart = new Chart(layer.URI, dstChartName);

            // The source definition is renamed in memory only, so the copy carries every setting
            // except the name. The source chart is not committed here.
            cimSrcChart.Name = dstChartName;

            // Writing the definition and then committing persists the duplicate. No pane is opened
            // for it.
            await dstChart.updateCIMChart(cimSrcChart, false);
            await dstChart.CommitAsync(false);
          }
        }
      }
    }
    #endregion

    #region Views
    /// <summary>
    /// Opens a pane to view the new chart and the chart properties. 
    /// Called from the charting methods.
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="chartName"></param>
    /// <param name="seriesType"></param>
    /// <param name="canShowProperties"></param>
    internal static ChartPaneViewModel CreateChartViewPane(MapMember layer, string chartName, string seriesType, bool canShowProperties = true, bool showPropertiesPane = false)
    {
      // The pane is created for the member and chart. canShowProperties is passed through, and
      // showPropertiesPane becomes the pane's NewChartCreated flag.
      var pane = ChartPaneViewModel.CreatePane(layer, chartName, seriesType, canShowProperties);
      pane.NewChartCreated = showPropertiesPane;
      pane?.Activate();

      // Opening a chart view marks the project dirty.
      Project.Current?.SetDirty(true);
      return pane;
    }
    #endregion

    #region Property Sheets

    internal static bool CreateChartPropertiesPane(string chartName, string seriesType, bool showPropertiesPane = true)
    {
      // Looks up the shared charts dock pane by its ID. It returns true only when that pane exists
      // and is a ChartPropertiesDockPaneViewModel, and callers treat false as a reason not to open
      // the view.
      var paneChart = FrameworkApplication.DockPaneManager.Find("esri_charts_ChartsDockPane");
      if (paneChart == null)
      {
        return false;
      }
      else
      {
        if (paneChart is ChartPropertiesDockPaneViewModel viewModel)
        {
          // A null chart name or series type puts the dock pane in its default state instead of
          // showing a chart.
          if (chartName == null || seriesType == null)
          {
            viewModel.ShowDefaultDockingPane();
          }
          else
          {
            if (showPropertiesPane)
            {
              // Shows the properties for this chart and series type.
              viewModel.ShowDockingPane(seriesType, chartName);
            }
            else
            {
              // Otherwise only the chart type is recorded, without showing the dock pane for the
              // chart.
              viewModel.ChartType = seriesType;
            }
          }
        }
        else
        {
          return false;
        }
      }
      return true;
    }
    #endregion

    #region Layouts

    /// <summary>
    /// Condition to check if chart can be added to the layout.
    /// </summary>
    internal static bool CanAddChartToLayout
    {
      get
      {
        // Enabled only when the active pane is a viewer pane whose view is not a map view. No
        // active pane, or a non-viewer pane, gives false.
        var pane = FrameworkApplication.Panes.ActivePane as ViewerPaneViewModel;
        if (pane == null)
          return false;

        if (pane.View is MapViewInternal)
          return false;

        return true;
      }
    }

    /// <summary>
    /// Add the ChartPane into the layout.
    /// </summary>
    internal static void AddChartToLayout()
    {
      var mapTOC = ChartsModule.MappingInternal?.ActiveTOC;
      // The selection is reached through null-conditionals only up to the TOC, and no selection
      // leaves the count null and skips the loop.
      var selectedItems = (mapTOC as IInternalMapTOC)?.TOC.ItemSelection.SelectedItems;

      for (int i = 0; i < selectedItems?.Count(); i++)
      {
        var chartTOCItem = selectedItems[i] as ChartTOCViewModel;
        if (chartTOCItem != null)
        {
          var layer = ((chartTOCItem.Parent as TOCMapMemberViewModel)?.Model as MapMember);
          // An AddToLayout event is published for each selected chart item. A parent that is not a
          // map member gives a null URI in the event.
          ChartEvent.Publish(new ChartEventArgs(layer?.URI, chartTOCItem.ChartName, ChartEventArgs.ChartEventHint.AddToLayout));
        }
      }
    }
    #endregion

    #region Themes
    internal static void OnDeleteFromGallery()
    {
      // The context menu's data context must be a theme gallery item, otherwise the cast throws.
      // The delete task is not awaited.
      ChartUtils.DeleteThemeAsync((Ribbon.ChartThemeGalleryItem)FrameworkApplication.ContextMenuDataContext);
    }

    internal static void OnRenameTheme()
    {
      Ribbon.ChartThemeGalleryItem gallery = (Ribbon.ChartThemeGalleryItem)FrameworkApplication.ContextMenuDataContext;
      // Name editing is switched on only when the theme item collection has been created.
      if (ChartUtils._themeItemCollection != null)
        gallery.IsNameEditing = true;
    }

    internal static async Task OnSaveThemeAsync()
    {
      // Passes null and true to ChartUtils.SaveThemeAsync and completes when it does.
      await ChartUtils.SaveThemeAsync(null, true);
    }

    internal static Task OnCaptureToClipboard()
    {
      // Acts only when the active pane is a chart pane and exports it to the clipboard. Otherwise
      // nothing happens.
      if (FrameworkApplication.Panes.ActivePane is ChartPaneViewModel pane)
      {
        pane.ExportChartAsync("Clipboard");
      }

      // A completed task is returned in both cases, without awaiting the export.
      return Task.CompletedTask;
    }

    #endregion  
  }
}
