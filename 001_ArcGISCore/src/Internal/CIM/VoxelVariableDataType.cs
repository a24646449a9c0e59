/*
 * Two variable data types: Continuous is 0 and Discrete is 1.
 */
namespace ArcGIS.Core.Internal.CIM
{
	public enum VoxelVariableDataType
	{
		Continuous,
		Discrete
	}
}
