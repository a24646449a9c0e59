/*
 * Gathers the inputs for creating a project: coordinate systems, control points, images, template,
 * product and raster-type configuration. Setting ProjectLocation or ProjectName recomputes
 * FullProjectPath. The path resolves to the chosen location, else the saved NewProjectFolder
 * setting, else the default location, and the folder is created if it is missing. Valid checks
 * only that there is at least one image and a non-blank name.
 */
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;
using ArcGIS.Desktop.Drone2Map.Project.Templates;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Settings = ArcGIS.Desktop.Drone2Map.Properties.Settings;

namespace ArcGIS.Desktop.Drone2Map.Project.NewProject
{
    internal class CreateDrone2MapProjectParameters
    {
        private string _projectName = string.Empty;

        public CoordinateSystemParameters ProjectCoordinateSystemInfo { get; set; }

        public CoordinateSystemParameters SourceImageryCoordinateSystemInfo { get; set; }
        public GcpImportResponse ControlPoints { get; set; }

        /// <summary>
        /// Every assignment re-runs path resolution, even to the same value, and that can create
        /// folders and save settings.
        /// </summary>
        public string ProjectLocation
        {
            get => _projectLocation;
            set
            {
                _projectLocation = value;
                UpdateFullProjectPath();
            }
        }

        public string ProjectName
        {
            get => _projectName;
            set
            {
                _projectName = value;
                UpdateFullProjectPath();
            }
        }

        /// <summary>
        /// Starts as an empty list rather than null, so Valid returns false until images are
        /// assigned.
        /// </summary>
        public IEnumerable<ProjectImageInfo> ProjectImages = Enumerable.ToList(Enumerable.Empty<ProjectImageInfo>());
        public Drone2MapTemplate Template { get; set; }
        private string _projectLocation = string.Empty;
        public bool IsCreateProProject = true;
        public string Product { get; set; }

        public DroneProjectRasterTypeConfiguration DroneProjectRasterTypeConfiguration { get; set; }

        public string FullProjectPath { get; set; } = string.Empty;

        /// <summary>
        /// FullProjectPath receives only the resolved folder; the name is not appended. It is empty
        /// when the name is blank or the folder cannot be created. Example: name "Site" with a
        /// blank location and a blank saved setting gives DefaultProjectLocation, which is also
        /// saved as NewProjectFolder.
        /// </summary>
        private void UpdateFullProjectPath()
        {
            if (string.IsNullOrWhiteSpace(ProjectName))
            {

                FullProjectPath = string.Empty;
                return;
            }

            var projectPath = string.IsNullOrWhiteSpace(_projectLocation) ? Settings.Default.NewProjectFolder : _projectLocation;

            if (string.IsNullOrWhiteSpace(projectPath))
            {
                projectPath = Drone2MapSettings.DefaultProjectLocation;
                Settings.Default.NewProjectFolder = projectPath;
                Settings.Default.Save();
            }

            if (!Directory.Exists(projectPath))
            {
                try
                {
                    Directory.CreateDirectory(projectPath);
                }
                catch
                {
                    // Any failure to create the folder leaves the path empty instead of throwing
                    // out of a property setter.
                    FullProjectPath = string.Empty;
                    return;
                }
            }

            FullProjectPath = projectPath;
        
        }

        public bool Valid()
        {
            // The null-conditional guards a null list, and the comparison with true makes null
            // count as invalid.
            return ProjectImages?.Any() == true && !string.IsNullOrWhiteSpace(ProjectName);
        }
    }
}
