namespace QuaneniaSoftware.Windows.Controls;

/// <summary>
/// Provides event args for user prompt response changes.
/// </summary>
public class UserPromptResponseEventArgs : CancelRoutedEventArgs
{
	/// <summary>
	/// Gets or sets the result response.
	/// </summary>
	/// <value>The result response.</value>
	public object? Response { get; set; }
}
