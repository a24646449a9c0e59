/*
 * Builds the theme resources for the docking controls (auto-hide tabs, dock site, dock guides, MDI
 * tab containers and tool window containers) by registering each value under an asset key on the
 * shared ThemeGeneratorData. Layout values such as thicknesses, corner radii, sizes and flags are
 * added first and do not depend on the theme intent. Brushes are then chosen by intent: high
 * contrast takes every color from the WPF SystemColors, and any other intent derives colors from
 * the palette through the Grayscale and ColorFamily helpers. Both branches register the same set
 * of brush keys, so whichever intent is chosen, every docking brush key receives a value.
 */
namespace QuaneniaSoftware.Windows.Themes.Generation;

using System.Windows;
using System.Windows.Media;

internal partial class ThemeGenerator
{
	/// <summary>
	/// Reads only data.Definition and data.Palette and writes through the Add*Resource helpers.
	/// Each key is written once per call: the shared layout block and the two intent branches use
	/// disjoint keys. The two branches list their keys in matching groups, so a key added to one
	/// branch should also be added to the other, or one intent will lack that resource.
	/// </summary>
	private static void ConfigureDockingResources(ThemeGeneratorData data)
	{
		// All four ramps are looked up before the intent check, including for high contrast, so
		// each family name in the definition must resolve in the palette even though the high
		// contrast branch never reads these ramps.
		var dockGuideColorRamp = data.Palette.GetColorRamp(data.Definition.DockGuideColorFamilyName);
		var previewTabColorRamp = data.Palette.GetColorRamp(data.Definition.PreviewTabColorFamilyName);
		var primaryAccentColorRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);
		var windowColorRamp = data.Palette.GetColorRamp(data.Definition.WindowColorFamilyName);

		// The test is on the accent family name, not on the ramp's colors. When it is true, the
		// standard branch replaces the accent-colored hover and selected values with grayscale
		// foreground values (auto-hide tab border and foreground hover, tool window selected tab
		// foreground).
		bool isGrayscale = (data.Definition.PrimaryAccentColorFamilyName == ColorFamilyName.Gray);

		// AutoHideTabControl
		AddBrushResource(data, AssetResourceKeys.AutoHideTabControlBackgroundNormalBrushKey, Colors.Transparent);

