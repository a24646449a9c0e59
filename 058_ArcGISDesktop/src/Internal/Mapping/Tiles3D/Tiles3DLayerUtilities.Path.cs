namespace ArcGIS.Desktop.Internal.Mapping.Tiles3D
{
	public static partial class Tiles3DLayerUtilities
	{
		/// <summary>Whether a path (not a service) backs a 3D tiles layer, as an item's catalog path is checked.</summary>
		public static bool Is3DTilesDataSource(string uri) => Is3DTilesDataSource(uri, AddDataServiceType.None);
	}
}
