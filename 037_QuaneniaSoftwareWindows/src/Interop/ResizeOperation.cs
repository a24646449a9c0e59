namespace QuaneniaSoftware.Windows.Interop
{
	/// <summary>
	/// A window resize operation, named by the edge or corner that is dragged; the values are the
	/// native non-client hit test codes of those edges.
	/// </summary>
	internal enum ResizeOperation
	{
		/// <summary>No resize.</summary>
		None = 0,
		/// <summary>The left edge.</summary>
		Left = HT.LEFT,
		/// <summary>The right edge.</summary>
		Right = HT.RIGHT,
		/// <summary>The top edge.</summary>
		Top = HT.TOP,
		/// <summary>The top left corner.</summary>
		TopLeft = HT.TOPLEFT,
		/// <summary>The top right corner.</summary>
		TopRight = HT.TOPRIGHT,
		/// <summary>The bottom edge.</summary>
		Bottom = HT.BOTTOM,
		/// <summary>The bottom left corner.</summary>
		BottomLeft = HT.BOTTOMLEFT,
		/// <summary>The bottom right corner.</summary>
		BottomRight = HT.BOTTOMRIGHT,
	}
}
