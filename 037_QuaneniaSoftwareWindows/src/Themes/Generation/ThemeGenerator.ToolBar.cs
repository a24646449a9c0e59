/*
 * Builds the toolbar part of a generated theme by passing asset keys with corner radii,
 * thicknesses and colours to the Add helpers, together with the shared generator data. The method
 * returns nothing, so its only output is what those helper calls do with the data they receive.
 * The definition's intent and its resolved bar item state kind pick one colour source: system
 * colours, grayscale lookups, or lookups on the palette's primary accent ramp. Outside high
 * contrast, state backgrounds go through a gradient-aware overload and every other brush is a
 * solid colour.
 */
namespace QuaneniaSoftware.Windows.Themes.Generation;

using System.Windows;
using Media = System.Windows.Media;

/// <summary>
/// The generator that converts a <see cref="ThemeGeneratorDefinition"/> into a generated <see cref="ResourceDictionary"/>.
/// </summary>
internal partial class ThemeGenerator {
	/// <summary>
	/// Fills the toolbar entries of the generated theme. Corner radii, thicknesses and the fully
	/// transparent brushes are added first for every intent. After that exactly one brush set is
	/// added: system colours for high contrast (which then returns early), otherwise grayscale plus
	/// either accent or grayscale state backgrounds. The high contrast branch adds its own
	/// ToolBarGalleryItem keys, as do the accent and grayscale branches. A key
	/// added in one branch but not its sibling branch exists only for themes of that kind.
	/// </summary>
	private static void ConfigureToolBarResources(ThemeGeneratorData data) {
		// The ramp is looked up by the definition's primary accent family name before any branch
		// runs, so the lookup happens for every intent. Only the accent branch further down reads
		// it.
		var primaryAccentColorRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);

		// Corner radii and thicknesses
		AddCornerRadiusResource(data, AssetResourceKeys.ToolBarBorderNormalCornerRadiusKey, new CornerRadius());
		// A parameterless CornerRadius is zero on all four corners, so toolbar, drop-down and edit
		// borders get square corners. Thickness(1) is a uniform one unit border.
		AddThicknessResource(data, AssetResourceKeys.ToolBarBorderNormalThicknessKey, new Thickness(1));
		// This is the only corner radius taken from the definition, and CornerRadius(value)
		// applies it to all four corners. For example, a ToolBarButtonCornerRadius of 3 gives 3 on
		// top-left, top-right, bottom-right and bottom-left.
		AddCornerRadiusResource(data, AssetResourceKeys.ToolBarButtonBorderNormalCornerRadiusKey, new CornerRadius(data.Definition.ToolBarButtonCornerRadius));
		AddThicknessResource(data, AssetResourceKeys.ToolBarButtonBorderNormalThicknessKey, new Thickness(1));
		AddCornerRadiusResource(data, AssetResourceKeys.ToolBarDropDownBorderNormalCornerRadiusKey, new CornerRadius());
		AddCornerRadiusResource(data, AssetResourceKeys.ToolBarEditBorderNormalCornerRadiusKey, new CornerRadius());
		AddThicknessResource(data, AssetResourceKeys.ToolBarEditBorderNormalThicknessKey, new Thickness(1));
		// Thickness arguments run left, top, right, bottom. The horizontal margin (1, 1, 0, 1) is
		// therefore zero on the right only.
		AddThicknessResource(data, AssetResourceKeys.ToolBarHorizontalMarginNormalThicknessKey, new Thickness(1, 1, 0, 1));
		// The padding pairs mirror each other: horizontal uses 2 left and right with 1 top and
		// bottom, and vertical uses 1 left and right with 2 top and bottom. Change them together
		// to keep both orientations consistent.
		AddThicknessResource(data, AssetResourceKeys.ToolBarHorizontalPaddingNormalThicknessKey, new Thickness(2, 1, 2, 1));
		// This is the vertical counterpart of the horizontal margin, with the zero moved from the
		// right side to the bottom: (1, 1, 1, 0).
		AddThicknessResource(data, AssetResourceKeys.ToolBarVerticalMarginNormalThicknessKey, new Thickness(1, 1, 1, 0));
		AddThicknessResource(data, AssetResourceKeys.ToolBarVerticalPaddingNormalThicknessKey, new Thickness(1, 2, 1, 2));

