/*
 * Carries the inputs for new-project validation: project and image spatial references and a
 * read-only image list, each a plain get/set wrapper over a private field.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Project.NewProject
{
    internal class NewProjectValidationData
    {
        private SpatialReference _projectSpatialReference;
        private SpatialReference _imageSpatialReference;

        /// <summary>
        /// The validator reads only this list; when it is null, validation returns a result with no
        /// envelope.
        /// </summary>
        private IReadOnlyList<ProjectImageInfo> _projectImages;

        internal SpatialReference ProjectSpatialReference
        {
            get => _projectSpatialReference;
            set => _projectSpatialReference = value;
        }

        internal SpatialReference ImageSpatialReference
        {
            get => _imageSpatialReference;
            set => _imageSpatialReference = value;
        }

        internal IReadOnlyList<ProjectImageInfo> ProjectImages
        {
            get => _projectImages;
            set => _projectImages = value;
        }
    }
}
