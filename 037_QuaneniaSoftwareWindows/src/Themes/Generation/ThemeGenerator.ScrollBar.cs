/*
 * Fills the theme generator's resource set with every scroll bar, scroll bar button, thumb and
 * scroll viewer value a theme needs, for both the standard and the workspace variants.
 * ConfigureScrollResources first adds the values that are the same for every theme intent. It then
 * takes one of two branches: high contrast takes every brush from the current Windows system
 * colors, while all other intents derive brushes from the palette's grayscale and primary accent
 * ramps. Both branches set the same keys in the same order, so a key added to one branch needs a
 * counterpart in the other.
 */
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation {
    /// <summary>
    /// Generates the ScrollBar themes from the specified <see cref="ThemeDefinition"/>.
    /// </summary>
    internal partial class ThemeGenerator {
        /// <summary>
        /// Reads data.Definition for the intent, button, thumb margin and corner radius settings
        /// and data.Palette for the accent ramp. It writes each value through the AddXxxResource
        /// helpers, so nothing is returned. The only state it keeps is the local ramp, the padding
        /// constant and the two modifier choices, all of which feed the later calls.
        /// </summary>
        private static void ConfigureScrollResources(ThemeGeneratorData data) {
            // The ramp is looked up before the branch even though only the non high contrast glyph
            // hover and pressed brushes use it. Any failure to resolve
            // PrimaryAccentColorFamilyName therefore surfaces for high contrast themes too.
            IColorRamp primaryAccentColors = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);

            // Scroll margins and borders
            int scrollSize = 4;

            // ScrollBarButton
            AddCornerRadiusResource(data, AssetResourceKeys.ScrollBarButtonBorderNormalCornerRadiusKey, new CornerRadius(0));
            // A uniform 1 pixel button border for every intent. Whether it is visible depends on
            // the border brushes: the high contrast branch gives it system colors, and the other
            // branch sets them to transparent.
            AddThicknessResource(data, AssetResourceKeys.ScrollBarButtonBorderNormalThicknessKey, new Thickness(1D));

            // ScrollBarButton HighContrast
            AddBrushResource(data, AssetResourceKeys.ScrollBarButtonInnerBorderDisabledBrushKey, Colors.Transparent);
            // Every intent makes the inner button borders transparent, in all four states. The
            // only per-intent choices left for buttons are the outer border and background brushes
            // set in the branches below.
            AddBrushResource(data, AssetResourceKeys.ScrollBarButtonInnerBorderHoverBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.ScrollBarButtonInnerBorderNormalBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.ScrollBarButtonInnerBorderPressedBrushKey, Colors.Transparent);
            // Set once for every intent rather than per branch, so no generated theme enables the
            // transparency mode flag.
            AddBooleanResource(data, AssetResourceKeys.ScrollBarIsTransparencyModeEnabledBooleanKey, false);

            // ScrollBarThumb
            AddBooleanResource(data, AssetResourceKeys.ScrollBarThumbGlyphUseAlternateGeometryBooleanKey, true);
            // The alternate glyph geometry and a transparent glyph highlight apply to every
            // intent. Glyph fill colors are still chosen per branch below.
            AddBrushResource(data, AssetResourceKeys.ScrollBarThumbGlyphHighlightNormalBrushKey, Colors.Transparent);

            // ScrollBar
            AddBooleanResource(data, AssetResourceKeys.ScrollBarHasButtonsBooleanKey, data.Definition.ScrollBarHasButtons);

            // ScrollViewer
            AddThicknessResource(data, AssetResourceKeys.ScrollViewerMarginNormalThicknessKey, new Thickness(0));

            // WorkspaceScrollBarButton HighContrast
            AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonInnerBorderDisabledBrushKey, Colors.Transparent);
            // The workspace buttons get the same transparent inner borders as the standard
            // buttons, across all four states and for every intent.
            AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonInnerBorderHoverBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonInnerBorderNormalBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonInnerBorderPressedBrushKey, Colors.Transparent);

            // WorkspaceScrollBarThumb HighContrast
            AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbGlyphHighlightNormalBrushKey, Colors.Transparent);

            // --------- Based on contrast and theme type -----------
            if (data.Definition.Intent == ThemeIntent.HighContrast) {
                // High contrast drops all track padding and thumb margin and uses square thumb
                // corners with a 1 pixel border. The thumb therefore fills the track, and the
                // border, not a rounded shape, outlines it. The definition's ScrollBarHasButtons,
                // ScrollBarThumbMargin and ScrollBarThumbCornerRadius have no effect on these five
                // values.
                AddThicknessResource(data, AssetResourceKeys.ScrollBarHorizontalPaddingNormalThicknessKey, new Thickness(0));
                AddCornerRadiusResource(data, AssetResourceKeys.ScrollBarThumbBorderNormalCornerRadiusKey, new CornerRadius(0));
                AddThicknessResource(data, AssetResourceKeys.ScrollBarThumbBorderNormalThicknessKey, new Thickness(1D));
                AddThicknessResource(data, AssetResourceKeys.ScrollBarThumbMarginNormalThicknessKey, new Thickness(0));
                AddThicknessResource(data, AssetResourceKeys.ScrollBarVerticalPaddingNormalThicknessKey, new Thickness(0));

                // Each SystemColors value is a Color read at the moment this method runs, so the
                // generated resources carry the system colors current at generation time. Track
                // backgrounds use the same scroll bar color in the disabled, normal and pressed
                // states, with no hover entry.
                AddBrushResource(data, AssetResourceKeys.ScrollBarHorizontalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarHorizontalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarHorizontalBackgroundPressedBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarVerticalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarVerticalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarVerticalBackgroundPressedBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderDisabledBrushKey, SystemColors.ScrollBarColor);
                // Button borders use the control text color for normal and hover, but the scroll
                // bar color for disabled and pressed. The border therefore blends into the track
                // in those two states.
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderHoverBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderPressedBrushKey, SystemColors.ScrollBarColor);
                // Glyph colors follow the usual system pairing: gray text when disabled, control
                // text when normal, and highlight text over the highlight background when hovered
                // or pressed.
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundDisabledBrushKey, SystemColors.GrayTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundHoverBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundPressedBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                // Button backgrounds switch to the highlight color on hover and press, matching
                // the highlight text glyphs set just above so the glyph stays readable.
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                // The thumb border follows the same rule as the button border. It shows control
                // text when normal or hovered and takes the scroll bar color when pressed.
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbBorderHoverBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbBorderPressedBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbGlyphBackgroundHoverBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbGlyphBackgroundPressedBrushKey, SystemColors.HighlightTextColor);
                // The thumb background is the scroll bar color at rest and the highlight color on
                // hover or press, the same pattern as the buttons, for both orientations.
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbHorizontalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbHorizontalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbHorizontalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbVerticalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbVerticalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbVerticalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                // The corner square where a horizontal and a vertical bar meet uses the control
                // color rather than the scroll bar color.
                AddBrushResource(data, AssetResourceKeys.ScrollViewerSpacerBackgroundNormalBrushKey, SystemColors.ControlColor);


                // The workspace block repeats the standard high contrast block key for key with
                // identical system colors. In high contrast, workspace and standard scroll bars
                // therefore look the same.
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarHorizontalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarHorizontalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarHorizontalBackgroundPressedBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarVerticalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarVerticalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarVerticalBackgroundPressedBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderHoverBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderPressedBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundDisabledBrushKey, SystemColors.GrayTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundHoverBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundPressedBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundDisabledBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbBorderHoverBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbBorderPressedBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbGlyphBackgroundHoverBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbGlyphBackgroundPressedBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbVerticalBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbVerticalBackgroundNormalBrushKey, SystemColors.ScrollBarColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbVerticalBackgroundPressedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollViewerSpacerBackgroundNormalBrushKey, SystemColors.ControlColor);
            }
            else {
                // A thumb margin greater than 1 selects the next modifier up for the thumb: for
                // example, a margin of 2 gives Subtle3 and a margin of 1 or 0 gives Subtle2. The
                // comparison is strictly greater than 1, so a margin of exactly 1 takes the lower
                // choice.
                ColorModifiers thumbBackground = data.Definition.ScrollBarThumbMargin > 1 ? ColorModifiers.Subtle3 : ColorModifiers.Subtle2;
                // The workspace thumb uses the same margin test but sits one step lower: a margin
                // of 2 gives Subtle2 and a margin of 1 or 0 gives Subtle1.
                ColorModifiers workspaceThumbBackground = data.Definition.ScrollBarThumbMargin > 1 ? ColorModifiers.Subtle2 : ColorModifiers.Subtle1;

                // Without buttons the horizontal track gets scrollSize padding on the left and
                // right only, so Thickness(4, 0, 4, 0) keeps the thumb 4 units from each end. With
                // buttons the padding is zero, because the buttons occupy the ends.
                AddThicknessResource(data, AssetResourceKeys.ScrollBarHorizontalPaddingNormalThicknessKey, data.Definition.ScrollBarHasButtons ? new Thickness(0) : new Thickness(scrollSize, 0, scrollSize, 0));
                // A single value builds a uniform CornerRadius, so all four thumb corners take the
                // definition's radius. The thumb border thickness on the next line is zero, so the
                // radius shapes the thumb fill itself.
                AddCornerRadiusResource(data, AssetResourceKeys.ScrollBarThumbBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.ScrollBarThumbCornerRadius));
                AddThicknessResource(data, AssetResourceKeys.ScrollBarThumbBorderNormalThicknessKey, new Thickness(0));
                // The definition's margin is applied equally to all four sides of the thumb. The
                // same value picked the thumb modifiers above, so changing it affects both the
                // thumb's inset and its shade.
                AddThicknessResource(data, AssetResourceKeys.ScrollBarThumbMarginNormalThicknessKey, new Thickness(data.Definition.ScrollBarThumbMargin));
                // This is the vertical counterpart of the horizontal padding: Thickness(0, 4, 0,
                // 4) pads only the top and bottom when there are no buttons.
                AddThicknessResource(data, AssetResourceKeys.ScrollBarVerticalPaddingNormalThicknessKey, data.Definition.ScrollBarHasButtons ? new Thickness(0) : new Thickness(0, scrollSize, 0, scrollSize));

                // The two-argument Grayscale overload is used for every track background, with no
                // modifier, so all three states share one value. As in the high contrast branch,
                // there is no hover track entry.
                AddBrushResource(data, AssetResourceKeys.ScrollBarHorizontalBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ScrollBarHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ScrollBarHorizontalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ScrollBarVerticalBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ScrollBarVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ScrollBarVerticalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorModifiers.None));
                // Button borders are transparent in every state here, which hides the uniform 1
                // pixel border thickness set before the branch.
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonBorderPressedBrushKey, Colors.Transparent);
                // Disabled and normal glyphs come from the grayscale ramp using the foreground
                // disabled and foreground subtle locations, each in the normal state. Hover and
                // pressed glyphs switch to the primary accent ramp in the next lines.
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
                // This is one of the places that uses primaryAccentColors. Hover and pressed
                // glyphs take the accent family's background color for the matching state, so the
                // accent shows only on the arrow glyph while the button background stays
                // transparent.
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundHoverBrushKey, ColorFamily(data, primaryAccentColors, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonGlyphBackgroundPressedBrushKey, ColorFamily(data, primaryAccentColors, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
                // Every button background, in both orientations and all four states, is
                // transparent. Any hover or press feedback on a button therefore comes only from
                // the accent glyph color.
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonHorizontalBackgroundPressedBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarButtonVerticalBackgroundPressedBrushKey, Colors.Transparent);
                // Thumb borders and thumb glyph fills are transparent in every state. This goes
                // with the zero border thickness and means the thumb is drawn only by its
                // background.
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbBorderHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbBorderNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbBorderPressedBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbGlyphBackgroundHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbGlyphBackgroundNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbGlyphBackgroundPressedBrushKey, Colors.Transparent);
                // Hover and pressed thumbs use the full Grayscale overload with the matching
                // state, while normal uses the two-argument overload. All three carry the same
                // margin-based modifier chosen above.
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbHorizontalBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Hover, thumbBackground));
                // This is the resting thumb color. With a thumb margin of 2 it uses Subtle3 on the
                // scroll bar base kind. The vertical entries below use the same three calls.
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, thumbBackground));
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbHorizontalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Pressed, thumbBackground));
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbVerticalBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Hover, thumbBackground));
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, thumbBackground));
                AddBrushResource(data, AssetResourceKeys.ScrollBarThumbVerticalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Pressed, thumbBackground));
                // The corner spacer takes the same grayscale scroll bar value, with no modifier,
                // as the tracks, so it reads as part of the track.
                AddBrushResource(data, AssetResourceKeys.ScrollViewerSpacerBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorModifiers.None));


                // Workspace tracks use the WorkspaceScrollBar base kind instead of ScrollBar. This
                // is what allows workspace scroll bars to differ from standard ones outside high
                // contrast.
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarHorizontalBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarHorizontalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarVerticalBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarVerticalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonBorderPressedBrushKey, Colors.Transparent);
                // The workspace glyph brushes are built from the ScrollBar base kind and the same
                // accent calls as the standard glyphs. Editing those standard glyph calls without
                // editing these makes the two variants diverge.
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundHoverBrushKey, ColorFamily(data, primaryAccentColors, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ScrollBar, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonGlyphBackgroundPressedBrushKey, ColorFamily(data, primaryAccentColors, ColorBaseKind.ScrollBar, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
                // Workspace buttons, thumb borders and thumb glyph fills are all transparent,
                // matching the standard branch above, so only the track, the glyphs and the thumb
                // background show color.
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonHorizontalBackgroundPressedBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarButtonVerticalBackgroundPressedBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbBorderHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbBorderNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbBorderPressedBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbGlyphBackgroundHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbGlyphBackgroundNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbGlyphBackgroundPressedBrushKey, Colors.Transparent);
                // Workspace thumbs use the WorkspaceScrollBar base kind with
                // workspaceThumbBackground. With a thumb margin of 1 or 0 that modifier is
                // Subtle1, one step below the standard thumb's Subtle2.
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorLocation.Background, ColorStates.Hover, workspaceThumbBackground));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, workspaceThumbBackground));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbHorizontalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorLocation.Background, ColorStates.Pressed, workspaceThumbBackground));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbVerticalBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorLocation.Background, ColorStates.Hover, workspaceThumbBackground));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, workspaceThumbBackground));
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollBarThumbVerticalBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorLocation.Background, ColorStates.Pressed, workspaceThumbBackground));
                // The workspace corner spacer matches the workspace track background, just as the
                // standard spacer matches the standard track.
                AddBrushResource(data, AssetResourceKeys.WorkspaceScrollViewerSpacerBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceScrollBar, ColorModifiers.None));
            }
        }
    }
}
