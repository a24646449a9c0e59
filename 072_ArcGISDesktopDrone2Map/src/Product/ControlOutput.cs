using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// The project's control points as a feature class of the project data geodatabase; each
    /// engine clears its ground control from it in its own way.
    /// </summary>
    internal abstract class ControlOutput : ProjectDataVectorOutput<MapPoint>
    {
        protected ControlOutput() : base()
        {
            Label = OutputProductNames.Control;
            Type = ProjectProductTypeEnum.Gcp;
        }

        /// <summary>
        /// Removes the ground control features from the output's feature class.
        /// </summary>
        public abstract Task ClearGroundControlInFeatureClassAsync();
    }
}
