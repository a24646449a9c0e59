using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Singleton helper for the profiles gallery: the project's profile products and layers, and
    /// the charts of those layers.
    /// </summary>
    internal class ProfileChartUtils
    {
        internal static ProfileChartUtils Instance => _instance.Value;

        /// <summary>
        /// Elevation profiles need an elevation product (DSM or DTM); spectral profiles a spectral
        /// profile chart source (an orthomosaic).
        /// </summary>
        public Task<bool> ProductsExist(ProfileTypeEnum type)
        {
            var outputs = Drone2MapModule.Instance.D2MService?.CurrentD2MProject?.ProjectOutputs;
            if (outputs == null)
                return Task.FromResult(false);
            return Task.FromResult(type == ProfileTypeEnum.Elevation ? outputs.Any(o => o is DemOutput) : outputs.Any(o => o is ISpectralProfileChartSource));
        }

        /// <summary>
        /// The current project's spectral profile layer, selected in the contents so that the
        /// charts' spectral profile command creates its chart on it.
        /// </summary>
        public Task<Layer> GetSpectralLayerAsync() => SelectLayerAsync(Drone2MapModule.Instance.D2MService?.CurrentD2MProject, ProfileTypeEnum.Spectral);

        /// <summary>
        /// The project's layer for the profile type, selected in the active map view: the elevation
        /// profile layer, or the layer of the spectral source with the lowest priority number that
        /// is on the map. Null when there is none.
        /// </summary>
        public async Task<Layer> SelectLayerAsync(IDroneProject project, ProfileTypeEnum type)
        {
            if (!(project is MapSupportDroneProject msdp))
                return null;

            Layer layer = null;
            if (type == ProfileTypeEnum.Elevation)
            {
                layer = await msdp.GetElevationProfileMapLayerAsync();
            }
            else
            {
                var sources = msdp.ProjectOutputs.OfType<ISpectralProfileChartSource>().OrderBy(s => s.SpectralProfileSourcePriority).OfType<IProjectOutput>();
                foreach (var source in sources)
                {
                    layer = await msdp.GetLayerForOutputAsync(ProjectView.View2D, source);
                    if (layer != null)
                        break;
                }
            }

            if (layer != null)
                MapView.Active?.SelectLayers(new[] { layer });
            return layer;
        }

        public Chart GetChart(Layer layer) => layer == null ? null : GetChart(layer.URI);

        /// <summary>
        /// The layer's first chart among the charts the charts module holds for it; null without one.
        /// </summary>
        public Chart GetChart(string layerURI)
        {
            var cimChart = ChartsModule.GetModule().FindCachedCIMCharts(layerURI)?.FirstOrDefault();
            return cimChart == null ? null : new Chart(layerURI, cimChart.Name);
        }

        public bool ChartExistsAsync(Layer layer) => GetChart(layer) != null;

        /// <summary>
        /// Creates a chart of the series type on the layer, without the chart properties pane.
        /// </summary>
        public Task CreateNewProfileChartAsync(IDroneProject project, Layer layer, SeriesType seriesType)
        {
            if (project == null || layer == null)
                return Task.CompletedTask;
            return Charts.Commands.NewChart(layer.URI, ChartUtils.GetSeriesTypeName(seriesType), null, false);
        }

        /// <summary>
        /// Opens the given chart, or the layer's chart when none is given, into a chart view.
        /// </summary>
        public async Task OpenChartAsync(Layer layer, Chart chart = null)
        {
            chart = chart ?? GetChart(layer);
            if (chart != null)
                await Charts.Commands.OpenChart(chart, false);
        }

        public void ActivateChartPane(Layer layer)
        {
            var pane = FrameworkApplication.Panes.OfType<ChartPaneViewModel>().FirstOrDefault(p => p.ChartParentLayer == layer?.URI);
            pane?.Activate();
        }

        public void ActivateDockPane(string id)
        {
            FrameworkApplication.DockPaneManager.Find(id)?.Activate();
        }

        /// <summary>
        /// Applies the default predefined chart theme (a dark one under the dark application theme)
        /// to the chart and commits it.
        /// </summary>
        public async Task ApplyDefaultChartThemeAsync(Chart chart)
        {
            if (chart == null)
                return;
            var themes = (await ChartUtils.GetThemeItemCollectionAsync()).Where(t => t.Group == Charts.LocalResources.ChartPaneRes.PredefinedGallery).ToList();
            bool dark = FrameworkApplication.ApplicationTheme == ApplicationTheme.Dark;
            var theme = themes.FirstOrDefault(t => (t.FormatType?.ThemeName?.Contains("Dark") ?? false) == dark) ?? themes.FirstOrDefault();
            CIMChart cimChart = await chart.getCIMChartAsync();
            if (theme == null || cimChart == null)
                return;

            string styleXml = await QueuedTask.Run(() => XmlUtil.SerializeObject(theme.FormatType));
            await ChartUtils.ApplyFormatStyle(cimChart, FormatElementType.enumElementType_Theme, FormatStyleType.enumStyleType_All, styleXml);
            await chart.updateCIMChart(cimChart);
            await chart.CommitAsync();
        }

        private static readonly Lazy<ProfileChartUtils> _instance = new Lazy<ProfileChartUtils>(() => new ProfileChartUtils());
    }
}
