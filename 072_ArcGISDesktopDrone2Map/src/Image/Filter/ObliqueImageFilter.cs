using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;
using ArcGIS.Desktop.Drone2Map.Project;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Image.Filter
{
    /// <summary>
    /// Finds the enabled images of a project whose camera looks further from straight down than an
    /// angle (in degrees), and marks them oblique so that processing leaves them out.
    /// </summary>
    internal class ObliqueImageFilter
    {
        private readonly double _maximumAngle;
        private readonly List<ProjectImageInfo> _filteredImages = new List<ProjectImageInfo>();

        public ObliqueImageFilter(double maximumAngle)
        {
            _maximumAngle = maximumAngle;
        }

        /// <summary>
        /// The images that the last <see cref="ApplyAsync"/> found oblique.
        /// </summary>
        public IReadOnlyList<ProjectImageInfo> FilteredImages => _filteredImages;

        /// <summary>
        /// Finds the oblique images among the project's enabled images; false without a project.
        /// </summary>
        public Task<bool> ApplyAsync(IDroneProject project)
        {
            _filteredImages.Clear();
            if (project?.ProjectImages == null)
                return Task.FromResult(false);
            _filteredImages.AddRange(project.ProjectImages.Where(image => image.Status == ImageStatusEnum.Enabled
                && GetObliquenessAngle(image) is double angle && angle > _maximumAngle));
            return Task.FromResult(true);
        }

        /// <summary>
        /// Marks the images found oblique and saves the project's images when there are any.
        /// </summary>
        public void Save(IDroneProject project)
        {
            if (project == null || !_filteredImages.Any())
                return;
            foreach (var image in _filteredImages)
                image.Status = ImageStatusEnum.Oblique;
            project.SaveImageInformation();
        }

        /// <summary>
        /// The angle between the camera's axis and straight down, from the photogrammetric omega and
        /// phi where the image has them, else from the drone's pitch (-90 looks straight down); none
        /// without an orientation.
        /// </summary>
        internal static double? GetObliquenessAngle(ProjectImageInfo image)
        {
            if (image is not OMDroneProjectImage omImage)
                return null;
            if (omImage.Omega.HasValue && omImage.Phi.HasValue)
            {
                var cosine = Math.Cos(omImage.Omega.Value * Math.PI / 180.0) * Math.Cos(omImage.Phi.Value * Math.PI / 180.0);
                return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cosine))) * 180.0 / Math.PI;
            }
            if (omImage.Pitch.HasValue)
                return Math.Abs(90.0 + omImage.Pitch.Value);
            return null;
        }
    }
}
