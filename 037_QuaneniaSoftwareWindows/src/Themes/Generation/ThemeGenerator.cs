/*
 * Turns a theme definition into concrete WPF colors by choosing a shade on a color ramp for a
 * given element kind, location, interaction state and modifier flags. ColorFamily (color ramps)
 * and Grayscale (gray ramps) first ask GetShadeSteps how many shade steps the location and states
 * add. They fold that count into the step bits of the modifiers, carrying a negative sign as a
 * toggled Tint flag. ColorFamilyCore then starts from the element's base shade from
 * GetShadeNameForColorBase, offsets it in hundreds, mirrors it for dark or inverted themes and
 * looks the result up on the ramp. GetColor then picks a foreground level for text locations. All
 * methods are static and only read ThemeGeneratorData. GetSurroundingColors separately finds
 * lighter and darker neighbours of an existing palette color for gradients.
 */
namespace QuaneniaSoftware.Windows.Themes.Generation
{
  using QuaneniaSoftware.Windows.Themes;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Windows;
  using System.Windows.Media;

  /// <summary>
  /// Provides theme generation functionality.
  /// </summary>
  internal partial class ThemeGenerator
  {
    /// <summary>
    /// Returns the color for a non-grayscale element at a location and state. It merges the
    /// caller's modifier steps with the steps implied by location and state, then resolves the
    /// shade through ColorFamilyCore and GetColor.
    /// </summary>
    private static Color ColorFamily(ThemeGeneratorData data, IColorRamp ramp, ColorBaseKind baseKind, ColorLocation location, ColorStates states = ColorStates.Normal, ColorModifiers modifiers = ColorModifiers.None)
    {
      // The modifier value packs a small step count in its ShadeStepMask bits and option flags in
      // the rest, so the two are pulled apart and later reassembled after the state-driven steps
      // are added.
      var shadePart = modifiers & ~ColorModifiers.ShadeStepMask;
      int shadeSteps = (int)modifiers & (int)ColorModifiers.ShadeStepMask;

      // NoDarkInversion opts this call out of inverted borders even when the theme data asks for
      // them; only then does GetShadeSteps get false for its inversion argument.
      bool useNonDefaultDarkThemeInversion = (modifiers & ColorModifiers.NoDarkInversion) == ColorModifiers.NoDarkInversion;
      bool isInverted = (data.UseInvertedBorders && !useNonDefaultDarkThemeInversion);

      // The step counts add as signed integers, so a state that subtracts steps can cancel steps
      // the caller asked for.
      shadeSteps += GetShadeSteps(data, baseKind, false, location, states, isInverted);
      // A negative total cannot be stored in the mask bits, so the magnitude is kept and the
      // direction is flipped through Tint. For example, one requested step plus -3 from
      // GetShadeSteps gives -2, which becomes 2 steps with Tint toggled.
      if (shadeSteps < 0)
      {
        shadeSteps *= -1;
        shadePart ^= ColorModifiers.Tint;
      }
      // The step count must fit in the ShadeStepMask bits; a larger value would spill into the
      // flag bits when cast back, so it is rejected with an InvalidOperationException.
      if (shadeSteps > (int)ColorModifiers.ShadeStepMask)
        throw new InvalidOperationException("Too many shade steps.");

      // The adjusted count is ORed into the cleared mask bits, so the value passed on carries both
      // the final steps and the original option flags, with Tint possibly toggled.
      shadePart |= (ColorModifiers)shadeSteps;
      // ColorFamilyCore picks the ramp shade and GetColor then decides whether the location wants
      // the shade itself or a foreground color drawn from it.
      return GetColor(ColorFamilyCore(data, ramp, baseKind, location, shadePart), baseKind, location);
    }

    /// <summary>
    /// Returns the plain background color of the chosen shade, without adding location or state
    /// steps and without GetColor. Any step bits in modifiers are used exactly as given.
    /// </summary>
    private static Color ColorFamily(ThemeGeneratorData data, IColorRamp ramp, ColorBaseKind baseKind, ColorModifiers modifiers = ColorModifiers.None)
    {
      return ColorFamilyCore(data, ramp, baseKind, ColorLocation.Background, modifiers).Color;
    }

