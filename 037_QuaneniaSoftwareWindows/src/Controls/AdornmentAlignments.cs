namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>
	/// Specifies where an adornment is placed horizontally in relation to its target.
	/// </summary>
	public enum AdornmentHorizontalAlignment
	{
		/// <summary>Outside of the target, its right edge on the target's left edge.</summary>
		OutsideOfTargetLeftEdge,
		/// <summary>Centered on the target's left edge.</summary>
		CenterOnTargetLeftEdge,
		/// <summary>Inside of the target, its left edge on the target's left edge.</summary>
		InsideOfTargetLeftEdge,
		/// <summary>Its right edge on the target's center.</summary>
		LeftOfTargetCenter,
		/// <summary>Centered on the target.</summary>
		CenterOnTarget,
		/// <summary>Its left edge on the target's center.</summary>
		RightOfTargetCenter,
		/// <summary>Inside of the target, its right edge on the target's right edge.</summary>
		InsideOfTargetRightEdge,
		/// <summary>Centered on the target's right edge.</summary>
		CenterOnTargetRightEdge,
		/// <summary>Outside of the target, its left edge on the target's right edge.</summary>
		OutsideOfTargetRightEdge,
	}

	/// <summary>
	/// Specifies where an adornment is placed vertically in relation to its target.
	/// </summary>
	public enum AdornmentVerticalAlignment
	{
		/// <summary>Outside of the target, its bottom edge on the target's top edge.</summary>
		OutsideOfTargetTopEdge,
		/// <summary>Centered on the target's top edge.</summary>
		CenterOnTargetTopEdge,
		/// <summary>Inside of the target, its top edge on the target's top edge.</summary>
		InsideOfTargetTopEdge,
		/// <summary>Its bottom edge on the target's center.</summary>
		AboveTargetCenter,
		/// <summary>Centered on the target.</summary>
		CenterOnTarget,
		/// <summary>Its top edge on the target's center.</summary>
		BelowTargetCenter,
		/// <summary>Inside of the target, its bottom edge on the target's bottom edge.</summary>
		InsideOfTargetBottomEdge,
		/// <summary>Centered on the target's bottom edge.</summary>
		CenterOnTargetBottomEdge,
		/// <summary>Outside of the target, its top edge on the target's bottom edge.</summary>
		OutsideOfTargetBottomEdge,
	}
}
