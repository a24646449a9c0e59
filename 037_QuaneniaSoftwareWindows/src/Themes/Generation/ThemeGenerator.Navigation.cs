/*
 * Registers the brush resources for navigation-pane headers and explorer-bar expanders while a
 * theme is generated, storing each through AddBrushResource into the shared data object. Four
 * header highlight and splitter brushes are transparent for every theme intent; all other brushes
 * depend on whether the theme definition's intent is high contrast. High-contrast themes take
 * fixed SystemColors values, read when the theme is generated. Other themes derive their colors
 * either from grayscale via Grayscale or from the primary accent color ramp via ColorFamily. Both
 * helpers pick a color from a base kind, a location, a state and a shade modifier.
 */
using QuaneniaSoftware.Windows.Media;
using System.Windows;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Themes.Generation{
    internal partial class ThemeGenerator{
        /// <summary>
        /// Reads the palette and definition from data and writes every brush back into it. Each
        /// call pairs one AssetResourceKeys key with one color, and both branches write the same
        /// nineteen keys.
        /// </summary>
        private static void ConfigureNavigationResources(ThemeGenerator.ThemeGeneratorData data){
            // The ramp is looked up by the definition's primary accent family name before the
            // branch. Only the non-high-contrast branch uses it, so the lookup also runs for
            // high-contrast themes.
            IColorRamp accentColorRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);
            // These four brushes are written before and outside the intent check, so header
            // highlights and the navigation bar splitter stay invisible in every theme. Neither
            // branch writes these keys again.
            AddBrushResource(data, AssetResourceKeys.NavigationBarSplitterBackgroundNormalBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderHighlightHoverBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderHighlightSelectedHoverBrushKey, Colors.Transparent);
            AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderHighlightSelectedNormalBrushKey, Colors.Transparent);
            // High contrast maps every brush to an operating-system color instead of the palette.
            // This keeps navigation visuals tied to the user's chosen contrast scheme rather than
            // to the accent ramp.
            if (data.Definition.Intent == ThemeIntent.HighContrast){
                // Expander bodies use the window color with control-text borders, and the
                // alternate variants match the regular ones exactly. Expander headers use the
                // darker control color for hover and normal alike, so hovering an expander header
                // changes nothing in high contrast.
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderAlternateBackgroundNormalBrushKey, SystemColors.WindowColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderAlternateBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderBackgroundNormalBrushKey, SystemColors.WindowColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderBorderNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderAlternateBackgroundNormalBrushKey, SystemColors.ControlDarkColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderAlternateForegroundNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderBackgroundHoverBrushKey, SystemColors.ControlDarkColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderBackgroundNormalBrushKey, SystemColors.ControlDarkColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderForegroundHoverBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderForegroundNormalBrushKey, SystemColors.ControlTextColor);
                // Hover, selected-hover and selected-normal backgrounds all use the highlight
                // color, so selection and hover cannot be told apart by background alone.
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBackgroundHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBackgroundSelectedHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBackgroundSelectedNormalBrushKey, SystemColors.HighlightColor);
                // Only the hover border and inner border use the highlight-text color. The
                // selected borders reuse the highlight color and merge with the background, so a
                // contrasting outline marks the hovered header.
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBorderHoverBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBorderSelectedHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBorderSelectedNormalBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderForegroundHoverBrushKey, SystemColors.HighlightTextColor);
                // The normal foreground is control text, while hover switches to highlight text to
                // stay readable on the highlight background. This method writes no normal-state
                // background for navigation pane headers.
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderForegroundNormalBrushKey, SystemColors.ControlTextColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderInnerBorderHoverBrushKey, SystemColors.HighlightTextColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderInnerBorderSelectedHoverBrushKey, SystemColors.HighlightColor);
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderInnerBorderSelectedNormalBrushKey, SystemColors.HighlightColor);
            }
            else{
                // The overload without a location or state is used for the plain and alternate
                // backgrounds, and both get the same unshaded color. The two borders differ only
                // in their modifier: the alternate border adds Shade1 to the normal border color.
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderAlternateBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Expander, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderAlternateBorderNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Expander, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade1));
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Expander, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderBorderNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Expander, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                // The alternate header background is taken from the Border location with Shade1,
                // making it one shade off the regular header background set further down, which
                // uses the same location unshaded.
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderAlternateBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.ExpanderHeader, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade1));
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderAlternateForegroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.ExpanderHeader, ThemeGenerator.ColorLocation.BorderForegroundNormal, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade1));
                // Hover is the only expander state that uses the accent ramp instead of grayscale.
                // Background and foreground hover share the Hover state and the Shade2 modifier
                // and differ only by location.
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderBackgroundHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.ExpanderHeader, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.Shade2));
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.ExpanderHeader, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderForegroundHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.ExpanderHeader, ThemeGenerator.ColorLocation.BorderForegroundNormal, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.Shade2));
                AddBrushResource(data, AssetResourceKeys.ExplorerBarExpanderHeaderForegroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.ExpanderHeader, ThemeGenerator.ColorLocation.BorderForegroundNormal, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                // Only the two hover keys pass the Hover state. Both selected keys pass Normal, so
                // selected-hover and selected-normal produce the same accent color, and hovering a
                // selected header does not change its background.
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBackgroundHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBackgroundSelectedHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBackgroundSelectedNormalBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                // Border and inner border brushes reuse the Background location with the same
                // state pattern as the background brushes. Each border therefore matches its
                // background per state, and no separate outline is visible.
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBorderHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBorderSelectedHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderBorderSelectedNormalBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                // The foreground uses the ForegroundNormal location for both keys and varies only
                // by state: Hover for hover, Normal for the resting header.
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderForegroundHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderForegroundNormalBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderInnerBorderHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Hover, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderInnerBorderSelectedHoverBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
                AddBrushResource(data, AssetResourceKeys.NavigationPaneHeaderInnerBorderSelectedNormalBrushKey, ColorFamily(data, accentColorRamp, ThemeGenerator.ColorBaseKind.NavigationBar, ThemeGenerator.ColorLocation.Background, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
            }
        }
    }
}
