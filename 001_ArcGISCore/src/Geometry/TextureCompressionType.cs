
namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// Texture compression type used in ExportTextureBuffer.
  /// </summary>
  [GISEnum]
	public enum TextureCompressionType
	{
		/// <summary>
		/// No compression.
		/// </summary>
		CompressionNone = 0,

		/// <summary>
		/// JPEG compression.
		/// </summary>
		CompressionJPEG,
	};
}
