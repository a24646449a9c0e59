/*
 * Holds a renderer index and a flag marking whether it needs updating.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	internal class RendererUpdateStatus
	{
		public int RendererIndex { get; set; }

		public bool NeedUpdate { get; set; }
	}
}
