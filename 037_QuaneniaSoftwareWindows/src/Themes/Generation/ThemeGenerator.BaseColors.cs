using System;
using System.Collections.Generic;

using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace QuaneniaSoftware.Windows.Themes.Generation {
	/// <summary>
	/// Generates themes.
	/// </summary>
	internal partial class ThemeGenerator {

		/// <summary>
		/// Specifies the location of a color.
		/// </summary>
		private enum ColorLocation {
			/// <summary>
			/// Values are contiguous from 0 to 11; each BorderForeground level equals its
			/// Foreground counterpart minus 5, e.g. BorderForegroundMuted 4 and ForegroundMuted 9.
			/// </summary>
			Background = 0,
			Border = 1,
			BorderForegroundMax = 2,
			BorderForegroundNormal = 3,
			BorderForegroundMuted = 4,
			BorderForegroundSubtle = 5,
			BorderForegroundDisabled = 6,
			ForegroundMax = 7,
			ForegroundNormal = 8,
			ForegroundMuted = 9,
			ForegroundSubtle = 10,
			ForegroundDisabled = 11,
		}

		/// <summary>
		/// Specifies state-based color details.
		/// </summary>
		[Flags]
		private enum ColorStates {
			/// <summary>
			/// Normal is zero, so a bitwise AND test never detects it; compare the whole value with
			/// Normal instead.
			/// </summary>
			Normal = 0,
			Active = 0x01,
			Checked = 0x02,
			Defaulted = 0x04,
			Disabled = 0x08,
			Hover = 0x10,
			Inactive = 0x20,
			Opened = 0x40,
			Pressed = 0x80,
		}

		/// <summary>
		/// Specifies color modifiers.
		/// </summary>
		[Flags]
		private enum ColorModifiers {

			/// <summary>
			/// The color should be unmodified by the modifier.
			/// </summary>
			None = 0x0000,

			/// <summary>
			/// Shade1.
			/// </summary>
			Shade1 = 0x0001,
			
			/// <summary>
			/// Shade2.
			/// </summary>
			Shade2 = 0x0002,

			/// <summary>
			/// Shade3.
			/// </summary>
			Shade3 = 0x0003,
			
			/// <summary>
			/// Shade4.
			/// </summary>
			Shade4 = 0x0004,

			/// <summary>
			/// Shade4.
			/// </summary>
			ShadeDisabled = 0x0004,
			
			/// <summary>
			/// Shade5.
			/// </summary>
			Shade5 = 0x0005,
			
			/// <summary>
			/// Shade6.
			/// </summary>
			Shade6 = 0x0006,
			
			/// <summary>
			/// Shade7.
			/// </summary>
			Shade7 = 0x0007,
			
			/// <summary>
			/// Shade8.
			/// </summary>
			Shade8 = 0x0008,

			/// <summary>
			/// Performs a tint.
			/// </summary>
			/// <remarks>Bit-wise comparison: ((mod &amp; ColorModifiers.Tint == ColorModifiers.Tint))</remarks>
			Tint = 0x0040,

			/// <summary>
			/// Inverts the color.
			/// </summary>
			Invert = 0x0080,

			/// <summary>
			/// Prevents dark inversion.
			/// </summary>
			NoDarkInversion = 0x0100,
			
			/// <summary>
			/// The bit-wise mask used to obtain the shade-step index.
			/// </summary>
			ShadeStepMask = ColorModifiers.Shade1 | ColorModifiers.Shade2 | ColorModifiers.Shade3 | ColorModifiers.Shade4 | ColorModifiers.Shade5 | ColorModifiers.Shade6 | ColorModifiers.Shade7 | ColorModifiers.Shade8,

			/// <summary>
			/// The shade steps are numbers, not single bits: Shade3 is Shade1 | Shade2,
			/// ShadeStepMask is 0x000F, and ShadeDisabled equals Shade4. Flags therefore start at
			/// 0x0010, e.g. (Shade3 | Tint) &amp; ShadeStepMask gives 3.
			/// </summary>
			ShadeMax = 0x0010,
			/// <summary>
			/// This bit lies outside ShadeStepMask, so adding it leaves the step index unchanged.
			/// </summary>
			ShadeHalfStep = 0x0020,

			/// <summary>
			/// One step lighter.
			/// </summary>
			Tint1 = Tint | Shade1,

			/// <summary>
			/// A half step lighter: the subtlest change.
			/// </summary>
			Subtle1 = Tint | ShadeHalfStep,

			/// <summary>
			/// One and a half steps lighter.
			/// </summary>
			Subtle2 = Tint | Shade1 | ShadeHalfStep,

			/// <summary>
			/// Two and a half steps lighter.
			/// </summary>
			Subtle3 = Tint | Shade2 | ShadeHalfStep,
		}

		/// <summary>
		/// Identifies a common color context grouping.
		/// </summary>
		private enum ColorBaseKind {
			/// <summary>
			/// Members have implicit values in declaration order; inserting or reordering one
			/// renumbers every later member.
			/// </summary>
			BackstageButton,
			BackstageHeader,
			BackstageTab,
			Bullet,
			BulletGlyph,
			BoxPlot,
			Button,
			Chart,
			Container1,
			Container2,
			Container3,
			Container4,
			Container5,
			Container6,
			Container7,
			Container8,
			Container9,
			Control,
			DockGuide,
			Edit,
			Expander,
			ExpanderHeader,
			HyperLink,
			LegacyRibbon,
			List,
			ListHeader,
			ListItem,
			Lowest,
			Menu,
			MenuItem,
			MenuItemHighlight,
			MenuItemCheck,
			NavigationBar,
			Popup,
			ProgressBar,
			Rating,
			Ribbon,
			RibbonFooter,
			ScrollBar,
			Slider,
			StatusBar,
			Tab,
			TabbedMdiContainer,
			Task,
			Thumb,
			ToolBar,
			ToolBarButton,
			ToolBarButtonHighlight,
			ToolBarGallery,
			ToolBarGalleryItem,
			ToolTip,
			ToolWindowContainer,
			Window,
			WindowCloseTitleBarButton,
			WindowTitleBarButton,
			WorkspaceScrollBar,
			WorkspaceToolBarTray,
		}
	}
}
