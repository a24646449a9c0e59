/*
 * Move, Resize and Rotate have the distinct bit values 1, 2 and 4.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
    internal enum GeorefPrepareToolType
    {
        Move = 1, Resize = 2, Rotate = 4
    }
}
