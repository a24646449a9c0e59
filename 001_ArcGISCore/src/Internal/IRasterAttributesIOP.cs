using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Core.Internal
{
}
