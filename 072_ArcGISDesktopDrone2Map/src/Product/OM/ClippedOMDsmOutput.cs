/*
 * Gives the OM workflow its own clipped DSM output type, with all behavior inherited unchanged
 * from ClippedDsmOutput.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class ClippedOMDsmOutput : ClippedDsmOutput
    {
        public ClippedOMDsmOutput()
        {
        }
    }
}
