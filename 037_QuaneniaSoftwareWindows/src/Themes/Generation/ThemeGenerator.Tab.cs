/*
 * Builds the tab control and tab item resources for a generated theme: fixed thickness and corner
 * radius values first, then brushes whose source depends on the theme intent. High-contrast themes
 * take every brush from system colors, while all other intents derive each brush from Grayscale
 * over the Tab base kind. Every value is handed to data under a key from AssetResourceKeys, so the
 * set of keys is the same in both branches.
 */
using System.Resources;
using System.Windows;
using System.Windows.Media;

// ReSharper disable CheckNamespace
namespace QuaneniaSoftware.Windows.Themes.Generation
{
	/// <summary>
	/// Encapsulates an Quanenia theme generator.
	/// </summary>
	internal partial class ThemeGenerator
	{
		/// <summary>
		/// Takes the corner radius from data.Definition and branches once on its Intent; both
		/// branches fill the same sixteen brush keys, so any key added to one branch should be
		/// added to the other.
		/// </summary>
		private static void ConfigureTabResources(ThemeGeneratorData data)
		{
			// Add Thickness resources
			AddThicknessResource(data, AssetResourceKeys.TabControlBorderNormalThicknessKey, new Thickness(1));
			// Thickness takes left, top, right, bottom, so each header margin leaves zero on the
			// side opposite its name; the top margin (2,2,2,0), for example, has no gap on its
			// bottom edge.
			AddThicknessResource(data, AssetResourceKeys.TabControlHeaderBottomMarginNormalThicknessKey, new Thickness(2, 0, 2, 2));
			AddThicknessResource(data, AssetResourceKeys.TabControlHeaderLeftMarginNormalThicknessKey, new Thickness(2, 2, 0, 2));
			AddThicknessResource(data, AssetResourceKeys.TabControlHeaderRightMarginNormalThicknessKey, new Thickness(0, 2, 2, 2));
			AddThicknessResource(data, AssetResourceKeys.TabControlHeaderTopMarginNormalThicknessKey, new Thickness(2, 2, 2, 0));
			AddThicknessResource(data, AssetResourceKeys.TabControlPaddingNormalThicknessKey, new Thickness(4));
			// CornerRadius takes top-left, top-right, bottom-right, bottom-left, so only the top
			// corners are rounded; a TabCornerRadius of 3 gives (3,3,0,0).
			AddCornerRadiusResource(data, AssetResourceKeys.TabItemBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.TabCornerRadius, data.Definition.TabCornerRadius, 0, 0));
			// The bottom side is left at zero, matching the square bottom corners set just above.
			AddThicknessResource(data, AssetResourceKeys.TabItemBorderNormalThicknessKey, new Thickness(1, 1, 1, 0));
			// Six units of horizontal and one of vertical padding around the tab item content.
			AddThicknessResource(data, AssetResourceKeys.TabItemPaddingNormalThicknessKey, new Thickness(6, 1, 6, 1));

			// Add Brush resources
			if (data.Definition.Intent == ThemeIntent.HighContrast)
			{
				// SystemColors.ControlColor is read when this runs, so the resource holds the
				// system color current at generation time. Backgrounds use ControlColor, while
				// borders and the new tab button foreground use ControlTextColor.
				AddBrushResource(data, AssetResourceKeys.TabControlBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabControlBorderDisabledBrushKey, System.Windows.SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.TabControlBorderNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.TabControlBottomBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabControlLeftBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabControlNewTabButtonForegroundNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.TabControlRightBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabControlTopBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundDisabledBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundHoverBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundNormalBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundSelectedNormalBrushKey, System.Windows.SystemColors.ControlColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBorderDisabledBrushKey, System.Windows.SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBorderHoverBrushKey, System.Windows.SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBorderNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.TabItemBorderSelectedNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			}
			else
			{
				// The shorter Grayscale overload, with no location or state, is used for every
				// background here; the longer one supplies a ColorLocation and ColorStates for
				// borders and the new tab button.
				AddBrushResource(data, AssetResourceKeys.TabControlBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.None));
				// The disabled border passes ColorStates.Normal, so it gets the same arguments as
				// the normal border on the next line.
				AddBrushResource(data, AssetResourceKeys.TabControlBorderDisabledBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabControlBorderNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabControlBottomBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabControlLeftBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.None));
				// ForegroundMuted is used only for the new tab button foreground in this method.
				AddBrushResource(data, AssetResourceKeys.TabControlNewTabButtonForegroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorLocation.ForegroundMuted, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabControlRightBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabControlTopBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.None));
				// Disabled and normal item backgrounds both use Shade1.
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundDisabledBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.Shade1));
				// Hover and selected item backgrounds use ColorModifiers.None, the same arguments
				// as the tab control background, so they differ from the Shade1 normal state.
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundHoverBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.Shade1));
				AddBrushResource(data, AssetResourceKeys.TabItemBackgroundSelectedNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorModifiers.None));
				// All four item border states pass ColorLocation.Border and ColorStates.Normal, so
				// they get identical Grayscale arguments.
				AddBrushResource(data, AssetResourceKeys.TabItemBorderDisabledBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabItemBorderHoverBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabItemBorderNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabItemBorderSelectedNormalBrushKey, Grayscale(data, ThemeGenerator.ColorBaseKind.Tab, ThemeGenerator.ColorLocation.Border, ThemeGenerator.ColorStates.Normal, ThemeGenerator.ColorModifiers.None));
			}
		}
	}
}
