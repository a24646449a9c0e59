using System;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>Specifies which parts of a <see cref="DockableToolBarHost"/> layout a <see cref="DockableToolBarSerializer"/> reads and writes.</summary>
	[Flags]
	public enum DockableToolBarSerializerOptions {
		None = 0x0,
		Placement = 0x1,
		LineIndex = 0x2,
		SortOrder = 0x4,
		Offset = 0x8,
		IsVisible = 0x10,
		IsFloating = 0x20,
		FloatingLocation = 0x40,
		All = Placement | LineIndex | SortOrder | Offset | IsVisible | IsFloating | FloatingLocation,
	}

	/// <summary>Specifies which parts of a <see cref="Ribbon"/> state a <see cref="RibbonSerializer"/> reads and writes.</summary>
	[Flags]
	public enum RibbonSerializerOptions {
		None = 0x0,
		QuickAccessToolBarItems = 0x1,
		QuickAccessToolBarLocation = 0x2,
		QuickAccessToolBarMode = 0x4,
		QuickAccessToolBarAllowLabels = 0x8,
		MinimizedState = 0x10,
		LayoutMode = 0x20,
		UserInterfaceDensity = 0x40,
		All = QuickAccessToolBarItems | QuickAccessToolBarLocation | QuickAccessToolBarMode | QuickAccessToolBarAllowLabels | MinimizedState | LayoutMode | UserInterfaceDensity,
	}

	/// <summary>Specifies whether the Quick Access ToolBar of a <see cref="Ribbon"/> is shown.</summary>
	public enum RibbonQuickAccessToolBarMode {
		/// <summary>The toolbar is shown.</summary>
		Visible,

		/// <summary>The toolbar is hidden; the ribbon's options menu can show it again.</summary>
		Hidden,
	}

	/// <summary>Specifies when a separator is drawn between neighbouring children of a <see cref="RibbonControlGroup"/>.</summary>
	public enum RibbonControlGroupSeparatorMode {
		/// <summary>Never.</summary>
		Never,

		/// <summary>Always.</summary>
		Always,

		/// <summary>Only in a multi-row layout of two rows.</summary>
		MultiRowTwoRowOnly,

		/// <summary>Only in a multi-row layout of three rows.</summary>
		MultiRowThreeRowOnly,

		/// <summary>Between stacked neighbours of the same variant size.</summary>
		StackingNeighborSameVariantSize,

		/// <summary>Between stacked neighbours of different variant sizes.</summary>
		StackingNeighborDifferentVariantSize,
	}

	/// <summary>An element that a multi-row panel may stretch over the space left in its row.</summary>
	public interface ISupportsStarSizing {

		/// <summary>Gets whether the element may be stretched.</summary>
		bool IsStarSizingAllowed { get; }
	}

	/// <summary>Provides the text shown for the input gesture of a command or element.</summary>
	public interface IInputGestureDisplayStringProvider {

		/// <summary>Returns the display text of the gesture of the source (an element, command or gesture), or <see langword="null"/>.</summary>
		string GetDisplayString(object source);
	}
}
