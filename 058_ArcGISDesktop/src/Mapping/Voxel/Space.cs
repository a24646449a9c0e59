namespace ArcGIS.Desktop.Mapping.Voxel
{
	/// <summary>
	/// Defines which space the snapshot should be captured in.
	/// </summary>
    internal enum Space
	{
		/// <summary>
		/// Voxel space.
		/// </summary>
		Voxel = 0,
		
		/// <summary>
		/// Layer space.
		/// </summary>
		Layer = 1
	}
}
