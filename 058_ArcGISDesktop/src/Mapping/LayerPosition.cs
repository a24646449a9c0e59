namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Position at which a layer is added.
	/// </summary>
	public enum LayerPosition
	{
		/// <summary>
		/// AutoArrange is first, so it is the default value.
		/// </summary>
		AutoArrange,
		AddToTop,
		AddToBottom
	};
}
