namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>
	/// Where a key tip stands across its target.
	/// </summary>
	public enum KeyTipHorizontalAlignment {
		/// <summary>The key tip's left edge at the target's left edge.</summary>
		KeyTipLeftAtTargetLeft,
		/// <summary>The key tip's left edge at the target's center.</summary>
		KeyTipLeftAtTargetCenter,
		/// <summary>The key tip's left edge at the target's right edge.</summary>
		KeyTipLeftAtTargetRight,
		/// <summary>The key tip's center at the target's left edge.</summary>
		KeyTipCenterAtTargetLeft,
		/// <summary>The key tip's center at the target's center.</summary>
		KeyTipCenterAtTargetCenter,
		/// <summary>The key tip's center at the target's right edge.</summary>
		KeyTipCenterAtTargetRight,
		/// <summary>The key tip's right edge at the target's left edge.</summary>
		KeyTipRightAtTargetLeft,
		/// <summary>The key tip's right edge at the target's center.</summary>
		KeyTipRightAtTargetCenter,
		/// <summary>The key tip's right edge at the target's right edge.</summary>
		KeyTipRightAtTargetRight
	}
}
