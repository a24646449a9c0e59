/*
 * Builds the popup, menu and menu-item resources of a generated theme from one ThemeGeneratorData
 * instance. It first derives a border thickness of 0 or 1 from the popup border contrast kind and
 * a reduced corner inset from the menu popup corner radius. It then adds thickness, corner radius,
 * width and shadow resources that every theme intent shares. Brushes then split on the intent:
 * high contrast maps each key to a SystemColors value or Transparent, while other intents take
 * colors from the grayscale scheme or the primary accent color ramp. Both branches add the same
 * set of brush keys, so a key added to one branch needs a matching entry in the other.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
	// Partial: Core type(s) (ThemeGenerator)
	partial class ThemeGenerator
	{
				
		#region ConfigurePopupResources
		
		/// <summary>
		/// Configures popup theme resources.
		/// </summary>
		/// <param name="data">A <see cref="ThemeGeneratorData" /> instance.</param>
		private static void ConfigurePopupResources(ThemeGeneratorData data)
		{
			// The accent ramp is looked up for every intent but is read only in the
			// non-high-contrast branch, by the action popup brushes and by the Accent variation of
			// the highlighted menu item brushes.
			IColorRamp accentRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);
			// Any contrast kind other than the enum's default value gives 1 and the default gives
			// 0. The result serves both as the popup and menu item border thickness and as the
			// lower bound of the inset radius below.
			int popupBorderContrast = (data.Definition.PopupBorderContrastKind != default(BorderContrastKind) ? 1 : 0);
			// Subtracting one keeps the inner padding just inside the rounded outer border, and
			// Math.Max stops the result from going negative. For example, radius 4 with contrast 1
			// gives Max(1, 3) = 3; radius 0 with contrast 0 gives Max(0, -1) = 0; radius 0 with
			// contrast 1 gives 1.
			double popupCornerRadius = Math.Max(popupBorderContrast, data.Definition.MenuPopupCornerRadius - 1);

			// Thicknesses
			AddThicknessResource(data, AssetResourceKeys.MenuHeadingPaddingNormalThicknessKey, new Thickness(Math.Round(data.Definition.MenuItemIconColumnWidth / 2, MidpointRounding.AwayFromZero), data.Definition.MenuItemPadding.Top, Math.Round(data.Definition.MenuItemPopupColumnWidth / 2, MidpointRounding.AwayFromZero), data.Definition.MenuItemPadding.Bottom));
			// Menu item borders are always square, even when the menu popup itself is rounded.
			AddCornerRadiusResource(data, AssetResourceKeys.MenuItemBorderNormalCornerRadiusKey, new CornerRadius(0));
			// Menu item border thickness follows the contrast setting, so it is 0 for the default
			// contrast kind and 1 otherwise.
			AddThicknessResource(data, AssetResourceKeys.MenuItemBorderNormalThicknessKey, new Thickness(popupBorderContrast));
			AddCornerRadiusResource(data, AssetResourceKeys.MenuItemGlyphBorderNormalCornerRadiusKey, new CornerRadius(0));
			// The check glyph border is always 1 wide, whatever the contrast setting.
			AddThicknessResource(data, AssetResourceKeys.MenuItemGlyphBorderNormalThicknessKey, new Thickness(1));
			// Only the right edge is set, which draws a single vertical divider between the icon
			// column and the item text.
			AddThicknessResource(data, AssetResourceKeys.MenuItemIconColumnBorderNormalThicknessKey, new Thickness(0, 0, 1, 0));
			// The icon column width is copied from the definition unchanged; the heading padding
			// above uses half of it, rounded away from zero, so 25 becomes 13.
			AddDoubleResource(data, AssetResourceKeys.MenuItemIconColumnWidthDoubleKey, data.Definition.MenuItemIconColumnWidth);
			AddThicknessResource(data, AssetResourceKeys.MenuItemInnerBorderNormalThicknessKey, new Thickness(1));
			// The large icon column width is also passed through as given, with no rounding or
			// bound applied.
			AddDoubleResource(data, AssetResourceKeys.MenuItemLargeIconColumnWidthDoubleKey, data.Definition.MenuItemLargeIconColumnWidth);
			// Item padding is passed through as given; the heading padding reuses only its Top and
			// Bottom values.
			AddThicknessResource(data, AssetResourceKeys.MenuItemPaddingNormalThicknessKey, data.Definition.MenuItemPadding);
			// The popup column width is copied unchanged; its halved and rounded value forms the
			// right side of the heading padding.
			AddDoubleResource(data, AssetResourceKeys.MenuItemPopupColumnWidthDoubleKey, data.Definition.MenuItemPopupColumnWidth);
			// A fixed 1 above and below the menu's contents, with no horizontal padding.
			AddThicknessResource(data, AssetResourceKeys.MenuPaddingNormalThicknessKey, new Thickness(0, 1, 0, 1));
			// The outer menu popup border uses the full radius, while the padding and separator
			// margins below use the reduced inset.
			AddCornerRadiusResource(data, AssetResourceKeys.MenuPopupBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.MenuPopupCornerRadius));
			// Left and right equal the border thickness, and top and bottom equal the inset
			// radius. With radius 4 and contrast 1 this gives Thickness(1, 3, 1, 3), so the first
			// and last items stay clear of the rounded corners.
			AddThicknessResource(data, AssetResourceKeys.MenuPopupPaddingNormalThicknessKey, new Thickness(popupBorderContrast, popupCornerRadius, popupBorderContrast, popupCornerRadius));
			// Separators use the same vertical inset as the popup padding and span the full width.
			AddThicknessResource(data, AssetResourceKeys.MenuSeparatorMarginNormalThicknessKey, new Thickness(0, popupCornerRadius, 0, popupCornerRadius));
			// General popups take their own PopupCornerRadius from the definition, with no inset
			// subtracted, which is separate from the menu popup radius.
			AddCornerRadiusResource(data, AssetResourceKeys.PopupBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.PopupCornerRadius));
			// The popup border thickness is the same 0 or 1 value used for menu item borders.
			AddThicknessResource(data, AssetResourceKeys.PopupBorderNormalThicknessKey, new Thickness(popupBorderContrast));

			// Misc
			AddBrushResource(data, AssetResourceKeys.PopupGalleryFilterBackgroundNormalBrushKey, Colors.Transparent);
			// The shadow direction comes from the definition, while the elevation on the next line
			// is a fixed 8 for every theme.
			AddDoubleResource(data, AssetResourceKeys.PopupShadowDirectionDoubleKey, data.Definition.PopupShadowDirection);
			// This is the last resource shared by both intents; every brush after this point
			// depends on the branch taken.
			AddInt32Resource(data, AssetResourceKeys.PopupShadowElevationInt32Key, 8);
			
			// In high contrast, brushes take the Color values that SystemColors returns when this
			// method runs, rather than values from the palette.
			if (data.Definition.Intent == ThemeIntent.HighContrast)
			{
				// Action popup
				AddBrushResource(data, AssetResourceKeys.ActionPopupBackgroundNormalBrushKey, SystemColors.ControlColor);
				// High-contrast borders use the control text color, so an outline drawn on the
				// control background has the same contrast as text.
				AddBrushResource(data, AssetResourceKeys.ActionPopupBorderNormalBrushKey, SystemColors.ControlTextColor);

				// Menu
				AddBrushResource(data, AssetResourceKeys.MenuBackgroundNormalBrushKey, SystemColors.ControlColor);
				// The menu border and foreground both use the text color, and the menu background
				// on the line above uses the control color.
				AddBrushResource(data, AssetResourceKeys.MenuBorderNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.MenuForegroundNormalBrushKey, SystemColors.ControlTextColor);
				// Edit fields in menus use the window color for both hover and normal, so hovering
				// causes no change in high contrast.
				AddBrushResource(data, AssetResourceKeys.MenuEditBackgroundHoverBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.MenuEditBackgroundNormalBrushKey, SystemColors.WindowColor);

				// Menu heading
				AddBrushResource(data, AssetResourceKeys.MenuHeadingBackgroundNormalBrushKey, Colors.Transparent);

				// Menu item
				AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundDisabledBrushKey, Colors.Transparent);
				// Highlighted and selected items share the system highlight color, so only other
				// cues can tell these two states apart.
				AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundHighlightedBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundSelectedBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundNormalBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemBorderDisabledBrushKey, Colors.Transparent);
				// Highlighted and selected borders match their backgrounds, so the item border
				// blends into its fill.
				AddBrushResource(data, AssetResourceKeys.MenuItemBorderHighlightedBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemBorderSelectedBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemBorderNormalBrushKey, Colors.Transparent);
				// On a highlighted item, the description switches to the highlight text color so
				// it stays readable against the highlight background.
				AddBrushResource(data, AssetResourceKeys.MenuItemDescriptionForegroundHighlightedBrushKey, SystemColors.HighlightTextColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemDescriptionForegroundNormalBrushKey, SystemColors.ControlTextColor);
				// Disabled item text uses the system gray text color; disabled backgrounds and
				// borders stay transparent.
				AddBrushResource(data, AssetResourceKeys.MenuItemForegroundDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemForegroundHighlightedBrushKey, SystemColors.HighlightTextColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemForegroundNormalBrushKey, SystemColors.ControlTextColor);
				// The check glyph has no fill and is shown only by its highlight-colored border on
				// the next line.
				AddBrushResource(data, AssetResourceKeys.MenuItemGlyphBackgroundNormalBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemGlyphBorderNormalBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.MenuItemIconColumnBackgroundNormalBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemIconColumnBorderNormalBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemInnerBorderDisabledBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemInnerBorderHighlightedBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemInnerBorderNormalBrushKey, Colors.Transparent);
				// The submenu arrow glyph uses the control text color, the same as normal item
				// text.
				AddBrushResource(data, AssetResourceKeys.MenuItemPopupGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);

				// Menu popup
				AddBrushResource(data, AssetResourceKeys.MenuPopupAnchorBackgroundOpenedBrushKey, SystemColors.ControlColor);
				// The anchor of an opened menu (previous line) matches the menu popup background,
				// so the two read as one surface.
				AddBrushResource(data, AssetResourceKeys.MenuPopupBackgroundNormalBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.MenuPopupBorderNormalBrushKey, SystemColors.ControlTextColor);
				// The inner border of the menu popup is hidden, which leaves only the outer border
				// drawn in text color.
				AddBrushResource(data, AssetResourceKeys.MenuPopupInnerBorderNormalBrushKey, Colors.Transparent);

				// Menu separator
				AddBrushResource(data, AssetResourceKeys.MenuSeparatorBackgroundNormalBrushKey, SystemColors.ControlTextColor);

				// Popup
				AddBrushResource(data, AssetResourceKeys.PopupBackgroundNormalBrushKey, SystemColors.ControlColor);
				// The popup border follows the same text-on-control pattern as the menu and action
				// popup borders.
				AddBrushResource(data, AssetResourceKeys.PopupBorderNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.PopupGalleryFilterForegroundHoverBrushKey, SystemColors.ControlTextColor);
				// Gallery filter text uses the same text color for hover and normal, so hovering
				// has no visible effect in high contrast.
				AddBrushResource(data, AssetResourceKeys.PopupGalleryFilterForegroundNormalBrushKey, SystemColors.ControlTextColor);

				// Popup gripper
				AddBrushResource(data, AssetResourceKeys.PopupGripperBackgroundNormalBrushKey, SystemColors.ControlColor);
				// The gripper border and foreground use the text color, and its background and
				// highlight both use the control color.
				AddBrushResource(data, AssetResourceKeys.PopupGripperBorderNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.PopupGripperForegroundNormalBrushKey, SystemColors.ControlTextColor);
				// The highlight equals the gripper background, so no highlight is visible in high
				// contrast.
				AddBrushResource(data, AssetResourceKeys.PopupGripperHighlightNormalBrushKey, SystemColors.ControlColor);
			}
			else
			{
				// Action popup
				AddBrushResource(data, AssetResourceKeys.ActionPopupBackgroundNormalBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.Menu, ColorModifiers.None));
				// Action popups draw from the accent ramp with the Menu base kind, unlike menu and
				// popup surfaces, which use grayscale.
				AddBrushResource(data, AssetResourceKeys.ActionPopupBorderNormalBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.Menu, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));

				// Menu
				AddBrushResource(data, AssetResourceKeys.MenuBackgroundNormalBrushKey, Colors.Transparent);
				// The longer Grayscale overload names a location and state; the shorter one on
				// later lines passes only a base kind and modifiers.
				AddBrushResource(data, AssetResourceKeys.MenuBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.MenuForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				// Hover and normal use the same Edit grayscale, so menu edit fields also show no
				// hover change in this branch.
				AddBrushResource(data, AssetResourceKeys.MenuEditBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.MenuEditBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));

				// Menu heading
				AddBrushResource(data, AssetResourceKeys.MenuHeadingBackgroundNormalBrushKey, Colors.Transparent);

				// Menu item
				AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundDisabledBrushKey, Colors.Transparent);
				// Normal and disabled item backgrounds and borders are transparent, so only the
				// highlighted and selected states draw a fill.
				AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundNormalBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemBorderDisabledBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemBorderNormalBrushKey, Colors.Transparent);
				// Descriptions use the muted foreground and item text uses the normal foreground,
				// which makes descriptions visually secondary.
				AddBrushResource(data, AssetResourceKeys.MenuItemDescriptionForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.MenuItem, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.MenuItemForegroundDisabledBrushKey, Grayscale(data, ColorBaseKind.MenuItem, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.MenuItemForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.MenuItem, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.MenuItemIconColumnBackgroundNormalBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemIconColumnBorderNormalBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemInnerBorderDisabledBrushKey, Colors.Transparent);
				// All inner borders of menu items are transparent in both branches; only the
				// thickness resource gives them a width.
				AddBrushResource(data, AssetResourceKeys.MenuItemInnerBorderHighlightedBrushKey, Colors.Transparent);
				AddBrushResource(data, AssetResourceKeys.MenuItemInnerBorderNormalBrushKey, Colors.Transparent);
				// The submenu arrow uses the subtle foreground, which is lighter in emphasis than
				// the item text.
				AddBrushResource(data, AssetResourceKeys.MenuItemPopupGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.MenuItem, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));

				// Menu popup
				AddBrushResource(data, AssetResourceKeys.MenuPopupAnchorBackgroundOpenedBrushKey, Grayscale(data, ColorBaseKind.Popup, ColorModifiers.None));
				// The opened anchor and the menu popup background share one grayscale, so the
				// anchor and its popup read as one surface.
				AddBrushResource(data, AssetResourceKeys.MenuPopupBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Popup, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.MenuPopupBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Popup, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				// Like the high-contrast branch, the inner border of the menu popup is hidden; the
				// separator that follows depends on UseInvertedBorders.
				AddBrushResource(data, AssetResourceKeys.MenuPopupInnerBorderNormalBrushKey, Colors.Transparent);
				
				// Menu separator
				if (data.UseInvertedBorders)
					AddBrushResource(data, AssetResourceKeys.MenuSeparatorBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorModifiers.Shade2));
				else
					AddBrushResource(data, AssetResourceKeys.MenuSeparatorBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.Border, ColorStates.Inactive, ColorModifiers.None));

				// Variations
				if (data.Definition.MenuItemBackgroundStateKindResolved == BackgroundStateKind.Accent)
				{
					// Only the Accent value of the resolved background state kind takes the accent
					// ramp. Any other value falls to the grayscale branch. In both branches, Hover
					// colors the highlighted keys and Checked colors the selected keys.
					AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundHighlightedBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundSelectedBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemHighlight, ColorLocation.Background, ColorStates.Checked, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemBorderHighlightedBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemHighlight, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemBorderSelectedBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemHighlight, ColorLocation.Border, ColorStates.Checked, ColorModifiers.None));
					// Highlighted description and item text take their colors from the
					// MenuItemHighlight base kind, so they are derived together with the highlight
					// background.
					AddBrushResource(data, AssetResourceKeys.MenuItemDescriptionForegroundHighlightedBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemHighlight, ColorLocation.ForegroundMuted, ColorStates.Hover, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemForegroundHighlightedBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemHighlight, ColorLocation.ForegroundNormal, ColorStates.Hover, ColorModifiers.None));
					// The check glyph fill and border use the MenuItemCheck base kind rather than
					// MenuItemHighlight.
					AddBrushResource(data, AssetResourceKeys.MenuItemGlyphBackgroundNormalBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemCheck, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemGlyphBorderNormalBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.MenuItemCheck, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				}
				else
				{
					// The grayscale variant repeats the accent variant's base kind, location and
					// state for each key, so the two differ only in color source, apart from the
					// glyph border below.
					AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundHighlightedBrushKey, Grayscale(data, ColorBaseKind.MenuItemHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemBackgroundSelectedBrushKey, Grayscale(data, ColorBaseKind.MenuItemHighlight, ColorLocation.Background, ColorStates.Checked, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemBorderHighlightedBrushKey, Grayscale(data, ColorBaseKind.MenuItemHighlight, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemBorderSelectedBrushKey, Grayscale(data, ColorBaseKind.MenuItemHighlight, ColorLocation.Border, ColorStates.Checked, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemDescriptionForegroundHighlightedBrushKey, Grayscale(data, ColorBaseKind.MenuItemHighlight, ColorLocation.ForegroundMuted, ColorStates.Hover, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemForegroundHighlightedBrushKey, Grayscale(data, ColorBaseKind.MenuItemHighlight, ColorLocation.ForegroundNormal, ColorStates.Hover, ColorModifiers.None));
					AddBrushResource(data, AssetResourceKeys.MenuItemGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.MenuItemCheck, ColorModifiers.None));
					// Only the grayscale variant reads UseInvertedBorders for the glyph border.
					// When it is set, the border uses the combined Shade4 and NoDarkInversion
					// flags instead of no modifiers.
					if (data.UseInvertedBorders)
						AddBrushResource(data, AssetResourceKeys.MenuItemGlyphBorderNormalBrushKey, Grayscale(data, ColorBaseKind.MenuItemCheck, ColorLocation.Border, ColorStates.Normal, ColorModifiers.Shade4 | ColorModifiers.NoDarkInversion));
					else
						AddBrushResource(data, AssetResourceKeys.MenuItemGlyphBorderNormalBrushKey, Grayscale(data, ColorBaseKind.MenuItemCheck, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				}

				// Popup
				AddBrushResource(data, AssetResourceKeys.PopupBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Popup, ColorModifiers.None));
				// The popup border matches the menu popup border recipe, with Popup base kind,
				// Border location and Normal state.
				AddBrushResource(data, AssetResourceKeys.PopupBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Popup, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				// Gallery filter text is brighter on hover, using ForegroundMax, than at rest,
				// where the next line uses ForegroundMuted.
				AddBrushResource(data, AssetResourceKeys.PopupGalleryFilterForegroundHoverBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.PopupGalleryFilterForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));

				// Popup gripper
				AddBrushResource(data, AssetResourceKeys.PopupGripperBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorModifiers.None));
				// The gripper border uses the Menu base kind instead of Popup, like the gripper
				// background above it.
				AddBrushResource(data, AssetResourceKeys.PopupGripperBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				// The gripper glyphs use the disabled foreground, which keeps them low in
				// emphasis.
				AddBrushResource(data, AssetResourceKeys.PopupGripperForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
				// The gripper highlight repeats the gripper background recipe, so, as in high
				// contrast, no separate highlight shows.
				AddBrushResource(data, AssetResourceKeys.PopupGripperHighlightNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorModifiers.None));
			}
		}
		
		#endregion // ConfigurePopupResources

	} // ThemeGenerator
} // namespace QuaneniaSoftware.Windows.Themes.Generation
