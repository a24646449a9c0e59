/*
 * Base for clipped DEM outputs that can feed tile packages; layer order defaults to 1 and pyramids
 * use LZ77 compression for any project.
 */
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product;

internal abstract class ClippedDEMOutput : ClippedRasterOutput, ITilePackageSource
{
	public abstract int TilePackagePriority { get; }

	internal ClippedDEMOutput()
	{
		LayerOrderDefault = 1;
	}
	public override string GetPyramidCompression(IDroneProject droneProject)
	{
		return "LZ77";
	}
}
