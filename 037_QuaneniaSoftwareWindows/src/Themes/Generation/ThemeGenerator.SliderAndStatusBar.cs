/*
 * Builds the slider and status bar entries of a generated theme by writing brush, thickness and
 * boolean resources into the shared ThemeGeneratorData under fixed AssetResourceKeys. Each method
 * first writes the values that every theme shares, then picks one branch from the theme
 * definition's Intent and, for the status bar, its StatusBarBackgroundKind. High-contrast branches
 * take their colors from the WPF SystemColors values, while the other branches derive colors from
 * the palette through Grayscale (neutral tones) or ColorFamily (the primary accent ramp). Within
 * each method every branch writes the same set of keys, so a key added to one branch needs a value
 * in the others too.
 */
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
	/// <summary>
	/// Provides functionality to generate Themes from a list of colors and rules.
	/// </summary>
	internal partial class ThemeGenerator
	{
		/// <summary>
		/// Fills in every slider resource for one theme. The accent ramp is looked up once from the
		/// palette by the definition's PrimaryAccentColorFamilyName and then reused for each
		/// accent-derived brush below; both branches write the same 27 brush keys.
		/// </summary>
		private static void ConfigureSliderResources(ThemeGeneratorData data)
		{
			// Initialize standard objects and values
			var primaryAccentColorRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);

			// Set system style-dependent resources that are the same for all themes
			AddThicknessResource(data, AssetResourceKeys.SliderBorderNormalThicknessKey, new Thickness(1));

			// The inner borders of both thumb orientations are transparent in every state and
			// every theme, so no branch below sets them again.
			AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalInnerBorderDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalInnerBorderFocusedBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalInnerBorderHoverBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalInnerBorderNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalInnerBorderPressedBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalInnerBorderDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalInnerBorderFocusedBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalInnerBorderHoverBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalInnerBorderNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalInnerBorderPressedBrushKey, Colors.Transparent);

			// Set style-dependent resources that are different for each theme
			if (data.Definition.Intent == ThemeIntent.HighContrast)
			{
				// High contrast resource additions/overrides
				AddBrushResource(data, AssetResourceKeys.SliderForegroundNormalBrushKey, SystemColors.ControlTextColor);

				// Selection fill and border share the system highlight color, so in high contrast
				// the selected part of the track reads as one solid block.
				AddBrushResource(data, AssetResourceKeys.SliderSelectionBackgroundNormalBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.SliderSelectionBorderNormalBrushKey, SystemColors.HighlightColor);

				// Thumb backgrounds keep the control color when disabled, focused or normal and
				// switch to the highlight color only on hover and press. The thumb's state shows
				// through its background only in those two states.
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundDisabledBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundFocusedBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundHoverBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundNormalBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundPressedBrushKey, SystemColors.HighlightColor);

				// Thumb borders pair with the backgrounds above. On hover the background is
				// HighlightColor, so the border uses HighlightTextColor to stay visible against
				// it. Focus is shown by a highlight border over a plain control background, and
				// disabled by the gray text color.
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderFocusedBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderHoverBrushKey, SystemColors.HighlightTextColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderPressedBrushKey, SystemColors.HighlightColor);

				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundDisabledBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundFocusedBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundHoverBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundNormalBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundPressedBrushKey, SystemColors.HighlightColor);

				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderFocusedBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderHoverBrushKey, SystemColors.HighlightTextColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderPressedBrushKey, SystemColors.HighlightColor);

				// The track has only a Normal state. It uses the light and dark control shades
				// from the system scheme, and horizontal and vertical tracks get the same values.
				AddBrushResource(data, AssetResourceKeys.SliderTrackHorizontalBackgroundNormalBrushKey, SystemColors.ControlLightColor);
				AddBrushResource(data, AssetResourceKeys.SliderTrackHorizontalBorderNormalBrushKey, SystemColors.ControlDarkColor);

				AddBrushResource(data, AssetResourceKeys.SliderTrackVerticalBackgroundNormalBrushKey, SystemColors.ControlLightColor);
				AddBrushResource(data, AssetResourceKeys.SliderTrackVerticalBorderNormalBrushKey, SystemColors.ControlDarkColor);
			}
			else
			{
				// Non-high contrast resource additions/overrides
				AddBrushResource(data, AssetResourceKeys.SliderForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Slider, ColorLocation.ForegroundDisabled));
				// The selection range is the one slider part drawn from the accent ramp with the
				// Slider base kind. Its border differs only by asking for the Border location
				// instead of the default one.
				AddBrushResource(data, AssetResourceKeys.SliderSelectionBackgroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Slider));
				AddBrushResource(data, AssetResourceKeys.SliderSelectionBorderNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Slider, ColorLocation.Border));

				// Thumbs are colored as buttons (ColorBaseKind.Button), not as slider parts.
				// Disabled and Normal stay grayscale, while Focused, Hover and Pressed come from
				// the accent ramp. Focused maps to ColorStates.Active, and there is no separate
				// focused state.
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Disabled));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Active));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Hover));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Normal));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBackgroundPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Pressed));

				// Thumb borders repeat the background pattern with ColorLocation.Border. The
				// grayscale/accent split by state is the same, so a resting thumb is neutral and
				// turns to the accent only when interacted with.
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderDisabledBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Disabled));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Active));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Hover));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Normal));
				AddBrushResource(data, AssetResourceKeys.SliderThumbHorizontalBorderPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Pressed));

				// Vertical thumbs receive exactly the same arguments as horizontal ones. Changing
				// one orientation's colors without the other will make the two visibly differ.
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Disabled));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Active));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Hover));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Normal));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBackgroundPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Background, ColorStates.Pressed));

				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderDisabledBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Disabled));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Active));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Hover));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Normal));
				AddBrushResource(data, AssetResourceKeys.SliderThumbVerticalBorderPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Button, ColorLocation.Border, ColorStates.Pressed));

				// Track brushes use the Slider base kind in grayscale only, with the same values
				// for both orientations. The background uses the overload without a location, and
				// the border adds ColorLocation.Border.
				AddBrushResource(data, AssetResourceKeys.SliderTrackHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Slider));
				AddBrushResource(data, AssetResourceKeys.SliderTrackHorizontalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Slider, ColorLocation.Border));

				AddBrushResource(data, AssetResourceKeys.SliderTrackVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Slider));
				AddBrushResource(data, AssetResourceKeys.SliderTrackVerticalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Slider, ColorLocation.Border));
			}
		}

		/// <summary>
		/// Fills in every status bar resource for one theme, branching three ways: high contrast
		/// first, then accent-colored background, then the neutral default. High contrast is tested
		/// first, so StatusBarBackgroundKind has no effect under a high-contrast intent. All three
		/// branches write the same 19 keys, including the border thickness and the monochrome-image
		/// flag.
		/// </summary>
		private static void ConfigureStatusBarResources(ThemeGeneratorData data)
		{
			// Initialize standard objects and values
			var primaryAccentColorRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);

			// Set system style-dependent resources that are the same for all themes
			AddThicknessResource(data, AssetResourceKeys.StatusBarItemPaddingNormalThicknessKey, new Thickness(10, 3, 10, 3));
			// Thickness arguments are left, top, right, bottom. Items get 10 units of horizontal
			// and 3 of vertical padding, and separators get a 1-unit border on their left and
			// right edges only.
			AddThicknessResource(data, AssetResourceKeys.StatusBarSeparatorBorderNormalThicknessKey, new Thickness(1, 0, 1, 0));

			// The inner border and item backgrounds are transparent in all themes, so the status
			// bar background set by the branch shows through the items.
			AddBrushResource(data, AssetResourceKeys.StatusBarInnerBorderNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.StatusBarItemBackgroundNormalBrushKey, Colors.Transparent);

			// Set style-dependent resources that are different for each theme
			if (data.Definition.Intent == ThemeIntent.HighContrast)
			{
				// High contrast resource additions/overrides
				AddBrushResource(data, AssetResourceKeys.StatusBarBackgroundNormalBrushKey, SystemColors.ControlColor);
				// A dark control-colored border on the top edge only, Thickness(0, 1, 0, 0),
				// separates the status bar from the content above it in high contrast.
				AddBrushResource(data, AssetResourceKeys.StatusBarBorderNormalBrushKey, SystemColors.ControlDarkColor);
				AddThicknessResource(data, AssetResourceKeys.StatusBarBorderNormalThicknessKey, new Thickness(0, 1, 0, 0));

				// The button group blends into the bar by using the same background color. Its
				// border uses the same dark shade as the bar's border.
				AddBrushResource(data, AssetResourceKeys.StatusBarButtonGroupBackgroundNormalBrushKey, SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarButtonGroupBorderNormalBrushKey, SystemColors.ControlDarkColor);

				// Text, gripper and hyperlink colors come straight from the system scheme.
				// Hyperlinks use HighlightColor for both hover and normal, so hover does not
				// change the link color in this branch.
				AddBrushResource(data, AssetResourceKeys.StatusBarForegroundDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarForegroundNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarGripperForegroundNormalBrushKey, SystemColors.ControlDarkColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarGripperHighlightNormalBrushKey, SystemColors.ControlLightColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarHyperlinkForegroundHoverBrushKey, SystemColors.HighlightColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarHyperlinkForegroundNormalBrushKey, SystemColors.HighlightColor);

				AddBrushResource(data, AssetResourceKeys.StatusBarSeparatorBackgroundNormalBrushKey, SystemColors.ControlDarkColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarSeparatorBorderNormalBrushKey, Colors.Transparent);

				// All four thumb parts of the status bar slider use the system text color, so the
				// thumb is a single solid shape against the dark-shaded track set next.
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbForegroundNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalBackgroundNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalBorderNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalHighlightNormalBrushKey, SystemColors.ControlTextColor);

				AddBrushResource(data, AssetResourceKeys.StatusBarSliderTrackHorizontalBackgroundNormalBrushKey, SystemColors.ControlDarkColor);

				// Images are not switched to monochrome in high contrast. Only the accent branch
				// sets this flag to true.
				AddBooleanResource(data, AssetResourceKeys.StatusBarUseMonochromeImagesBooleanKey, false);
			}
			else if (data.Definition.StatusBarBackgroundKind == StatusBarBackgroundKind.Accent)
			{
				// Non-high contrast resource additions/overrides
				// • Status bar background kind is accent
				AddBrushResource(data, AssetResourceKeys.StatusBarBackgroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorModifiers.NoDarkInversion));
				// Border brush and background are the same accent color, and the thickness below
				// is zero, so no border line is drawn around an accent status bar. Every
				// ColorFamily call in this branch passes ColorModifiers.NoDarkInversion, unlike
				// the neutral branch.
				AddBrushResource(data, AssetResourceKeys.StatusBarBorderNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorModifiers.NoDarkInversion));
				AddThicknessResource(data, AssetResourceKeys.StatusBarBorderNormalThicknessKey, new Thickness(0));

				// Button group fill and border combine three modifier flags with bitwise OR
				// (Shade1, Tint and NoDarkInversion) to set the group apart from the plain accent
				// background. The separator background below uses the same combination.
				AddBrushResource(data, AssetResourceKeys.StatusBarButtonGroupBackgroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorModifiers.Shade1 | ColorModifiers.Tint | ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.StatusBarButtonGroupBorderNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorModifiers.Shade1 | ColorModifiers.Tint | ColorModifiers.NoDarkInversion));

				// Text colors come from the accent ramp at foreground locations:
				// ForegroundDisabled for disabled text and ForegroundMax for normal text. The same
				// ForegroundMax value is reused for normal hyperlinks and the thumb highlight.
				AddBrushResource(data, AssetResourceKeys.StatusBarForegroundDisabledBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.StatusBarForegroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.NoDarkInversion));
				// The gripper uses white with alpha 128 of 255, about 50 percent opacity, so it
				// shows as a lighter mark over whatever accent color the background has. Its
				// highlight is transparent.
				AddBrushResource(data, AssetResourceKeys.StatusBarGripperForegroundNormalBrushKey, Color.FromArgb(128, 255, 255, 255));
				AddBrushResource(data, AssetResourceKeys.StatusBarGripperHighlightNormalBrushKey, Colors.Transparent);
				// Hovered hyperlinks step down from ForegroundMax to ForegroundNormal, so on an
				// accent bar a link is brightest at rest and changes only on hover.
				AddBrushResource(data, AssetResourceKeys.StatusBarHyperlinkForegroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.StatusBarHyperlinkForegroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.NoDarkInversion));

				AddBrushResource(data, AssetResourceKeys.StatusBarSeparatorBackgroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorModifiers.Shade1 | ColorModifiers.Tint | ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.StatusBarSeparatorBorderNormalBrushKey, Colors.Transparent);

				// Thumb foreground, background and border share ForegroundNormal, and only the
				// thumb highlight uses the stronger ForegroundMax.
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbForegroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalBackgroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalBorderNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalHighlightNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.NoDarkInversion));

				// The slider track uses the accent ramp's ForegroundMuted location, which sits
				// between the disabled and normal foreground locations used above.
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderTrackHorizontalBackgroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.StatusBar, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.NoDarkInversion));

				// This is the only branch that turns on monochrome images for the status bar.
				AddBooleanResource(data, AssetResourceKeys.StatusBarUseMonochromeImagesBooleanKey, true);
			}
			else
			{
				// Non-high contrast resource additions/overrides
				// • Status bar background kind is not accent
				AddBrushResource(data, AssetResourceKeys.StatusBarBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar));
				// The neutral bar uses grayscale StatusBar colors, with its border drawn only on
				// the top edge, as in high contrast.
				AddBrushResource(data, AssetResourceKeys.StatusBarBorderNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.Border));
				AddThicknessResource(data, AssetResourceKeys.StatusBarBorderNormalThicknessKey, new Thickness(0, 1, 0, 0));

				// Button group fill and border both use the Shade1 modifier on the grayscale base.
				// This matches the accent branch's shading but without the tint.
				AddBrushResource(data, AssetResourceKeys.StatusBarButtonGroupBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorModifiers.Shade1));
				AddBrushResource(data, AssetResourceKeys.StatusBarButtonGroupBorderNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorModifiers.Shade1));

				AddBrushResource(data, AssetResourceKeys.StatusBarForegroundDisabledBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.ForegroundDisabled));
				// Normal text uses the muted foreground location rather than the full normal one,
				// and disabled text uses ForegroundDisabled. The gripper is drawn with the Shade4
				// grayscale modifier and no highlight.
				AddBrushResource(data, AssetResourceKeys.StatusBarForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.ForegroundMuted));
				AddBrushResource(data, AssetResourceKeys.StatusBarGripperForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorModifiers.Shade4));
				AddBrushResource(data, AssetResourceKeys.StatusBarGripperHighlightNormalBrushKey, Colors.Transparent);
				// Hyperlinks are the one accent-colored part of a neutral bar. They use the
				// HyperLink base kind, and hover switches to the Background location in the Hover
				// state.
				AddBrushResource(data, AssetResourceKeys.StatusBarHyperlinkForegroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.HyperLink, ColorLocation.Background, ColorStates.Hover));
				AddBrushResource(data, AssetResourceKeys.StatusBarHyperlinkForegroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.HyperLink));

				// Separators use the bar's border color as a fill, while the separator's own
				// border stays transparent in every branch.
				AddBrushResource(data, AssetResourceKeys.StatusBarSeparatorBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.Border));
				AddBrushResource(data, AssetResourceKeys.StatusBarSeparatorBorderNormalBrushKey, Colors.Transparent);

				// Thumb foreground, background and border share the grayscale ForegroundSubtle
				// color, and only the highlight is brighter at ForegroundNormal.
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.ForegroundSubtle));
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.ForegroundSubtle));
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.ForegroundSubtle));
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderThumbHorizontalHighlightNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.ForegroundNormal));

				// The track uses ForegroundDisabled, the faintest foreground location used in this
				// branch, so it stays behind the subtle-colored thumb.
				AddBrushResource(data, AssetResourceKeys.StatusBarSliderTrackHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.StatusBar, ColorLocation.ForegroundDisabled));

				// Images stay in full color on a neutral bar, as in high contrast.
				AddBooleanResource(data, AssetResourceKeys.StatusBarUseMonochromeImagesBooleanKey, false);
			}
		}
	}
}
