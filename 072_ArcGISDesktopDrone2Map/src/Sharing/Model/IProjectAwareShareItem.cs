/*
 * Share item that exposes, read-only, the drone project it belongs to.
 */
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    internal interface IProjectAwareShareItem
    {
        IDroneProject Project { get;  }
    }
}