		// Default Transparent Resources
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonGroupBackgroundNormalBrushKey, Media.Colors.Transparent);
		// These transparent brushes sit before the intent check, so every intent gets them, high
		// contrast included. None of the branches below adds these keys again.
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonGroupBorderNormalBrushKey, Media.Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonInnerBorderCheckedHoverBrushKey, Media.Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonInnerBorderCheckedNormalBrushKey, Media.Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonInnerBorderDisabledBrushKey, Media.Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonInnerBorderHoverBrushKey, Media.Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonInnerBorderNormalBrushKey, Media.Colors.Transparent);
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonInnerBorderOpenedBrushKey, Media.Colors.Transparent);
		// The inner borders for all seven button states are transparent, so only the outer button
		// border brushes from the branches below can be seen.
		AddBrushResource(data, AssetResourceKeys.ToolBarButtonInnerBorderPressedBrushKey, Media.Colors.Transparent);

		// High Contrast
		if (data.Definition.Intent == ThemeIntent.HighContrast) {
			// System colour values are read from SystemColors when this method runs. A hovered,
			// checked, opened or pressed button shares the highlight colour, so in high contrast
			// those states are not told apart by background.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundCheckedHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundCheckedNormalBrushKey, SystemColors.HighlightColor);
			// The disabled and normal backgrounds are transparent, matching the grayscale block's
			// choice for the same keys, so the only high contrast difference there is the state
			// colours.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundNormalBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundOpenedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundPressedBrushKey, SystemColors.HighlightColor);
			// Checked, opened and pressed borders use the same highlight colour as their
			// backgrounds, so the border merges into the fill. Hover alone is drawn differently,
			// just below.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderCheckedHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderCheckedNormalBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderDisabledBrushKey, Media.Colors.Transparent);
			// The hover border uses HighlightTextColor over a HighlightColor background, which
			// gives the hovered button a visible outline that the other highlighted states lack.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderHoverBrushKey, SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderNormalBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderOpenedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderPressedBrushKey, SystemColors.HighlightColor);
			// Text colours come in pairs with their backgrounds: GrayText for disabled,
			// HighlightText over the highlight used for hover, and ControlText over the control
			// colour at rest.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonForegroundDisabledBrushKey, SystemColors.GrayTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonForegroundHoverBrushKey, SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonForegroundNormalBrushKey, SystemColors.ControlTextColor);
			// Large buttons repeat the standard button background mapping state for state:
			// highlight for checked, hover, opened and pressed, and transparent for disabled and
			// normal.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundCheckedHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundCheckedNormalBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundNormalBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundOpenedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundPressedBrushKey, SystemColors.HighlightColor);
			// Round buttons have no checked or opened keys in any branch. Only disabled, hover,
			// normal and pressed are defined for them.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundNormalBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundPressedBrushKey, SystemColors.HighlightColor);
			// Drop-downs, galleries, gripper, separator and bars use the system control colour
			// pair: ControlColor for surfaces and ControlTextColor for borders and glyphs.
			AddBrushResource(data, AssetResourceKeys.ToolBarDropDownBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarDropDownBorderNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarDropDownGlyphBackgroundNormalBrushKey, SystemColors.ControlTextColor);
			// Edit boxes use the Window pair instead of the Control pair, and the disabled, hover
			// and normal backgrounds are all WindowColor. Their borders take ControlTextColor in
			// all three states.
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBackgroundDisabledBrushKey, SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBackgroundHoverBrushKey, SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBackgroundNormalBrushKey, SystemColors.WindowColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBorderDisabledBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBorderHoverBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBorderNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarEditDropDownButtonBorderHoverBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarEditDropDownButtonBorderPressedBrushKey, SystemColors.ControlTextColor);
			// The edit text takes WindowTextColor, so that it pairs with the WindowColor edit
			// background above rather than with the control colours used elsewhere.
			AddBrushResource(data, AssetResourceKeys.ToolBarEditForegroundNormalBrushKey, SystemColors.WindowTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBackgroundHoverBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBorderHoverBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBorderNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBackgroundDisabledBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBorderDisabledBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBorderNormalBrushKey, SystemColors.ControlTextColor);
			// Gallery button inner borders are transparent here and in the grayscale block, which
			// matches the button inner borders added before the intent check.
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonInnerBorderDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonInnerBorderNormalBrushKey, Media.Colors.Transparent);
			// Gallery item hover, selected and pressed backgrounds all use the highlight colour.
			// Hover alone gets a HighlightText border, repeating the button pattern seen above.
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundHoverBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundSelectedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundPressedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderHoverBrushKey, SystemColors.HighlightTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderSelectedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderPressedBrushKey, SystemColors.HighlightColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarGripperForegroundNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarHorizontalBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarHorizontalBorderNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarMenuForegroundNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarOverflowButtonForegroundNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarOverflowButtonHorizontalBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarOverflowButtonVerticalBackgroundNormalBrushKey, SystemColors.ControlColor);
			// The separator is drawn in ControlTextColor on a ControlColor bar, whereas the
			// grayscale block derives it from the toolbar base with a Shade2 modifier.
			AddBrushResource(data, AssetResourceKeys.ToolBarSeparatorBackgroundNormalBrushKey, SystemColors.ControlTextColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarTrayBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarVerticalBackgroundNormalBrushKey, SystemColors.ControlColor);
			AddBrushResource(data, AssetResourceKeys.ToolBarVerticalBorderNormalBrushKey, SystemColors.ControlTextColor);
			// Returning here ends the method for high contrast themes. Any resource meant for
			// every intent has to be added before the intent check, as the radii, thicknesses and
			// transparent brushes are.
			return;
		}
		else {
			// Non-Background Colors (Grayscale)
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundDisabledBrushKey, Media.Colors.Transparent);
			// This block runs for every intent other than high contrast, whichever state kind is
			// resolved. Together with either state branch below, it adds the same keys that the
			// high contrast branch adds in one place.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundNormalBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderNormalBrushKey, Media.Colors.Transparent);
			// The disabled look comes from the ForegroundDisabled location while the state stays
			// Normal, which differs from the edit background below, where the Disabled state is
			// passed instead.
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonForegroundDisabledBrushKey, Grayscale(data, ColorBaseKind.ToolBarButton, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBarButton, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundNormalBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundNormalBrushKey, Media.Colors.Transparent);
			// The drop-down background comes from the toolbar base, but its border and glyph come
			// from the Menu base, with the glyph using the BorderForegroundMuted location.
			AddBrushResource(data, AssetResourceKeys.ToolBarDropDownBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarDropDownBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarDropDownGlyphBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Menu, ColorLocation.BorderForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			// This is the only grayscale edit lookup that passes ColorStates.Disabled. The hover
			// and normal backgrounds both use the short overload with the same arguments.
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Background, ColorStates.Disabled, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorModifiers.None));
			// The disabled, hover and normal edit borders are requested with identical arguments
			// (Border location, Normal state), so the edit border does not change with state.
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBorderDisabledBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBorderHoverBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarEditBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarEditForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Edit, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
			// Gallery hover background is the only gallery surface with a Hover state. Both
			// gallery border keys below are requested with the Normal state.
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarGallery, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBarGallery, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBorderHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarGallery, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBarGallery, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			// The disabled gallery button background names Background and Normal explicitly, and
			// the normal one uses the short overload, both on the ToolBarButton base.
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBackgroundDisabledBrushKey, Grayscale(data, ColorBaseKind.ToolBarButton, ColorLocation.Background, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBarButton, ColorModifiers.None));
			// The gallery button border uses Disabled for its disabled key but Active, not Normal,
			// for its normal key.
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBorderDisabledBrushKey, Grayscale(data, ColorBaseKind.ToolBarButton, ColorLocation.Border, ColorStates.Disabled, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBarButton, ColorLocation.Border, ColorStates.Active, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonInnerBorderDisabledBrushKey, Media.Colors.Transparent);
			AddBrushResource(data, AssetResourceKeys.ToolBarGalleryButtonInnerBorderNormalBrushKey, Media.Colors.Transparent);
			// The gripper borrows the toolbar's ForegroundDisabled location, so it uses the
			// toolbar's disabled text colour rather than its normal foreground.
			AddBrushResource(data, AssetResourceKeys.ToolBarGripperForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
			// Horizontal and vertical bar backgrounds and borders, the tray and both overflow
			// backgrounds all make the same toolbar lookup: ToolBar base, no location or state, no
			// modifier.
			AddBrushResource(data, AssetResourceKeys.ToolBarHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarHorizontalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarMenuForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
			// The overflow glyph uses the muted foreground location, while menu text on the
			// toolbar uses ForegroundNormal.
			AddBrushResource(data, AssetResourceKeys.ToolBarOverflowButtonForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarOverflowButtonHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarOverflowButtonVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));
			// Shade2 is the only modifier other than None in this method, so the separator is the
			// only brush made from a shaded variant of the toolbar base.
			AddBrushResource(data, AssetResourceKeys.ToolBarSeparatorBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.Shade2));
			AddBrushResource(data, AssetResourceKeys.ToolBarTrayBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));
			AddBrushResource(data, AssetResourceKeys.ToolBarVerticalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBar, ColorModifiers.None));

			// Background Colors (Using Primary Accent)
			if (data.Definition.BarItemBackgroundStateKindResolved == BackgroundStateKind.Accent) {
				// Checked hover uses the hover colour lookup, just like the plain hover key, and
				// differs from it only in gradient usage kind: Checked instead of Hover.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundCheckedHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				// Checked normal uses the short ColorFamily overload with no location or state,
				// unlike every other accent background lookup here.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundCheckedNormalBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				// The opened state has its own Opened colour lookup but shares the Pressed
				// gradient usage kind with the pressed key.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundOpenedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Opened, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundPressedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				// Both checked border keys use the Normal border state, so the checked border does
				// not change on hover, whereas the unchecked hover border below does.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderCheckedHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderCheckedNormalBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderOpenedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Opened, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Pressed, ColorModifiers.None));
				// Hover text is the only foreground taken from the accent ramp. Disabled and
				// normal foregrounds stay grayscale from the block above.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonForegroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.ForegroundNormal, ColorStates.Hover, ColorModifiers.None));
				// Large buttons repeat the standard button background calls argument for argument,
				// so a change to one set usually needs the same change in the other.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundCheckedHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundCheckedNormalBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundOpenedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Opened, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundPressedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				// Round buttons reuse the hover and pressed background lookups but go through the
				// solid overload with no gradient kind, so they never receive gradient styling.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				// Edit drop-down button borders make the same lookups as the standard button hover
				// and pressed borders, so the two match.
				AddBrushResource(data, AssetResourceKeys.ToolBarEditDropDownButtonBorderHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarEditDropDownButtonBorderPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Pressed, ColorModifiers.None));
				// Gallery items use their own ToolBarGalleryItem base but the same gradient kind
				// from the definition. Selected maps to the Checked state and the Checked gradient
				// usage kind.
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Hover, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundSelectedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Background, ColorStates.Checked, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundPressedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				// Gallery item borders follow the background states one for one (Hover, Checked,
				// Pressed), unlike the button's checked borders, which stay at the Normal state.
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderHoverBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderSelectedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Border, ColorStates.Checked, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderPressedBrushKey, ColorFamily(data, primaryAccentColorRamp, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Border, ColorStates.Pressed, ColorModifiers.None));
			}

			// Background Colors (Using Grayscale)
			else {
				// This branch repeats the accent branch call for call, with each ColorFamily
				// lookup on the primary accent ramp replaced by a Grayscale lookup using the same
				// base, location, state and modifier.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundCheckedHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundCheckedNormalBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Hover, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundOpenedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Opened, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBackgroundPressedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				// As in the accent branch, both checked borders use the Normal border state, while
				// hover, opened and pressed each get their own state.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderCheckedHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderCheckedNormalBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderOpenedBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Opened, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonBorderPressedBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Pressed, ColorModifiers.None));
				// The hover foreground comes from the highlight base here too, so hovered text
				// follows the highlight colours rather than the plain button foreground.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonForegroundHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.ForegroundNormal, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundCheckedHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundCheckedNormalBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Hover, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundOpenedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Opened, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonLargeBackgroundPressedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				// The round button hover and pressed keys stay solid in this branch as well, using
				// the same lookups as the standard button backgrounds without a gradient.
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarButtonRoundBackgroundPressedBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarEditDropDownButtonBorderHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarEditDropDownButtonBorderPressedBrushKey, Grayscale(data, ColorBaseKind.ToolBarButtonHighlight, ColorLocation.Border, ColorStates.Pressed, ColorModifiers.None));
				// Gallery item backgrounds keep the gradient overload with Hover, Checked and
				// Pressed usage kinds. Their borders below are solid and follow the same three
				// states.
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundHoverBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Hover, Grayscale(data, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Background, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundSelectedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Checked, Grayscale(data, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Background, ColorStates.Checked, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBackgroundPressedBrushKey, data.Definition.BarItemBackgroundGradientKind, GradientUsageKind.Pressed, Grayscale(data, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Background, ColorStates.Pressed, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderHoverBrushKey, Grayscale(data, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Border, ColorStates.Hover, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderSelectedBrushKey, Grayscale(data, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Border, ColorStates.Checked, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ToolBarGalleryItemBorderPressedBrushKey, Grayscale(data, ColorBaseKind.ToolBarGalleryItem, ColorLocation.Border, ColorStates.Pressed, ColorModifiers.None));
			}
		}
	}
}
