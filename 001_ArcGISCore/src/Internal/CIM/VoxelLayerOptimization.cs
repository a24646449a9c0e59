namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Member order sets the underlying values. Visualization is value zero.
	/// </summary>
	public enum VoxelLayerOptimization
	{
		Visualization,
		Size
	}
}
