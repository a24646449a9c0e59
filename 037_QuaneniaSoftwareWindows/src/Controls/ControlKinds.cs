namespace QuaneniaSoftware.Windows.Controls
{
	/// <summary>Specifies how the text of an avatar gets its colors.</summary>
	public enum AvatarTextAppearanceKind
	{
		/// <summary>Colors are picked from the text, with a tinted background.</summary>
		Automatic,
		/// <summary>Colors are picked from the text, with a solid background.</summary>
		AutomaticSolid,
		/// <summary>Colors come from the control's own brushes.</summary>
		Manual,
	}

	/// <summary>Specifies how an avatar group shows the avatars that don't fit.</summary>
	public enum AvatarGroupOverflowKind
	{
		/// <summary>Overflowed avatars are not shown.</summary>
		None,
		/// <summary>Overflowed avatars are shown in a popup.</summary>
		Popup,
	}

	/// <summary>Specifies the kind of a badge.</summary>
	public enum BadgeKind
	{
		/// <summary>The badge shows its content.</summary>
		Content,
		/// <summary>The badge is a dot without content.</summary>
		Dot,
	}

	/// <summary>Specifies on which side of the switch a toggle switch places its content.</summary>
	public enum ToggleSwitchContentPlacement
	{
		/// <summary>The content is before the switch.</summary>
		Near,
		/// <summary>The content is after the switch.</summary>
		Far,
	}

	/// <summary>Specifies the directions in which a control can be resized.</summary>
	public enum ControlResizeMode
	{
		/// <summary>The control cannot be resized.</summary>
		None,
		/// <summary>The control can be resized horizontally.</summary>
		Horizontal,
		/// <summary>The control can be resized vertically.</summary>
		Vertical,
		/// <summary>The control can be resized in both directions.</summary>
		Both,
	}
}
