using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// The control point work of a workspace engine (linking, syncing and estimating control).
    /// </summary>
    internal abstract partial class ControlPointService
    {
        /// <summary>
        /// Writes the accuracies to the features of the control points in the feature class.
        /// </summary>
        internal abstract Task UpdateGcpFeaturesControlAccuracyAsync(string fcPath, IList<SpatialControlPoint> gcps, double xyAccuracy, double zAccuracy);

        /// <summary>
        /// Writes the control types of the control points to their features in the feature class.
        /// </summary>
        internal abstract Task UpdateGcpFeaturesControlTypeAsync(string fcPath, IList<SpatialControlPoint> gcps);

        /// <summary>
        /// The current project's spatial control points whose features are selected on the map.
        /// </summary>
        internal abstract Task<IList<SpatialControlPoint>> GetSelectedSpatialControlPointsAsync();

        /// <summary>
        /// True when the ground control point has a control photo of the photo's file name already
        /// (photos are copied into the point's own folder under their file names).
        /// </summary>
        internal virtual bool ControlPhotoExistsForControPoint(string photoPath, GroundControlPoint gcp)
        {
            string fileName = Path.GetFileName(photoPath);
            return gcp?.ImageSwatches?.Any(x => string.Equals(Path.GetFileName(x), fileName, StringComparison.OrdinalIgnoreCase)) == true;
        }

        /// <summary>
        /// The swatch control that shows the photos of the selected ground control point; null while
        /// none is shown.
        /// </summary>
        internal GcpSwatchControlViewModel SwatchControlViewModel { get; set; }

        /// <summary>
        /// Lets the user pick a photo of the ground control point; it is copied into the point's own
        /// folder under the project's control swatches folder, added to the point and the ground
        /// control saved. A photo the point has already is not added again.
        /// </summary>
        internal virtual void ShowAddControlPhotoWindow(IOMDroneProject project, GroundControlPoint gcp)
        {
            if (project == null || gcp == null)
                return;
            var browseDialog = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_browseFiles")
            {
                Title = Properties.Strings.BrowseToControlPhoto,
                IsSaveMode = false,
                IsMultipleSelect = false
            };
            ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browseDialog);
            var photoPath = browseDialog.SelectedItems?.FirstOrDefault()?.Path;
            if (string.IsNullOrWhiteSpace(photoPath) || !File.Exists(photoPath) || ControlPhotoExistsForControPoint(photoPath, gcp))
                return;
            try
            {
                var targetDirectory = Path.Combine(project.GcpSwatchesFolder, gcp.Id);
                Directory.CreateDirectory(targetDirectory);
                var targetPath = Path.Combine(targetDirectory, Path.GetFileName(photoPath));
                File.Copy(photoPath, targetPath, true);
                gcp.AddImageSwatch(targetPath);
                project.SaveGroundControl();
            }
            catch (Exception ex)
            {
                Logging.Drone2MapLogger.Error(ex, nameof(ControlPointService), nameof(ShowAddControlPhotoWindow));
            }
        }

        /// <summary>
        /// Shows in the swatch control the photos of the ground control point selected on the map:
        /// the photo shown stays while the point still has it, else its first photo. Errors are
        /// logged; nothing is shown without a swatch control.
        /// </summary>
        internal async Task TrySyncControlSwatch()
        {
            var swatchControl = SwatchControlViewModel;
            if (swatchControl == null)
                return;
            try
            {
                var gcp = (await GetSelectedSpatialControlPointsAsync())?.OfType<GroundControlPoint>().FirstOrDefault();
                var swatch = gcp?.ImageSwatches?.Contains(swatchControl.CurrentControlSwatch) == true
                    ? swatchControl.CurrentControlSwatch : gcp?.ImageSwatches?.FirstOrDefault();
                swatchControl.IsShowGcpSwatch = !string.IsNullOrWhiteSpace(swatch);
                swatchControl.SetControlSwatch(gcp, swatch);
            }
            catch (Exception ex)
            {
                Logging.Drone2MapLogger.Error(ex, nameof(ControlPointService), nameof(TrySyncControlSwatch));
            }
        }
    }
}
