/*
 * Adds browsed images to a project through the base class's batch processing. The constructor
 * stores the source imagery coordinate system first, and ProcessAsync then runs the batch work on
 * the UI thread with status shown but no progress bar updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Options.Model;

namespace ArcGIS.Desktop.Drone2Map.Image
{
    class AddImagesProcessor : AddProjectImagesBase
    {
        internal AddImagesProcessor(CoordinateSystemParameters spatialReference) : base()
        {
            SourceImageryCoordinateSystemInfo = spatialReference;
        }

        public Task<List<ProjectImageInfo>> ProcessAsync(IEnumerable<ImageInfo> images, bool creatingNewProject)
        {
            return Drone2MapModule.RunOnUIThread(async () =>
            {
                return await ProcessBrowsedImagesAsync(images, creatingNewProject, showStatus:true, updateProgressBar:false, updateStatusBeforeFirstBatch:true);
            });
        }
    }
}
