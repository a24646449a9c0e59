/*
 * Adds the ribbon-related theme resources to the generator data: ribbon tabs, groups and
 * separators, the Backstage view, the application menu, the Quick Access Toolbar and the legacy
 * ribbon. It first registers sizing and boolean values that are the same for every intent. Then it
 * fills the same set of 47 brush keys in one of two ways. A high-contrast theme maps them to
 * system colors. Any other intent derives them from the palette through Grayscale and ColorFamily,
 * using the definition's window color ramp and the yellow ramp. Every value is stored through the
 * Add*Resource helpers keyed by AssetResourceKeys, so data carries both the inputs and the
 * accumulated output.
 */
using System.Windows;
using System.Windows.Media;

#nullable disable
namespace QuaneniaSoftware.Windows.Themes.Generation
{
  /// <summary>
  /// Used by the different <see cref="ThemeIntent"/> variants to generate a theme on the fly.
  /// </summary>
  internal partial class ThemeGenerator
  {
    /// <summary>
    /// Reads data.Definition and data.Palette and writes resources back into data. The two branches
    /// below must stay aligned key for key: the high-contrast and normal branches each set the same
    /// 47 brush keys, so a key added to only one branch would be defined for some intents and
    /// missing for others.
    /// </summary>
    private static void ConfigureRibbonResources(
      ThemeGenerator.ThemeGeneratorData data)
    {
      // Ramp of the definition's window color family. Only the non-high-contrast branch reads it:
      // for Backstage tab item hover and selected text, contextual tab text and the selected
      // ribbon tab border. It is still fetched when the intent is HighContrast.
      IColorRamp windowRamp = data.Palette.GetColorRamp(data.Definition.WindowColorFamilyName);
      // Fixed yellow ramp, read only for the ribbon footer's warning background in the
      // non-high-contrast branch.
      IColorRamp yellowRamp = data.Palette.GetColorRamp(ColorFamilyName.Yellow);
      bool useAlternateBackstageTitleBar = data.Definition.WindowTitleBarBackgroundKind == WindowTitleBarBackgroundKind.Accent || data.Definition.WindowTitleBarBackgroundKind == WindowTitleBarBackgroundKind.AccentWithDimming;
      // Uniform 1-unit border on all four sides of the Backstage tab control, independent of
      // intent.
      ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.BackstageTabControlBorderNormalThicknessKey, new Thickness(1.0));
      // Thickness arguments are left, top, right, bottom, so a task tab item gets no left margin
      // and 1 unit on the other three sides.
      ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.BackstageTaskTabItemMarginThicknessKey, new Thickness(0.0, 1.0, 1.0, 1.0));
      // Constant false for every intent, unlike the title bar flag below, which depends on the
      // definition.
      ThemeGenerator.AddBooleanResource(data, AssetResourceKeys.BackstageWindowIsRibbonVisibleBooleanKey, false);
      ThemeGenerator.AddBooleanResource(data, AssetResourceKeys.BackstageWindowTitleBarUseAlternateStyleBooleanKey, useAlternateBackstageTitleBar);
      // Height and width minimums are both 28, so a Quick Access Toolbar button is at least a 28
      // by 28 square before content makes it larger.
      ThemeGenerator.AddDoubleResource(data, AssetResourceKeys.QuickAccessToolBarButtonMinHeightNormalDoubleKey, 28.0);
      ThemeGenerator.AddDoubleResource(data, AssetResourceKeys.QuickAccessToolBarButtonMinWidthNormalDoubleKey, 28.0);
      // 4 units above and below a ribbon group separator and none at the sides.
      ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.RibbonGroupSeparatorMarginNormalThicknessKey, new Thickness(0.0, 4.0, 0.0, 4.0));
      // Only the bottom edge of the ribbon tab control gets a 1-unit border; left, top and right
      // are 0.
      ThemeGenerator.AddThicknessResource(data, AssetResourceKeys.RibbonTabControlBorderNormalThicknessKey, new Thickness(0.0, 0.0, 0.0, 1.0));
      // HighContrast takes its colors from SystemColors, which reflects the system color scheme at
      // the moment the theme is generated, instead of the palette. Every other intent falls to the
      // else branch and computes colors from the palette.
      if (data.Definition.Intent == ThemeIntent.HighContrast)
      {
        // Surfaces pair ControlColor backgrounds with ControlTextColor borders and text throughout
        // this branch, so outlines always contrast with their fill.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuBorderNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuFooterBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuHeaderBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageButtonBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageButtonBorderNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageHeaderSeparatorBorderNormalBrushKey, SystemColors.ControlTextColor);
        // The Backstage tab control uses the Window color pair rather than the Control pair, which
        // sets its content area apart from the surrounding chrome.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlBackgroundNormalBrushKey, SystemColors.WindowColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlBorderNormalBrushKey, SystemColors.WindowTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlForegroundNormalBrushKey, SystemColors.WindowTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlHeaderBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlHeaderBorderNormalBrushKey, SystemColors.ControlColor);
        // Purely decorative highlights, such as this one, the selected decoration and the inner
        // borders, are transparent so that only system-color outlines and fills remain.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlHeaderHighlightNormalBrushKey, Colors.Transparent);
        // Hover and selected states share HighlightColor for background and border and
        // HighlightTextColor for text, so a hovered Backstage tab looks the same as a selected one
        // in high contrast.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBackgroundHoverBrushKey, SystemColors.HighlightColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBackgroundSelectedBrushKey, SystemColors.HighlightColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBorderHoverBrushKey, SystemColors.HighlightColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBorderSelectedBrushKey, SystemColors.HighlightColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemDecorationSelectedBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemForegroundHoverBrushKey, SystemColors.HighlightTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemForegroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemForegroundSelectedBrushKey, SystemColors.HighlightTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemHighlightSelectedBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemInnerBorderHoverBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemInnerBorderSelectedBrushKey, Colors.Transparent);
        // The legacy ribbon keys mirror the modern ribbon ones: Control for backgrounds and
        // ControlText for borders.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonTabControlBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonTabControlBorderNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonToolBarTrayBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonToolBarTrayBorderNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonFooterBackgroundWarningBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonContextualTabItemForegroundHoverBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonContextualTabItemForegroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupBackgroundHoverBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupForegroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupPopupGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupSeparatorBackgroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonSeparatorBackgroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabControlBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabControlBorderNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemBackgroundHoverBrushKey, Colors.Transparent);
        // The selected tab border uses HighlightTextColor, not HighlightColor, unlike the
        // Backstage selection borders above.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemBorderSelectedBrushKey, SystemColors.HighlightTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemForegroundHoverBrushKey, SystemColors.HotTrackColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemForegroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabSeparatorBackgroundNormalBrushKey, SystemColors.ControlTextColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonToolBarTrayBackgroundNormalBrushKey, SystemColors.ControlColor);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonToolBarTrayBorderNormalBrushKey, SystemColors.ControlTextColor);
      }
      else
      {
        // Grayscale has two overloads in use: a short form (base kind, modifiers) and a long form
        // that adds a ColorLocation and ColorStates. Here the menu body uses Shade1, while the
        // footer and header use Shade2, keeping them visually separate from the body.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Menu, ThemeGenerator.ColorModifiers.Shade1));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Menu, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade1));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuFooterBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Menu, ThemeGenerator.ColorModifiers.Shade2));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.ApplicationMenuHeaderBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Menu, ThemeGenerator.ColorModifiers.Shade2));
        // Backstage buttons use their own base kind with no modifier; the border differs only by
        // asking for the Border location.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageButtonBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageButton, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageButtonBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageButton, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageHeaderSeparatorBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageHeader, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade1));
        // The tab control's content area takes the Window base kind, while its border and header
        // use BackstageHeader, so the header and the outline share one gray.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Window, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageHeader, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlForegroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageHeader, ThemeGenerator.ColorLocation.ForegroundMax, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlHeaderBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageHeader, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlHeaderBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageHeader, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabControlHeaderHighlightNormalBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemDecorationSelectedBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBackgroundHoverBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBackgroundSelectedBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBorderHoverBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemBorderSelectedBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemForegroundHoverBrushKey, ThemeGenerator.ColorFamily(data, windowRamp, ThemeGenerator.ColorBaseKind.Window, ThemeGenerator.ColorModifiers.Shade1));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemForegroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.BackstageHeader, ThemeGenerator.ColorLocation.ForegroundMax, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemForegroundSelectedBrushKey, ThemeGenerator.ColorFamily(data, windowRamp, ThemeGenerator.ColorBaseKind.Window, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemHighlightSelectedBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemInnerBorderHoverBrushKey, Colors.Transparent);
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.BackstageTabItemInnerBorderSelectedBrushKey, Colors.Transparent);
        // The legacy ribbon draws its background, tab control and toolbar tray from one
        // LegacyRibbon gray, with borders taken from its Border location.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.LegacyRibbon, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonTabControlBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.LegacyRibbon, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonTabControlBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.LegacyRibbon, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonToolBarTrayBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.LegacyRibbon, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.LegacyRibbonToolBarTrayBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.LegacyRibbon, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        // The modern ribbon background is transparent, whereas the high-contrast branch fills it
        // with ControlColor. Visible fills come from the tab control and toolbar tray brushes
        // below.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonBackgroundNormalBrushKey, Colors.Transparent);
        // Contextual tab text uses the unmodified window ramp color for both hover and normal, so
        // it does not change on hover.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonContextualTabItemForegroundHoverBrushKey, ThemeGenerator.ColorFamily(data, windowRamp, ThemeGenerator.ColorBaseKind.Window, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonContextualTabItemForegroundNormalBrushKey, ThemeGenerator.ColorFamily(data, windowRamp, ThemeGenerator.ColorBaseKind.Window, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonFooterBackgroundWarningBrushKey, ThemeGenerator.ColorFamily(data, yellowRamp, ThemeGenerator.ColorBaseKind.RibbonFooter, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupBackgroundHoverBrushKey, Colors.Transparent);
        // Group labels and the group popup glyph share the muted foreground of the Ribbon gray.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupForegroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.ForegroundMuted, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupPopupGlyphBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.ForegroundMuted, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonGroupSeparatorBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.Shade1));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonSeparatorBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabControlBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabControlBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        // The modifiers are combined with bitwise OR, so ColorModifiers is treated as a flag set.
        // This hover background applies both Shade1 and Tint to the Ribbon gray.
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemBackgroundHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorModifiers.Shade1 | ThemeGenerator.ColorModifiers.Tint));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemBorderSelectedBrushKey, ThemeGenerator.ColorFamily(data, windowRamp, ThemeGenerator.ColorBaseKind.Window, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemForegroundHoverBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.ForegroundMax, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabItemForegroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.ForegroundNormal, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonTabSeparatorBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonToolBarTrayBackgroundNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorModifiers.Shade1));
        ThemeGenerator.AddBrushResource(data, AssetResourceKeys.RibbonToolBarTrayBorderNormalBrushKey, ThemeGenerator.Grayscale(data, ThemeGenerator.ColorBaseKind.Ribbon, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
      }
    }

  }
}