    /// <summary>
    /// Maps a base kind plus modifier flags to a single shade on the ramp. The shade name's numeric
    /// value is offset by hundreds per step, mirrored around 1000 for dark themes, optionally
    /// remapped near the dark end, coerced and then looked up with GetShade.
    /// </summary>
    private static IColorRampShade ColorFamilyCore(ThemeGeneratorData data, IColorRamp ramp, ColorBaseKind baseKind, ColorLocation location, ColorModifiers modifiers = ColorModifiers.None)
    {
      // The starting shade always comes from the non-grayscale table for the background location,
      // whatever location is passed. Kinds missing from that table throw an ArgumentException
      // there.
      var shadeName = GetShadeNameForColorBase(data, baseKind, ColorLocation.Background, false);
      int shadeNumber = 0;

      // ShadeMax replaces the base shade with Darkest and skips the step bits entirely; the half
      // step and Tint below still apply.
      if ((modifiers & ColorModifiers.ShadeMax) == ColorModifiers.ShadeMax)
        shadeName = ShadeName.Darkest;
      else if ((modifiers & ColorModifiers.ShadeStepMask) != 0)
        shadeNumber += (int)(((int)modifiers & (int)ColorModifiers.ShadeStepMask) * -100);

      // A half step moves another 50 in the same direction as full steps, so two steps plus a half
      // step give -250 before Tint.
      if ((modifiers & ColorModifiers.ShadeHalfStep) == ColorModifiers.ShadeHalfStep)
        shadeNumber -= 50;
      // Tint reverses the direction of the whole offset, so -250 becomes +250.
      if ((modifiers & ColorModifiers.Tint) == ColorModifiers.Tint)
        shadeNumber *= -1;

      // The light-theme formula is used when the theme is not dark or when NoDarkInversion is set.
      // Invert then swaps whichever formula was chosen.
      bool isInverted =
          (modifiers & ColorModifiers.NoDarkInversion) == ColorModifiers.NoDarkInversion ||
          !data.Definition.IsDarkTheme;
      if ((modifiers & ColorModifiers.Invert) == ColorModifiers.Invert)
        isInverted = !isInverted;

      // Say the shade name casts to 200 and shadeNumber is -200 after two steps. The first formula
      // gives 200 - (-200) = 400, while the mirrored one gives 1000 - 200 + (-200) = 600, so steps
      // move the same visual distance on opposite sides of the ramp.
      var finalNumber = (isInverted ? (int)shadeName - shadeNumber : (1000 - (int)shadeName + shadeNumber));

      // Map the ranges 900-1000 of dark-to-light to 900-1000 of dark-to-"darkest" only when in dark mode with inverted borders
      if (finalNumber > 900 && data.UseInvertedBorders)
      {
        // These brightness readings define how far apart the three darkest named shades sit on
        // this ramp, which drives the remap below.
        double blackBrightness = ramp[ShadeName.Black].Brightness;
        double darkestBrightness = ramp[ShadeName.Darkest].Brightness;
        double darkerToDarkestBrightnessDelta = (darkestBrightness - blackBrightness);

        // When Darkest and Black are almost equally bright, the division below would blow up, so
        // the 900 to 1000 range is left untouched.
        if (darkerToDarkestBrightnessDelta > 0.01)
        {
          // Worked example: with Darker at 0.3, Darkest at 0.2 and Black at 0.1 brightness, the
          // delta is 0.1. For 950, range is 0.5 and the adjustment is (0.1 × 0.5 / 0.1) × 100 =
          // 50, so the result stays 950. With Darker at 0.4 it would be 100, giving 1000.
          double range = ((double)finalNumber - 900d) / 100d;
          int rangeAdjustment = (int)(((ramp[ShadeName.Darker].Brightness - darkestBrightness) * range / darkerToDarkestBrightnessDelta) * 100.0);
          // The clamp keeps the remapped value between 900 and 1000, whatever the brightness
          // ratio.
          finalNumber = 900 + Math.Max(0, Math.Min(100, rangeAdjustment));
        }
      }

      // Before this point the number can fall outside the ramp, for example below zero after a
      // large tint or above 1000. It is passed through CoerceShadeNumber before GetShade.
      finalNumber = ColorRampShade.CoerceShadeNumber((int)(finalNumber));
      return ramp.GetShade(finalNumber);
    }

