namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// Specifies the size of a variant control.
	/// </summary>
	public enum VariantSize {

		/// <summary>The control is collapsed.</summary>
		Collapsed,

		/// <summary>The control is small.</summary>
		Small,

		/// <summary>The control is medium.</summary>
		Medium,

		/// <summary>The control is large.</summary>
		Large,

		/// <summary>
		/// No size is set; the control shows as large.
		/// </summary>
		NotSet
	}
}
