namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Annotation placement mode
	/// </summary>
	public enum AnnotationPlacementMode
	{
		/// <summary>
		/// The annotation will be placed as per the cursor position.
		/// </summary>
		SideCursor = 0,
		/// <summary>
		/// The annotation placed with its string to the left of the line.
		/// </summary>
		Left = 1,
		/// <summary>
		/// The annotation placed with its string to the right of the line.
		/// </summary>
		Right = 2,
		/// <summary>
		/// the annotation will be placed on the line.
		/// </summary>
		OnLine = 3
	}
}
