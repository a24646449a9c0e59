namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// The sizes a bar control shows in.
	/// </summary>
	public enum VariantSize {
		/// <summary>Only the image.</summary>
		Collapsed,
		/// <summary>The image and no label, or a small image and a label.</summary>
		Small,
		/// <summary>A small image and a label.</summary>
		Medium,
		/// <summary>A large image above the label.</summary>
		Large
	}
}