    /// <summary>
    /// Chooses between the shade's own color and a foreground color derived from it. Border and
    /// non-border foreground locations share the same level, which is passed to GetForegroundColor.
    /// </summary>
    private static Color GetColor(IColorRampShade color, ColorBaseKind baseKind, ColorLocation location)
    {
      switch (location)
      {
        case ColorLocation.BorderForegroundMax:
        case ColorLocation.ForegroundMax:
          return color.GetForegroundColor(1.0);

        case ColorLocation.BorderForegroundNormal:
        case ColorLocation.ForegroundNormal:
          return color.GetForegroundColor(0.89);

        case ColorLocation.BorderForegroundMuted:
        case ColorLocation.ForegroundMuted:
          return color.GetForegroundColor(0.7);

        case ColorLocation.BorderForegroundSubtle:
        case ColorLocation.ForegroundSubtle:
          return color.GetForegroundColor(0.53);

        case ColorLocation.BorderForegroundDisabled:
        case ColorLocation.ForegroundDisabled:
          // Disabled text on menu items gets a lower level than other disabled text, 0.35 against
          // 0.45.
          return color.GetForegroundColor(baseKind == ColorBaseKind.MenuItem ? 0.35 : 0.45);
      }

      // Background, Border and any other location not listed above use the shade color unchanged.
      return color.Color;
    }

