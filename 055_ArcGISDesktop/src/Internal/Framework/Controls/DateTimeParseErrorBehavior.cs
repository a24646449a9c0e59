namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	/// <summary>
	/// Enumeration determine the behavior applied in a DateTimeUpDown component when
	/// the user enters an error while editing the number part of the component.
	/// </summary>
	public enum DateTimeParseErrorBehavior
	{
		/// <summary>
		/// Leave the value in the DateTimeUpDown component.
		/// </summary>
		None,
		/// <summary>
		/// Sets the value to null.
		/// </summary>
		SetToNull,
		/// <summary>
		/// Restores the former valid value.
		/// </summary>
		RestoreFormerValue
	}
}
