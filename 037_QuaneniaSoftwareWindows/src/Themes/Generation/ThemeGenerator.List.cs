/*
 * Registers the list, list-header, list-item, row and tree-expander resources of a theme into the
 * shared ThemeGeneratorData, using the AddThicknessResource, AddBooleanResource,
 * AddCornerRadiusResource and AddBrushResource helpers. Geometry values are fixed and added first
 * for every theme. The brushes then come from one of two paths chosen by the theme intent: high
 * contrast takes WPF SystemColors, and every other intent derives colors through the Grayscale and
 * ColorFamily helpers. Inside the second path, the definition's resolved list-item background
 * state kind and its arrow kind pick further variants. Both paths register the same set of brush
 * keys, and a final group of transparent inner-border brushes is added after either path.
 */
using System.Collections.Generic;


using System.Windows;

using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
    /// <summary>
    /// Represents a theme generator.
    /// </summary>
    internal partial class ThemeGenerator
    {
        /// <summary>
        /// Reads only the theme definition and palette held in data and writes each resource
        /// through the Add helpers, so the resource set depends on Intent, IsDarkTheme,
        /// ListItemBackgroundStateKindResolved, ListItemBackgroundGradientKind and ArrowKind. Each
        /// key is added once per call on every path. A maintainer adding a key to one branch must
        /// add it to the other, or that key will exist only for some themes.
        /// </summary>
        private static void ConfigureListResources(ThemeGeneratorData data)
        {
            // Looks up the color ramp of the definition's primary accent color family once, before
            // any branch. Every ColorFamily call below receives this same ramp, so all
            // accent-colored list brushes share one family.
            var accentRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);

            // The outer list border is one unit thick on all four sides, whatever the intent.
            AddThicknessResource(data, AssetResourceKeys.ListBorderNormalThicknessKey, new Thickness(1d));
            // Thickness arguments run left, top, right, bottom, so (0, 0, 1, 1) gives each header
            // only a right and a bottom line. Side-by-side headers therefore meet at a single
            // one-unit line rather than two.
            AddThicknessResource(data, AssetResourceKeys.ListHeaderBorderNormalThicknessKey, new Thickness(0, 0, 1d, 1d));
            // Glass is turned off for lists in every generated theme, and no branch below
            // overrides it.
            AddBooleanResource(data, AssetResourceKeys.ListIsGlassEnabledBooleanKey, false);
            // A zero radius gives list items square corners.
            AddCornerRadiusResource(data, AssetResourceKeys.ListItemBorderNormalCornerRadiusKey, new CornerRadius(0));
            AddThicknessResource(data, AssetResourceKeys.ListItemBorderNormalThicknessKey, new Thickness(1d));
            AddThicknessResource(data, AssetResourceKeys.ListItemInnerBorderNormalThicknessKey, new Thickness(1d));
            // With zero item margin and zero list padding, items sit flush against each other and
            // against the list edges. Any spacing must come from the border thicknesses above.
            AddThicknessResource(data, AssetResourceKeys.ListItemMarginNormalThicknessKey, new Thickness(0));
            AddThicknessResource(data, AssetResourceKeys.ListPaddingNormalThicknessKey, new Thickness(0));

            // High contrast maps every list brush to a SystemColors value instead of palette
            // colors. The brushes then follow the user's operating-system contrast scheme, and the
            // palette is not consulted on this path.
            if (data.Definition.Intent == ThemeIntent.HighContrast)
            {
                // A disabled list takes the control face color, while an enabled list uses the
                // window color, so the two stay apart under any system scheme.
                AddBrushResource(data, AssetResourceKeys.ListBackgroundDisabledBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListBackgroundNormalBrushKey, SystemColors.WindowColor);
                AddBrushResource(data, AssetResourceKeys.ListBorderDisabledBrushKey, SystemColors.GrayTextColor);
                AddBrushResource(data, AssetResourceKeys.ListBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListGridLineBackgroundNormalBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListTreeLineBackgroundNormalBrushKey, SystemColors.ControlColor);

                // All six header background states share the control color. In high contrast,
                // header state changes show only through the borders and foreground, not through
                // the fill.
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundDisabledBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundHoverBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundNormalBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundPressedBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundSelectedHoverBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundSelectedNormalBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderDisabledBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderHoverBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderPressedBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderSelectedHoverBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderSelectedNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderForegroundNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderGlyphBackgroundNormalBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderGlyphBackgroundPressedBrushKey, SystemColors.ControlColor);
                AddBrushResource(data, AssetResourceKeys.ListHeaderGlyphBorderNormalBrushKey, SystemColors.ControlTextColor);

                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundDisabledBrushKey, SystemColors.ControlColor);
                // Normal and hover item backgrounds are transparent, so the list background shows
                // through. Only the selected states paint a fill.
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundNormalBrushKey, Colors.Transparent);
                // Focused and hovered selections use the system highlight color. An unfocused
                // selection falls back to the control color, which keeps focused and unfocused
                // selection distinguishable.
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedFocusedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedNormalBrushKey, SystemColors.ControlColor);

                AddBrushResource(data, AssetResourceKeys.ListItemBorderDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ListItemBorderHoverBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ListItemBorderNormalBrushKey, Colors.Transparent);
                // The border colors mirror the background choices above for each state, so a
                // selected item's border blends with its fill instead of drawing a separate
                // outline.
                AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedFocusedBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedNormalBrushKey, SystemColors.ControlColor);

                AddBrushResource(data, AssetResourceKeys.ListItemForegroundHoverBrushKey, SystemColors.ControlTextColor);
                // HighlightTextColor pairs with the HighlightColor fills used for focused and
                // hovered selection. The unfocused selection sits on the control color and so uses
                // ControlTextColor.
                AddBrushResource(data, AssetResourceKeys.ListItemForegroundSelectedFocusedBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.ListItemForegroundSelectedHoverBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.ListItemForegroundSelectedNormalBrushKey, SystemColors.ControlTextColor);

                // Alternate and normal rows share the window color, so alternating row shading is
                // not visible in high contrast.
                AddBrushResource(data, AssetResourceKeys.ListRowAlternateBackgroundNormalBrushKey, SystemColors.WindowColor);
                AddBrushResource(data, AssetResourceKeys.ListRowBackgroundNormalBrushKey, SystemColors.WindowColor);

                // All three expander glyph states use the window text color, so the glyph
                // contrasts with the window-colored rows.
                AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundCheckedBrushKey, SystemColors.WindowTextColor);
                AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundHoverBrushKey, SystemColors.WindowTextColor);
                AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundNormalBrushKey, SystemColors.WindowTextColor);
            }
            else
            {
                // Palette path. Grayscale is called with a base kind and optionally a location, a
                // state and modifiers. The overload with only a base kind is used for the plain
                // normal fills, such as the list background on the next line.
                AddBrushResource(data, AssetResourceKeys.ListBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.List, ColorLocation.Background, ColorStates.Disabled));
                AddBrushResource(data, AssetResourceKeys.ListBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.List));
                AddBrushResource(data, AssetResourceKeys.ListBorderDisabledBrushKey, Grayscale(data, ColorBaseKind.List, ColorLocation.Border, ColorStates.Disabled));
                AddBrushResource(data, AssetResourceKeys.ListBorderNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorLocation.Border));
                // Grid lines and tree lines come from the same list gray with different shade
                // modifiers, Shade2 and Shade5.
                AddBrushResource(data, AssetResourceKeys.ListGridLineBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorModifiers.Shade2));
                AddBrushResource(data, AssetResourceKeys.ListTreeLineBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorModifiers.Shade5));

                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.List));
                // Header backgrounds reuse the definition's list-item gradient kind rather than a
                // header-specific one. Hover and pressed headers take accent colors from the
                // shared ramp, while the normal header stays gray.
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundHoverBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, accentRamp, ColorBaseKind.ListHeader, ColorLocation.Background, ColorStates.Hover));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ListHeader));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundPressedBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Pressed, ColorFamily(data, accentRamp, ColorBaseKind.ListHeader, ColorLocation.Background, ColorStates.Pressed));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundSelectedHoverBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, accentRamp, ColorBaseKind.ListHeader, ColorLocation.Background, ColorStates.Hover, ColorModifiers.Shade1));
                // The selected, not-hovered header uses the Pressed gradient usage but a gray
                // Shade2 color. A selected header therefore keeps the pressed gradient shape
                // without accent color.
                AddBrushResource(data, AssetResourceKeys.ListHeaderBackgroundSelectedNormalBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Pressed, Grayscale(data, ColorBaseKind.ListHeader, ColorModifiers.Shade2));
                // Every header border state, from disabled through selected-hover, resolves to the
                // same normal-state border gray. Header borders thus do not change with
                // interaction on this path.
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderDisabledBrushKey, Grayscale(data, ColorBaseKind.ListHeader, ColorLocation.Border, ColorStates.Normal));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderHoverBrushKey, Grayscale(data, ColorBaseKind.ListHeader, ColorLocation.Border, ColorStates.Normal));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ListHeader, ColorLocation.Border, ColorStates.Normal));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderPressedBrushKey, Grayscale(data, ColorBaseKind.ListHeader, ColorLocation.Border, ColorStates.Normal));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderSelectedHoverBrushKey, Grayscale(data, ColorBaseKind.ListHeader, ColorLocation.Border, ColorStates.Normal));
                AddBrushResource(data, AssetResourceKeys.ListHeaderBorderSelectedNormalBrushKey, Grayscale(data, ColorBaseKind.ListHeader, ColorLocation.Border, ColorStates.Normal));
                // The header text takes its muted foreground from the List base kind rather than
                // ListHeader.
                AddBrushResource(data, AssetResourceKeys.ListHeaderForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorLocation.ForegroundMuted, ColorStates.Normal));
                // The sort glyph uses increasing shade steps of the list gray: Shade4 for its
                // normal fill, Shade6 when pressed, and Shade8 for its border.
                AddBrushResource(data, AssetResourceKeys.ListHeaderGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorModifiers.Shade4));
                AddBrushResource(data, AssetResourceKeys.ListHeaderGlyphBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.List, ColorModifiers.Shade6));
                AddBrushResource(data, AssetResourceKeys.ListHeaderGlyphBorderNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorModifiers.Shade8));

                // Unselected, idle items stay transparent so rows and alternate rows show through.
                // Only hover and selection below paint a fill.
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundNormalBrushKey, Colors.Transparent);
                // A focused selection always uses the accent ramp, whichever background state kind
                // the definition resolves to below.
                AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedFocusedBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Normal, ColorFamily(data, accentRamp, ColorBaseKind.ListItem, ColorLocation.Background, ColorStates.Normal));

                AddBrushResource(data, AssetResourceKeys.ListItemBorderDisabledBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ListItemBorderNormalBrushKey, Colors.Transparent);
                AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedFocusedBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.ListItem, ColorLocation.Border, ColorStates.Normal));

                // The hover and both hovered or focused selected foregrounds use one normal item
                // foreground gray. Only the unfocused selected foreground is left to the branch
                // below.
                AddBrushResource(data, AssetResourceKeys.ListItemForegroundHoverBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.ForegroundNormal));
                AddBrushResource(data, AssetResourceKeys.ListItemForegroundSelectedFocusedBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.ForegroundNormal));
                AddBrushResource(data, AssetResourceKeys.ListItemForegroundSelectedHoverBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.ForegroundNormal));

                // The Accent state kind colors hovered items and item borders from the accent
                // ramp. Any other value keeps hover gray.
                if (data.Definition.ListItemBackgroundStateKindResolved == BackgroundStateKind.Accent)
                {
                    AddBrushResource(data, AssetResourceKeys.ListItemBackgroundHoverBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, accentRamp, ColorBaseKind.ListItem, ColorLocation.Background, ColorStates.Hover));
                    // In both branches the selected-hover background is the accent normal
                    // background. Only plain hover and the unfocused selection differ between
                    // them.
                    AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedHoverBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, accentRamp, ColorBaseKind.ListItem, ColorLocation.Background, ColorStates.Normal));
                    // An unfocused selection in accent mode drops to a gray Shade3 fill. The
                    // border and foreground below use the same Shade3 modifier so the three stay
                    // in step.
                    AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedNormalBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Normal, Grayscale(data, ColorBaseKind.ListItem, ColorModifiers.Shade3));

                    AddBrushResource(data, AssetResourceKeys.ListItemBorderHoverBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.ListItem, ColorLocation.Border, ColorStates.Hover));
                    AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedHoverBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.ListItem, ColorLocation.Border, ColorStates.Normal));
                    AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedNormalBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorModifiers.Shade3));

                    AddBrushResource(data, AssetResourceKeys.ListItemForegroundSelectedNormalBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade3));
                }
                else
                {
                    // In the non-accent branch, hover uses the gray item background for the hover
                    // state, and the unfocused selection uses the plain item gray with no
                    // modifier.
                    AddBrushResource(data, AssetResourceKeys.ListItemBackgroundHoverBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Hover, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.Background, ColorStates.Hover));
                    AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedHoverBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, accentRamp, ColorBaseKind.ListItem, ColorLocation.Background, ColorStates.Normal));
                    AddBrushResource(data, AssetResourceKeys.ListItemBackgroundSelectedNormalBrushKey, data.Definition.ListItemBackgroundGradientKind, GradientUsageKind.Normal, Grayscale(data, ColorBaseKind.ListItem));

                    AddBrushResource(data, AssetResourceKeys.ListItemBorderHoverBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.Border, ColorStates.Hover));
                    // Selected-hover and selected-normal borders share the normal-state item
                    // border gray, so selection is shown by the background rather than by a border
                    // change.
                    AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedHoverBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.Border, ColorStates.Normal));
                    AddBrushResource(data, AssetResourceKeys.ListItemBorderSelectedNormalBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.Border, ColorStates.Normal));

                    AddBrushResource(data, AssetResourceKeys.ListItemForegroundSelectedNormalBrushKey, Grayscale(data, ColorBaseKind.ListItem, ColorLocation.ForegroundNormal, ColorStates.Normal));
                }

                // The modifiers are combined with a bitwise OR. A dark theme gets Shade2 | None,
                // which is Shade2 alone. A light theme gets Shade2 | Tint1, so the alternate row
                // stripe differs between light and dark themes.
                AddBrushResource(data, AssetResourceKeys.ListRowAlternateBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorModifiers.Shade2 | (data.Definition.IsDarkTheme ? ColorModifiers.None : ColorModifiers.Tint1)));
                AddBrushResource(data, AssetResourceKeys.ListRowBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.List));

                // The arrow kind selects the expander glyph palette. The right-arrow style borrows
                // the ExpanderHeader foreground values, and the plus/minus style uses list grays
                // with an accent color on hover.
                if (data.Definition.ArrowKind == ArrowKind.RightArrow)
                {
                    // Right arrow
                    AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundCheckedBrushKey, Grayscale(data, ColorBaseKind.ExpanderHeader, ColorLocation.ForegroundNormal, ColorStates.Hover));
                    // The checked, hover and normal right-arrow glyph states each map to a
                    // different ExpanderHeader foreground location and state pairing.
                    AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.ExpanderHeader, ColorLocation.ForegroundMuted, ColorStates.Normal));
                    AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ExpanderHeader, ColorLocation.ForegroundNormal, ColorStates.Pressed));
                }
                else
                {
                    // Plus/Minus
                    AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundCheckedBrushKey, Grayscale(data, ColorBaseKind.List, ColorLocation.ForegroundMuted, ColorStates.Normal));
                    // Hover is the only expander glyph state that takes accent color: Shade2 of
                    // the shared accent ramp with the List base kind.
                    AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundHoverBrushKey, ColorFamily(data, accentRamp, ColorBaseKind.List, ColorModifiers.Shade2));
                    AddBrushResource(data, AssetResourceKeys.ListToggleButtonExpanderGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.List, ColorLocation.ForegroundSubtle, ColorStates.Normal));
                }
            }

            AddBrushResource(data, AssetResourceKeys.ListItemInnerBorderDisabledBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.ListItemInnerBorderHoverBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.ListItemInnerBorderNormalBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.ListItemInnerBorderSelectedFocusedBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.ListItemInnerBorderSelectedHoverBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.ListItemInnerBorderSelectedNormalBrushKey, Colors.Transparent);
        }
    }
}
