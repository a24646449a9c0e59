namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>How a <see cref="PopupButton"/> shows its button and popup parts.</summary>
	public enum PopupButtonDisplayMode
	{
		/// <summary>One part: a click opens the popup.</summary>
		Merged,
		/// <summary>Two parts: the content area clicks, the indicator area opens the popup.</summary>
		Split,
		/// <summary>A plain button without a popup.</summary>
		ButtonOnly,
		/// <summary>Only the popup: a click opens it and raises no click.</summary>
		PopupOnly,
	}
}
