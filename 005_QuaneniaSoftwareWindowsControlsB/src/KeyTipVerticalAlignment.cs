namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Where a key tip stands along the height of its target.
	/// </summary>
	public enum KeyTipVerticalAlignment {
		/// <summary>The key tip's top at the target's top.</summary>
		KeyTipTopAtTargetTop,
		/// <summary>The key tip's top at the target's center.</summary>
		KeyTipTopAtTargetCenter,
		/// <summary>The key tip's top at the target's bottom.</summary>
		KeyTipTopAtTargetBottom,
		/// <summary>The key tip's center at the target's top.</summary>
		KeyTipCenterAtTargetTop,
		/// <summary>The key tip's center at the target's bottom.</summary>
		KeyTipCenterAtTargetBottom,
		/// <summary>The key tip's bottom at the target's top.</summary>
		KeyTipBottomAtTargetTop,
		/// <summary>The key tip's bottom at the target's center.</summary>
		KeyTipBottomAtTargetCenter,
		/// <summary>The key tip's bottom at the target's bottom.</summary>
		KeyTipBottomAtTargetBottom
	}
}
