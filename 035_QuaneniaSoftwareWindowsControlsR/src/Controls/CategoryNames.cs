namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// The names of the property categories a designer groups the controls' properties under.
	/// </summary>
	internal static class CategoryNames {

		/// <summary>The category of the common properties.</summary>
		public const string Common = "Common";

		/// <summary>The category of the content properties.</summary>
		public const string Content = "Content";

		/// <summary>The category of the layout properties.</summary>
		public const string Layout = "Layout";

		/// <summary>The category of the other properties.</summary>
		public const string Misc = "Miscellaneous";
	}
}
