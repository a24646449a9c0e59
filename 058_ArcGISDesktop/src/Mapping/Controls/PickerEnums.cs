namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// Picker view options. Defines how the Picker lists symbols and styles.
	/// </summary>
	public enum PickerViewOption
	{
		/// <summary>
		/// Displays symbols and style items as icons (default).
		/// </summary>
		Icons,
		/// <summary>
		/// Displays items as a text list. 
		/// </summary>
		List,
		/// <summary>
		/// Displays only the specified symbol lists as icons.
		/// </summary>
		Compact
	}

	/// <summary>
	/// Picker grouping options. Defines how items are grouped in the Picker.
	/// </summary>
	public enum PickerGroupOption
	{
		/// <summary>
		/// No grouping.
		/// </summary>
		None,
		/// <summary>
		/// Group by style.
		/// </summary>
		Style,
		/// <summary>
		/// Group by category.
		/// </summary>
		Category
	}

	/// <summary>
	/// Picker sort options. Specifies how style items are sorted in the Picker.
	/// </summary>
	public enum PickerSortOption
	{
		/// <summary>
		/// No sorting.
		/// </summary>
		None,
		/// <summary>
		/// Sort by ID.
		/// </summary>
		ID,
		/// <summary>
		/// Sort by name.
		/// </summary>
		Name
	}
}