    /// <summary>
    /// Returns the background shade name for an element kind. There are separate tables for
    /// grayscale and color ramps, and some entries also depend on the theme's dark flag, its
    /// lowest-shade-background option or per-kind contrast settings. Each table covers its own set
    /// of kinds; for example the Container kinds appear only in the grayscale table and
    /// BackstageTab only in the color table.
    /// </summary>
    private static ShadeName GetShadeNameForColorBase(ThemeGeneratorData data, ColorBaseKind baseKind, ColorLocation location, bool isGrayscale)
    {
      var result = ShadeName.Black;
      if (isGrayscale)
      {
        switch (baseKind)
        {
          case ColorBaseKind.BackstageButton:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.BackstageHeader:
            result = ShadeName.Lit;
            break;
          case ColorBaseKind.Bullet:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.BoxPlot:
            result = ShadeName.Base;
            break;
          case ColorBaseKind.Button:
            result = ShadeName.Lit;
            break;
          case ColorBaseKind.Chart:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Container1:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Container2:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.Container3:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.Container4:
            result = ShadeName.Lit;
            break;
          case ColorBaseKind.Container5:
            result = ShadeName.Base;
            break;
          case ColorBaseKind.Container6:
            result = ShadeName.Dim;
            break;
          case ColorBaseKind.Container7:
            result = ShadeName.Dark;
            break;
          case ColorBaseKind.Container8:
            result = ShadeName.Darker;
            break;
          case ColorBaseKind.Container9:
            result = ShadeName.Darkest;
            break;
          case ColorBaseKind.Control:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.Edit:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Expander:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.ExpanderHeader:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.LegacyRibbon:
            // With UseLowestShadeBackgrounds, these surface kinds start at Lightest instead of
            // Light.
            result = data.UseLowestShadeBackgrounds ? ShadeName.Lightest : ShadeName.Light;
            break;
          case ColorBaseKind.List:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.ListHeader:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.Lowest:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Menu:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.MenuItem:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.MenuItemCheck:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.Popup:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.ProgressBar:
            result = ShadeName.Lit;
            break;
          case ColorBaseKind.Rating:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Ribbon:
            result = data.Definition.IsDarkTheme ? ShadeName.Lighter : ShadeName.Lightest;
            break;
          case ColorBaseKind.ScrollBar:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.Slider:
            result = ShadeName.Lit;
            break;
          case ColorBaseKind.Tab:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.TabbedMdiContainer:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.Task:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Thumb:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.ToolBar:
            result = data.UseLowestShadeBackgrounds ? ShadeName.Lightest : ShadeName.Light;
            break;
          case ColorBaseKind.ToolBarButton:
            result = data.UseLowestShadeBackgrounds ? ShadeName.Lightest : ShadeName.Light;
            break;
          case ColorBaseKind.ToolBarGallery:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.ToolTip:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.ToolWindowContainer:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.Window:
            result = data.UseLowestShadeBackgrounds ? ShadeName.Lightest : ShadeName.Light;
            break;
          case ColorBaseKind.WindowTitleBarButton:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.WorkspaceScrollBar:
            result = ShadeName.Base;
            break;
          case ColorBaseKind.WorkspaceToolBarTray:
            result = ShadeName.Lightest;
            break;

          // Grayscale variations for List Item
          case ColorBaseKind.ListItem:
            // Higher resolved background contrast moves the list item shade further from Lightest,
            // from Lighter for the lowest contrast to Base for the highest. Any other resolved
            // kind falls back to Lightest.
            switch (data.Definition.ListItemBackgroundStateKindResolved)
            {
              case BackgroundStateKind.LowestContrast:
                result = ShadeName.Lighter;
                break;
              case BackgroundStateKind.LowContrast:
                result = ShadeName.Light;
                break;
              case BackgroundStateKind.MidContrast:
                result = ShadeName.Lit;
                break;
              case BackgroundStateKind.HighContrast:
                result = ShadeName.Base;
                break;
              default:
                result = ShadeName.Lightest;
                break;
            }
            break;

          // Grayscale variations for Menu Item Highlight
          case ColorBaseKind.MenuItemHighlight:
            // Same contrast ladder as list items but one shade deeper at each level, ending at Dim
            // for high contrast.
            switch (data.Definition.MenuItemBackgroundStateKindResolved)
            {
              case BackgroundStateKind.LowestContrast:
                result = ShadeName.Light;
                break;
              case BackgroundStateKind.LowContrast:
                result = ShadeName.Lit;
                break;
              case BackgroundStateKind.MidContrast:
                result = ShadeName.Base;
                break;
              case BackgroundStateKind.HighContrast:
                result = ShadeName.Dim;
                break;
              default:
                result = ShadeName.Lightest;
                break;
            }
            break;

          // Grayscale variations for ToolBar Button and Gallery Item Highlight
          case ColorBaseKind.ToolBarButtonHighlight:
          case ColorBaseKind.ToolBarGalleryItem:
            // Both kinds share the bar-item contrast setting. Only at the lowest contrast does the
            // gallery item start one shade deeper than the button highlight.
            switch (data.Definition.BarItemBackgroundStateKindResolved)
            {
              case BackgroundStateKind.LowestContrast:
                result = baseKind == ColorBaseKind.ToolBarGalleryItem ? ShadeName.Lit : ShadeName.Light;
                break;
              case BackgroundStateKind.LowContrast:
                result = ShadeName.Lit;
                break;
              case BackgroundStateKind.MidContrast:
                result = ShadeName.Base;
                break;
              case BackgroundStateKind.HighContrast:
                result = ShadeName.Dim;
                break;
              default:
                result = data.UseLowestShadeBackgrounds ? ShadeName.Lightest : ShadeName.Light;
                break;
            }
            break;

          // Grayscale variations for Status Bar
          case ColorBaseKind.StatusBar:
            // A window-style status bar matches the window's own background choice. Any other
            // status bar kind sits one shade deeper, at Lighter or Lit.
            result = data.Definition.StatusBarBackgroundKind == StatusBarBackgroundKind.Window ? (data.UseLowestShadeBackgrounds ? ShadeName.Lightest : ShadeName.Light) : (data.UseLowestShadeBackgrounds ? ShadeName.Lighter : ShadeName.Lit);
            break;

          default:
            // A kind not listed in the grayscale table is rejected with this exception.
            throw new ArgumentException("No color base kind was matched.");
        }

        return result;
      }
      else
      {
        // Color-ramp table. Many entries switch between Dim or Base for dark themes and Dark for
        // light themes.
        switch (baseKind)
        {
          case ColorBaseKind.BackstageButton:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.BackstageHeader:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.BackstageTab:
            result = data.Definition.IsDarkTheme ? ShadeName.Base : ShadeName.Dark;
            break;
          case ColorBaseKind.Bullet:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.BulletGlyph:
            result = data.Definition.IsDarkTheme ? ShadeName.Base : ShadeName.Dark;
            break;
          case ColorBaseKind.Button:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Edit:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.ExpanderHeader:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.DockGuide:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.HyperLink:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.LegacyRibbon:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.List:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.ListHeader:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.ListItem:
            result = data.Definition.IsDarkTheme ? ShadeName.Base : ShadeName.Lighter;
            break;
          case ColorBaseKind.Lowest:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.Menu:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.MenuItemHighlight:
            // Lowest border contrast gives menu highlights a deeper fill, Light instead of
            // Lighter, presumably so they stay visible without a strong border.
            result = data.Definition.MenuItemBorderContrastKind == BorderContrastKind.Lowest ? ShadeName.Light : ShadeName.Lighter;
            break;
          case ColorBaseKind.MenuItemCheck:
            result = ShadeName.Lighter;
            break;
          case ColorBaseKind.NavigationBar:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.ProgressBar:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.Rating:
            result = ShadeName.Base;
            break;
          case ColorBaseKind.RibbonFooter:
            result = data.Definition.IsDarkTheme ? ShadeName.Lightest : ShadeName.Light;
            break;
          case ColorBaseKind.ScrollBar:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.Slider:
            result = ShadeName.Light;
            break;
          case ColorBaseKind.StatusBar:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.TabbedMdiContainer:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.ToolTip:
            result = ShadeName.Base;
            break;
          case ColorBaseKind.ToolWindowContainer:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.Window:
            result = data.Definition.IsDarkTheme ? ShadeName.Dim : ShadeName.Dark;
            break;
          case ColorBaseKind.WindowCloseTitleBarButton:
            result = ShadeName.Dim;
            break;
          case ColorBaseKind.WindowTitleBarButton:
            result = ShadeName.Lightest;
            break;
          case ColorBaseKind.WorkspaceScrollBar:
            result = data.Definition.IsDarkTheme ? ShadeName.Lit : ShadeName.Base;
            break;
          // Color variations for ToolBar Button and Gallery Item Highlight
          case ColorBaseKind.ToolBarButtonHighlight:
          case ColorBaseKind.ToolBarGalleryItem:
            // The bar-item border contrast setting picks the fill here. Lowest contrast selects
            // the deeper of the two shades in both dark and light themes.
            if (data.Definition.IsDarkTheme)
              result = data.Definition.BarItemBorderContrastKind == BorderContrastKind.Lowest ? ShadeName.Lit : ShadeName.Light;
            else
              result = data.Definition.BarItemBorderContrastKind == BorderContrastKind.Lowest ? ShadeName.Light : ShadeName.Lighter;
            break;
          default:
            // A kind missing from the color table, such as the Container kinds, ends here. Both
            // ColorFamily overloads reach this through ColorFamilyCore.
            throw new ArgumentException("No color base kind was matched.");
        }
      }
      return result;
    }

