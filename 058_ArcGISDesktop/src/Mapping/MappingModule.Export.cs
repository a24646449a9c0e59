using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
    internal sealed partial class MappingModule
    {
        /// <summary>
        /// The export pane's map export in the run mode it picked: 0 in the background on a clone of the project (as
        /// <see cref="ExportMap(ExportFormat, IExportEventsCallback)"/>), 1 in the foreground on the project itself.
        /// </summary>
        public Task ExportMap(ExportFormat exportFormat, int runMode, IExportEventsCallback exportEventsCallback)
        {
            var mapView = _activeMapView;
            if (runMode != 1 || mapView?.Map == null)
                return ExportMapViewAsync(exportFormat, exportEventsCallback);
            return QueuedTask.Run(() => ExportMapView(Project.Current.GetID(), mapView, exportFormat, exportEventsCallback));
        }
    }
}
