/*
 * Four precision levels, valued 0 to 3 in declaration order.
 */
namespace ArcGIS.Core.Internal.CIM
{
	public enum VoxelVariablePrecision
	{
		InputData,
		Low,
		Medium,
		High
	}
}
