/*
 * Pairs a map's name with its URI as two nullable strings, without any checks.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public class MapInfo
	{
		public string? Name { get; set; }
		public string? URI { get; set; }
	}
}