    /// <summary>
    /// Computes a signed shade-step offset for an element. Border locations get their own
    /// contrast-driven base step plus Disabled, Active and Inactive adjustments. Other locations
    /// only change when the state is exactly Disabled. Hover, pressed, checked, opened and
    /// defaulted states then add or remove steps for any location. A negative result is later
    /// turned into a Tint toggle by the callers.
    /// </summary>
    private static int GetShadeSteps(ThemeGeneratorData data, ColorBaseKind baseKind, bool isGrayscale, ColorLocation location, ColorStates states, bool useInvertedBorders)
    {
      var result = 0;

      // Only the plain Border location takes this branch; the Border* foreground locations go
      // through the non-border path.
      if (location == ColorLocation.Border)
      {
        if (isGrayscale)
        {
          // Inverted grayscale borders move in the negative direction, so each base step count is
          // negated after the contrast adjustment.
          if (useInvertedBorders)
          {
            switch (baseKind)
            {
              case ColorBaseKind.Bullet:
              case ColorBaseKind.Button:
                result = -GetShadeStepsWithBorderContrast(3, data.Definition.ButtonBorderContrastKind);
                break;

              case ColorBaseKind.Container1:
              case ColorBaseKind.Container2:
              case ColorBaseKind.Container3:
              case ColorBaseKind.Container4:
              case ColorBaseKind.Container5:
              case ColorBaseKind.Container6:
              case ColorBaseKind.Container7:
              case ColorBaseKind.Container8:
              case ColorBaseKind.Container9:
              case ColorBaseKind.Expander:
                result = -GetShadeStepsWithBorderContrast(2, data.Definition.ContainerBorderContrastKind);
                break;
              case ColorBaseKind.ListItem:
                result = -GetShadeStepsWithBorderContrast(2, data.Definition.ListItemBorderContrastKind);
                break;
              case ColorBaseKind.MenuItemHighlight:
                result = -GetShadeStepsWithBorderContrast(2, data.Definition.MenuItemBorderContrastKind);
                break;
              case ColorBaseKind.ToolBarButtonHighlight:
              case ColorBaseKind.ToolBarGalleryItem:
                result = -GetShadeStepsWithBorderContrast(2, data.Definition.BarItemBorderContrastKind);
                break;
              case ColorBaseKind.Popup:
                result = -GetShadeStepsWithBorderContrast(2, data.Definition.PopupBorderContrastKind);
                break;
              case ColorBaseKind.StatusBar:
              case ColorBaseKind.TabbedMdiContainer:
              case ColorBaseKind.ToolWindowContainer:
                result = -GetShadeStepsWithBorderContrast(2, data.Definition.ContainerBorderContrastKind);
                break;

              // Grayscale variations for elements with varying default backgrounds
              case ColorBaseKind.Window:
                // Flat window borders move one step instead of two.
                result = -(data.Definition.WindowBorderKind == WindowBorderKind.Flat ? 1 : 2);
                break;

              // Grayscale variations with no kind-specific differences
              default:
                result = -2;
                break;
            }
          }
          else
          {
            // Non-inverted grayscale borders use positive steps. Several kinds compute the count
            // as the distance from their background shade to a fixed target shade, so the border
            // lands on the same shade whatever the background.
            switch (baseKind)
            {
              case ColorBaseKind.Bullet:
              case ColorBaseKind.Button:
                // For example, a Button on a Lit background gets the number of whole hundreds
                // between Lit and Dark, and the button contrast setting then adjusts it.
                result = GetShadeStepsWithBorderContrast(GetShadeStepsToTargetShade(data, baseKind, isGrayscale, ShadeName.Dark), data.Definition.ButtonBorderContrastKind);
                break;

              case ColorBaseKind.Container1:
              case ColorBaseKind.Container2:
              case ColorBaseKind.Container3:
              case ColorBaseKind.Container4:
              case ColorBaseKind.Container5:
              case ColorBaseKind.Container6:
              case ColorBaseKind.Container7:
              case ColorBaseKind.Container8:
              case ColorBaseKind.Container9:
              case ColorBaseKind.Expander:
                result = GetShadeStepsWithBorderContrast(2, data.Definition.ContainerBorderContrastKind);
                break;
              case ColorBaseKind.ListItem:
                result = GetShadeStepsWithBorderContrast(2, data.Definition.ListItemBorderContrastKind);
                break;
              case ColorBaseKind.MenuItemHighlight:
                // When the menu highlight fill uses the lowest contrast, it starts at 3 steps
                // instead of 2 to give the border more separation.
                result = GetShadeStepsWithBorderContrast(data.Definition.MenuItemBackgroundStateKindResolved == BackgroundStateKind.LowestContrast ? 3 : 2, data.Definition.MenuItemBorderContrastKind);
                break;
              case ColorBaseKind.ToolBarButtonHighlight:
              case ColorBaseKind.ToolBarGalleryItem:
                result = GetShadeStepsWithBorderContrast(data.Definition.BarItemBackgroundStateKindResolved == BackgroundStateKind.LowestContrast ? 3 : 2, data.Definition.BarItemBorderContrastKind);
                break;
              case ColorBaseKind.Popup:
                result = GetShadeStepsWithBorderContrast(GetShadeStepsToTargetShade(data, baseKind, isGrayscale, ShadeName.Base), data.Definition.PopupBorderContrastKind);
                break;
              case ColorBaseKind.Ribbon:
                result = GetShadeStepsToTargetShade(data, baseKind, isGrayscale, ShadeName.Lit);
                break;
              case ColorBaseKind.StatusBar:
              case ColorBaseKind.TabbedMdiContainer:
              case ColorBaseKind.ToolWindowContainer:
                result = GetShadeStepsWithBorderContrast(GetShadeStepsToTargetShade(data, baseKind, isGrayscale, ShadeName.Base), data.Definition.ContainerBorderContrastKind);
                break;

              // Grayscale variations for elements with varying default backgrounds
              case ColorBaseKind.Window:
                // The target border shade depends on both the window border kind and the
                // lowest-shade-background option. The step count is the distance from the window's
                // background shade.
                result = GetShadeStepsToTargetShade(data, baseKind, isGrayscale, data.Definition.WindowBorderKind == WindowBorderKind.Flat ? (data.UseLowestShadeBackgrounds ? ShadeName.Lit : ShadeName.Base) : (data.UseLowestShadeBackgrounds ? ShadeName.Base : ShadeName.Dim));
                break;

              // Grayscale variations with no kind-specific differences
              default:
                result = GetShadeStepsToTargetShade(data, baseKind, isGrayscale, ShadeName.Dim);
                break;
            }
          }
        }
        else
        {
          //
          // Color
          //

          switch (baseKind)
          {
            // Color ramps use a fixed base of 2 steps, adjusted by the relevant contrast setting
            // for these kinds.
            case ColorBaseKind.Bullet:
            case ColorBaseKind.Button:
            case ColorBaseKind.Rating:
              result = GetShadeStepsWithBorderContrast(2, data.Definition.ButtonBorderContrastKind);
              break;

            case ColorBaseKind.ExpanderHeader:
              result = GetShadeStepsWithBorderContrast(2, data.Definition.ListItemBorderContrastKind);
              break;
            case ColorBaseKind.ListItem:
              result = GetShadeStepsWithBorderContrast(2, data.Definition.ListItemBorderContrastKind);
              break;
            case ColorBaseKind.MenuItemHighlight:
              result = GetShadeStepsWithBorderContrast(2, data.Definition.MenuItemBorderContrastKind);
              break;
            case ColorBaseKind.ToolBarButtonHighlight:
            case ColorBaseKind.ToolBarGalleryItem:
              result = GetShadeStepsWithBorderContrast(2, data.Definition.BarItemBorderContrastKind);
              break;

            // Color variations with no kind-specific differences
            default:
              result = 2;
              break;
          }

          // On color ramps, inversion is applied after the contrast adjustment, so 3 steps become
          // -3.
          if (useInvertedBorders)
            result *= -1;
        }

        // Disabled borders keep at least half their steps, rounded away from zero. For example, 4
        // gives max(2, 2) = 2, 3 gives max(1, 2) = 2, 1 stays 1, and -2 gives max(-4, -1) = -1.
        if ((states & ColorStates.Disabled) == ColorStates.Disabled)
          result = Math.Max(result - 2, (int)Math.Round((double)result / 2, MidpointRounding.AwayFromZero));
        // Active and Inactive each shift the border one step and are checked independently, so
        // setting both cancels out.
        if ((states & ColorStates.Active) == ColorStates.Active)
          result++;
        if ((states & ColorStates.Inactive) == ColorStates.Inactive)
          result--;
      }
      else
      {
        // Only generate a disabled state for non-border element steps if it's a command
        if (states == ColorStates.Disabled)
        {
          // The check above needs states to equal Disabled exactly, so Disabled combined with any
          // other flag adds nothing here. Command kinds move one step back and all other kinds two
          // steps forward.
          if (baseKind == ColorBaseKind.Button ||
              baseKind == ColorBaseKind.MenuItem ||
              baseKind == ColorBaseKind.Task ||
              baseKind == ColorBaseKind.ToolBarGalleryItem)
            result -= 1;
          else
            result += 2;
        }
      }

      // Each flag is tested separately, so combined states such as Hover with Pressed are possible
      // and resolved by the precedence below.
      bool stateChecked = (states & ColorStates.Checked) == ColorStates.Checked;
      bool stateDefaulted = (states & ColorStates.Defaulted) == ColorStates.Defaulted;
      bool stateHover = (states & ColorStates.Hover) == ColorStates.Hover;
      bool stateOpened = (states & ColorStates.Opened) == ColorStates.Opened;
      bool statePressed = (states & ColorStates.Pressed) == ColorStates.Pressed;

      if (stateChecked | stateDefaulted | stateHover | stateOpened | statePressed)
      {
        // These kinds add one step for hover or defaulted and two for any other interaction state.
        // All remaining kinds can also lose a step.
        switch (baseKind)
        {
          case ColorBaseKind.BackstageTab:
          case ColorBaseKind.Bullet:
          case ColorBaseKind.Button:
          case ColorBaseKind.Edit:
          case ColorBaseKind.ListHeader:
          case ColorBaseKind.ScrollBar:
          case ColorBaseKind.WindowTitleBarButton:
          case ColorBaseKind.WorkspaceScrollBar:
            // Hover or Defaulted wins over the other flags here, so Hover with Pressed gives 1
            // rather than 2.
            result += (stateHover || stateDefaulted ? 1 : 2);
            break;

          default:
            bool isDarkColorTheme = !isGrayscale && data.Definition.IsDarkTheme;
            // Pressed takes precedence, adding 2 on dark color themes and 1 otherwise. Checked or
            // Opened without Pressed add 0. Hover or Defaulted alone subtract 1.
            result += (statePressed ? (isDarkColorTheme ? 2 : 1) : (stateChecked || stateOpened) ? 0 : -1);
            break;
        }
      }

      return result;
    }

