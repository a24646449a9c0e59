/*
 * Populates a theme's button, checkbox-corner and bullet resources: thicknesses, corner radii,
 * booleans and brushes for each visual state. ConfigureButtonResources reads the definition and
 * palette carried by ThemeGeneratorData and passes every key and value to the shared Add*Resource
 * helpers together with that same data object. Values that ignore the intent are written first. A
 * high-contrast intent then takes an early return using system colors. Every other intent derives
 * colors through the Grayscale and ColorFamily helpers, choosing bullet colors by BulletGlyphKind
 * and routing button backgrounds through the definition's gradient kind.
 */
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
	internal partial class ThemeGenerator
	{
		/// <summary>
		/// Work runs in a fixed order: the unconditional core values, then either the high-contrast
		/// block, which returns, or the palette path. In the palette path, the disabled glyph color
		/// is computed before the switch and reused after it for the Disabled key of the
		/// indeterminate, round and square glyphs. Button backgrounds then use the AddBrushResource
		/// overload that takes ButtonBackgroundGradientKind and a GradientUsageKind matching each
		/// state. Defaulted and Normal pass the same short-form Grayscale color and differ only in
		/// that usage kind. ButtonLightBackground adds the Tint flag to the Shade1 used by
		/// ButtonDarkBackground.
		/// </summary>
		private static void ConfigureButtonResources(ThemeGenerator.ThemeGeneratorData data)
		{
			// Get the primary accent color
			var primaryAccentColor = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);

			// Core
			ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.BulletBorderNormalThicknessKey, new Thickness(data.Definition.BulletBorderWidth));
			// BulletRelativeSize is forwarded as it stands; this method does no clamping or
			// scaling of it.
			ThemeGenerator.AddBulletChromeRelativeSizeResource(data, AssetResourceKeys.BulletBulletChromeRelativeSizeKey, data.Definition.BulletRelativeSize);
			// This method always writes false for this key, before the intent check, so high
			// contrast gets it too.
			ThemeGenerator.AddBooleanResource(data, AssetResourceKeys.BulletGlyphUseAlternateGeometryBooleanKey, false);
			// The eight bullet inner background and inner border brushes are transparent in every
			// state and every intent. The state colors assigned further down therefore go only to
			// the outer background, outer border and glyph keys.
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBackgroundDisabledBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBackgroundHoverBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBackgroundNormalBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBackgroundPressedBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBorderDisabledBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBorderHoverBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBorderNormalBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletInnerBorderPressedBrushKey, Colors.Transparent);
			// The bullet animation flag is written as false ahead of the intent branch, so it
			// holds for every intent.
			ThemeGenerator.AddBooleanResource(data, AssetResourceKeys.BulletIsAnimationEnabledBooleanKey, false);
			// The indeterminate glyph border is transparent in all four states. The indeterminate
			// look comes only from the glyph background keys, which are set either in the
			// high-contrast block or at the end of the method.
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBorderIndeterminateDisabledBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBorderIndeterminateHoverBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBorderIndeterminateNormalBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBorderIndeterminatePressedBrushKey, Colors.Transparent);
			// For both the round and square shapes, only the Disabled and Normal variants of the
			// checked glyph border are written here, and both are transparent.
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBorderCheckedDisabledBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBorderCheckedNormalBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBorderCheckedDisabledBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBorderCheckedNormalBrushKey, Colors.Transparent);
			// new CornerRadius(double) applies ButtonCornerRadius to all four corners;
			// CheckBoxCornerRadius below uses the same uniform form.
			ThemeGenerator.AddCornerRadiusResource(data, AssetResourceKeys.ButtonBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.ButtonCornerRadius));
			// The outer button border width is a fixed 1 on every side, whatever the definition
			// says. Only the border colors vary with state and intent.
			ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.ButtonBorderNormalThicknessKey, new Thickness(1));
			// A zero inner border thickness, combined with the transparent inner border brushes
			// just below, leaves no inner border width for any button state.
			ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.ButtonInnerBorderNormalThicknessKey, new Thickness(0));
			// Button animation is off for every intent, matching the bullet flag above.
			ThemeGenerator.AddBooleanResource(data, AssetResourceKeys.ButtonIsAnimationEnabledBooleanKey, false);
			// The uniform widths above are built with new Thickness(value), but ButtonPadding is
			// passed without conversion, so any per-side values in the definition carry through
			// unchanged.
			ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.ButtonPaddingNormalThicknessKey, data.Definition.ButtonPadding);
			// All six button inner border brushes (Checked, Defaulted, Disabled, Hover, Normal,
			// Pressed) are transparent. The state-specific button colors therefore apply only to
			// the outer border, background and foreground keys.
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonInnerBorderCheckedBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonInnerBorderDefaultedBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonInnerBorderDisabledBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonInnerBorderHoverBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonInnerBorderNormalBrushKey, Colors.Transparent);
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonInnerBorderPressedBrushKey, Colors.Transparent);
			// The checkbox corner radius comes from its own definition value rather than from
			// ButtonCornerRadius. Because it is written before the intent check, it applies under
			// high contrast too.
			ThemeGenerator.AddCornerRadiusResource(data, AssetResourceKeys.CheckBoxBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.CheckBoxCornerRadius));

			// Special High Contrast handling
			if (data.Definition.Intent == ThemeIntent.HighContrast)
			{
				// Each high-contrast brush receives a Color value read from
				// System.Windows.SystemColors at the moment this runs. The generated resources
				// therefore hold a snapshot of the current system colors, not a live reference to
				// them.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundDisabledBrushKey, SystemColors.ControlColor);
				// Hover and Pressed bullet backgrounds share HighlightColor, and Normal and
				// Disabled share ControlColor. A disabled bullet is therefore distinguished by its
				// GrayTextColor border and glyph, not by its background.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundHoverBrushKey, SystemColors.HighlightColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundNormalBrushKey, SystemColors.ControlColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundPressedBrushKey, SystemColors.HighlightColor);
				// Bullet borders follow one rule: GrayTextColor when disabled, and
				// ControlTextColor in Normal, Hover and Pressed.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderDisabledBrushKey, SystemColors.GrayTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderHoverBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderNormalBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderPressedBrushKey, SystemColors.ControlTextColor);
				// One mapping serves the indeterminate, round checked and square checked glyphs
				// alike. Disabled maps to GrayTextColor, Normal to ControlTextColor, and Hover and
				// Pressed to HighlightTextColor, which sits on the HighlightColor background those
				// two states receive.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminateDisabledBrushKey, SystemColors.GrayTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminateHoverBrushKey, SystemColors.HighlightTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminateNormalBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminatePressedBrushKey, SystemColors.HighlightTextColor);
				// The round checked glyph repeats the indeterminate glyph's four-state mapping
				// exactly.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedDisabledBrushKey, SystemColors.GrayTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedHoverBrushKey, SystemColors.HighlightTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedNormalBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedPressedBrushKey, SystemColors.HighlightTextColor);
				// The square checked glyph uses the same mapping again, so all three glyph
				// variants are colored identically under high contrast.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedDisabledBrushKey, SystemColors.GrayTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedHoverBrushKey, SystemColors.HighlightTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedNormalBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedPressedBrushKey, SystemColors.HighlightTextColor);
				// Checked and Pressed buttons get HighlightColor backgrounds, while Normal, Hover,
				// Defaulted and Disabled stay on ControlColor. In this intent, hover therefore
				// shows in no background change.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundCheckedBrushKey, SystemColors.HighlightColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundDisabledBrushKey, SystemColors.ControlColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundDefaultedBrushKey, SystemColors.ControlColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundHoverBrushKey, SystemColors.ControlColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundNormalBrushKey, SystemColors.ControlColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundPressedBrushKey, SystemColors.HighlightColor);
				// Button borders are ControlTextColor except for Disabled (GrayTextColor) and
				// Defaulted (HighlightColor). The border is the only cue for a defaulted button
				// here, because its background and foreground match the Normal ones.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderCheckedBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderDisabledBrushKey, SystemColors.GrayTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderDefaultedBrushKey, SystemColors.HighlightColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderHoverBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderNormalBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderPressedBrushKey, SystemColors.ControlTextColor);
				// The Dark and Light background variants both collapse to ControlColor here. In
				// the palette path they differ by the Tint modifier.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonDarkBackgroundNormalBrushKey, SystemColors.ControlColor);
				// The foregrounds pair with the backgrounds above: HighlightTextColor over
				// HighlightColor for Checked and Pressed, and ControlTextColor over ControlColor
				// for Defaulted, Hover and Normal.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundCheckedBrushKey, SystemColors.HighlightTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundDefaultedBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundHoverBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundNormalBrushKey, SystemColors.ControlTextColor);
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundPressedBrushKey, SystemColors.HighlightTextColor);
				// The block returns after this key, so none of the Grayscale or ColorFamily calls
				// below run for this intent. Any key that is added only below this point gets no
				// high-contrast value from this method.
				ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonLightBackgroundNormalBrushKey, SystemColors.ControlColor);

				// Already fully configured
				return;
			}

			// BulletBackgroundDisabledBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundDisabledBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Disabled, ThemeGenerator.ColorModifiers.None));

			// BulletBackgroundNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

			// BulletBorderDisabledBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderDisabledBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Disabled, ThemeGenerator.ColorModifiers.None));

			// BulletBorderNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

			// BulletGlyphBackgroundIndeterminateDisabledBrush
			var bulletGlyphBackgroundIndeterminateDisabledBrushColor = ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundDisabled, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None);

			// Bullet-specific styling
			Color glyphBrushColor0;
			// Both glyph colors are declared unassigned, and every switch branch, including
			// default, assigns both. That complete assignment is what C# definite-assignment rules
			// require before the glyph keys after the switch can read these variables.
			Color glyphBrushColor1;
			// Each branch writes the same ten bullet keys, five background and five border:
			// checked Hover, Normal and Pressed, plus unchecked Hover and Pressed. A new branch
			// must write all ten and assign both glyph colors; any BulletGlyphKind value without
			// its own case falls to default.
			switch (data.Definition.BulletGlyphKind)
			{
				// Accent keeps all five bullet background keys on the short-form Grayscale base
				// color and varies only the borders. Borders use Shade4 for Hover, Pressed and
				// checked Hover and Pressed, and no modifier for checked Normal. The accent ramp
				// reaches only the glyph in this mode.
				case BulletGlyphKind.Accent:
					// BulletBackgroundCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade4));

					// BulletBorderCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade4));

					// BulletBorderHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade4));

					// BulletBorderPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade4));

					// Hover and Normal glyphs take the accent ramp's base BulletGlyph color via
					// the short ColorFamily overload, which has no location or state arguments.
					glyphBrushColor0 = ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorModifiers.None);
					// The pressed glyph instead uses the BulletGlyph Background location in the
					// Pressed state. Pressing is therefore the only state that gives the glyph a
					// color different from its Normal and Hover look.
					glyphBrushColor1 = ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None);
					break;
				// Inverted draws checked backgrounds and checked borders from foreground
				// locations: ForegroundDisabled for Hover, ForegroundSubtle for Normal and
				// ForegroundMuted for Pressed, with background and border equal in each state.
				// Unchecked Hover and Pressed borders use the Border location with the matching
				// state rather than a Shade4 modifier.
				case BulletGlyphKind.Inverted:
					// BulletBackgroundCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundDisabled, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundSubtle, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundMuted, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundDisabled, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundSubtle, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundMuted, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBorderHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

					// BulletBorderPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderPressedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// The glyph takes the same short-form Grayscale value as
					// BulletBackgroundNormalBrush. A checked inverted bullet therefore shows the
					// unchecked background color as its glyph, over a foreground-derived checked
					// fill.
					glyphBrushColor0 = ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None);
					// This value is identical to glyphBrushColor0, so pressing changes the checked
					// fill but not the glyph in this mode.
					glyphBrushColor1 = ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None);
					break;
				// InvertedAccent fills checked bullets from the accent ramp's BulletGlyph
				// Background color, with the border equal to the background in each checked state.
				// Unchecked Pressed background and border also use the accent pressed color.
				// Unchecked Hover stays on Grayscale, with a Shade4 Grayscale border.
				case BulletGlyphKind.InvertedAccent:
					// BulletBackgroundCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedNormalBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedNormalBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// BulletBorderHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade4));

					// BulletBorderPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// The glyph takes the accent ramp's ForegroundMax color and is drawn over the
					// accent-derived checked fill set above.
					glyphBrushColor0 = ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.ForegroundMax, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None);
					// This value is identical to glyphBrushColor0, so the Normal, Hover and
					// Pressed glyphs all share one color in this mode.
					glyphBrushColor1 = ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.BulletGlyph, ThemeGenerator.ColorLocation.ForegroundMax, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None);
					break;
				// Here the accent ramp is used with base kind Bullet rather than BulletGlyph, for
				// the Hover and Pressed backgrounds and borders, both checked and unchecked.
				// Checked Normal background and border stay equal to the unchecked Normal values.
				// For example, a checked bullet at rest uses Grayscale(Bullet, None) as its fill,
				// exactly like an unchecked one, and differs only by its glyph.
				default:
					// BulletBackgroundCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundCheckedPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

					// BulletBackgroundPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBackgroundPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedNormalBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

					// BulletBorderCheckedPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderCheckedPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// BulletBorderHoverBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

					// BulletBorderPressedBrush
					ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletBorderPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

					// Of the four branches, only this one gives the glyph a Grayscale foreground
					// location, here ForegroundMuted.
					glyphBrushColor0 = ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundMuted, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None);
					// This value is the same as glyphBrushColor0, so the pressed glyph keeps its
					// color while the pressed fill and border switch to accent colors.
					glyphBrushColor1 = ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Bullet, ThemeGenerator.ColorLocation.ForegroundMuted, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None);
					break;
			}

			// BulletGlyphBackgroundIndeterminateDisabledBrush; bullet glyph foreground disabled
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminateDisabledBrushKey, bulletGlyphBackgroundIndeterminateDisabledBrushColor);

			// BulletGlyphBackgroundIndeterminateHoverBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminateHoverBrushKey, glyphBrushColor0);

			// BulletGlyphBackgroundIndeterminateNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminateNormalBrushKey, glyphBrushColor0);

			// BulletGlyphBackgroundIndeterminatePressedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletGlyphBackgroundIndeterminatePressedBrushKey, glyphBrushColor1);

			// BulletRoundGlyphBackgroundCheckedDisabledBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedDisabledBrushKey, bulletGlyphBackgroundIndeterminateDisabledBrushColor);

			// BulletRoundGlyphBackgroundCheckedHoverBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedHoverBrushKey, glyphBrushColor0);

			// BulletRoundGlyphBackgroundCheckedNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedNormalBrushKey, glyphBrushColor0);

			// BulletRoundGlyphBackgroundCheckedPressedBrushKey
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletRoundGlyphBackgroundCheckedPressedBrushKey, glyphBrushColor1);

			// BulletSquareGlyphBackgroundCheckedDisabledBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedDisabledBrushKey, bulletGlyphBackgroundIndeterminateDisabledBrushColor);

			// BulletSquareGlyphBackgroundCheckedHoverBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedHoverBrushKey, glyphBrushColor0);

			// BulletSquareGlyphBackgroundCheckedNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedNormalBrushKey, glyphBrushColor0);

			// BulletSquareGlyphBackgroundCheckedPressedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BulletSquareGlyphBackgroundCheckedPressedBrushKey, glyphBrushColor1);

			// ButtonBackgroundCheckedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundCheckedBrushKey, data.Definition.ButtonBackgroundGradientKind, GradientUsageKind.Checked, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Checked, ThemeGenerator.ColorModifiers.None));

			// ButtonBackgroundDisabledBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundDisabledBrushKey, data.Definition.ButtonBackgroundGradientKind, GradientUsageKind.Disabled, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Disabled, ThemeGenerator.ColorModifiers.None));

			// ButtonBackgroundDefaultedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundDefaultedBrushKey, data.Definition.ButtonBackgroundGradientKind, GradientUsageKind.Defaulted, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorModifiers.None));

			// ButtonBackgroundHoverBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundHoverBrushKey, data.Definition.ButtonBackgroundGradientKind, GradientUsageKind.Hover, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

			// ButtonBackgroundNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundNormalBrushKey, data.Definition.ButtonBackgroundGradientKind, GradientUsageKind.Normal, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorModifiers.None));

			// ButtonBackgroundPressedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBackgroundPressedBrushKey, data.Definition.ButtonBackgroundGradientKind, GradientUsageKind.Pressed, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

			// ButtonBorderCheckedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderCheckedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Checked, ThemeGenerator.ColorModifiers.None));

			// ButtonBorderDisabledBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderDisabledBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Disabled, ThemeGenerator.ColorModifiers.None));

			// ButtonBorderDefaultedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderDefaultedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Defaulted, ThemeGenerator.ColorModifiers.None));

			// ButtonBorderHoverBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

			// ButtonBorderNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

			// ButtonBorderPressedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonBorderPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

			// ButtonDarkBackgroundNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonDarkBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorModifiers.Shade1));

			// ButtonForegroundCheckedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundCheckedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Checked, ThemeGenerator.ColorModifiers.None));

			// ButtonForegroundDefaultedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundDefaultedBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

			// ButtonForegroundHoverBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundHoverBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));

			// ButtonForegroundNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));

			// ButtonForegroundPressedBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonForegroundPressedBrushKey, ThemeGenerator.ColorFamily(data, primaryAccentColor, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Pressed, ThemeGenerator.ColorModifiers.None));

			// ButtonLightBackgroundNormalBrush
			ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ButtonLightBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Button, ThemeGenerator.ColorModifiers.Shade1 | ThemeGenerator.ColorModifiers.Tint));
		}
	}
}
