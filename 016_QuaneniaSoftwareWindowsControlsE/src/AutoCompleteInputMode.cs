namespace QuaneniaSoftware.Windows.Controls.Editors
{
	/// <summary>When an <see cref="AutoCompleteBox"/> offers its items.</summary>
	public enum AutoCompleteInputMode
	{
		/// <summary>The drop-down lists the items that hold the typed text, once text is typed.</summary>
		Filter,

		/// <summary>The drop-down also lists every item while no text is typed, and the first one is chosen.</summary>
		Suggest,
	}
}
