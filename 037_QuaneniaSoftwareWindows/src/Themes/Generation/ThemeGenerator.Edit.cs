/*
 * Registers theme resources for edit boxes with their drop-down parts, for expanders and for
 * fonts, each method reading a ThemeGeneratorData's Definition and Palette and handing keyed
 * values to the Add*Resource helpers. The edit and expander methods first add shape values that
 * never depend on the theme, such as thicknesses, corner radii and transparent inner borders. They
 * then branch on Intent: high contrast takes system colors, and every other intent builds colors
 * from the primary accent ramp through ColorFamily or from neutrals through Grayscale. The font
 * method builds one table of sizes scaled from a base size and registers each size, plus title
 * sizes the definition picks from that table.
 */
#pragma warning disable IDE0011

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation;

/// <summary>
/// Represents a theme generator.
/// </summary>
internal partial class ThemeGenerator {
	/// <summary>
	/// The accent ramp is looked up before the intent check, so the palette lookup by
	/// PrimaryAccentColorFamilyName runs even for high-contrast themes that never use its result.
	/// </summary>
	private static void ConfigureEditResources(ThemeGenerator.ThemeGeneratorData data) {
		var accentColorFamily = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);
		var defs = data.Definition;

		// These shape resources and the transparent inner borders are the same for every intent,
		// so they sit outside the branch below.
		AddCornerRadiusResource(data, AssetResourceKeys.DropDownBorderNormalCornerRadiusKey, new CornerRadius(0));
		AddThicknessResource(data, AssetResourceKeys.DropDownBorderNormalThicknessKey, new Thickness(1));
		AddThicknessResource(data, AssetResourceKeys.DropDownChromeMarginNormalThicknessKey, new Thickness(0));
		AddBrushResource(data, AssetResourceKeys.DropDownInnerBorderDisabledBrushKey, Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.DropDownInnerBorderHoverBrushKey, Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.DropDownInnerBorderNormalBrushKey, Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.DropDownInnerBorderPressedBrushKey, Colors.Transparent);
		// Negative top, right and bottom margins let the drop-down part reach one unit past its
		// layout slot on those sides, while the left side keeps a one-unit gap from the text area.
		AddThicknessResource(data, AssetResourceKeys.DropDownMarginNormalThicknessKey, new Thickness(1, -1, -1, -1));
		AddCornerRadiusResource(data, AssetResourceKeys.EditBorderNormalCornerRadiusKey, new CornerRadius(0));
		AddThicknessResource(data, AssetResourceKeys.EditBorderNormalThicknessKey, new Thickness(1));
		AddThicknessResource(data, AssetResourceKeys.EditBoxEditPaddingNormalThicknessKey, new Thickness(1, 1, 0, 1));
		AddBooleanResource(data, AssetResourceKeys.EditIsAnimationEnabledBooleanKey, false);
		AddThicknessResource(data, AssetResourceKeys.EditPaddingNormalThicknessKey, new Thickness(2, 2, 0, 2));