    /// <summary>
    /// Counts whole shade steps from the kind's background shade to a target shade, using the same
    /// grayscale or color table as the caller.
    /// </summary>
    private static int GetShadeStepsToTargetShade(ThemeGeneratorData data, ColorBaseKind baseKind, bool isGrayscale, ShadeName targetShadeName)
    {
      var fromShadeName = GetShadeNameForColorBase(data, baseKind, ColorLocation.Background, isGrayscale);
      // Integer division truncates and negative distances clamp to zero. With hypothetical values
      // 100 and 700 the result is 6, with 100 and 350 it is 2, and a target at or before the start
      // gives 0.
      return Math.Max(0, ((int)targetShadeName - (int)fromShadeName) / 100);
    }

    /// <summary>
    /// Adjusts a base step count for a border contrast setting. Lowest removes all steps, High adds
    /// one, and any other setting leaves the count unchanged.
    /// </summary>
    private static int GetShadeStepsWithBorderContrast(int shadeSteps, BorderContrastKind borderContrastKind)
    {
      switch (borderContrastKind)
      {
        case BorderContrastKind.Lowest:
          shadeSteps = 0;
          break;
        case BorderContrastKind.Low:
          // Low never reduces a count of 1 or 0, so a border that already differs by one step
          // keeps that step.
          if (shadeSteps >= 2)
            shadeSteps--;
          break;
        case BorderContrastKind.High:
          shadeSteps++;
          break;
      }
      return shadeSteps;
    }

