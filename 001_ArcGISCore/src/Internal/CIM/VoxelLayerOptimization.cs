/*
 * Visualization and Size take 0 and 1; Performance and Quality are set explicitly.
 */
namespace ArcGIS.Core.Internal.CIM
{
	public enum VoxelLayerOptimization
	{
		Visualization,
		Size,
		Performance = 3182,
		Quality = 3183
	}
}
