/*
 * Creates, or reuses, a bar chart of the active level's first chart variable and shows it in a
 * chart pane. On the worker, OpenCreateChartAsync finds the level's primary layer and chart
 * fields. It then looks for a chart with the derived name on that layer. If none exists, it
 * creates one through the charts module service, configures it with SetupChart and commits it.
 * Either way, CreateChartViewPane then reuses a matching open pane or creates a new one, activates
 * it and marks the project as changed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.TerritoryDesign
{
    /// <summary>
    /// Create Chart Button.
    /// </summary>
    internal class CreateChartButton : TDButton
    {
        internal CreateChartButton()
        {
            this.Implementation = OpenCreateChartAsync;
            this.Predicate = () => ((_activeSolution?.ActiveLevel ?? -1) >= 1);
        }

        /// <summary>
        /// Create a new Chart and chart view pane, and populate with data.
        /// </summary>
        public async Task OpenCreateChartAsync()
        {
            if (this.Predicate() == false) return;

            Layer layer = null;
            TDFieldInfo[] chartFields = null;
            string keyField = "";
            string labelField = "";

            // The exception thrown here comes back out of the await, so the method stops before
            // any chart work when the level has no primary layer.
            await QueuedTask.Run(() =>
            {
                var activeLevelIndex = _activeSolution.ActiveLevel;
                layer = _activeSolution.GetLevelLayer(ServiceContracts.ETDTerritoryLayerType.esriTDTerritoryLevelPrimary, activeLevelIndex);
                if (layer == null)
                    throw new Exception("No layer associated with Territory Design solution level!");
                var activeLevel = _activeSolution.Levels[activeLevelIndex];
                chartFields = _activeSolution.GetLevelChartFields(activeLevel, out keyField, out labelField);
            });

            // A null field array means the level has no chart variables; the user sees an error
            // box and nothing is created.
            if (chartFields == null)
            {
                Internal.Framework.DialogManager.ShowMessageBox(LocalResources.Resources.TDChartNoVariablesMessage,
                       LocalResources.Resources.TDExtensionName,
                       MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            var seriesType = ChartUtils.GetSeriesTypeName(SeriesType.Bar);
            // The chart name is built from the layer name and the first field's alias. The same
            // name is used to find an existing chart and to match an open pane, so changing the
            // format breaks reuse.
            var chartName = string.Format(LocalResources.Resources.TDChartNameFormat, layer.Name, chartFields[0].alias);
            string layerURI = layer.URI;
            Chart chart = new Chart(layerURI, chartName);

            // Takes the first chart on the layer whose name matches exactly; a null result from
            // the lookup also counts as not found.
            CIMChart cimChart = (await ChartUtils.GetChartsAsync(layer))?.FirstOrDefault(c => c.Name == chartName);
            if (cimChart == null)
            {
                // FindModule loads the charts module if it is not yet loaded, so its service can
                // be found on the next line.
                FrameworkApplication.FindModule("esri_charts");
                if (ServiceManager.Find<Internal.DesktopService.IChartsModuleService>() is Internal.DesktopService.IChartsModuleService service)
                {
                    var cservice = service.GetChartsService(Core.Project.Current.GetID(), layerURI, chartName);
                    await QueuedTask.Run(() =>
                    {
                        cservice?.CreateChart(seriesType);
                    });
                }
                // Order matters: read the new chart's CIM definition, edit it, write it back,
                // clear the data-changed flag, then commit.
                cimChart = await chart.getCIMChartAsync();
                SetupChart(ref cimChart, layer.Name, labelField, chartFields[0]);
                await chart.updateCIMChart(cimChart, false);
                await chart.setDataChanged(false);
                await chart.CommitAsync(true);
            }
            else
            {
                // An existing chart with no series types ends the method without opening a pane.
                var chartTypes = await chart.getSeriesTypesAsync();
                if (chartTypes == null || chartTypes.Length == 0)
                    return;
            }

            // create the chart pane
            CreateChartViewPane(layer, chartName, seriesType);
        }

        // Add the chart view pane
        private static void CreateChartViewPane(MapMember layer, string chartName, string seriesType)
        {
            // Reuses the first open chart pane bound to this layer URI and chart name, so repeated
            // clicks activate one pane instead of stacking duplicates.
            ChartPaneViewModel chartPane = null;
            // look for existing chart pane for given layer and named chart
            foreach (var p in FrameworkApplication.Panes)
            {
                if (p is ChartPaneViewModel cp && cp.ChartParentLayer == layer.URI && cp.ChartName == chartName)
                {
                    chartPane = cp;
                    break;
                }
            }
            // If one doesn't exist, create one
            if (chartPane == null)
                chartPane = ChartPaneViewModel.CreatePane(layer, chartName, seriesType, true);

            // The null-conditional calls skip activation or dirtying when pane creation returns
            // null or no project is open.
            chartPane?.Activate();
            Core.Project.Current?.SetDirty(true);
        }

        /// <summary>
        /// Edits only the first series, so the chart must already have at least one series; the
        /// title is fixed and automatic titling is turned off so it is not replaced.
        /// </summary>
        private static void SetupChart(ref CIMChart cimChart, string layerName, string keyField, TDFieldInfo chartField)
        {
            cimChart.GeneralProperties.Title = string.Format(LocalResources.Resources.TDChartTitleFormat, layerName, chartField.alias);
            cimChart.GeneralProperties.UseAutomaticTitle = false;

            // Set the charts series properties      
            cimChart.Series[0].Name = chartField.alias;
            // The series plots the key field against the variable field and is ordered by the key
            // field alone.
            cimChart.Series[0].Fields = new string[2] { keyField, chartField.name };
            cimChart.Series[0].OrderFields = new string[1] { keyField };
            // A new int array of length one holds a single zero sort type for the single order
            // field.
            cimChart.Series[0].OrderFieldsSortTypes = new int[1];
            cimChart.Series[0].Visible = true;
            cimChart.Series[0].ColorType = ChartColorType.SingleColor;
        }
    }

}
