/*
 * Adapts the image centers output to OM projects and exposes it to the catalog as flight data.
 * Each image change method first rejects non-OM projects, null or empty lists and a blank
 * OutputPath, then delegates to the base class. Adding, removing or updating images also resets
 * the project to the ComputeCameraModel state. Path updates do not reset the project.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Product.OM 
{
    internal class OMImageCentersOutput : ImageCentersOutput, ICatalogable 
    {
        /// <summary>
        /// JsonIgnore keeps the catalog members out of Newtonsoft serialization; they derive from
        /// OutputName, Label and Type.
        /// </summary>
        [JsonIgnore]
        public CatalogableItemTypeEnum CatalogDatasetItemType => CatalogableItemTypeEnum.FlightData;

        [JsonIgnore] public string CatalogItemName => OutputName;

        [JsonIgnore] public string CatalogItemLabel => Label;

        [JsonIgnore]
        public int DrawOrder => CatalogDatasetUtils.Instance.GetDrawOrder(Type);

        public override Task RemoveImagesAsync(IDroneProject project, IList<ProjectImageInfo> images)
        {
            // The guard returns a completed task, so nothing is removed and no reset starts.
            if (!(project is IOMDroneProject omProject) || images == null || !images.Any() || string.IsNullOrWhiteSpace(OutputPath))
                return Task.CompletedTask;

            #pragma warning disable 4014
            // The reset is started but not awaited (CS4014 is suppressed). The base removal
            // therefore runs while the reset may still be in progress, and reset failures are not
            // observed here.
            omProject.ResetProjectToProcessingStateAsync(ProcessingResetState.ComputeCameraModel, false, false);
            #pragma warning restore 4014

            return base.RemoveImagesAsync(project, images);
        }

        public override Task<bool> UpdateImagePathsAsync(IDroneProject project, IEnumerable<KeyValuePair<string, string>> updatedImages)
        {
            // Only guards; unlike the other three methods, this one does not reset the project.
            if (!(project is IOMDroneProject p) || updatedImages == null || !updatedImages.Any() || string.IsNullOrWhiteSpace(OutputPath))
                return Task.FromResult(false);
            
            return base.UpdateImagePathsAsync(project, updatedImages);
        }

        public override async Task<bool> UpdateImagesAsync(IDroneProject project, IList<ProjectImageInfo> updatedImages, bool updateGeometry = true)
        {
            if (!(project is IOMDroneProject omProject) || updatedImages == null || !updatedImages.Any() || string.IsNullOrWhiteSpace(OutputPath))
                return false;

            // Here the reset is awaited, so it finishes before the base update starts.
            await omProject.ResetProjectToProcessingStateAsync(ProcessingResetState.ComputeCameraModel, false, false);

            return await base.UpdateImagesAsync(project, updatedImages, updateGeometry);
        }

        public override Task<int> AddImagesAsync(IDroneProject project, IList<ProjectImageInfo> images)
        {
            // The guard reports 0 added images.
            if (!(project is IOMDroneProject omProject) || images == null || !images.Any() || string.IsNullOrWhiteSpace(OutputPath))
                return Task.FromResult(0);

            #pragma warning disable 4014
            // As in RemoveImagesAsync, the reset runs unawaited alongside the base add.
            omProject.ResetProjectToProcessingStateAsync(ProcessingResetState.ComputeCameraModel, false, false);
            #pragma warning restore 4014
            return base.AddImagesAsync(project, images);
        }
    }
}
