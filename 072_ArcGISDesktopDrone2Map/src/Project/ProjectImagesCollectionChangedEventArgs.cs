using System;

namespace ArcGIS.Desktop.Drone2Map.Project
{
    /// <summary>
    /// Sent when images were added to or removed from a project's image list (after it is sorted).
    /// </summary>
    internal class ProjectImagesCollectionChangedEventArgs : EventArgs
    {
    }
}