		// The Color values passed in this branch are the system colors current when this method
		// runs, since Color is a value type.
		if (defs.Intent == ThemeIntent.HighContrast) {
			// Drop-down background and border are transparent when normal or disabled and only
			// take the highlight color when hovered or pressed, so the button blends into the box
			// until the pointer interacts with it.
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundPressedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.DropDownBorderDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBorderHoverBrushKey, SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.DropDownBorderNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBorderPressedBrushKey, SystemColors.HighlightColor);
			// The glyph uses control text color at rest and highlight text color on hover and
			// press, so it stays readable over the highlight background set above.
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundDisabledBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundHoverBrushKey, SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundPressedBrushKey, SystemColors.HighlightTextColor);
			// Only the disabled background differs from the window color, and the border keeps the
			// control text color in all four states.
			AddBrushResource(data, AssetResourceKeys.EditBackgroundDisabledBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.EditBackgroundFocusedBrushKey, SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.EditBackgroundHoverBrushKey, SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.EditBackgroundNormalBrushKey, SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.EditBorderDisabledBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.EditBorderFocusedBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.EditBorderHoverBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.EditBorderNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.EditCaretBackgroundNormalBrushKey, SystemColors.WindowTextColor);
			AddBrushResource(data, AssetResourceKeys.EditForegroundReadOnlyBrushKey, SystemColors.WindowTextColor);
			AddBrushResource(data, AssetResourceKeys.EditIndicatorMarginBackgroundNormalBrushKey, SystemColors.ControlDarkColor);
			// These three colors are fixed literals rather than system colors, and they equal the
			// dark-theme values of the branch below.
			AddBrushResource(data, AssetResourceKeys.EditLineNumberMarginForegroundNormalBrushKey, System.Windows.Media.Color.FromArgb(255, 122, 122, 122));
			AddBrushResource(data, AssetResourceKeys.EditRulerMarginBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.EditRulerMarginForegroundNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.EditWhitespaceForegroundNormalBrushKey, System.Windows.Media.Color.FromArgb(255, 43, 145, 175));
			AddBrushResource(data, AssetResourceKeys.EditWordWrapGlyphMarginForegroundNormalBrushKey, System.Windows.Media.Color.FromArgb(255, 43, 145, 175));
		}
		else {
			// The light/dark flag only picks among the fixed literal colors near the end of this
			// branch; Grayscale and ColorFamily take their own inputs from data.
			bool isLightTheme = !data.Definition.IsDarkTheme;

			// Interaction states (hover, pressed) take accent colors through ColorFamily, while
			// rest and disabled states stay transparent or neutral.
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundHoverBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.Edit, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBackgroundPressedBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.Edit, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DropDownBorderDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBorderHoverBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DropDownBorderNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.DropDownBorderPressedBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Pressed, ColorModifiers.None));
			// Disabled and normal glyphs use neutral foreground locations, and hover and pressed
			// switch to the accent ramp's muted foreground.
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundHoverBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.Edit, ColorLocation.ForegroundMuted, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DropDownGlyphBackgroundPressedBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.Edit, ColorLocation.ForegroundMuted, ColorStates.Pressed, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Background, ColorStates.Disabled, ColorModifiers.None));
			// Focused, hover and normal backgrounds use the same Grayscale call with no location
			// or state, so in these themes only the disabled background looks different.
			AddBrushResource(data, AssetResourceKeys.EditBackgroundFocusedBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
			// All four border states pass identical arguments, so the edit border does not change
			// with state here, unlike the high-contrast branch where it also stays constant.
			AddBrushResource(data, AssetResourceKeys.EditBorderDisabledBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditBorderFocusedBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditBorderHoverBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditCaretBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.None));
			// Read-only text is drawn from the Container3 base kind rather than Edit, so it
			// follows container colors instead of edit colors.
			AddBrushResource(data, AssetResourceKeys.EditForegroundReadOnlyBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			// The indicator margin uses Shade2 and the ruler margin Shade3 of the edit base,
			// giving the two margins different neutral depths.
			AddBrushResource(data, AssetResourceKeys.EditIndicatorMarginBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.Shade2));
			// Line number, whitespace and word-wrap glyph colors are fixed per light or dark theme
			// rather than taken from the palette.
			AddBrushResource(data, AssetResourceKeys.EditLineNumberMarginForegroundNormalBrushKey, isLightTheme ? System.Windows.Media.Color.FromArgb(255, 138, 138, 138) : System.Windows.Media.Color.FromArgb(255, 122, 122, 122)); // #8a8a8a on light; #7a7a7a on dark
			AddBrushResource(data, AssetResourceKeys.EditRulerMarginBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.Shade3));
			AddBrushResource(data, AssetResourceKeys.EditRulerMarginForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.EditWhitespaceForegroundNormalBrushKey, isLightTheme ? System.Windows.Media.Color.FromArgb(255, 20, 72, 82) : System.Windows.Media.Color.FromArgb(255, 43, 145, 175)); // #144852 on light; #2b91af on dark
			AddBrushResource(data, AssetResourceKeys.EditWordWrapGlyphMarginForegroundNormalBrushKey, isLightTheme ? System.Windows.Media.Color.FromArgb(255, 20, 72, 82) : System.Windows.Media.Color.FromArgb(255, 43, 145, 175));
		}
	}
	/// <summary>
	/// Follows the same pattern as the edit method: fixed shape values first, then system colors
	/// for high contrast or palette colors otherwise.
	/// </summary>
	private static void ConfigureExpanderResources(ThemeGenerator.ThemeGeneratorData data) {
		var accentColorFamily = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);
		var defs = data.Definition;

		AddBrushResource(data, AssetResourceKeys.ExpanderBackgroundNormalBrushKey, Colors.Transparent);
		AddThicknessResource(data, AssetResourceKeys.ExpanderBorderNormalThicknessKey, new Thickness(1));
		AddCornerRadiusResource(data, AssetResourceKeys.ExpanderHeaderBorderNormalCornerRadiusKey, new CornerRadius(0));
		AddThicknessResource(data, AssetResourceKeys.ExpanderHeaderBorderNormalThicknessKey, new Thickness(1));
		AddBrushResource(data, AssetResourceKeys.ExpanderHeaderInnerBorderHoverBrushKey, Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.ExpanderHeaderInnerBorderNormalBrushKey, Colors.Transparent);
		// Header padding is five units left and right and three units top and bottom.
		AddThicknessResource(data, AssetResourceKeys.ExpanderHeaderPaddingNormalThicknessKey, new Thickness(5, 3, 5, 3));

		if (defs.Intent == ThemeIntent.HighContrast) {
			// In high contrast the header background is the same on hover and at rest, so only the
			// border switching to the highlight color marks hover.
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBackgroundHoverBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBorderHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBorderNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderForegroundNormalBrushKey, SystemColors.ControlTextColor);
		}
		else {
			// At rest the header border uses the same Grayscale call as the header background, so
			// the border blends into the background until hover brings in accent colors for both.
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBackgroundHoverBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.ExpanderHeader, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ExpanderHeader, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBorderHoverBrushKey, ColorFamily(data, accentColorFamily, ColorBaseKind.ExpanderHeader, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ExpanderHeader, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ExpanderHeaderForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.ExpanderHeader, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
		}
	}
	private static void ConfigureFontResources(ThemeGenerator.ThemeGeneratorData data) {
		// BaseFontSize is nullable, and a null value falls back to the system message font size.
		var defaultFontSize = data.Definition.BaseFontSize ?? SystemFonts.MessageFontSize;
		// Doubling, rounding and halving yields the nearest multiple of 0.5, with midpoints going
		// up. With base 12: 12 * 0.8 = 9.6, doubled 19.2, rounded 19, halved 9.5. A value of 10.25
		// doubles to 20.5, rounds away from zero to 21 and gives 10.5.
		var roundToNearestHalf = (double fs) => Math.Round(fs * 2, MidpointRounding.AwayFromZero) / 2; // this prevents odd values like 10px font (from small size of 0.8) that would cause scrollbar buttons, glyphs etc which have specific physical pixel aspects to render blurry

		// Sizes up to ExtraLarge2 are rounded to halves, Medium is kept unrounded, and ExtraLarge3
		// and above are rounded to whole numbers. With base 12 the table is 9.5, 11, 12, 13, 14,
		// 16, 19, 24, 31, 41 and 54. A base such as 12.3 stays 12.3 for Medium.
		var getSizeMap = () => new Dictionary<FontSizeKind, double>() {
			{ FontSizeKind.ExtraSmall, roundToNearestHalf(defaultFontSize * 0.8) },
			{ FontSizeKind.Small, roundToNearestHalf(defaultFontSize * 0.9) },
			{ FontSizeKind.Medium, defaultFontSize },
			{ FontSizeKind.MediumLarge, roundToNearestHalf(defaultFontSize * 1.083) },
			{ FontSizeKind.Large, roundToNearestHalf(defaultFontSize * 1.166) },
			{ FontSizeKind.ExtraLarge, roundToNearestHalf(defaultFontSize * 1.333) },
			{ FontSizeKind.ExtraLarge2, roundToNearestHalf(defaultFontSize * 1.6) },
			{ FontSizeKind.ExtraLarge3, Math.Round(defaultFontSize * 2, MidpointRounding.AwayFromZero) },
			{ FontSizeKind.ExtraLarge4, Math.Round(defaultFontSize * 2.6, MidpointRounding.AwayFromZero) },
			{ FontSizeKind.ExtraLarge5, Math.Round(defaultFontSize * 3.4, MidpointRounding.AwayFromZero) },
			{ FontSizeKind.ExtraLarge6, Math.Round(defaultFontSize * 4.5, MidpointRounding.AwayFromZero) },
		};
		// The lambda is invoked once, so every size below comes from the same base value.
		var sizeMap = getSizeMap();

		AddDoubleResource(data, AssetResourceKeys.ExtraSmallFontSizeDoubleKey, sizeMap[FontSizeKind.ExtraSmall]);
		AddDoubleResource(data, AssetResourceKeys.SmallFontSizeDoubleKey, sizeMap[FontSizeKind.Small]);
		AddDoubleResource(data, AssetResourceKeys.MediumFontSizeDoubleKey, sizeMap[FontSizeKind.Medium]);
		AddDoubleResource(data, AssetResourceKeys.MediumLargeFontSizeDoubleKey, sizeMap[FontSizeKind.MediumLarge]);
		AddDoubleResource(data, AssetResourceKeys.LargeFontSizeDoubleKey, sizeMap[FontSizeKind.Large]);
		AddDoubleResource(data, AssetResourceKeys.ExtraLargeFontSizeDoubleKey, sizeMap[FontSizeKind.ExtraLarge]);
		AddDoubleResource(data, AssetResourceKeys.ExtraLarge2FontSizeDoubleKey, sizeMap[FontSizeKind.ExtraLarge2]);
		AddDoubleResource(data, AssetResourceKeys.ExtraLarge3FontSizeDoubleKey, sizeMap[FontSizeKind.ExtraLarge3]);
		AddDoubleResource(data, AssetResourceKeys.ExtraLarge4FontSizeDoubleKey, sizeMap[FontSizeKind.ExtraLarge4]);
		AddDoubleResource(data, AssetResourceKeys.ExtraLarge5FontSizeDoubleKey, sizeMap[FontSizeKind.ExtraLarge5]);
		AddDoubleResource(data, AssetResourceKeys.ExtraLarge6FontSizeDoubleKey, sizeMap[FontSizeKind.ExtraLarge6]);

		// The message and status font family keys are only written when the definition supplies a
		// family; with null, this method adds nothing under those keys.
		if (data.Definition.DefaultFontFamily != null) {
			AddFontFamilyResource(data, SystemFonts.MessageFontFamilyKey, data.Definition.DefaultFontFamily);
			AddFontFamilyResource(data, SystemFonts.StatusFontFamilyKey, data.Definition.DefaultFontFamily);
		}
		// The default font size is the Medium entry, which is the unrounded base size.
		AddDoubleResource(data, AssetResourceKeys.DefaultFontSizeDoubleKey, sizeMap[FontSizeKind.Medium]);
		// Title sizes are looked up by the kinds the definition names. The dictionary indexer
		// throws KeyNotFoundException for any kind outside the eleven entries built above.
		AddDoubleResource(data, AssetResourceKeys.ToolWindowContainerTitleFontSizeDoubleKey, sizeMap[data.Definition.ToolWindowContainerTitleFontSizeKind]);
		AddDoubleResource(data, AssetResourceKeys.WindowTitleFontSizeDoubleKey, sizeMap[data.Definition.WindowTitleFontSizeKind]);
	}
}
