namespace QuaneniaSoftware.Windows.Data.Filtering {

	/// <summary>
	/// The result of filtering one item.
	/// </summary>
	public enum DataFilterResult {
		/// <summary>The item is shown.</summary>
		Included = 3140,
		/// <summary>The item is hidden together with its descendants.</summary>
		ExcludedWithDescendants = 3141,
	}

	/// <summary>
	/// The base of a filter that matches items against a string value.
	/// </summary>
	public abstract class StringFilterBase {

		/// <summary>
		/// Gets or sets the string the items are matched against.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Returns whether the item is shown.
		/// </summary>
		/// <param name="item">The item to filter.</param>
		/// <param name="context">What the filter runs in.</param>
		/// <returns>Whether the item is included.</returns>
		public abstract DataFilterResult Filter(object item, object context);
	}
}
