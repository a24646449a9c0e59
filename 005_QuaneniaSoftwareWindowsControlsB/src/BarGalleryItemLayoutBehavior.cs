namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// How a gallery item is laid out among its neighbours.
	/// </summary>
	public enum BarGalleryItemLayoutBehavior {
		/// <summary>The item stands alone.</summary>
		Default,
		/// <summary>The item starts a group of joined items.</summary>
		GroupStart,
		/// <summary>The item stands inside a group of joined items.</summary>
		GroupInner,
		/// <summary>The item ends a group of joined items.</summary>
		GroupEnd,
		/// <summary>The item shows as a menu item.</summary>
		MenuItem
	}
}
