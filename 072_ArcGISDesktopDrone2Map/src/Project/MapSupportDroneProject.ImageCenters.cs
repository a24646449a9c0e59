using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.Interops;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    internal abstract partial class MapSupportDroneProject
    {
        /// <summary>
        /// The 2D map's layer of the project's image centers; null when the project or its map has none.
        /// </summary>
        public Task<ArcGIS.Desktop.Mapping.Layer> GetImageCentersMapLayerAsync() =>
            GetLayerForOutputAsync(ProjectView.View2D, ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ImageCenters));

        /// <summary>
        /// The 3D scene's layer of the project's image centers; null when the project or its scene has none.
        /// </summary>
        public Task<ArcGIS.Desktop.Mapping.Layer> GetImageCentersSceneLayerAsync() =>
            GetLayerForOutputAsync(ProjectView.View3D, ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ImageCenters));

        /// <summary>
        /// Sets the source images' coordinate system; when it changed and allowRecreateFlightData is
        /// set, the image centers and flight lines are made again in it.
        /// </summary>
        public override async Task<bool> SetSourceImageCoordinateSystemAsync(SpatialReference sr = null, bool allowRecreateFlightData = true)
        {
            var changed = await base.SetSourceImageCoordinateSystemAsync(sr, allowRecreateFlightData);
            if (changed && allowRecreateFlightData)
                await RecreateFlightLinesAndImageCentersAsync();
            return changed;
        }

        /// <summary>
        /// The engine makes the image centers and flight lines anew from the project's images (in the
        /// source images' coordinate system), each image's status is written to its point, their
        /// layers are made again and the flight data's renewal is told.
        /// </summary>
        public async Task RecreateFlightLinesAndImageCentersAsync()
        {
            var imageCenters = ProjectOutputs?.FirstOrDefault(x => x is ImageCentersOutput) as ImageCentersOutput;
            var flightLines = ProjectOutputs?.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.FlightLines);
            if (imageCenters == null && flightLines == null)
                return;
            var images = ProjectImages?.ToList() ?? new System.Collections.Generic.List<Image.Model.ProjectImageInfo>();
            await QueuedTask.Run(() => Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateFlightFeatures(new FlightFeatureParameters
            {
                ProjectDataGdbPath = ProjectDataGdbPath,
                ImageCentersFCName = Path.GetFileName(imageCenters?.OutputPath) ?? string.Empty,
                FlightLinesFCName = Path.GetFileName(flightLines?.OutputPath) ?? string.Empty,
                SourceImageSpatialReferenceXML = SourceImageSpatialReference?.ToXml() ?? string.Empty,
                FieldProperties = CreateFlightFeatureFieldProperties(),
                Images = images.OfType<OMDroneProjectImage>().Select(x => (INewProjectImageInterop)new NewProjectImageInterop(x)).ToArray()
            }));
            if (imageCenters != null)
                await imageCenters.UpdateImagesAsync(this, images, true);
            await RecreateImageCentersLayersAsync();
            FlightDataRecreatedEvent.Publish(this);
        }

        /// <summary>
        /// The fields of the image centers and flight lines, each with its alias.
        /// </summary>
        private static INativePropertySet CreateFlightFeatureFieldProperties()
        {
            var fieldProps = ArcGIS.Desktop.DataSourcesRaster.DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
            fieldProps.AddKeyValue(Constants.c_FieldNameImage, Properties.Strings.Image);
            fieldProps.AddKeyValue(Constants.c_FieldNameFile, Properties.Strings.File);
            fieldProps.AddKeyValue(Constants.c_FieldNameStatus, Properties.Strings.Status);
            fieldProps.AddKeyValue(Constants.c_FieldNameEnabled, Properties.Strings.Enabled);
            fieldProps.AddKeyValue(Constants.c_FieldNameLatitude, Properties.Strings.Latitude);
            fieldProps.AddKeyValue(Constants.c_FieldNameLongitude, Properties.Strings.Longitude);
            fieldProps.AddKeyValue(Constants.c_FieldNameAltitude, Properties.Strings.Altitude);
            fieldProps.AddKeyValue(Constants.c_FieldNameDateTaken, Properties.Strings.DateTaken);
            fieldProps.AddKeyValue(Constants.c_FieldNameFromImage, Properties.Strings.FromImage);
            fieldProps.AddKeyValue(Constants.c_FieldNameToImage, Properties.Strings.ToImage);
            return fieldProps;
        }
    }
}
