namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Specifies image compressions applied to a BMP file.
	/// </summary>
	public enum BMPImageCompression
	{
		/// <summary>
		/// Uncompressed.
		/// </summary>
		None,
		/// <summary>
		/// Run-length encoding.
		/// </summary>
		RLE,
	}
}
