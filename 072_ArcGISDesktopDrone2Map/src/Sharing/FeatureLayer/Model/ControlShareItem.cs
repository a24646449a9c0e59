using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.FeatureLayer.Model
{
    /// <summary>
    /// The project's control points shared as a hosted feature layer; it carries the project they
    /// belong to.
    /// </summary>
    internal class ControlShareItem : FeatureServiceShareItem, IProjectAwareShareItem
    {
        internal ControlShareItem(ControlOutput output, IDroneProject project) : base(output)
        {
            Project = project;
        }

        public IDroneProject Project { get; }
    }
}
