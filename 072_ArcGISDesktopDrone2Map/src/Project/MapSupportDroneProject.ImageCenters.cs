using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;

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
        /// The image centers take every image's position and status anew, their layers are made again
        /// and the flight data's renewal is told.
        /// </summary>
        public async Task RecreateFlightLinesAndImageCentersAsync()
        {
            if (ProjectOutputs?.FirstOrDefault(x => x is ImageCentersOutput) is ImageCentersOutput imageCenters && ProjectImages != null)
                await imageCenters.UpdateImagesAsync(this, ProjectImages.ToList(), true);
            await RecreateImageCentersLayersAsync();
            FlightDataRecreatedEvent.Publish(this);
        }
    }
}
