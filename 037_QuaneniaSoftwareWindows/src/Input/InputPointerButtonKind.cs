namespace QuaneniaSoftware.Windows.Input {

	/// <summary>
	/// Specifies the input pointer button kinds.
	/// </summary>
	public enum InputPointerButtonKind {

		/// <summary>The primary button (typically the left button for a mouse).</summary>
		Primary = 0,

		/// <summary>The secondary button (typically the right button for a mouse).</summary>
		Secondary = 1,

		/// <summary>The middle button.</summary>
		Middle = 2,

		/// <summary>The first extended button.</summary>
		Extended1 = 3,

		/// <summary>The second extended button.</summary>
		Extended2 = 4,

		/// <summary>Any other pointer button.</summary>
		Other = 5,
	}
}