    /// <summary>
    /// Finds lighter and darker neighbours of a color on its own ramp for gradients. The deltas are
    /// in shade-number units added to the source shade's number. If the color is not on any palette
    /// ramp, both outputs are the source color itself.
    /// </summary>
    private static void GetSurroundingColors(ThemeGeneratorData data, Color sourceColor, int startShadeDelta, int endShadeDelta, out Color startColor, out Color endColor)
    {
      IColorRamp sourceRamp = null;
      IColorRampShade sourceShade = null;
      // Colors are matched by exact equality, so only colors taken unchanged from a palette ramp
      // are found.
      foreach (IColorRamp ramp in data.Palette.All)
      {
        foreach (IColorRampShade shade in ramp)
        {
          if (shade.Color == sourceColor)
          {
            sourceRamp = ramp;
            sourceShade = shade;
            // This break leaves only the inner loop. If the same color appears in several ramps,
            // the last ramp searched that holds it wins.
            break;
          }
        }
      }

      if (sourceShade != null)
      {
        //
        // The grayscale color ramps have much higher overall perceived brightness, so reducing
        // gradient brightness deltas by 33% for non-grayscale ramps.
        //

        if (data.Palette.Gray != sourceRamp && data.Palette.Silver != sourceRamp)
        {
          // Integer arithmetic truncates toward zero, so a delta of 100 becomes 66 and -150
          // becomes -100.
          startShadeDelta = startShadeDelta * 2 / 3;
          endShadeDelta = endShadeDelta * 2 / 3;
        }

        // The shifted numbers go through CoerceShadeNumber before lookup, so a delta that runs
        // past either end of the ramp still resolves to a shade.
        int startShadeNumber = ColorRampShade.CoerceShadeNumber(sourceShade.Number + startShadeDelta);
        int endShadeNumber = ColorRampShade.CoerceShadeNumber(sourceShade.Number + endShadeDelta);

        startColor = sourceRamp.GetShade(startShadeNumber).Color;
        endColor = sourceRamp.GetShade(endShadeNumber).Color;
      }
      else
      {
        startColor = sourceColor;
        endColor = sourceColor;
      }
    }

