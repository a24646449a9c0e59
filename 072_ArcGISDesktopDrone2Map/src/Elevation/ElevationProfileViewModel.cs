using ArcGIS.Desktop.Charts;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Elevation
{
    /// <summary>
    /// The elevation profile dock pane (Constants.c_ElevationProfileDockPane): the chart of the
    /// current project's elevation profile layer.
    /// </summary>
    internal class ElevationProfileViewModel : DockPane
    {
        private Chart _chart;

        public Chart Chart
        {
            get { return _chart; }
            private set { SetProperty(ref _chart, value, () => Chart); }
        }

        /// <summary>
        /// Takes the chart of the project's elevation profile layer again; null without the layer
        /// or its chart.
        /// </summary>
        internal async Task RefreshAsync()
        {
            var layer = Drone2MapModule.Instance.D2MService?.CurrentD2MProject is MapSupportDroneProject msdp ? await msdp.GetElevationProfileMapLayerAsync() : null;
            Chart = ProfileChartUtils.Instance.GetChart(layer);
        }
    }
}
