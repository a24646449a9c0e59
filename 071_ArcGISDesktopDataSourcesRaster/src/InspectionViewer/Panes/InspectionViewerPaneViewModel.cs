using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Common;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Panes
{
    /// <summary>
    /// The inspection viewer, whose pane no file holds, in its plainest form: a pane whose image viewer map shows the
    /// image the viewer's controller names as current; the inspection sketches are drawn over the active view.
    /// </summary>
    internal class InspectionViewerPaneViewModel : Pane
    {
        internal const string PaneID = "esri_datasourcesraster_inspectionViewerPane";

        public InspectionViewerPaneViewModel()
        {
            Caption = InspectionViewerResources.Inspection;
            MapViewModel.Controller = new ViewerController(this);
        }

        public ImageViewerMapViewModel MapViewModel { get; } = new ImageViewerMapViewModel();

        /// <summary>Shows the current image (a raster file) in the pane's map; nothing while no image is current or the map is not shown.</summary>
        internal Task ShowCurrentImageAsync()
        {
            var path = InspectionViewerMapPaneController.Instance.CurrentInspectionViewerImage?.Path;
            var view = MapViewModel.Controller?.ImageView;
            if (string.IsNullOrEmpty(path) || view == null)
                return Task.CompletedTask;
            var connection = new CIMStandardDataConnection
            {
                WorkspaceFactory = WorkspaceFactory.Raster,
                WorkspaceConnectionString = "DATABASE=" + Path.GetDirectoryName(path),
                Dataset = Path.GetFileName(path),
                DatasetType = esriDatasetType.esriDTRasterDataset
            };
            return view.SetContentAsync(MapControlContentFactoryInternal.Create(new[] { connection }, null));
        }

        /// <summary>Shows the current image as soon as the pane's map control is handed over.</summary>
        private sealed class ViewerController : ImageViewerController
        {
            private readonly InspectionViewerPaneViewModel _pane;

            internal ViewerController(InspectionViewerPaneViewModel pane) => _pane = pane;

            internal override Task CustomizeInspectionMapControlAsync(MapControl control) => _pane.ShowCurrentImageAsync();
        }
    }
}
