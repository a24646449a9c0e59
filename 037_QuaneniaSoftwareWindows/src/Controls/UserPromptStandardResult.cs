namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// Specifies the standard result of a user prompt, one for each standard button.
	/// </summary>
	public enum UserPromptStandardResult
	{
		/// <summary>No result, as when the prompt was closed without a response.</summary>
		None,
		/// <summary>The OK button.</summary>
		OK,
		/// <summary>The Cancel button.</summary>
		Cancel,
		/// <summary>The Yes button.</summary>
		Yes,
		/// <summary>The No button.</summary>
		No,
		/// <summary>The Abort button.</summary>
		Abort,
		/// <summary>The Retry button.</summary>
		Retry,
		/// <summary>The Ignore button.</summary>
		Ignore,
		/// <summary>The Close button.</summary>
		Close,
		/// <summary>The Help button.</summary>
		Help,
		/// <summary>A button that is not one of the standard buttons.</summary>
		CustomButton,
	}
}
