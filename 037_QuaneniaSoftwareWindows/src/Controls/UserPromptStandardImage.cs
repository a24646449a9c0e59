namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// Specifies the standard image shown by a user prompt.
	/// </summary>
	public enum UserPromptStandardImage
	{
		/// <summary>No image.</summary>
		None,
		/// <summary>An error image.</summary>
		Error,
		/// <summary>An information image.</summary>
		Information,
		/// <summary>A question image.</summary>
		Question,
		/// <summary>A warning image.</summary>
		Warning,
	}
}
