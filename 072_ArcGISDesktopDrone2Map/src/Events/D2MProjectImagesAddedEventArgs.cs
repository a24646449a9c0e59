/*
 * Carries a drone project and the list of images just added to it as event data; both values are
 * set once in the constructor and are read-only to outside code.
 */
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Events
{
  internal sealed class D2MProjectImagesAddedEventArgs : EventArgs
  {
    public IDroneProject DroneProject { get; private set; }
    public IList<ProjectImageInfo> AddedImages { get; private set; }

    public D2MProjectImagesAddedEventArgs(IDroneProject droneProject, IList<ProjectImageInfo> addedImages)
    {
      DroneProject = droneProject;
      AddedImages = addedImages;
    }
  }
}