    /// <summary>
    /// Grayscale counterpart of ColorFamily. It splits and recombines the modifier steps in the
    /// same way, but uses the grayscale tables for state steps and resolves the shade through
    /// GrayscaleCore.
    /// </summary>
    private static Color Grayscale(ThemeGeneratorData data, ColorBaseKind baseKind, ColorLocation location, ColorStates states = ColorStates.Normal, ColorModifiers modifiers = ColorModifiers.None)
    {
      var shadePart = modifiers & ~ColorModifiers.ShadeStepMask;
      int shadeSteps = (int)modifiers & (int)ColorModifiers.ShadeStepMask;

      bool useNonDefaultDarkThemeInversion = (modifiers & ColorModifiers.NoDarkInversion) == ColorModifiers.NoDarkInversion;
      bool isInverted = (data.UseInvertedBorders && !useNonDefaultDarkThemeInversion);

      // Passing true selects the grayscale branches of GetShadeSteps, which differ from the color
      // ones for borders and for pressed states on dark themes.
      shadeSteps += GetShadeSteps(data, baseKind, true, location, states, isInverted);
      if (shadeSteps < 0)
      {
        shadeSteps *= -1;
        shadePart ^= ColorModifiers.Tint;
      }
      if (shadeSteps > (int)ColorModifiers.ShadeStepMask)
        throw new InvalidOperationException("Too many shade steps.");

      shadePart |= (ColorModifiers)shadeSteps;
      // The same GetColor mapping applies, so grayscale and color elements use identical
      // foreground levels per location.
      return GetColor(GrayscaleCore(data, baseKind, location, shadePart), baseKind, location);
    }
  }
}
