/*
 * Builds a WPF theme as a ResourceDictionary. Generate wraps the ThemeDefinition, a ColorPalette
 * made from it and an empty ThemedResourceDictionary in one ThemeGeneratorData object. It then
 * passes that same object through a fixed series of Configure methods, and each one adds keyed
 * brushes, thicknesses, corner radii and other values. The two methods shown in full fill the
 * tooltip, key tip, IntelliPrompt tooltip and window chrome keys: they take system colors in high
 * contrast mode and otherwise derive colors from the palette's grayscale and color ramps.
 * DebugMissingAssets compares a dictionary's keys with the AssetResourceKeys property names and
 * writes any names that have no resource to the debug output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Media;
namespace QuaneniaSoftware.Windows.Themes.Generation
{
	partial class ThemeGenerator
	{
		/// <summary>
		/// Adds the spacing values first, so high contrast themes get them too, and then picks
		/// brushes for tooltips, IntelliPrompt tooltips and key tips. High contrast returns early
		/// with system colors. Otherwise tooltip colors come from the grayscale ramp, and key tip
		/// colors come from the yellow ramp in light themes or from an inverted grayscale in dark
		/// ones.
		/// </summary>
		private static void ConfigureToolTipResources(ThemeGeneratorData data)
		{
			// Both flags read the same definition property, so exactly one of them is true;
			// isLightTheme only selects the key tip branch further down.
			var isDarkTheme = data.Definition.IsDarkTheme;
			var isLightTheme = !data.Definition.IsDarkTheme;
			//Spacing
			AddCornerRadiusResource(data, AssetResourceKeys.KeyTipBorderNormalCornerRadiusKey, new CornerRadius(0d));
			AddThicknessResource(data, AssetResourceKeys.KeyTipBorderNormalThicknessKey, new Thickness(1d));
			// Thickness takes left, top, right and bottom, so key tips get 3 on each side and no
			// vertical padding.
			AddThicknessResource(data, AssetResourceKeys.KeyTipPaddingNormalThicknessKey, new Thickness(3, 0, 3, 0));
			AddCornerRadiusResource(data, AssetResourceKeys.ToolTipBorderNormalCornerRadiusKey, new CornerRadius(0d));
			AddThicknessResource(data, AssetResourceKeys.ToolTipBorderNormalThicknessKey, new Thickness(1d));
			// Tooltip padding is 7 on the left and right and 4 on the top and bottom, roomier than
			// the key tip padding above.
			AddThicknessResource(data, AssetResourceKeys.ToolTipPaddingNormalThicknessKey, new Thickness(7, 4, 7, 4));
			AddInt32Resource(data, AssetResourceKeys.ToolTipShadowElevationInt32Key, 4);
			
			// If high contrast mode...
			if (data.Definition.Intent == ThemeIntent.HighContrast)
			{
				// Color values are read from SystemColors here. For all three tip kinds the
				// background uses the info color, the border uses the window frame color and the
				// text uses the info text color.
				AddBrushResource(data, AssetResourceKeys.IntelliPromptToolTipBackgroundNormalBrushKey, SystemColors.InfoColor);
				AddBrushResource(data, AssetResourceKeys.IntelliPromptToolTipBorderNormalBrushKey, SystemColors.WindowFrameColor);
				AddBrushResource(data, AssetResourceKeys.IntelliPromptToolTipForegroundNormalBrushKey, SystemColors.InfoTextColor);
				AddBrushResource(data, AssetResourceKeys.KeyTipBackgroundNormalBrushKey, SystemColors.InfoColor);
				AddBrushResource(data, AssetResourceKeys.KeyTipBorderNormalBrushKey, SystemColors.WindowFrameColor);
				AddBrushResource(data, AssetResourceKeys.KeyTipForegroundNormalBrushKey, SystemColors.InfoTextColor);
				AddBrushResource(data, AssetResourceKeys.ToolTipBackgroundNormalBrushKey, SystemColors.InfoColor);
				AddBrushResource(data, AssetResourceKeys.ToolTipBorderNormalBrushKey, SystemColors.WindowFrameColor);
				AddBrushResource(data, AssetResourceKeys.ToolTipForegroundNormalBrushKey, SystemColors.InfoTextColor);
				// Returning here skips every palette lookup below, so in this mode the key tip
				// resources come only from the lines above.
				return;
			}

			// These are assigned in both branches below and shared by the IntelliPrompt and plain
			// tooltip keys, so outside high contrast the two tooltip kinds always get the same
			// colors.
			Color background, border, foreground;
			
			if (isDarkTheme)
            {
				// The dark branch passes NoDarkInversion for all three colors, which the light
				// branch omits. The light foreground call also uses an overload without a
				// ColorStates argument.
				background = Grayscale(data, ColorBaseKind.ToolTip, ColorModifiers.NoDarkInversion);
				border = Grayscale(data, ColorBaseKind.ToolTip, ColorLocation.Border, ColorStates.Normal, ColorModifiers.NoDarkInversion);
				foreground = Grayscale(data, ColorBaseKind.ToolTip, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion);
            }
			else
            {
				background = Grayscale(data, ColorBaseKind.ToolTip);
				border = Grayscale(data, ColorBaseKind.ToolTip, ColorLocation.Border, ColorStates.Normal);
				foreground = Grayscale(data, ColorBaseKind.ToolTip, ColorLocation.ForegroundNormal);
			}			

			AddBrushResource(data, AssetResourceKeys.IntelliPromptToolTipBackgroundNormalBrushKey, background);
			AddBrushResource(data, AssetResourceKeys.IntelliPromptToolTipBorderNormalBrushKey, border);
			AddBrushResource(data, AssetResourceKeys.IntelliPromptToolTipForegroundNormalBrushKey, foreground);
			AddBrushResource(data, AssetResourceKeys.ToolTipBackgroundNormalBrushKey, background);
			AddBrushResource(data, AssetResourceKeys.ToolTipBorderNormalBrushKey, border);
			AddBrushResource(data, AssetResourceKeys.ToolTipForegroundNormalBrushKey, foreground);

			// In light themes key tips use the yellow ramp, with the background and border from
			// identical calls; in dark themes they use Invert on the grayscale ramp instead.
			if (isLightTheme)
			{
				var colorRamp = data.Palette.Yellow;
				AddBrushResource(data, AssetResourceKeys.KeyTipBackgroundNormalBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.ToolTip, ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.KeyTipBorderNormalBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.ToolTip, ColorModifiers.NoDarkInversion));
				AddBrushResource(data, AssetResourceKeys.KeyTipForegroundNormalBrushKey, ColorFamily(data, colorRamp, ColorBaseKind.ToolTip, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion));
			}
			else
			{
				// Background and border get identical arguments, so the key tip border is the same
				// color as its background; only the foreground uses ForegroundNormal.
				AddBrushResource(data, AssetResourceKeys.KeyTipBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolTip, ColorModifiers.Invert));
				AddBrushResource(data, AssetResourceKeys.KeyTipBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ToolTip, ColorModifiers.Invert));
				AddBrushResource(data, AssetResourceKeys.KeyTipForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolTip, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Invert));
			}
		}

		/// <summary>
		/// Configures the window resources.
		/// </summary>
		private static void ConfigureWindowResources(ThemeGeneratorData data)
		{
			// Create colors
			var windowColorRamp = data.Palette.GetColorRamp(data.Definition.WindowColorFamilyName);
			// True for either accent title bar kind, and also for high contrast whatever the title
			// bar kind. At the end it feeds two Boolean resources: WindowTitleBarUseAccent gets
			// the flag and WindowTitleBarBackdropAllowed gets its negation. High contrast never
			// enters the palette branch that reads it, so there it affects only those two
			// resources.
			var useTitleBarAccentColor = data.Definition.WindowTitleBarBackgroundKind == WindowTitleBarBackgroundKind.Accent || data.Definition.WindowTitleBarBackgroundKind == WindowTitleBarBackgroundKind.AccentWithDimming || data.Definition.Intent == ThemeIntent.HighContrast;
			// Every one of these colors is assigned on each path of the if/else below before the
			// Add calls read it. The main title bar, close button and alternate title bar sets are
			// kept separate so that each can get its own overrides.
			Color windowColor;
			Color activeBorderColor;
			Color inactiveBorderColor;
			Color windowForegroundColor;
			Color windowInnerBorderBottomActiveColor;
			Color windowInnerBorderBottomInactiveColor;
			Color windowTitleBarBackgroundActiveColor;
			Color windowTitleBarBackgroundInactiveColor;
			Color windowTitleBarForegroundActiveColor;
			Color windowTitleBarForegroundInactiveColor;
			Color windowTitleBarButtonBackgroundActiveHoverColor;
			Color windowTitleBarButtonBackgroundActivePressedColor;
			Color windowTitleBarButtonBorderActiveHoverColor;
			Color windowTitleBarButtonBorderActivePressedColor;
			Color windowTitleBarButtonForegroundActiveDisabledColor;
			Color windowTitleBarButtonForegroundActiveHoverColor;
			Color windowTitleBarButtonForegroundInactiveNormalColor;
			Color windowTitleBarButtonForegroundActiveNormalColor;
			Color windowTitleBarButtonForegroundActivePressedColor;
			Color closeWindowTitleBarButtonBackgroundActiveHoverColor;
			Color closeWindowTitleBarButtonBackgroundActivePressedColor;
			Color closeWindowTitleBarButtonBorderActiveHoverColor;
			Color closeWindowTitleBarButtonBorderActivePressedColor;
			Color closeWindowTitleBarButtonForegroundActiveHoverColor;
			Color closeWindowTitleBarButtonForegroundActivePressedColor;
			Color alternateWindowTitleBarBackgroundActiveColor;
			Color alternateWindowTitleBarBackgroundInactiveColor;
			Color alternateWindowTitleBarForegroundActiveColor;
			Color alternateWindowTitleBarForegroundInactiveColor;
			Color alternateWindowTitleBarButtonBackgroundActiveHoverColor;
			Color alternateWindowTitleBarButtonBackgroundActivePressedColor;
			Color alternateWindowTitleBarButtonBorderActiveHoverColor;
			Color alternateWindowTitleBarButtonBorderActivePressedColor;
			Color alternateWindowTitleBarButtonForegroundActiveDisabledColor;
			Color alternateWindowTitleBarButtonForegroundActiveHoverColor;
			Color alternateWindowTitleBarButtonForegroundInactiveNormalColor;
			Color alternateWindowTitleBarButtonForegroundActiveNormalColor;
			Color alternateWindowTitleBarButtonForegroundActivePressedColor;

			// If high contrast mode...
			if (data.Definition.Intent == ThemeIntent.HighContrast)
			{
				// High contrast sets every value either to a SystemColors value or to another
				// variable assigned just before it, so nothing in this branch depends on the
				// palette or the window ramp.
				windowColor = SystemColors.WindowColor;
				activeBorderColor = SystemColors.ActiveBorderColor;
				inactiveBorderColor = SystemColors.InactiveBorderColor;
				windowForegroundColor = SystemColors.WindowTextColor;
				windowInnerBorderBottomActiveColor = SystemColors.ActiveCaptionColor;
				windowInnerBorderBottomInactiveColor = SystemColors.InactiveCaptionColor;
				windowTitleBarBackgroundActiveColor = SystemColors.ActiveCaptionColor;
				windowTitleBarBackgroundInactiveColor = SystemColors.InactiveCaptionColor;
				windowTitleBarForegroundActiveColor = SystemColors.ActiveCaptionTextColor;
				windowTitleBarForegroundInactiveColor = SystemColors.InactiveCaptionTextColor;
				windowTitleBarButtonBackgroundActiveHoverColor = SystemColors.HighlightColor;
				windowTitleBarButtonBackgroundActivePressedColor = SystemColors.HighlightColor;
				windowTitleBarButtonBorderActiveHoverColor = SystemColors.HighlightTextColor;
				windowTitleBarButtonBorderActivePressedColor = SystemColors.HighlightColor;
				windowTitleBarButtonForegroundActiveDisabledColor = SystemColors.GrayTextColor;
				windowTitleBarButtonForegroundActiveHoverColor = SystemColors.HighlightTextColor;
				windowTitleBarButtonForegroundInactiveNormalColor = SystemColors.InactiveCaptionTextColor;
				windowTitleBarButtonForegroundActiveNormalColor = SystemColors.ActiveCaptionTextColor;
				windowTitleBarButtonForegroundActivePressedColor = SystemColors.HighlightTextColor;
				// The close and alternate button colors copy generic title bar button values, so
				// these lines must stay after the assignments they copy.
				closeWindowTitleBarButtonBackgroundActiveHoverColor = windowTitleBarButtonBackgroundActiveHoverColor;
				closeWindowTitleBarButtonBackgroundActivePressedColor = windowTitleBarButtonBackgroundActivePressedColor;
				closeWindowTitleBarButtonBorderActiveHoverColor = windowTitleBarButtonForegroundActiveHoverColor;
				closeWindowTitleBarButtonBorderActivePressedColor = SystemColors.HighlightColor;
				closeWindowTitleBarButtonForegroundActiveHoverColor = SystemColors.HighlightTextColor;
				closeWindowTitleBarButtonForegroundActivePressedColor = windowTitleBarButtonForegroundActivePressedColor;
				// In high contrast the alternate title bar uses the window background and window
				// text colors instead of the caption colors, and its active and inactive
				// backgrounds are identical.
				alternateWindowTitleBarBackgroundActiveColor = SystemColors.WindowColor;
				alternateWindowTitleBarBackgroundInactiveColor = alternateWindowTitleBarBackgroundActiveColor;
				alternateWindowTitleBarForegroundActiveColor = SystemColors.WindowTextColor;
				alternateWindowTitleBarForegroundInactiveColor = SystemColors.WindowTextColor;
				alternateWindowTitleBarButtonBackgroundActiveHoverColor = windowTitleBarButtonBackgroundActiveHoverColor;
				alternateWindowTitleBarButtonBackgroundActivePressedColor = windowTitleBarButtonBackgroundActivePressedColor;
				alternateWindowTitleBarButtonBorderActiveHoverColor = windowTitleBarButtonBorderActiveHoverColor;
				alternateWindowTitleBarButtonBorderActivePressedColor = windowTitleBarButtonBorderActivePressedColor;
				alternateWindowTitleBarButtonForegroundActiveDisabledColor = windowTitleBarButtonForegroundActiveDisabledColor;
				alternateWindowTitleBarButtonForegroundActiveHoverColor = windowTitleBarButtonForegroundActiveHoverColor;
				alternateWindowTitleBarButtonForegroundInactiveNormalColor = SystemColors.WindowTextColor;
				alternateWindowTitleBarButtonForegroundActiveNormalColor = SystemColors.WindowTextColor;
				alternateWindowTitleBarButtonForegroundActivePressedColor = windowTitleBarButtonForegroundActivePressedColor;
			}
			else
			{
				// Compute general window colors
				windowColor = Grayscale(data, ColorBaseKind.Window);
				// Active and inactive borders differ only in ColorStates, Normal versus Inactive;
				// the accent border block near the end may replace them.
				activeBorderColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.Border, ColorStates.Normal);
				inactiveBorderColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.Border, ColorStates.Inactive);
				windowForegroundColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundNormal);
				// Both inner border colors use identical arguments, so in the palette path the
				// active and inactive inner borders always match.
				windowInnerBorderBottomActiveColor = Grayscale(data, ColorBaseKind.Window, ColorModifiers.Shade1);
				windowInnerBorderBottomInactiveColor = Grayscale(data, ColorBaseKind.Window, ColorModifiers.Shade1);
				// The title bar background starts out as the window background. ThemeMinimum and
				// the accent settings below may replace it, and its inactive counterpart is only
				// set further down.
				windowTitleBarBackgroundActiveColor = windowColor;
				windowTitleBarForegroundActiveColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted);
				windowTitleBarForegroundInactiveColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundSubtle);
				// Disabled button text uses Shade4 of the window grayscale rather than a
				// foreground location.
				windowTitleBarButtonForegroundActiveDisabledColor = Grayscale(data, ColorBaseKind.Window, ColorModifiers.Shade4);
				windowTitleBarButtonForegroundInactiveNormalColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundSubtle);
				windowTitleBarButtonForegroundActiveNormalColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted);

				// Update colors for different title bar button background kinds
				if (data.Definition.BarItemBackgroundStateKindResolved == BackgroundStateKind.Accent)
				{
					windowTitleBarButtonBackgroundActiveHoverColor = ColorFamily(data, windowColorRamp, ColorBaseKind.WindowTitleBarButton, ColorLocation.Background, ColorStates.Hover);
					windowTitleBarButtonBackgroundActivePressedColor = ColorFamily(data, windowColorRamp, ColorBaseKind.WindowTitleBarButton, ColorLocation.Background, ColorStates.Pressed);
					windowTitleBarButtonForegroundActiveHoverColor = ColorFamily(data, windowColorRamp, ColorBaseKind.WindowTitleBarButton, ColorLocation.ForegroundMax, ColorStates.Hover);
					windowTitleBarButtonForegroundActivePressedColor = ColorFamily(data, windowColorRamp, ColorBaseKind.WindowTitleBarButton, ColorLocation.ForegroundMax, ColorStates.Pressed);
				}
				else
				{
					// The grayscale variants use ForegroundMuted with Shade1, whereas the accent
					// variants use ForegroundMax with no modifier.
					windowTitleBarButtonBackgroundActiveHoverColor = Grayscale(data, ColorBaseKind.WindowTitleBarButton, ColorLocation.Background, ColorStates.Hover, ColorModifiers.Shade1);
					windowTitleBarButtonBackgroundActivePressedColor = Grayscale(data, ColorBaseKind.WindowTitleBarButton, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.Shade1);
					windowTitleBarButtonForegroundActiveHoverColor = Grayscale(data, ColorBaseKind.WindowTitleBarButton, ColorLocation.ForegroundMuted, ColorStates.Hover, ColorModifiers.Shade1);
					windowTitleBarButtonForegroundActivePressedColor = Grayscale(data, ColorBaseKind.WindowTitleBarButton, ColorLocation.ForegroundMuted, ColorStates.Pressed, ColorModifiers.Shade1);
				}

				// ThemeMinimum is neither accent kind, so this override never combines with the
				// accent block below. It moves the background and both title text colors to the
				// Lowest base.
				if (data.Definition.WindowTitleBarBackgroundKind == WindowTitleBarBackgroundKind.ThemeMinimum)
				{
					windowTitleBarBackgroundActiveColor = Grayscale(data, ColorBaseKind.Lowest);
					windowTitleBarForegroundActiveColor = Grayscale(data, ColorBaseKind.Lowest, ColorLocation.ForegroundMuted);
					windowTitleBarForegroundInactiveColor = Grayscale(data, ColorBaseKind.Lowest, ColorLocation.ForegroundSubtle);
				}

				// The alternate colors are copied here, after the ThemeMinimum override and before
				// the accent override. An alternate title bar therefore keeps the non-accent look
				// even when the main title bar becomes accent colored, and its active and inactive
				// backgrounds are the same.
				alternateWindowTitleBarBackgroundActiveColor = windowTitleBarBackgroundActiveColor;
				alternateWindowTitleBarBackgroundInactiveColor = alternateWindowTitleBarBackgroundActiveColor;
				alternateWindowTitleBarForegroundActiveColor = windowTitleBarForegroundActiveColor;
				alternateWindowTitleBarForegroundInactiveColor = windowTitleBarForegroundInactiveColor;
				alternateWindowTitleBarButtonBackgroundActiveHoverColor = windowTitleBarButtonBackgroundActiveHoverColor;
				alternateWindowTitleBarButtonBackgroundActivePressedColor = windowTitleBarButtonBackgroundActivePressedColor;
				// Alternate button borders take the hover and pressed background colors, so each
				// border matches its fill.
				alternateWindowTitleBarButtonBorderActiveHoverColor = windowTitleBarButtonBackgroundActiveHoverColor;
				alternateWindowTitleBarButtonBorderActivePressedColor = windowTitleBarButtonBackgroundActivePressedColor;
				alternateWindowTitleBarButtonForegroundActiveDisabledColor = windowTitleBarButtonForegroundActiveDisabledColor;
				alternateWindowTitleBarButtonForegroundActiveHoverColor = windowTitleBarButtonForegroundActiveHoverColor;
				alternateWindowTitleBarButtonForegroundInactiveNormalColor = windowTitleBarButtonForegroundInactiveNormalColor;
				alternateWindowTitleBarButtonForegroundActiveNormalColor = windowTitleBarButtonForegroundActiveNormalColor;
				alternateWindowTitleBarButtonForegroundActivePressedColor = windowTitleBarButtonForegroundActivePressedColor;

				// Should the color family of the window be used for the title bar background?
				if (useTitleBarAccentColor)
				{
					// With an accent title bar, the background and text come from the window's
					// color family with NoDarkInversion, and the inactive background starts out
					// equal to the active one.
					windowTitleBarBackgroundActiveColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorModifiers.NoDarkInversion);
					windowTitleBarBackgroundInactiveColor = windowTitleBarBackgroundActiveColor;
					windowTitleBarForegroundActiveColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.NoDarkInversion);
					windowTitleBarForegroundInactiveColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.NoDarkInversion);
					if (data.Definition.WindowTitleBarBackgroundKind == WindowTitleBarBackgroundKind.AccentWithDimming)
                    {
						// AccentWithDimming scales the HSB saturation of the inactive background
						// by 0.85, so a saturation of 0.60 becomes 0.51. The inactive text then
						// switches from ForegroundMuted to ForegroundNormal on the same ramp.
						var tweakedColor = UIColor.FromColor(windowTitleBarBackgroundInactiveColor);
						tweakedColor.HsbSaturation = tweakedColor.HsbSaturation * 0.85d;
						windowTitleBarBackgroundInactiveColor = tweakedColor.ToColor();

						windowTitleBarForegroundInactiveColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion);
					}
					// Hover and pressed fills step to Shade1 and Shade2 of the same ramp. The
					// flags are combined with | so that NoDarkInversion still applies alongside
					// the shade.
					windowTitleBarButtonBackgroundActiveHoverColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorModifiers.Shade1 | ColorModifiers.NoDarkInversion);
					windowTitleBarButtonBackgroundActivePressedColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorModifiers.Shade2 | ColorModifiers.NoDarkInversion);
					windowTitleBarButtonForegroundActiveDisabledColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.NoDarkInversion);
					windowTitleBarButtonForegroundActiveHoverColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.Shade1 | ColorModifiers.NoDarkInversion);
					// Inactive and normal button text follow the title text colors, including the
					// ForegroundNormal variant when AccentWithDimming applied.
					windowTitleBarButtonForegroundInactiveNormalColor = windowTitleBarForegroundInactiveColor;
					windowTitleBarButtonForegroundActiveNormalColor = windowTitleBarForegroundActiveColor;
					windowTitleBarButtonForegroundActivePressedColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.Shade2 | ColorModifiers.NoDarkInversion);
				}
				else
					windowTitleBarBackgroundInactiveColor = windowTitleBarBackgroundActiveColor;

				// The close button's hover and pressed colors are fixed RGB values independent of
				// the palette and the definition, so they stay the same in light, dark and accent
				// themes. Its borders reuse these fill colors.
				closeWindowTitleBarButtonBackgroundActiveHoverColor = Color.FromRgb(0xE2, 0x34, 0x2E);
				closeWindowTitleBarButtonBackgroundActivePressedColor = Color.FromRgb(0x9A, 0x10, 0x0C);
				closeWindowTitleBarButtonBorderActiveHoverColor = closeWindowTitleBarButtonBackgroundActiveHoverColor;
				closeWindowTitleBarButtonBorderActivePressedColor = closeWindowTitleBarButtonBackgroundActivePressedColor;
				closeWindowTitleBarButtonForegroundActiveHoverColor = Color.FromRgb(0xFC, 0xE9, 0xE8);
				closeWindowTitleBarButtonForegroundActivePressedColor = Color.FromRgb(0xF4, 0xE5, 0xE4);
				// These lines must follow the accent block so the generic button borders pick up
				// the final hover and pressed fills, whichever branch set them.
				windowTitleBarButtonBorderActiveHoverColor = windowTitleBarButtonBackgroundActiveHoverColor;
				windowTitleBarButtonBorderActivePressedColor = windowTitleBarButtonBackgroundActivePressedColor;

				// Should the color family of the window be used for the window border?
				if (data.Definition.WindowBorderKind == WindowBorderKind.Accent)
				{
					// An accent window border recolors the active border from the window ramp.
					// Light themes also move the inactive border to Shade4 of the grayscale
					// border, while dark themes keep the Inactive state color set earlier.
					activeBorderColor = ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorModifiers.NoDarkInversion);
					if (!data.Definition.IsDarkTheme)
						inactiveBorderColor = Grayscale(data, ColorBaseKind.Window, ColorLocation.Border, ColorStates.Normal, ColorModifiers.Shade4);
				}
			}
				

			// Add windows assets	
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarBackgroundActiveBrushKey, alternateWindowTitleBarBackgroundActiveColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarBackgroundInactiveBrushKey, alternateWindowTitleBarBackgroundInactiveColor);
			// The extension keys reuse the title bar background colors, so areas drawn with them
			// match the title bar in both states.
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarExtensionBackgroundActiveBrushKey, alternateWindowTitleBarBackgroundActiveColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarExtensionBackgroundInactiveBrushKey, alternateWindowTitleBarBackgroundInactiveColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarForegroundActiveBrushKey, alternateWindowTitleBarForegroundActiveColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarForegroundInactiveBrushKey, alternateWindowTitleBarForegroundInactiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowBackgroundNormalBrushKey, windowColor);
			AddBrushResource(data, AssetResourceKeys.WindowBorderActiveBrushKey, activeBorderColor);
			AddBrushResource(data, AssetResourceKeys.WindowBorderInactiveBrushKey, inactiveBorderColor);
			AddCornerRadiusResource(data, AssetResourceKeys.WindowBorderNormalCornerRadiusKey, new CornerRadius(0));
			// The border is 4 thick with an outer glow thickness of 13, and WindowHasOuterGlow is
			// always true here.
			AddThicknessResource(data, AssetResourceKeys.WindowBorderNormalThicknessKey, new Thickness(4d));
			AddThicknessResource(data, AssetResourceKeys.WindowBorderOuterGlowNormalThicknessKey, new Thickness(13d));
			AddCornerRadiusResource(data, AssetResourceKeys.WindowControlBorderNormalCornerRadiusKey, new CornerRadius(0));
			AddBrushResource(data, AssetResourceKeys.WindowForegroundNormalBrushKey, windowForegroundColor);
			AddBooleanResource(data, AssetResourceKeys.WindowHasOuterGlowBooleanKey, true);
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderBottomActiveBrushKey, windowInnerBorderBottomActiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderBottomInactiveBrushKey, windowInnerBorderBottomInactiveColor);
			// The left, right and top inner borders all reuse the bottom colors, so all four sides
			// match for each state.
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderLeftActiveBrushKey, windowInnerBorderBottomActiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderLeftInactiveBrushKey, windowInnerBorderBottomInactiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderRightActiveBrushKey, windowInnerBorderBottomActiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderRightInactiveBrushKey, windowInnerBorderBottomInactiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderTopActiveBrushKey, windowInnerBorderBottomActiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowInnerBorderTopInactiveBrushKey, windowInnerBorderBottomInactiveColor);
			AddThicknessResource(data, AssetResourceKeys.WindowResizeBorderNormalThicknessKey, new Thickness(1d));
			// The backdrop flag is the inverse of the accent flag, so it is false in high contrast
			// and for either accent title bar kind.
			AddBooleanResource(data, AssetResourceKeys.WindowTitleBarBackdropAllowedBooleanKey, !useTitleBarAccentColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarBackgroundActiveBrushKey, windowTitleBarBackgroundActiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarBackgroundInactiveBrushKey, windowTitleBarBackgroundInactiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarExtensionBackgroundActiveBrushKey, windowTitleBarBackgroundActiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarExtensionBackgroundInactiveBrushKey, windowTitleBarBackgroundInactiveColor);
			AddFontWeightResource(data, AssetResourceKeys.WindowTitleBarFontWeightKey, FontWeights.Normal);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarForegroundActiveBrushKey, windowTitleBarForegroundActiveColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarForegroundInactiveBrushKey, windowTitleBarForegroundInactiveColor);
			// The minimum title bar height is stored as a double resource of 28.
			AddDoubleResource(data, AssetResourceKeys.WindowTitleBarMinHeightNormalDoubleKey, 28d);
			AddBooleanResource(data, AssetResourceKeys.WindowTitleBarUseAccentBooleanKey, useTitleBarAccentColor);
			AddCornerRadiusResource(data, AssetResourceKeys.WindowTitleBarButtonBorderNormalCornerRadiusKey, new CornerRadius(0));
			AddThicknessResource(data, AssetResourceKeys.WindowTitleBarButtonBorderNormalThicknessKey, new Thickness(1));
			AddThicknessResource(data, AssetResourceKeys.WindowTitleBarButtonMarginNormalThicknessKey, new Thickness(0));
			// Title bar buttons get 7 on the left and right and 5 on the top and bottom.
			AddThicknessResource(data, AssetResourceKeys.WindowTitleBarButtonPaddingNormalThicknessKey, new Thickness(7, 5, 7, 5));
			// Inactive and disabled button fills and borders are transparent in every mode; only
			// the text colors vary for those states, and inactive disabled text reuses the active
			// disabled color.
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBackgroundInactiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBackgroundInactiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBorderInactiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBorderInactiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonForegroundInactiveDisabledBrushKey, windowTitleBarButtonForegroundActiveDisabledColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonForegroundInactiveNormalBrushKey, windowTitleBarButtonForegroundInactiveNormalColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBackgroundActiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBackgroundActiveHoverBrushKey, windowTitleBarButtonBackgroundActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBackgroundActiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBackgroundActivePressedBrushKey, windowTitleBarButtonBackgroundActivePressedColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBorderActiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBorderActiveHoverBrushKey, windowTitleBarButtonBorderActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBorderActiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonBorderActivePressedBrushKey, windowTitleBarButtonBorderActivePressedColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonForegroundActiveDisabledBrushKey, windowTitleBarButtonForegroundActiveDisabledColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonForegroundActiveHoverBrushKey, windowTitleBarButtonForegroundActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonForegroundActiveNormalBrushKey, windowTitleBarButtonForegroundActiveNormalColor);
			AddBrushResource(data, AssetResourceKeys.WindowTitleBarButtonForegroundActivePressedBrushKey, windowTitleBarButtonForegroundActivePressedColor);
			// The close button has no inactive keys here. Its normal and disabled text reuse the
			// generic title bar button colors, and only hover and pressed get close-specific
			// values.
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBackgroundActiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBackgroundActiveHoverBrushKey, closeWindowTitleBarButtonBackgroundActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBackgroundActiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBackgroundActivePressedBrushKey, closeWindowTitleBarButtonBackgroundActivePressedColor);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBorderActiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBorderActiveHoverBrushKey, closeWindowTitleBarButtonBorderActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBorderActiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonBorderActivePressedBrushKey, closeWindowTitleBarButtonBorderActivePressedColor);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonForegroundActiveDisabledBrushKey, windowTitleBarButtonForegroundActiveDisabledColor);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonForegroundActiveHoverBrushKey, closeWindowTitleBarButtonForegroundActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonForegroundActiveNormalBrushKey, windowTitleBarButtonForegroundActiveNormalColor);
			AddBrushResource(data, AssetResourceKeys.CloseWindowTitleBarButtonForegroundActivePressedBrushKey, closeWindowTitleBarButtonForegroundActivePressedColor);
			// The alternate button set mirrors the generic one key for key, with transparent
			// normal, disabled and inactive fills and borders.
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBackgroundInactiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBackgroundInactiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBorderInactiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBorderInactiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonForegroundInactiveDisabledBrushKey, alternateWindowTitleBarButtonForegroundActiveDisabledColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonForegroundInactiveNormalBrushKey, alternateWindowTitleBarButtonForegroundInactiveNormalColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBackgroundActiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBackgroundActiveHoverBrushKey, alternateWindowTitleBarButtonBackgroundActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBackgroundActiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBackgroundActivePressedBrushKey, alternateWindowTitleBarButtonBackgroundActivePressedColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBorderActiveDisabledBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBorderActiveHoverBrushKey, alternateWindowTitleBarButtonBorderActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBorderActiveNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonBorderActivePressedBrushKey, alternateWindowTitleBarButtonBorderActivePressedColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonForegroundActiveDisabledBrushKey, alternateWindowTitleBarButtonForegroundActiveDisabledColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonForegroundActiveHoverBrushKey, alternateWindowTitleBarButtonForegroundActiveHoverColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonForegroundActiveNormalBrushKey, alternateWindowTitleBarButtonForegroundActiveNormalColor);
			AddBrushResource(data, AssetResourceKeys.AlternateWindowTitleBarButtonForegroundActivePressedBrushKey, alternateWindowTitleBarButtonForegroundActivePressedColor);
		}

		/// <summary>
		/// Calls to this method are kept only in builds where the DEBUG symbol is defined. The
		/// attribute requires the method to return void.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void DebugMissingAssets(ResourceDictionary rd, string? prefix = null)
		{
			// A null prefix becomes empty, and every name starts with the empty string, so with no
			// prefix all AssetResourceKeys properties are checked.
			prefix = prefix ?? string.Empty;

			// Create set with all asset keys with the right prefix
			var assetKeys = new HashSet<string>();
			// GetProperties with no arguments returns the type's public properties, both static
			// and instance, and only their names go into the set.
			foreach (var pi in typeof(AssetResourceKeys).GetProperties())
				if (pi.Name.StartsWith(prefix))
					assetKeys.Add(pi.Name);

			// Remove found keys
			foreach (var key in rd.Keys.OfType<ComponentResourceKey>())
				assetKeys.Remove(key.ResourceId.ToString());

			// Log remaining
			foreach (var assetKey in assetKeys.ToArray().OrderBy(n => n))
			{
				// Names matching a ComponentResourceKey ResourceId were removed above, and keys of
				// other types are skipped by OfType. What gets written here is each remaining
				// property name, sorted alphabetically, once per line.
				System.Diagnostics.Debug.WriteLine($"DebugMissingAssets {assetKey}");
			}
		}

		/// <summary>
		/// Generates a theme based on the specifed definition.
		/// </summary>
		/// <param name="definition">The <see cref="ThemeDefinition"/> to generate a theme for.</param>
		/// <returns>The generated theme.</returns>
		public ResourceDictionary Generate(ThemeDefinition definition)
		{
			// Only the definition is checked; a null argument throws before any data object is
			// built.
			if (definition == null)
				throw new ArgumentNullException(nameof(definition));

			// Create data
			var data = new ThemeGeneratorData()
			{
				Definition = definition,
				Palette = new ColorPalette(definition),
				ResourceDictionary = new ThemedResourceDictionary(),
			};

			// Configure resources
			ConfigureButtonResources(data);
			// Every Configure method receives the same data object and adds to its single
			// ResourceDictionary, so this order is the order in which resources are added. The
			// tooltip and window methods shown above run last.
			ConfigureChartResources(data);
			ConfigureColorFamilyResources(data);
			ConfigureContainerResources(data);
			ConfigureDockingResources(data);
			ConfigureEditResources(data);
			ConfigureExpanderResources(data);
			ConfigureFontResources(data);
			ConfigureGeneralResources(data);
			ConfigureListResources(data);
			ConfigureNavigationResources(data);
			ConfigurePopupResources(data);
			ConfigureRibbonResources(data);
			ConfigureScrollResources(data);
			ConfigureSliderResources(data);
			ConfigureStatusBarResources(data);
			ConfigureTabResources(data);
			ConfigureToolBarResources(data);
			ConfigureToolTipResources(data);
			ConfigureWindowResources(data);

			// This is the ThemedResourceDictionary created above, returned after all Configure
			// calls have filled it; each call to Generate builds a new one.
			return data.ResourceDictionary;
		}

		private partial class ThemeGeneratorData
		{
			/// <summary>
			/// Set once in Generate from the definition. ConfigureToolTipResources reads its Yellow
			/// ramp, and ConfigureWindowResources looks up a ramp by WindowColorFamilyName.
			/// </summary>
			public ColorPalette Palette { get; set; }
		}
	}
}
