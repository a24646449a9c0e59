namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>
	/// Properties of the raster that a raster layer reads its pixels from, as the layer reports them.
	/// </summary>
	public class RasterProperties
	{
		/// <summary>
		/// Whether the source raster carries raster function templates.
		/// </summary>
		public bool HasFunctionTemplates { get; set; }
	}
}
