/*
 * Fills the theme's resource set with general control values: fixed corner radii, thicknesses,
 * lengths and flags come first, then one of two colour sets chosen by the theme intent. Every
 * value goes in through the Add*Resource helpers, each paired with a key from AssetResourceKeys,
 * and the shared ThemeGeneratorData carries the definition, the palette and the target set through
 * every call. The high-contrast branch maps each key to a WPF system colour. Every other intent
 * derives colours from palette ramps through Grayscale and ColorFamily. Both branches set the same
 * list of keys in the same order, so any theme defines each of them.
 */
using QuaneniaSoftware.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation {
	internal partial class ThemeGenerator {
// GENERAL
private static void ConfigureGeneralResources(ThemeGeneratorData data) {
	// The accent ramp is looked up by the family name in the theme definition, and the lookup runs
	// before the intent test even though only the non-high-contrast branch reads the result; it
	// feeds the hyperlink, primary accent and toggle-on brushes there.
	IColorRamp primaryAccentColorRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);
	// The progress ramp is used for just two keys, the normal progress foreground and its
	// highlight; the error and paused states take the fixed Red and Yellow ramps from the palette.
	IColorRamp progressColorRamp = data.Palette.GetColorRamp(data.Definition.ProgressColorFamilyName);

	// These sizes and flags do not depend on intent or palette, so they are added once, before the
	// branch, and are the same for light, dark and high-contrast themes. A single CornerRadius
	// argument rounds all four corners alike, here by 3.
	AddCornerRadiusResource(data, AssetResourceKeys.BadgeBorderNormalCornerRadiusKey, new CornerRadius(3));
	AddCornerRadiusResource(data, AssetResourceKeys.CardBorderNormalCornerRadiusKey, new CornerRadius(5));
	AddThicknessResource(data, AssetResourceKeys.CardBorderNormalThicknessKey, new Thickness(1));
	// WPF's four-argument Thickness runs left, top, right, bottom, so (12, 8, 12, 8) gives the
	// card 12 units of horizontal padding and 8 of vertical padding.
	AddThicknessResource(data, AssetResourceKeys.CardPaddingNormalThicknessKey, new Thickness(12, 8, 12, 8));
	// The grid splitter and gripper backgrounds stay transparent in every intent; only the gripper
	// foreground and highlight change between the two colour branches below.
	AddBrushResource(data, AssetResourceKeys.GridSplitterBackgroundNormalBrushKey, Colors.Transparent);
	AddBrushResource(data, AssetResourceKeys.GripperBackgroundNormalBrushKey, Colors.Transparent);
	AddCornerRadiusResource(data, AssetResourceKeys.InfoBarBorderNormalCornerRadiusKey, new CornerRadius(0));
	AddThicknessResource(data, AssetResourceKeys.InfoBarBorderNormalThicknessKey, new Thickness(1));
	// The info bar close button and icon lengths are plain doubles of 16, the same value later
	// used for the settings card action icon, while the settings card header icon gets 24.
	AddDoubleResource(data, AssetResourceKeys.InfoBarCloseButtonLengthDoubleKey, 16);
	AddDoubleResource(data, AssetResourceKeys.InfoBarIconLengthDoubleKey, 16);
	AddThicknessResource(data, AssetResourceKeys.InfoBarPaddingNormalThicknessKey, new Thickness(12, 6, 12, 6));
	AddCornerRadiusResource(data, AssetResourceKeys.ProgressBarBorderNormalCornerRadiusKey, new CornerRadius(0));
	AddThicknessResource(data, AssetResourceKeys.ProgressBarBorderNormalThicknessKey, new Thickness(1));
	AddThicknessResource(data, AssetResourceKeys.ProgressBarInnerBorderNormalThicknessKey, new Thickness(0));
	// Glass and the highlight-based indeterminate indicator are off for every theme, while the
	// continuous flag and padding of the progress bar are set separately inside each branch.
	AddBooleanResource(data, AssetResourceKeys.ProgressBarIsGlassEnabledBooleanKey, false);
	AddBooleanResource(data, AssetResourceKeys.ProgressBarUseHighlightForIndeterminateIndicatorBooleanKey, false);
	AddDoubleResource(data, AssetResourceKeys.SettingsCardActionIconLengthDoubleKey, 16);
	AddCornerRadiusResource(data, AssetResourceKeys.SettingsCardBorderNormalCornerRadiusKey, new CornerRadius(3));
	AddDoubleResource(data, AssetResourceKeys.SettingsCardHeaderIconLengthDoubleKey, 24);
	AddDoubleResource(data, AssetResourceKeys.SettingsCardWrapThresholdDoubleKey, 470);
	AddThicknessResource(data, AssetResourceKeys.SettingsCardBorderNormalThicknessKey, new Thickness(1));
	AddThicknessResource(data, AssetResourceKeys.SettingsCardPaddingNormalThicknessKey, new Thickness(12));
	// With (0, 0, 0, 22) only the bottom edge gets a margin, which leaves 22 units below each
	// settings group and nothing above or beside it.
	AddThicknessResource(data, AssetResourceKeys.SettingsGroupMarginNormalThicknessKey, new Thickness(0, 0, 0, 22));
	// The settings group padding is 6 at the top only, and the spacing value that follows is a
	// separate double of 2.
	AddThicknessResource(data, AssetResourceKeys.SettingsGroupPaddingNormalThicknessKey, new Thickness(0, 6, 0, 0));
	AddDoubleResource(data, AssetResourceKeys.SettingsGroupSpacingDoubleKey, 2);
	// Shadow opacity depends only on IsDarkTheme, not on intent. A dark theme gets 0.7 for the
	// normal shadow and 0.3 for the soft one, and a light theme gets 0.3 and 0.1, so in both cases
	// the soft value is well below the normal one.
	AddDoubleResource(data, AssetResourceKeys.ShadowOpacityNormalDoubleKey, data.Definition.IsDarkTheme ? 0.7 : 0.3);
	AddDoubleResource(data, AssetResourceKeys.ShadowOpacitySoftDoubleKey, data.Definition.IsDarkTheme ? 0.3 : 0.1);
	AddThicknessResource(data, AssetResourceKeys.TaskCardBorderNormalThicknessKey, new Thickness(1));
	AddThicknessResource(data, AssetResourceKeys.TaskColumnBorderNormalThicknessKey, new Thickness(1));
	// The theme name is stored as a string resource straight from the definition, so it can be
	// read back from the generated set.
	AddStringResource(data, AssetResourceKeys.ThemeNameStringKey, data.Definition.Name);
	AddThicknessResource(data, AssetResourceKeys.ThumbBorderNormalThicknessKey, new Thickness(1));

	// Only the HighContrast intent takes this branch; every other intent value falls through to
	// the palette-based colours in the else branch.
	if (data.Definition.Intent == ThemeIntent.HighContrast) {
		// High Contrast Colors
		AddBrushResource(data, AssetResourceKeys.DocumentHeading1ForegroundNormalBrushKey, SystemColors.WindowTextColor);
		AddBrushResource(data, AssetResourceKeys.DocumentHeading2ForegroundNormalBrushKey, SystemColors.WindowTextColor);
		AddBrushResource(data, AssetResourceKeys.DocumentHeading3ForegroundNormalBrushKey, SystemColors.WindowTextColor);
		AddBrushResource(data, AssetResourceKeys.DocumentTextBackgroundNormalBrushKey, SystemColors.WindowColor);
		AddBrushResource(data, AssetResourceKeys.DocumentTextForegroundNormalBrushKey, SystemColors.WindowTextColor);
		AddBrushResource(data, AssetResourceKeys.DocumentViewerBackgroundNormalBrushKey, SystemColors.WindowColor);
		AddBrushResource(data, AssetResourceKeys.DocumentViewerForegroundNormalBrushKey, SystemColors.WindowTextColor);
		// The gripper uses the system dark and light control colours for its foreground and
		// highlight, where the general branch uses a grayscale shade and transparency.
		AddBrushResource(data, AssetResourceKeys.GripperForegroundNormalBrushKey, SystemColors.ControlDarkColor);
		AddBrushResource(data, AssetResourceKeys.GripperHighlightNormalBrushKey, SystemColors.ControlLightColor);
		// Hover and normal hyperlink foregrounds are the same highlight colour, so in high
		// contrast a hyperlink does not change colour on hover.
		AddBrushResource(data, AssetResourceKeys.HyperlinkForegroundHoverBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.HyperlinkForegroundNormalBrushKey, SystemColors.HighlightColor);
		// All four info bar severities share the window background, so error, information, success
		// and warning are not told apart by background colour in this branch.
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundErrorBrushKey, SystemColors.WindowColor);
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundInformationBrushKey, SystemColors.WindowColor);
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundSuccessBrushKey, SystemColors.WindowColor);
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundWarningBrushKey, SystemColors.WindowColor);
		// The nine primary accent background steps, Lowest through Highest, all resolve to the one
		// highlight colour, and the nine matching foregrounds below all use the highlight text
		// colour.
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundLowestBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundLowerBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundLowBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundMidLowBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundMidBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundMidHighBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundHighBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundHigherBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundHighestBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundLowestNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundLowerNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundLowNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundMidLowNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundMidNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundMidHighNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundHighNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundHigherNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundHighestNormalBrushKey, SystemColors.HighlightTextColor);
		// The progress track uses control colours, while the error, normal and paused fills all
		// use the one highlight colour, with highlight text for their highlights.
		AddBrushResource(data, AssetResourceKeys.ProgressBarBackgroundNormalBrushKey, SystemColors.ControlColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarBorderNormalBrushKey, SystemColors.ControlTextColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarForegroundErrorBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarForegroundNormalBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarForegroundPausedBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarHighlightErrorBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarHighlightNormalBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarHighlightPausedBrushKey, SystemColors.HighlightTextColor);
		AddBrushResource(data, AssetResourceKeys.ProgressBarInnerBorderNormalBrushKey, SystemColors.ControlColor);
		// The progress bar is set to non-continuous with 1 unit of padding here, the opposite of
		// the general branch, which sets it continuous with no padding.
		AddBooleanResource(data, AssetResourceKeys.ProgressBarIsContinuousBooleanKey, false);
		AddThicknessResource(data, AssetResourceKeys.ProgressBarPaddingNormalThicknessKey, new Thickness(1));
		// Rating items use hot-track for active, control text for average, control for normal and
		// highlight for selected backgrounds, and every rating border uses control text.
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundActiveBrushKey, SystemColors.HotTrackColor);
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundAverageBrushKey, SystemColors.ControlTextColor);
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundNormalBrushKey, SystemColors.ControlColor);
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundSelectedBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderActiveBrushKey, SystemColors.ControlTextColor);
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderAverageBrushKey, SystemColors.ControlTextColor);
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderNormalBrushKey, SystemColors.ControlTextColor);
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderSelectedBrushKey, SystemColors.ControlTextColor);
		// Task cards take the window colours and task columns take the control colours, keeping
		// the two surfaces apart in high contrast.
		AddBrushResource(data, AssetResourceKeys.TaskCardBackgroundNormalBrushKey, SystemColors.WindowColor);
		AddBrushResource(data, AssetResourceKeys.TaskCardBorderNormalBrushKey, SystemColors.WindowTextColor);
		AddBrushResource(data, AssetResourceKeys.TaskColumnBackgroundNormalBrushKey, SystemColors.ControlColor);
		AddBrushResource(data, AssetResourceKeys.TaskColumnBorderNormalBrushKey, SystemColors.ControlTextColor);
		AddBrushResource(data, AssetResourceKeys.ThumbBackgroundNormalBrushKey, SystemColors.ControlColor);
		AddBrushResource(data, AssetResourceKeys.ThumbBorderNormalBrushKey, SystemColors.ControlTextColor);
		// The knob is control text when off and highlight text when on, so it contrasts with the
		// off track (control) and the on track (highlight).
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchKnobOffBrushKey, SystemColors.ControlTextColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchKnobOnBrushKey, SystemColors.HighlightTextColor);
		// The off track is control for normal and hover but window for pressed, so among the nine
		// toggle track states only pressed-off changes colour; every on and indeterminate state
		// uses highlight.
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOffNormalBrushKey, SystemColors.ControlColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOffHoverBrushKey, SystemColors.ControlColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOffPressedBrushKey, SystemColors.WindowColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOnNormalBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOnHoverBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOnPressedBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackIndeterminateNormalBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackIndeterminateHoverBrushKey, SystemColors.HighlightColor);
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackIndeterminatePressedBrushKey, SystemColors.HighlightColor);
	}
	else {
		// General Colors
		AddBrushResource(data, AssetResourceKeys.DocumentHeading1ForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.DocumentHeading2ForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.DocumentHeading3ForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
		// The shorter Grayscale and ColorFamily calls pass no ColorLocation or ColorStates; the
		// longer ones name both, and in this method the longer form is used for foreground, border
		// and hover colours.
		AddBrushResource(data, AssetResourceKeys.DocumentTextBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.DocumentTextForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.DocumentViewerBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Control, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.DocumentViewerForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Control, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
		// The gripper foreground is four shade steps into the control grayscale and its highlight
		// is transparent, so only the foreground draws anything.
		AddBrushResource(data, AssetResourceKeys.GripperForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Control, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.GripperHighlightNormalBrushKey, Colors.Transparent);
		// Both hyperlink colours come from the primary accent ramp under the HyperLink kind; hover
		// differs from normal by asking for the Background location in the Hover state.
		AddBrushResource(data, AssetResourceKeys.HyperlinkForegroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.HyperLink, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.HyperlinkForegroundNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.HyperLink, ColorModifiers.None));
		// Error, success and warning info bars take the Lowest step of the Red, Green and Orange
		// ramps, while the information bar takes the neutral Container1 grayscale instead of a
		// coloured ramp.
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundErrorBrushKey, ColorFamily(data, data.Palette.Red, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundInformationBrushKey, Grayscale(data, ColorBaseKind.Container1, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundSuccessBrushKey, ColorFamily(data, data.Palette.Green, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.InfoBarBackgroundWarningBrushKey, ColorFamily(data, data.Palette.Orange, ColorBaseKind.Lowest, ColorModifiers.None));
		// The nine accent backgrounds walk the primary accent ramp from the Lowest kind with
		// modifiers None, Shade1 and on through Shade8, which gives the keys Lowest through
		// Highest in that order; for example, the Mid key is Shade4, the fifth step.
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundLowestBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundLowerBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundLowBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundMidLowBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundMidBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundMidHighBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundHighBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundHigherBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentBackgroundHighestBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade8));
		// The accent foregrounds follow the same None to Shade8 steps as the backgrounds just
		// above but ask for the ForegroundNormal location, so each foreground key pairs with the
		// background of the same step.
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundLowestNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundLowerNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundLowNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundMidLowNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundMidNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundMidHighNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundHighNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundHigherNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade7));
		AddBrushResource(data, AssetResourceKeys.PrimaryAccentForegroundHighestNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade8));
		// The progress track background and inner border both use the unmodified ProgressBar
		// grayscale, and the outer border takes the Border location of the same kind.
		AddBrushResource(data, AssetResourceKeys.ProgressBarBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ProgressBar, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ProgressBarBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ProgressBar, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
		// Error, normal and paused fills differ only in ramp (Red, the progress ramp and Yellow),
		// all under the ProgressBar kind with no modifier.
		AddBrushResource(data, AssetResourceKeys.ProgressBarForegroundErrorBrushKey, ColorFamily(data, data.Palette.Red, ColorBaseKind.ProgressBar, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ProgressBarForegroundNormalBrushKey, ColorFamily(data, progressColorRamp, ColorBaseKind.ProgressBar, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ProgressBarForegroundPausedBrushKey, ColorFamily(data, data.Palette.Yellow, ColorBaseKind.ProgressBar, ColorModifiers.None));
		// Shade1 | Tint combines two ColorModifiers flags with a bitwise OR, so each highlight is
		// one shade step from its fill with the tint flag also set, on the same ramp as that fill.
		AddBrushResource(data, AssetResourceKeys.ProgressBarHighlightErrorBrushKey, ColorFamily(data, data.Palette.Red, ColorBaseKind.ProgressBar, ColorModifiers.Shade1 | ColorModifiers.Tint));
		AddBrushResource(data, AssetResourceKeys.ProgressBarHighlightNormalBrushKey, ColorFamily(data, progressColorRamp, ColorBaseKind.ProgressBar, ColorModifiers.Shade1 | ColorModifiers.Tint));
		AddBrushResource(data, AssetResourceKeys.ProgressBarHighlightPausedBrushKey, ColorFamily(data, data.Palette.Yellow, ColorBaseKind.ProgressBar, ColorModifiers.Shade1 | ColorModifiers.Tint));
		AddBrushResource(data, AssetResourceKeys.ProgressBarInnerBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ProgressBar, ColorModifiers.None));
		// This branch sets the progress bar continuous with zero padding, the reverse of the
		// high-contrast values.
		AddBooleanResource(data, AssetResourceKeys.ProgressBarIsContinuousBooleanKey, true);
		AddThicknessResource(data, AssetResourceKeys.ProgressBarPaddingNormalThicknessKey, new Thickness(0));
		// The active and selected rating items use the Yellow ramp, with active one shade step
		// past selected, while average and normal stay grayscale, with average two shade steps in.
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundActiveBrushKey, ColorFamily(data, data.Palette.Yellow, ColorBaseKind.Rating, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundAverageBrushKey, Grayscale(data, ColorBaseKind.Rating, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Rating, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.RatingItemBackgroundSelectedBrushKey, ColorFamily(data, data.Palette.Yellow, ColorBaseKind.Rating, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderActiveBrushKey, ColorFamily(data, data.Palette.Yellow, ColorBaseKind.Rating, ColorLocation.Border, ColorStates.Normal, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderAverageBrushKey, Grayscale(data, ColorBaseKind.Rating, ColorLocation.Border, ColorStates.Normal, ColorModifiers.Shade2));
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Rating, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.RatingItemBorderSelectedBrushKey, ColorFamily(data, data.Palette.Yellow, ColorBaseKind.Rating, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
		// The task card uses the unmodified Task grayscale for background and border, and the task
		// column uses Shade3 of the same kind, so the column sits three steps apart from the cards
		// on it.
		AddBrushResource(data, AssetResourceKeys.TaskCardBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Task, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.TaskCardBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Task, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.TaskColumnBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Task, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.TaskColumnBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Task, ColorLocation.Border, ColorStates.Normal, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ThumbBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Thumb, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ThumbBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Thumb, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
		// The off knob uses the muted control foreground and the on knob uses the plain control
		// background colour against the accent track.
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchKnobOffBrushKey, Grayscale(data, ColorBaseKind.Control, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchKnobOnBrushKey, Grayscale(data, ColorBaseKind.Control, ColorModifiers.None));
		// The off track steps up the control grayscale one shade per state: None for normal,
		// Shade1 for hover and Shade2 for pressed.
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOffNormalBrushKey, Grayscale(data, ColorBaseKind.Control, ColorModifiers.None));
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOffHoverBrushKey, Grayscale(data, ColorBaseKind.Control, ColorModifiers.Shade1));
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOffPressedBrushKey, Grayscale(data, ColorBaseKind.Control, ColorModifiers.Shade2));
		// The on track steps the other way along the accent ramp, Shade6 for normal, Shade5 for
		// hover and Shade4 for pressed, so hovering and pressing each move one step toward Lowest.
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOnNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade6));
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOnHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade5));
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackOnPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		// The indeterminate track repeats the on pattern two steps lower, Shade4, Shade3 and
		// Shade2, so its normal state matches the pressed-on colour.
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackIndeterminateNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade4));
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackIndeterminateHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade3));
		AddBrushResource(data, AssetResourceKeys.ToggleSwitchTrackIndeterminatePressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Lowest, ColorModifiers.Shade2));
	}
}
	}
}
