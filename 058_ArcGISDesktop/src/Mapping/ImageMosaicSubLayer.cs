using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
#nullable enable
	/// <summary>
	/// This class wraps the Raster Sublayer.
	/// </summary>
	/// <since>DN 2.6</since>
	public sealed class ImageMosaicSubLayer : ImageServiceLayer
	{
		/// <summary>
		/// Internal, so sub-layers cannot be created outside this assembly.
		/// </summary>
		internal ImageMosaicSubLayer()
		{
		}

		/// <summary>
		/// Returns false, since the ImageMosaicSubLayer does not support selection.
		/// </summary>
		/// <since>DN 3.7</since>
		public override bool SupportsSelection => false;
	}
}
