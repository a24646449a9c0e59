/*
 * Two filter modes: Exclude is 0 and Include is 1.
 */
namespace ArcGIS.Core.Internal.CIM
{
	public enum VoxelValueFilterMode
	{
		Exclude,
		Include
	}
}
