using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Camera
{
    internal partial class CameraUtils
    {
        /// <summary>
        /// After the camera model is computed: the project file is saved with its cameras and the
        /// cameras are handed to those that show them.
        /// </summary>
        public void SynchronizeProjectCameraParameters(IDroneProject project)
        {
            if (project?.CameraParameters == null)
                return;
            project.SaveProjectFile();
            Drone2MapCameraPropertiesSyncedEvent.Publish(project.CameraParameters);
        }
    }
}
