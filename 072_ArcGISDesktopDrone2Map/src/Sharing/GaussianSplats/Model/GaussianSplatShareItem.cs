/*
 * Share item for a Gaussian splats output, built only from a GaussianSplatsOutput and passed to
 * OutputProductShareItem.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.Model;

namespace ArcGIS.Desktop.Drone2Map.Sharing.GaussianSplats.Model;

internal class GaussianSplatShareItem : OutputProductShareItem
{
    internal GaussianSplatShareItem(GaussianSplatsOutput output) : base(output)
    {

    }
}
