using System.Windows;

namespace QuaneniaSoftware.Windows.Themes {
	/// <summary>
	/// Contains properties for all asset theme resource keys.
	/// </summary>
	public static partial class AssetResourceKeys {

		/// <summary>
		/// Each key is created on first read and cached in its static field, so every later read
		/// returns the same instance. Lookups do not depend on that instance: a
		/// ComponentResourceKey equals another when both the type and the resource id match.
		/// </summary>
		private static ResourceKey tabItemBorderDisabledBrushKey;
		/// <summary>
		/// The brush for the tab item border in a disabled state.
		/// </summary>
		public static ResourceKey TabItemBorderDisabledBrushKey {
			get {
				// The string id must match, character for character, the id used where the theme's
				// dictionaries define this resource. If the two differ, the lookup silently finds
				// nothing and the control falls back to its default look. If two threads pass the
				// null check at once, each builds its own key, but those keys compare equal, so
				// lookups still resolve.
				if (tabItemBorderDisabledBrushKey == null) tabItemBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBorderDisabledBrushKey");
				return tabItemBorderDisabledBrushKey;
			}
		}

		/// <summary>
		/// Hover, normal and disabled brushes for the tab item border are separate keys. A theme
		/// that leaves one of them undefined gives that state no value of its own; it does not
		/// inherit from the normal brush.
		/// </summary>
		private static ResourceKey tabItemBorderHoverBrushKey;
		/// <summary>
		/// The brush for the tab item border in a hovered state.
		/// </summary>
		public static ResourceKey TabItemBorderHoverBrushKey {
			get {
				if (tabItemBorderHoverBrushKey == null) tabItemBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBorderHoverBrushKey");
				return tabItemBorderHoverBrushKey;
			}
		}

