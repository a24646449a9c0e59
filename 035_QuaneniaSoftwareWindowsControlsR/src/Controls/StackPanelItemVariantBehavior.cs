namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {

	/// <summary>
	/// Specifies how the items of a stack panel change their variant sizes.
	/// </summary>
	public enum StackPanelItemVariantBehavior {

		/// <summary>The default behavior.</summary>
		Default,

		/// <summary>Large, then medium when the panel is medium.</summary>
		LargeThenMediumWhenMedium,

		/// <summary>Large, then medium when the panel is small.</summary>
		LargeThenMediumWhenSmall,

		/// <summary>Large, then small when the panel is medium.</summary>
		LargeThenSmallWhenMedium,

		/// <summary>Large, then small when the panel is small.</summary>
		LargeThenSmallWhenSmall,

		/// <summary>Medium, then small when the panel is medium.</summary>
		MediumThenSmallWhenMedium,

		/// <summary>Medium, then small when the panel is small.</summary>
		MediumThenSmallWhenSmall,

		/// <summary>The items are always large.</summary>
		AlwaysLarge,

		/// <summary>The items are always medium.</summary>
		AlwaysMedium,

		/// <summary>The items are always small.</summary>
		AlwaysSmall
	}
}