		// AutoHideTabItem
		AddCornerRadiusResource(data, AssetResourceKeys.AutoHideTabItemBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.TabCornerRadius, data.Definition.TabCornerRadius, 0, 0));
		// Thickness takes left, top, right, bottom, so only the bottom edge is 6 wide and the
		// other three are 0. The corner radius above rounds only the two top corners: a
		// TabCornerRadius of 3 gives CornerRadius(3, 3, 0, 0).
		AddThicknessResource(data, AssetResourceKeys.AutoHideTabItemBorderNormalThicknessKey, new Thickness(0, 0, 0, 6));
		// A right margin of 12 and no other margin leaves a 12-unit gap after each auto-hide tab.
		AddThicknessResource(data, AssetResourceKeys.AutoHideTabItemMarginNormalThicknessKey, new Thickness(0, 0, 12, 0));

		// DockSite
		AddBooleanResource(data, AssetResourceKeys.DockSiteAutoHidePopupOpensOnMouseHoverBooleanKey, false);
		// The dock site padding and the splitter size below are both 6, so the space around docked
		// content matches the width of the splitters between panes.
		AddThicknessResource(data, AssetResourceKeys.DockSitePaddingThicknessKey, new Thickness(6));
		AddDoubleResource(data, AssetResourceKeys.DockSiteSplitterSizeDoubleKey, 6);
		// These two flags are fixed for every theme: the auto-hide popup does not open on mouse
		// hover, and tool window tabs carry no images.
		AddBooleanResource(data, AssetResourceKeys.DockSiteToolWindowsHaveImagesOnTabsBooleanKey, false);

		// TabbedMdiContainer
		AddCornerRadiusResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBorderHighlightedCornerRadiusKey, new CornerRadius(0));
		// The following MDI values come in pairs for headers placed above or below the content.
		// Each header margin is negative only on the side that faces the content: the bottom
		// variant has a top margin of -2 and the top variant a bottom margin of -2, so the header
		// overlaps the tab control edge by 2 units.
		AddThicknessResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBorderNormalThicknessKey, new Thickness(1));
		AddThicknessResource(data, AssetResourceKeys.TabbedMdiContainerTabControlHeaderBottomMarginNormalThicknessKey, new Thickness(0, -2, 0, 0));
		AddThicknessResource(data, AssetResourceKeys.TabbedMdiContainerTabControlHeaderTopMarginNormalThicknessKey, new Thickness(0, 0, 0, -2));
		// A top padding of 2 in the tab control equals the 2-unit header overlap above.
		AddThicknessResource(data, AssetResourceKeys.TabbedMdiContainerTabControlPaddingNormalThicknessKey, new Thickness(0, 2, 0, 0));
		AddCornerRadiusResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.TabCornerRadius, data.Definition.TabCornerRadius, 0, 0));
		AddThicknessResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderNormalThicknessKey, new Thickness(1));
		AddThicknessResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBottomMarginNormalThicknessKey, new Thickness(0));
		// With zero spacing and a 1-unit border on each tab item, the borders of neighbouring tabs
		// sit directly next to each other.
		AddDoubleResource(data, AssetResourceKeys.TabbedMdiContainerTabItemSpacingNormalDoubleKey, 0);
		AddThicknessResource(data, AssetResourceKeys.TabbedMdiContainerTabItemTopMarginNormalThicknessKey, new Thickness(0));

		// ToolWindowContainer
		AddThicknessResource(data, AssetResourceKeys.ToolWindowContainerTabControlBorderNormalThicknessKey, new Thickness(1));
		// Tool window headers use a -1 top margin where MDI headers use -2, and the top variant
		// here has no overlap at all.
		AddThicknessResource(data, AssetResourceKeys.ToolWindowContainerTabControlHeaderBottomMarginNormalThicknessKey, new Thickness(0, -1, 0, 0));
		AddThicknessResource(data, AssetResourceKeys.ToolWindowContainerTabControlHeaderTopMarginNormalThicknessKey, new Thickness(0));
		AddCornerRadiusResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.TabCornerRadius, data.Definition.TabCornerRadius, 0, 0));
		AddThicknessResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderNormalThicknessKey, new Thickness(1));
		// Tool window tab items get 1 unit above and below them, where MDI tab items have no
		// margin.
		AddThicknessResource(data, AssetResourceKeys.ToolWindowContainerTabItemBottomMarginNormalThicknessKey, new Thickness(0, 1, 0, 1));
		AddDoubleResource(data, AssetResourceKeys.ToolWindowContainerTabItemSpacingNormalDoubleKey, 0);
		AddThicknessResource(data, AssetResourceKeys.ToolWindowContainerTabItemTopMarginNormalThicknessKey, new Thickness(0));
		// Title bars are rounded with TitleBarCornerRadius rather than TabCornerRadius, again only
		// on the top two corners.
		AddCornerRadiusResource(data, AssetResourceKeys.ToolWindowContainerTitleBarBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.TitleBarCornerRadius, data.Definition.TitleBarCornerRadius, 0, 0));
		AddBooleanResource(data, AssetResourceKeys.ToolWindowContainerTitleBarHasGripperBooleanKey, true);
		// The title bar gripper is always on, and its minimum height of 22 holds for every intent.
		AddDoubleResource(data, AssetResourceKeys.ToolWindowContainerTitleBarMinHeightNormalDoubleKey, 22);
		AddCornerRadiusResource(data, AssetResourceKeys.ToolWindowTitleBarButtonBorderNormalCornerRadiusKey, new CornerRadius(0));

		// HighContrast is the only intent that gets its own colors; the else branch serves every
		// other intent value, not just Standard.
		if (data.Definition.Intent == ThemeIntent.HighContrast)
		{
			// AutoHideTabItem
			AddThicknessResource(data, AssetResourceKeys.AutoHideTabItemPaddingNormalThicknessKey, new Thickness(2));
			// SystemColors properties return Color values that are read while this method runs, so
			// the generated brushes hold the system colors of that moment and change only when the
			// theme is generated again.
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBackgroundHoverBrushKey, SystemColors.HighlightColor);
			// Hover switches both the background and the border to the system highlight color and
			// the text to the highlight text color, which is the system's own pairing for selected
			// content.
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBorderHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBorderNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemForegroundHoverBrushKey, SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemForegroundNormalBrushKey, SystemColors.ControlTextColor);

			// DockGuide
			AddBrushResource(data, AssetResourceKeys.DockGuideArrowBackgroundBrushKey, SystemColors.ControlColor);
			// The dock guide background is the only high contrast brush passed through Opacity,
			// with the same argument of 160 as the standard branch uses for its dock guide
			// background.
			AddBrushResource(data, AssetResourceKeys.DockGuideBackgroundBrushKey, Opacity(SystemColors.ControlLightLightColor, 160));
			AddBrushResource(data, AssetResourceKeys.DockGuideBorderBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.DockGuideGlyphBackgroundBrushKey, SystemColors.ControlDarkColor);
			AddBrushResource(data, AssetResourceKeys.DockGuideGlyphBorderBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.DockGuideGlyphForegroundBrushKey, SystemColors.HighlightColor);

			// DockSite
			AddBrushResource(data, AssetResourceKeys.DockHostBackgroundNormalBrushKey, SystemColors.ControlDarkColor);

			// DockingWindowPreview
			AddBrushResource(data, AssetResourceKeys.DockingWindowPreviewBackgroundNormalBrushKey, SystemColors.HighlightColor);
			// The docking preview fills with the highlight color and outlines with the hot-track
			// color, so the drop target stands out from the controls around it.
			AddBrushResource(data, AssetResourceKeys.DockingWindowPreviewBorderNormalBrushKey, SystemColors.HotTrackColor);

			// TabbedMdiContainer
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerBackgroundNormalBrushKey, System.Windows.SystemColors.WindowColor);
			// Active and focused, hover and preview active states all use HighlightColor for
			// background and border and HighlightTextColor for text, so every emphasized tab state
			// uses the system highlight pairing.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBorderNormalBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlForegroundNormalBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundHoverBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey, System.Windows.SystemColors.ControlColor);
			// Normal and preview tabs both sit on WindowColor with WindowTextColor text and a
			// ControlDarkColor border, so a preview tab looks the same as a normal one until it is
			// hovered or focused.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundNormalBrushKey, System.Windows.SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundPreviewBrushKey, System.Windows.SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderActiveFocusedBrushKey, System.Windows.SystemColors.HighlightColor);
			// Hover borders use HighlightTextColor instead of HighlightColor, so the tab edge
			// shows as an outline around the highlighted fill rather than merging into it.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderHoverBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderInactiveSelectedBrushKey, System.Windows.SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderNormalBrushKey, System.Windows.SystemColors.ControlDarkColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderPreviewBrushKey, System.Windows.SystemColors.ControlDarkColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderPreviewHoverBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundActiveFocusedBrushKey, System.Windows.SystemColors.HighlightTextColor);
			// GrayTextColor is used only for the disabled foreground; every other tab text color
			// here comes from the control, window or highlight text colors.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundDisabledBrushKey, System.Windows.SystemColors.GrayTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundHoverBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey, System.Windows.SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundNormalBrushKey, System.Windows.SystemColors.WindowTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundPreviewBrushKey, System.Windows.SystemColors.WindowTextColor);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundPreviewHoverBrushKey, System.Windows.SystemColors.HighlightTextColor);

			// ToolWindowContainer
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerBackgroundNormalBrushKey, System.Windows.SystemColors.WindowColor);
			// Tool window tabs follow the MDI tab pattern: highlight colors for hover and
			// selected, window colors for normal.
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBackgroundHoverBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBackgroundNormalBrushKey, System.Windows.SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBackgroundSelectedBrushKey, System.Windows.SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderHoverBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderNormalBrushKey, System.Windows.SystemColors.ControlDarkColor);
			// The selected tab's border uses WindowColor, the same color as the container
			// background above, so the selected tab's edge blends into the container.
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderSelectedBrushKey, System.Windows.SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemForegroundHoverBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemForegroundNormalBrushKey, System.Windows.SystemColors.WindowTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemForegroundSelectedBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarBackgroundActiveBrushKey, System.Windows.SystemColors.HighlightColor);
			// Title bars use the system caption colors for the inactive state and the highlight
			// colors for the active state, and the glyph backgrounds reuse the matching text
			// colors.
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarBackgroundInactiveBrushKey, System.Windows.SystemColors.InactiveCaptionColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarForegroundActiveBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarForegroundInactiveBrushKey, System.Windows.SystemColors.InactiveCaptionTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarGlyphBackgroundActiveBrushKey, System.Windows.SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarGlyphBackgroundInactiveBrushKey, System.Windows.SystemColors.InactiveCaptionTextColor);
		}
		else // Standard
		{
			// AutoHideTabItem
			AddThicknessResource(data, AssetResourceKeys.AutoHideTabItemPaddingNormalThicknessKey, new Thickness(0, 2, 0, 2));
			// Auto-hide tabs stay transparent in both normal and hover states, so hover shows only
			// through the border and foreground brushes below.
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBackgroundHoverBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBackgroundNormalBrushKey, Colors.Transparent);
			// Border hover and foreground hover (below) receive identical arguments, so the bottom
			// border line and the text share one color on hover; when the accent family is Gray
			// both fall back to the muted window foreground used for normal text, so hover changes
			// no color at all.
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBorderHoverBrushKey, isGrayscale
				? Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None)
				: ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Window, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
			// The normal border is a shade of the window grayscale and is drawn on the 6-unit
			// bottom edge set in the shared layout block.
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Window, ColorModifiers.Shade3));
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemForegroundHoverBrushKey, isGrayscale
				? Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None)
				: ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.Window, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.AutoHideTabItemForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));

			// DockGuide
			AddBrushResource(data, AssetResourceKeys.DockGuideArrowBackgroundBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			// This is the dock guide glyph background from below passed through Opacity with 160,
			// so the guide's backdrop and its glyph backgrounds start from the same Edit gray.
			AddBrushResource(data, AssetResourceKeys.DockGuideBackgroundBrushKey, Opacity(Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None), 160));
			AddBrushResource(data, AssetResourceKeys.DockGuideBorderBrushKey, Grayscale(data, ColorBaseKind.Control, ColorLocation.Border, ColorStates.Active, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DockGuideGlyphBackgroundBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.DockGuideGlyphBorderBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			// Only the glyph foreground uses the dedicated dock guide ramp; the other dock guide
			// brushes are grayscale.
			AddBrushResource(data, AssetResourceKeys.DockGuideGlyphForegroundBrushKey, ColorFamily(data, dockGuideColorRamp, ColorBaseKind.DockGuide, ColorModifiers.None));

			// DockSite
			AddBrushResource(data, AssetResourceKeys.DockHostBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Window, ColorModifiers.None));

			// DockingWindowPreview
			AddBrushResource(data, AssetResourceKeys.DockingWindowPreviewBackgroundNormalBrushKey, ColorFamily(data, windowColorRamp, ColorBaseKind.Window, ColorModifiers.NoDarkInversion));
			// The preview fill takes the window color family with NoDarkInversion, while its
			// border is a Shade3 control gray.
			AddBrushResource(data, AssetResourceKeys.DockingWindowPreviewBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Control, ColorModifiers.Shade3));

			// TabbedMdiContainer
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorModifiers.None));
			// The focused tab control background and the focused tab item background and border
			// all receive the same primary accent arguments, so a focused tab and its content
			// frame appear as one accent-colored surface.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBackgroundActiveFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.TabbedMdiContainer, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBorderNormalBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundActiveFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.TabbedMdiContainer, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.Background, ColorStates.Hover, ColorModifiers.NoDarkInversion));
			// Normal MDI tabs have transparent background and border, and they get a color only in
			// the focused, hover, preview or inactive selected states.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundNormalBrushKey, Colors.Transparent);
			// Preview tabs repeat the focused and hover pattern of normal tabs, but with the
			// preview tab ramp instead of the primary accent ramp, so preview and regular tabs
			// differ only by color family.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundPreviewActiveFocusedBrushKey, ColorFamily(data, previewTabColorRamp, ColorBaseKind.TabbedMdiContainer, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundPreviewBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundPreviewHoverBrushKey, ColorFamily(data, previewTabColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.Background, ColorStates.Hover, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderActiveFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.TabbedMdiContainer, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.Background, ColorStates.Hover, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderPreviewActiveFocusedBrushKey, ColorFamily(data, previewTabColorRamp, ColorBaseKind.TabbedMdiContainer, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderPreviewBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderPreviewHoverBrushKey, ColorFamily(data, previewTabColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.Background, ColorStates.Hover, ColorModifiers.NoDarkInversion));
			// Accent-colored states pair their background with ForegroundMax from the same ramp
			// and base kind, while unemphasized tabs take their text from the window grayscale.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundActiveFocusedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundDisabledBrushKey, Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.ForegroundMax, ColorStates.Hover, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundPreviewActiveFocusedBrushKey, ColorFamily(data, previewTabColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.NoDarkInversion));
			// Unfocused preview tabs use the muted window foreground where normal tabs use
			// ForegroundNormal, so a preview tab's text is dimmer than a regular tab's text.
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundPreviewBrushKey, Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundPreviewHoverBrushKey, ColorFamily(data, previewTabColorRamp, ColorBaseKind.TabbedMdiContainer, ColorLocation.ForegroundMax, ColorStates.Hover, ColorModifiers.NoDarkInversion));
			// Inactive Selected Tab
			if ((data.Definition.IsDarkTheme) && (data.Definition.RequireDarkerBorders))
			{
				// The four inactive selected brushes get the same Shade4 modifier; background, tab
				// background and tab border share one color, so the inactive selected tab merges
				// into its tab control.
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.Background, ColorStates.Normal, ColorModifiers.Shade4));
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.Background, ColorStates.Normal, ColorModifiers.Shade4));
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderInactiveSelectedBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.Background, ColorStates.Normal, ColorModifiers.Shade4));
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.Shade4));
			}
			else
			{
				// Without darker borders, the inactive backgrounds and border use the container's
				// Border location, so the inactive selected tab takes the same color as the tab
				// control border set above.
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabControlBackgroundInactiveNormalBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBackgroundInactiveSelectedBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemBorderInactiveSelectedBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				// Text follows the theme brightness: a dark theme without RequireDarkerBorders
				// gets ForegroundMuted, and any light theme gets ForegroundNormal.
				AddBrushResource(data, AssetResourceKeys.TabbedMdiContainerTabItemForegroundInactiveSelectedBrushKey, Grayscale(data, ColorBaseKind.TabbedMdiContainer, (data.Definition.IsDarkTheme ? ColorLocation.ForegroundMuted : ColorLocation.ForegroundNormal), ColorStates.Normal, ColorModifiers.None));
			}

			// ToolWindowContainer
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorModifiers.None));
			// Hover background and hover border both use Shade3 of the container gray, so a
			// hovered tool window tab shows as one filled block.
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorModifiers.Shade3));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBackgroundNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBackgroundSelectedBrushKey, Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderHoverBrushKey, Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorModifiers.Shade3));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderNormalBrushKey, Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemBorderSelectedBrushKey, Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			// The hover foreground uses the BorderForegroundMuted location in the Hover state,
			// which differs from the ForegroundMuted location the normal state uses.
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemForegroundHoverBrushKey, Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorLocation.BorderForegroundMuted, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			// With a Gray accent the selected tab text is the normal tool window foreground;
			// otherwise it is the primary accent color for the tool window base kind.
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTabItemForegroundSelectedBrushKey, isGrayscale ? Grayscale(data, ColorBaseKind.ToolWindowContainer, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None) : ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolWindowContainer, ColorModifiers.None));
			// The active title bar uses the window color family for background, text
			// (ForegroundMax) and glyph background (ForegroundNormal), all with NoDarkInversion,
			// while the inactive state uses the plain window grayscale for the same three brushes.
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarBackgroundActiveBrushKey, ColorFamily(data, windowColorRamp, ColorBaseKind.ToolWindowContainer, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarBackgroundInactiveBrushKey, Grayscale(data, ColorBaseKind.Window, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarForegroundActiveBrushKey, ColorFamily(data, windowColorRamp, ColorBaseKind.ToolWindowContainer, ColorLocation.ForegroundMax, ColorStates.Normal, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarForegroundInactiveBrushKey, Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarGlyphBackgroundActiveBrushKey, ColorFamily(data, windowColorRamp, ColorBaseKind.ToolWindowContainer, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.NoDarkInversion));
			AddBrushResource(data, AssetResourceKeys.ToolWindowContainerTitleBarGlyphBackgroundInactiveBrushKey, Grayscale(data, ColorBaseKind.Window, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
		}
	}
}