		private static ResourceKey tabItemBorderNormalBrushKey;
		/// <summary>
		/// The brush for the tab item border in a normal state.
		/// </summary>
		public static ResourceKey TabItemBorderNormalBrushKey {
			get {
				if (tabItemBorderNormalBrushKey == null) tabItemBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBorderNormalBrushKey");
				return tabItemBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// This key names a corner radius, not a brush. The resource stored under it must be of the
		/// type the consuming setter expects, or applying the theme fails for that property.
		/// </summary>
		private static ResourceKey tabItemBorderNormalCornerRadiusKey;
		/// <summary>
		/// The normal corner radius for the tab item border element.
		/// </summary>
		public static ResourceKey TabItemBorderNormalCornerRadiusKey {
			get {
				if (tabItemBorderNormalCornerRadiusKey == null) tabItemBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBorderNormalCornerRadiusKey");
				return tabItemBorderNormalCornerRadiusKey;
			}
		}

		/// <summary>
		/// This key names a thickness value for the border width, not a colour. It is kept apart
		/// from the padding key below so that border width and inner spacing can change
		/// independently.
		/// </summary>
		private static ResourceKey tabItemBorderNormalThicknessKey;
		/// <summary>
		/// The normal thickness for the tab item border element.
		/// </summary>
		public static ResourceKey TabItemBorderNormalThicknessKey {
			get {
				if (tabItemBorderNormalThicknessKey == null) tabItemBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBorderNormalThicknessKey");
				return tabItemBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// This key covers the selected tab at rest. It is distinct from the unselected normal
		/// brush above, so a theme must define both for the two states to look different.
		/// </summary>
		private static ResourceKey tabItemBorderSelectedNormalBrushKey;
		/// <summary>
		/// The brush for the tab item border in a selected normal state.
		/// </summary>
		public static ResourceKey TabItemBorderSelectedNormalBrushKey {
			get {
				if (tabItemBorderSelectedNormalBrushKey == null) tabItemBorderSelectedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemBorderSelectedNormalBrushKey");
				return tabItemBorderSelectedNormalBrushKey;
			}
		}

		/// <summary>
		/// The id reads Padding while the summary speaks of the internal presenter. The id string
		/// is what lookups match, so any rename has to change the id and every dictionary entry
		/// together.
		/// </summary>
		private static ResourceKey tabItemPaddingNormalThicknessKey;
		/// <summary>
		/// The normal thickness for the internal presenter element.
		/// </summary>
		public static ResourceKey TabItemPaddingNormalThicknessKey {
			get {
				if (tabItemPaddingNormalThicknessKey == null) tabItemPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TabItemPaddingNormalThicknessKey");
				return tabItemPaddingNormalThicknessKey;
			}
		}

		/// <summary>
		/// The TaskCard keys cover only the normal state. No hover or selected variant is declared
		/// among these keys.
		/// </summary>
		private static ResourceKey taskCardBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for TaskCard background in a normal state.
		/// </summary>
		public static ResourceKey TaskCardBackgroundNormalBrushKey {
			get {
				if (taskCardBackgroundNormalBrushKey == null) taskCardBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TaskCardBackgroundNormalBrushKey");
				return taskCardBackgroundNormalBrushKey;
			}
		}

		private static ResourceKey taskCardBorderNormalBrushKey;
		/// <summary>
		/// The brush for TaskCard border in a normal state.
		/// </summary>
		public static ResourceKey TaskCardBorderNormalBrushKey {
			get {
				if (taskCardBorderNormalBrushKey == null) taskCardBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TaskCardBorderNormalBrushKey");
				return taskCardBorderNormalBrushKey;
			}
		}

		private static ResourceKey taskCardBorderNormalThicknessKey;
		/// <summary>
		/// The normal thickness for TaskCard border.
		/// </summary>
		public static ResourceKey TaskCardBorderNormalThicknessKey {
			get {
				if (taskCardBorderNormalThicknessKey == null) taskCardBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TaskCardBorderNormalThicknessKey");
				return taskCardBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// The TaskColumn keys follow the same background, border brush and border thickness set as
		/// TaskCard, each with its own id. The two elements can therefore be themed separately even
		/// when they share values.
		/// </summary>
		private static ResourceKey taskColumnBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for TaskColumn background in a normal state.
		/// </summary>
		public static ResourceKey TaskColumnBackgroundNormalBrushKey {
			get {
				if (taskColumnBackgroundNormalBrushKey == null) taskColumnBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TaskColumnBackgroundNormalBrushKey");
				return taskColumnBackgroundNormalBrushKey;
			}
		}

		private static ResourceKey taskColumnBorderNormalBrushKey;
		/// <summary>
		/// The brush for TaskColumn border in a normal state.
		/// </summary>
		public static ResourceKey TaskColumnBorderNormalBrushKey {
			get {
				if (taskColumnBorderNormalBrushKey == null) taskColumnBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TaskColumnBorderNormalBrushKey");
				return taskColumnBorderNormalBrushKey;
			}
		}

		private static ResourceKey taskColumnBorderNormalThicknessKey;
		/// <summary>
		/// The normal thickness for TaskColumn border.
		/// </summary>
		public static ResourceKey TaskColumnBorderNormalThicknessKey {
			get {
				if (taskColumnBorderNormalThicknessKey == null) taskColumnBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "TaskColumnBorderNormalThicknessKey");
				return taskColumnBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// Unlike its neighbours, this key names a string resource rather than a visual value. Code
		/// that reads it should expect text, and a theme that leaves it undefined yields no name at
		/// all.
		/// </summary>
		private static ResourceKey themeNameStringKey;
		/// <summary>
		/// The display name of the theme.
		/// </summary>
		public static ResourceKey ThemeNameStringKey {
			get {
				if (themeNameStringKey == null) themeNameStringKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ThemeNameStringKey");
				return themeNameStringKey;
			}
		}

		/// <summary>
		/// The three Thumb keys are described as the ScrollBar container element. Their ids begin
		/// with Thumb, and the dictionaries must use that same prefix.
		/// </summary>
		private static ResourceKey thumbBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for ScrollBar container element background in a normal state.
		/// </summary>
		public static ResourceKey ThumbBackgroundNormalBrushKey {
			get {
				if (thumbBackgroundNormalBrushKey == null) thumbBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ThumbBackgroundNormalBrushKey");
				return thumbBackgroundNormalBrushKey;
			}
		}

		private static ResourceKey thumbBorderNormalBrushKey;
		/// <summary>
		/// The brush for ScrollBar container element border in a normal state.
		/// </summary>
		public static ResourceKey ThumbBorderNormalBrushKey {
			get {
				if (thumbBorderNormalBrushKey == null) thumbBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ThumbBorderNormalBrushKey");
				return thumbBorderNormalBrushKey;
			}
		}

		private static ResourceKey thumbBorderNormalThicknessKey;
		/// <summary>
		/// The normal thickness for ScrollBar container element border.
		/// </summary>
		public static ResourceKey ThumbBorderNormalThicknessKey {
			get {
				if (thumbBorderNormalThicknessKey == null) thumbBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ThumbBorderNormalThicknessKey");
				return thumbBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// The knob has only off and on brushes. It has no hover, pressed or indeterminate variant,
		/// unlike the track keys that follow.
		/// </summary>
		private static ResourceKey toggleSwitchKnobOffBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch knob element background in an off state.
		/// </summary>
		public static ResourceKey ToggleSwitchKnobOffBrushKey {
			get {
				if (toggleSwitchKnobOffBrushKey == null) toggleSwitchKnobOffBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchKnobOffBrushKey");
				return toggleSwitchKnobOffBrushKey;
			}
		}

		private static ResourceKey toggleSwitchKnobOnBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch knob element background in an on state.
		/// </summary>
		public static ResourceKey ToggleSwitchKnobOnBrushKey {
			get {
				if (toggleSwitchKnobOnBrushKey == null) toggleSwitchKnobOnBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchKnobOnBrushKey");
				return toggleSwitchKnobOnBrushKey;
			}
		}

		/// <summary>
		/// The track has nine brushes: indeterminate, off and on, each in hover, normal and
		/// pressed. Adding a new state here means adding a matching dictionary entry in every theme
		/// that should style it.
		/// </summary>
		private static ResourceKey toggleSwitchTrackIndeterminateHoverBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an indeterminate hover state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackIndeterminateHoverBrushKey {
			get {
				if (toggleSwitchTrackIndeterminateHoverBrushKey == null) toggleSwitchTrackIndeterminateHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackIndeterminateHoverBrushKey");
				return toggleSwitchTrackIndeterminateHoverBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackIndeterminateNormalBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an indeterminate normal state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackIndeterminateNormalBrushKey {
			get {
				if (toggleSwitchTrackIndeterminateNormalBrushKey == null) toggleSwitchTrackIndeterminateNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackIndeterminateNormalBrushKey");
				return toggleSwitchTrackIndeterminateNormalBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackIndeterminatePressedBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an indeterminate pressed state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackIndeterminatePressedBrushKey {
			get {
				if (toggleSwitchTrackIndeterminatePressedBrushKey == null) toggleSwitchTrackIndeterminatePressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackIndeterminatePressedBrushKey");
				return toggleSwitchTrackIndeterminatePressedBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackOffHoverBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an off hover state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackOffHoverBrushKey {
			get {
				if (toggleSwitchTrackOffHoverBrushKey == null) toggleSwitchTrackOffHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackOffHoverBrushKey");
				return toggleSwitchTrackOffHoverBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackOffNormalBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an off normal state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackOffNormalBrushKey {
			get {
				if (toggleSwitchTrackOffNormalBrushKey == null) toggleSwitchTrackOffNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackOffNormalBrushKey");
				return toggleSwitchTrackOffNormalBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackOffPressedBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an off pressed state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackOffPressedBrushKey {
			get {
				if (toggleSwitchTrackOffPressedBrushKey == null) toggleSwitchTrackOffPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackOffPressedBrushKey");
				return toggleSwitchTrackOffPressedBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackOnHoverBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an on hover state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackOnHoverBrushKey {
			get {
				if (toggleSwitchTrackOnHoverBrushKey == null) toggleSwitchTrackOnHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackOnHoverBrushKey");
				return toggleSwitchTrackOnHoverBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackOnNormalBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an on normal state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackOnNormalBrushKey {
			get {
				if (toggleSwitchTrackOnNormalBrushKey == null) toggleSwitchTrackOnNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackOnNormalBrushKey");
				return toggleSwitchTrackOnNormalBrushKey;
			}
		}

		private static ResourceKey toggleSwitchTrackOnPressedBrushKey;
		/// <summary>
		/// The brush for ToggleSwitch track element background in an on pressed state.
		/// </summary>
		public static ResourceKey ToggleSwitchTrackOnPressedBrushKey {
			get {
				if (toggleSwitchTrackOnPressedBrushKey == null) toggleSwitchTrackOnPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToggleSwitchTrackOnPressedBrushKey");
				return toggleSwitchTrackOnPressedBrushKey;
			}
		}

		/// <summary>
		/// ToolBar itself has only shape keys here, corner radius and thickness. Its colours are
		/// not declared in this set.
		/// </summary>
		private static ResourceKey toolBarBorderNormalCornerRadiusKey;
		/// <summary>
		/// The normal corner radius for ToolBar border.
		/// </summary>
		public static ResourceKey ToolBarBorderNormalCornerRadiusKey {
			get {
				if (toolBarBorderNormalCornerRadiusKey == null) toolBarBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarBorderNormalCornerRadiusKey");
				return toolBarBorderNormalCornerRadiusKey;
			}
		}

		private static ResourceKey toolBarBorderNormalThicknessKey;
		/// <summary>
		/// The normal thickness for ToolBar border.
		/// </summary>
		public static ResourceKey ToolBarBorderNormalThicknessKey {
			get {
				if (toolBarBorderNormalThicknessKey == null) toolBarBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarBorderNormalThicknessKey");
				return toolBarBorderNormalThicknessKey;
			}
		}

		/// <summary>
		/// The checked hover and checked normal keys pair with the plain hover and normal keys. A
		/// button that is both checked and hovered takes the checked hover key, so each theme must
		/// supply both members of each pair.
		/// </summary>
		private static ResourceKey toolBarButtonBackgroundCheckedHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButton background in a checked hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonBackgroundCheckedHoverBrushKey {
			get {
				if (toolBarButtonBackgroundCheckedHoverBrushKey == null) toolBarButtonBackgroundCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBackgroundCheckedHoverBrushKey");
				return toolBarButtonBackgroundCheckedHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBackgroundCheckedNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButton background in a checked normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonBackgroundCheckedNormalBrushKey {
			get {
				if (toolBarButtonBackgroundCheckedNormalBrushKey == null) toolBarButtonBackgroundCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBackgroundCheckedNormalBrushKey");
				return toolBarButtonBackgroundCheckedNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBackgroundDisabledBrushKey;
		/// <summary>
		/// The brush for ToolBarButton background in a disabled state.
		/// </summary>
		public static ResourceKey ToolBarButtonBackgroundDisabledBrushKey {
			get {
				if (toolBarButtonBackgroundDisabledBrushKey == null) toolBarButtonBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBackgroundDisabledBrushKey");
				return toolBarButtonBackgroundDisabledBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBackgroundHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButton background in a hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonBackgroundHoverBrushKey {
			get {
				if (toolBarButtonBackgroundHoverBrushKey == null) toolBarButtonBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBackgroundHoverBrushKey");
				return toolBarButtonBackgroundHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButton background in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonBackgroundNormalBrushKey {
			get {
				if (toolBarButtonBackgroundNormalBrushKey == null) toolBarButtonBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBackgroundNormalBrushKey");
				return toolBarButtonBackgroundNormalBrushKey;
			}
		}

		/// <summary>
		/// Opened is a state separate from pressed. Each has its own background key and its own
		/// border and inner border keys below.
		/// </summary>
		private static ResourceKey toolBarButtonBackgroundOpenedBrushKey;
		/// <summary>
		/// The brush for ToolBarButton background in an opened state.
		/// </summary>
		public static ResourceKey ToolBarButtonBackgroundOpenedBrushKey {
			get {
				if (toolBarButtonBackgroundOpenedBrushKey == null) toolBarButtonBackgroundOpenedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBackgroundOpenedBrushKey");
				return toolBarButtonBackgroundOpenedBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBackgroundPressedBrushKey;
		/// <summary>
		/// The brush for ToolBarButton background in a pressed state.
		/// </summary>
		public static ResourceKey ToolBarButtonBackgroundPressedBrushKey {
			get {
				if (toolBarButtonBackgroundPressedBrushKey == null) toolBarButtonBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBackgroundPressedBrushKey");
				return toolBarButtonBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// The ToolBarButton border keys repeat the background set of states: checked hover,
		/// checked normal, disabled, hover, normal, opened and pressed.
		/// </summary>
		private static ResourceKey toolBarButtonBorderCheckedHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButton border in a checked hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderCheckedHoverBrushKey {
			get {
				if (toolBarButtonBorderCheckedHoverBrushKey == null) toolBarButtonBorderCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderCheckedHoverBrushKey");
				return toolBarButtonBorderCheckedHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBorderCheckedNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButton border in a checked normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderCheckedNormalBrushKey {
			get {
				if (toolBarButtonBorderCheckedNormalBrushKey == null) toolBarButtonBorderCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderCheckedNormalBrushKey");
				return toolBarButtonBorderCheckedNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBorderDisabledBrushKey;
		/// <summary>
		/// The brush for ToolBarButton border in a disabled state.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderDisabledBrushKey {
			get {
				if (toolBarButtonBorderDisabledBrushKey == null) toolBarButtonBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderDisabledBrushKey");
				return toolBarButtonBorderDisabledBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBorderHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButton border in a hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderHoverBrushKey {
			get {
				if (toolBarButtonBorderHoverBrushKey == null) toolBarButtonBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderHoverBrushKey");
				return toolBarButtonBorderHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBorderNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButton border in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderNormalBrushKey {
			get {
				if (toolBarButtonBorderNormalBrushKey == null) toolBarButtonBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderNormalBrushKey");
				return toolBarButtonBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// The corner radius and thickness keys for the ToolBarButton border carry no state suffix
		/// beyond Normal. The same shape applies whatever brush the state selects.
		/// </summary>
		private static ResourceKey toolBarButtonBorderNormalCornerRadiusKey;
		/// <summary>
		/// The normal corner radius for ToolBarButton border.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderNormalCornerRadiusKey {
			get {
				if (toolBarButtonBorderNormalCornerRadiusKey == null) toolBarButtonBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderNormalCornerRadiusKey");
				return toolBarButtonBorderNormalCornerRadiusKey;
			}
		}

		private static ResourceKey toolBarButtonBorderNormalThicknessKey;
		/// <summary>
		/// The normal thickness for ToolBarButton border.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderNormalThicknessKey {
			get {
				if (toolBarButtonBorderNormalThicknessKey == null) toolBarButtonBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderNormalThicknessKey");
				return toolBarButtonBorderNormalThicknessKey;
			}
		}

		private static ResourceKey toolBarButtonBorderOpenedBrushKey;
		/// <summary>
		/// The brush for ToolBarButton border in an opened state.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderOpenedBrushKey {
			get {
				if (toolBarButtonBorderOpenedBrushKey == null) toolBarButtonBorderOpenedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderOpenedBrushKey");
				return toolBarButtonBorderOpenedBrushKey;
			}
		}

		private static ResourceKey toolBarButtonBorderPressedBrushKey;
		/// <summary>
		/// The brush for ToolBarButton border in a pressed state.
		/// </summary>
		public static ResourceKey ToolBarButtonBorderPressedBrushKey {
			get {
				if (toolBarButtonBorderPressedBrushKey == null) toolBarButtonBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonBorderPressedBrushKey");
				return toolBarButtonBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// Foreground keys exist only for disabled, hover and normal. No checked, opened or pressed
		/// foreground is declared here.
		/// </summary>
		private static ResourceKey toolBarButtonForegroundDisabledBrushKey;
		/// <summary>
		/// The brush for ToolBarButton foreground in a disabled state.
		/// </summary>
		public static ResourceKey ToolBarButtonForegroundDisabledBrushKey {
			get {
				if (toolBarButtonForegroundDisabledBrushKey == null) toolBarButtonForegroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonForegroundDisabledBrushKey");
				return toolBarButtonForegroundDisabledBrushKey;
			}
		}

		private static ResourceKey toolBarButtonForegroundHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButton foreground in a hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonForegroundHoverBrushKey {
			get {
				if (toolBarButtonForegroundHoverBrushKey == null) toolBarButtonForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonForegroundHoverBrushKey");
				return toolBarButtonForegroundHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonForegroundNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButton foreground in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonForegroundNormalBrushKey {
			get {
				if (toolBarButtonForegroundNormalBrushKey == null) toolBarButtonForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonForegroundNormalBrushKey");
				return toolBarButtonForegroundNormalBrushKey;
			}
		}

		/// <summary>
		/// ToolBarButtonGroup declares only normal background and border brushes. These are
		/// distinct from the per-button keys.
		/// </summary>
		private static ResourceKey toolBarButtonGroupBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonGroup background in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonGroupBackgroundNormalBrushKey {
			get {
				if (toolBarButtonGroupBackgroundNormalBrushKey == null) toolBarButtonGroupBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonGroupBackgroundNormalBrushKey");
				return toolBarButtonGroupBackgroundNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonGroupBorderNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonGroup border in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonGroupBorderNormalBrushKey {
			get {
				if (toolBarButtonGroupBorderNormalBrushKey == null) toolBarButtonGroupBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonGroupBorderNormalBrushKey");
				return toolBarButtonGroupBorderNormalBrushKey;
			}
		}

		/// <summary>
		/// The inner border keys repeat the outer border's seven states, one brush per state. An
		/// inner border can therefore contrast with the outer one in any state.
		/// </summary>
		private static ResourceKey toolBarButtonInnerBorderCheckedHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButton inner border in a checked hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonInnerBorderCheckedHoverBrushKey {
			get {
				if (toolBarButtonInnerBorderCheckedHoverBrushKey == null) toolBarButtonInnerBorderCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonInnerBorderCheckedHoverBrushKey");
				return toolBarButtonInnerBorderCheckedHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonInnerBorderCheckedNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButton inner border in a checked normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonInnerBorderCheckedNormalBrushKey {
			get {
				if (toolBarButtonInnerBorderCheckedNormalBrushKey == null) toolBarButtonInnerBorderCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonInnerBorderCheckedNormalBrushKey");
				return toolBarButtonInnerBorderCheckedNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonInnerBorderDisabledBrushKey;
		/// <summary>
		/// The brush for ToolBarButton inner border in a disabled state.
		/// </summary>
		public static ResourceKey ToolBarButtonInnerBorderDisabledBrushKey {
			get {
				if (toolBarButtonInnerBorderDisabledBrushKey == null) toolBarButtonInnerBorderDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonInnerBorderDisabledBrushKey");
				return toolBarButtonInnerBorderDisabledBrushKey;
			}
		}

		private static ResourceKey toolBarButtonInnerBorderHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButton inner border in a hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonInnerBorderHoverBrushKey {
			get {
				if (toolBarButtonInnerBorderHoverBrushKey == null) toolBarButtonInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonInnerBorderHoverBrushKey");
				return toolBarButtonInnerBorderHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonInnerBorderNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButton inner border in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonInnerBorderNormalBrushKey {
			get {
				if (toolBarButtonInnerBorderNormalBrushKey == null) toolBarButtonInnerBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonInnerBorderNormalBrushKey");
				return toolBarButtonInnerBorderNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonInnerBorderOpenedBrushKey;
		/// <summary>
		/// The brush for ToolBarButton inner border in an opened state.
		/// </summary>
		public static ResourceKey ToolBarButtonInnerBorderOpenedBrushKey {
			get {
				if (toolBarButtonInnerBorderOpenedBrushKey == null) toolBarButtonInnerBorderOpenedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonInnerBorderOpenedBrushKey");
				return toolBarButtonInnerBorderOpenedBrushKey;
			}
		}

		private static ResourceKey toolBarButtonInnerBorderPressedBrushKey;
		/// <summary>
		/// The brush for ToolBarButton inner border in a pressed state.
		/// </summary>
		public static ResourceKey ToolBarButtonInnerBorderPressedBrushKey {
			get {
				if (toolBarButtonInnerBorderPressedBrushKey == null) toolBarButtonInnerBorderPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonInnerBorderPressedBrushKey");
				return toolBarButtonInnerBorderPressedBrushKey;
			}
		}

		/// <summary>
		/// ToolBarButtonLarge has its own background keys for the same seven states as
		/// ToolBarButton. It declares no border or foreground keys in this set.
		/// </summary>
		private static ResourceKey toolBarButtonLargeBackgroundCheckedHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonLarge background in a checked hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonLargeBackgroundCheckedHoverBrushKey {
			get {
				if (toolBarButtonLargeBackgroundCheckedHoverBrushKey == null) toolBarButtonLargeBackgroundCheckedHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonLargeBackgroundCheckedHoverBrushKey");
				return toolBarButtonLargeBackgroundCheckedHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonLargeBackgroundCheckedNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonLarge background in a checked normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonLargeBackgroundCheckedNormalBrushKey {
			get {
				if (toolBarButtonLargeBackgroundCheckedNormalBrushKey == null) toolBarButtonLargeBackgroundCheckedNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonLargeBackgroundCheckedNormalBrushKey");
				return toolBarButtonLargeBackgroundCheckedNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonLargeBackgroundDisabledBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonLarge background in a disabled state.
		/// </summary>
		public static ResourceKey ToolBarButtonLargeBackgroundDisabledBrushKey {
			get {
				if (toolBarButtonLargeBackgroundDisabledBrushKey == null) toolBarButtonLargeBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonLargeBackgroundDisabledBrushKey");
				return toolBarButtonLargeBackgroundDisabledBrushKey;
			}
		}

		private static ResourceKey toolBarButtonLargeBackgroundHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonLarge background in a hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonLargeBackgroundHoverBrushKey {
			get {
				if (toolBarButtonLargeBackgroundHoverBrushKey == null) toolBarButtonLargeBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonLargeBackgroundHoverBrushKey");
				return toolBarButtonLargeBackgroundHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonLargeBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonLarge background in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonLargeBackgroundNormalBrushKey {
			get {
				if (toolBarButtonLargeBackgroundNormalBrushKey == null) toolBarButtonLargeBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonLargeBackgroundNormalBrushKey");
				return toolBarButtonLargeBackgroundNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonLargeBackgroundOpenedBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonLarge background in an opened state.
		/// </summary>
		public static ResourceKey ToolBarButtonLargeBackgroundOpenedBrushKey {
			get {
				if (toolBarButtonLargeBackgroundOpenedBrushKey == null) toolBarButtonLargeBackgroundOpenedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonLargeBackgroundOpenedBrushKey");
				return toolBarButtonLargeBackgroundOpenedBrushKey;
			}
		}

		private static ResourceKey toolBarButtonLargeBackgroundPressedBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonLarge background in a pressed state.
		/// </summary>
		public static ResourceKey ToolBarButtonLargeBackgroundPressedBrushKey {
			get {
				if (toolBarButtonLargeBackgroundPressedBrushKey == null) toolBarButtonLargeBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonLargeBackgroundPressedBrushKey");
				return toolBarButtonLargeBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// ToolBarButtonRound declares background keys only for disabled, hover, normal and
		/// pressed. It has no checked or opened variant.
		/// </summary>
		private static ResourceKey toolBarButtonRoundBackgroundDisabledBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonRound background in a disabled state.
		/// </summary>
		public static ResourceKey ToolBarButtonRoundBackgroundDisabledBrushKey {
			get {
				if (toolBarButtonRoundBackgroundDisabledBrushKey == null) toolBarButtonRoundBackgroundDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonRoundBackgroundDisabledBrushKey");
				return toolBarButtonRoundBackgroundDisabledBrushKey;
			}
		}

		private static ResourceKey toolBarButtonRoundBackgroundHoverBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonRound background in a hover state.
		/// </summary>
		public static ResourceKey ToolBarButtonRoundBackgroundHoverBrushKey {
			get {
				if (toolBarButtonRoundBackgroundHoverBrushKey == null) toolBarButtonRoundBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonRoundBackgroundHoverBrushKey");
				return toolBarButtonRoundBackgroundHoverBrushKey;
			}
		}

		private static ResourceKey toolBarButtonRoundBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonRound background in a normal state.
		/// </summary>
		public static ResourceKey ToolBarButtonRoundBackgroundNormalBrushKey {
			get {
				if (toolBarButtonRoundBackgroundNormalBrushKey == null) toolBarButtonRoundBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonRoundBackgroundNormalBrushKey");
				return toolBarButtonRoundBackgroundNormalBrushKey;
			}
		}

		private static ResourceKey toolBarButtonRoundBackgroundPressedBrushKey;
		/// <summary>
		/// The brush for ToolBarButtonRound background in a pressed state.
		/// </summary>
		public static ResourceKey ToolBarButtonRoundBackgroundPressedBrushKey {
			get {
				if (toolBarButtonRoundBackgroundPressedBrushKey == null) toolBarButtonRoundBackgroundPressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarButtonRoundBackgroundPressedBrushKey");
				return toolBarButtonRoundBackgroundPressedBrushKey;
			}
		}

		/// <summary>
		/// ToolBarDropDown declares a single normal background brush. No other state is keyed here.
		/// </summary>
		private static ResourceKey toolBarDropDownBackgroundNormalBrushKey;
		/// <summary>
		/// The brush for ToolBarDropDown background in a normal state.
		/// </summary>
		public static ResourceKey ToolBarDropDownBackgroundNormalBrushKey {
			get {
				if (toolBarDropDownBackgroundNormalBrushKey == null) toolBarDropDownBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ToolBarDropDownBackgroundNormalBrushKey");
				return toolBarDropDownBackgroundNormalBrushKey;
			}
		}
	}
}
