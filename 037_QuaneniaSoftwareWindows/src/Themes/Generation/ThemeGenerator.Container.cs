/*
 * Registers the container resources of a generated theme. These are three border thicknesses, plus
 * the brushes for container backgrounds, borders and foreground text tiers, group boxes,
 * separators, the standard MDI area, workspace toolbar trays and the Aero wizard page title.
 * ConfigureContainerResources takes the shared ThemeGeneratorData and passes each resource key
 * with its value to AddThicknessResource or AddBrushResource. The theme intent picks where every
 * brush color comes from: a high contrast theme reads the current system colors, and any other
 * intent derives grayscale colors from nine container levels plus one accent color family. Both
 * branches register the same 67 brush keys, so a theme of either intent defines each of them.
 */
using System.Windows;
using System.Windows.Media;
using System.Xml.XPath;

namespace QuaneniaSoftware.Windows.Themes.Generation {
	/// <summary>
	/// Provides functions used to generate themes.
	/// </summary>
	internal partial class ThemeGenerator {
		
		/// <summary>
		/// Requires data to carry a palette and a definition. The definition supplies the accent
		/// family name used for the ramp lookup and the intent that selects the branch below.
		/// Nothing is returned; every result goes through the Add…Resource calls, each of which
		/// receives data along with a key and a value.
		/// </summary>
		private static void ConfigureContainerResources(ThemeGeneratorData data) {
			// The ramp for the primary accent family is fetched once, ahead of the intent check.
			// Only the Aero wizard page title in the non-high-contrast branch reads it; every
			// other brush here comes from system colors, the grayscale helpers or a fixed
			// transparent color.
			IColorRamp accentColorRamp = data.Palette.GetColorRamp(data.Definition.PrimaryAccentColorFamilyName);
			
			// These three thicknesses are set before the intent check and are the same for every
			// intent. A high contrast theme therefore keeps the same one-unit uniform borders on
			// containers, group boxes and the MDI area as any other theme, and only their colors
			// differ by branch.
			AddThicknessResource(data, AssetResourceKeys.ContainerBorderNormalThicknessKey, new Thickness(1));
			AddThicknessResource(data, AssetResourceKeys.GroupBoxBorderNormalThicknessKey, new Thickness(1));
			AddThicknessResource(data, AssetResourceKeys.StandardMdiBorderNormalThicknessKey, new Thickness(1));

			// High contrast themes take every brush color from SystemColors instead of the
			// palette. The SystemColors properties are read while this method runs, so the
			// generated values are the system scheme that is current at generation time.
			if (data.Definition.Intent == ThemeIntent.HighContrast) {
				// The wizard title uses plain window text here, where the other branch colors it
				// from the accent ramp.
				AddBrushResource(data, AssetResourceKeys.AeroWizardPageTitleForegroundNormalBrushKey, SystemColors.WindowTextColor);
				
				// All nine background levels, Lowest through Highest, collapse to the single
				// window color. The level steps that exist in the grayscale branch vanish under
				// high contrast, and only the contrast between foreground and background remains.
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundLowestBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundLowerBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundLowBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundMidLowBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundMidBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundMidHighBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundHighBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundHigherBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundHighestBrushKey, SystemColors.WindowColor);

				// Borders at every level use the window text color, giving each container outline
				// full contrast against the shared window background set just above.
				AddBrushResource(data, AssetResourceKeys.ContainerBorderLowestBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderLowerBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderLowBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderMidLowBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderMidBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderMidHighBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderHighBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderHigherBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerBorderHighestBrushKey, SystemColors.WindowTextColor);

				// The normal, muted and subtle foreground tiers that follow all resolve to window
				// text. Text that other themes de-emphasize is therefore drawn at full contrast,
				// and the three tiers cannot be told apart in this branch.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestNormalBrushKey, SystemColors.WindowTextColor);

				// Muted foregrounds repeat the normal tier exactly, level by level.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherMutedBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestMutedBrushKey, SystemColors.WindowTextColor);

				// Subtle foregrounds also repeat the normal tier, so three of the four foreground
				// tiers share one color here.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherSubtleBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestSubtleBrushKey, SystemColors.WindowTextColor);

				// Disabled text at every level uses the system gray text color. This is the only
				// foreground cue in this branch that separates disabled content from enabled
				// content.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherDisabledBrushKey, SystemColors.GrayTextColor);
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestDisabledBrushKey, SystemColors.GrayTextColor);

				// The group box border uses control text rather than window text, the same color
				// as the separator set below. Its highlight is set to transparent in both
				// branches.
				AddBrushResource(data, AssetResourceKeys.GroupBoxBorderNormalBrushKey, SystemColors.ControlTextColor);
				AddBrushResource(data, AssetResourceKeys.GroupBoxForegroundNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.GroupBoxHighlightNormalBrushKey, Colors.Transparent);

				AddBrushResource(data, AssetResourceKeys.SeparatorBackgroundNormalBrushKey, SystemColors.ControlTextColor);

				// The MDI background and border share the app workspace color, so in high contrast
				// the border carries the same color as the area it surrounds.
				AddBrushResource(data, AssetResourceKeys.StandardMdiBackgroundNormalBrushKey, SystemColors.AppWorkspaceColor);
				AddBrushResource(data, AssetResourceKeys.StandardMdiBorderNormalBrushKey, SystemColors.AppWorkspaceColor);

				// The horizontal, round and vertical toolbar trays all get the same pair: a
				// window-color background with a window-text border. The three orientations are
				// therefore colored alike.
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayHorizontalBackgroundNormalBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayHorizontalBorderNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayRoundBackgroundNormalBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayRoundBorderNormalBrushKey, SystemColors.WindowTextColor);
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayVerticalBackgroundNormalBrushKey, SystemColors.WindowColor);
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayVerticalBorderNormalBrushKey, SystemColors.WindowTextColor);
			}
			else {
				// This is the only brush in the method drawn from the accent ramp. ColorFamily
				// receives the ramp fetched at the top, together with the Window base kind and no
				// modifiers.
				AddBrushResource(data, AssetResourceKeys.AeroWizardPageTitleForegroundNormalBrushKey, ColorFamily(data, accentColorRamp, ColorBaseKind.Window, ColorModifiers.None));

				// Background levels map in order to Container1 through Container9, so Lowest is
				// Container1, Mid is Container5 and Highest is Container9. This Grayscale overload
				// takes only the base kind and modifiers, with no location or state, unlike the
				// border and foreground calls that follow.
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundLowestBrushKey, Grayscale(data, ColorBaseKind.Container1, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundLowerBrushKey, Grayscale(data, ColorBaseKind.Container2, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundLowBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundMidLowBrushKey, Grayscale(data, ColorBaseKind.Container4, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundMidBrushKey, Grayscale(data, ColorBaseKind.Container5, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundMidHighBrushKey, Grayscale(data, ColorBaseKind.Container6, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundHighBrushKey, Grayscale(data, ColorBaseKind.Container7, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundHigherBrushKey, Grayscale(data, ColorBaseKind.Container8, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBackgroundHighestBrushKey, Grayscale(data, ColorBaseKind.Container9, ColorModifiers.None));

				// Borders reuse the same base kind for each level as the backgrounds above, but
				// add ColorLocation.Border with the Normal state. For example, ContainerBorderMid
				// pairs with ContainerBackgroundMid through Container5.
				AddBrushResource(data, AssetResourceKeys.ContainerBorderLowestBrushKey, Grayscale(data, ColorBaseKind.Container1, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderLowerBrushKey, Grayscale(data, ColorBaseKind.Container2, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderLowBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderMidLowBrushKey, Grayscale(data, ColorBaseKind.Container4, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderMidBrushKey, Grayscale(data, ColorBaseKind.Container5, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderMidHighBrushKey, Grayscale(data, ColorBaseKind.Container6, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderHighBrushKey, Grayscale(data, ColorBaseKind.Container7, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderHigherBrushKey, Grayscale(data, ColorBaseKind.Container8, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerBorderHighestBrushKey, Grayscale(data, ColorBaseKind.Container9, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));

				// The four foreground tiers (normal, muted, subtle, disabled) repeat the
				// Container1 to Container9 mapping and differ only in ColorLocation. Every one
				// passes ColorStates.Normal, so tiers are separated by location rather than by
				// state.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestNormalBrushKey, Grayscale(data, ColorBaseKind.Container1, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerNormalBrushKey, Grayscale(data, ColorBaseKind.Container2, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowNormalBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowNormalBrushKey, Grayscale(data, ColorBaseKind.Container4, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidNormalBrushKey, Grayscale(data, ColorBaseKind.Container5, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighNormalBrushKey, Grayscale(data, ColorBaseKind.Container6, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighNormalBrushKey, Grayscale(data, ColorBaseKind.Container7, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherNormalBrushKey, Grayscale(data, ColorBaseKind.Container8, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestNormalBrushKey, Grayscale(data, ColorBaseKind.Container9, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));

				// Muted foregrounds keep the same level mapping and change only the location to
				// ForegroundMuted.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestMutedBrushKey, Grayscale(data, ColorBaseKind.Container1, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerMutedBrushKey, Grayscale(data, ColorBaseKind.Container2, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowMutedBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowMutedBrushKey, Grayscale(data, ColorBaseKind.Container4, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidMutedBrushKey, Grayscale(data, ColorBaseKind.Container5, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighMutedBrushKey, Grayscale(data, ColorBaseKind.Container6, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighMutedBrushKey, Grayscale(data, ColorBaseKind.Container7, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherMutedBrushKey, Grayscale(data, ColorBaseKind.Container8, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestMutedBrushKey, Grayscale(data, ColorBaseKind.Container9, ColorLocation.ForegroundMuted, ColorStates.Normal, ColorModifiers.None));

				// Subtle foregrounds likewise change only the location, to ForegroundSubtle.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestSubtleBrushKey, Grayscale(data, ColorBaseKind.Container1, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerSubtleBrushKey, Grayscale(data, ColorBaseKind.Container2, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowSubtleBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowSubtleBrushKey, Grayscale(data, ColorBaseKind.Container4, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidSubtleBrushKey, Grayscale(data, ColorBaseKind.Container5, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighSubtleBrushKey, Grayscale(data, ColorBaseKind.Container6, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighSubtleBrushKey, Grayscale(data, ColorBaseKind.Container7, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherSubtleBrushKey, Grayscale(data, ColorBaseKind.Container8, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestSubtleBrushKey, Grayscale(data, ColorBaseKind.Container9, ColorLocation.ForegroundSubtle, ColorStates.Normal, ColorModifiers.None));

				// Disabled foregrounds are the only calls in this method whose modifier is not
				// None. The modifier steps with the level: counting Lowest as 1, level n uses
				// Shade n−1. That runs from None at Lowest, through Shade1 at Lower and Shade4 at
				// Mid, to Shade8 at Highest. Inserting or reordering a level means shifting both
				// the container kind and the shade.
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowestDisabledBrushKey, Grayscale(data, ColorBaseKind.Container1, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowerDisabledBrushKey, Grayscale(data, ColorBaseKind.Container2, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade1));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundLowDisabledBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade2));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidLowDisabledBrushKey, Grayscale(data, ColorBaseKind.Container4, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade3));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidDisabledBrushKey, Grayscale(data, ColorBaseKind.Container5, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade4));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundMidHighDisabledBrushKey, Grayscale(data, ColorBaseKind.Container6, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade5));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighDisabledBrushKey, Grayscale(data, ColorBaseKind.Container7, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade6));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHigherDisabledBrushKey, Grayscale(data, ColorBaseKind.Container8, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade7));
				AddBrushResource(data, AssetResourceKeys.ContainerForegroundHighestDisabledBrushKey, Grayscale(data, ColorBaseKind.Container9, ColorLocation.ForegroundDisabled, ColorStates.Normal, ColorModifiers.Shade8));

				// The group box borrows level 3, the base kind of the Low container level, for
				// both its border and its text. Its values therefore receive the same inputs as
				// ContainerBorderLow and ContainerForegroundLowNormal.
				AddBrushResource(data, AssetResourceKeys.GroupBoxBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.GroupBoxForegroundNormalBrushKey, Grayscale(data, ColorBaseKind.Container3, ColorLocation.ForegroundNormal, ColorStates.Normal, ColorModifiers.None));
				// The highlight stays transparent here too, matching the high contrast branch.
				AddBrushResource(data, AssetResourceKeys.GroupBoxHighlightNormalBrushKey, Colors.Transparent);

				// The separator uses the border inputs of level 2, the same as
				// ContainerBorderLower, even though its key names a background.
				AddBrushResource(data, AssetResourceKeys.SeparatorBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Container2, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));

				// The MDI background takes the Mid level background, Container5.
				AddBrushResource(data, AssetResourceKeys.StandardMdiBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.Container5, ColorModifiers.None));
				// The MDI border uses the plain background overload with Container6 rather than a
				// Border location. Its inputs therefore match ContainerBackgroundMidHigh, not
				// ContainerBorderMidHigh.
				AddBrushResource(data, AssetResourceKeys.StandardMdiBorderNormalBrushKey, Grayscale(data, ColorBaseKind.Container6, ColorModifiers.None));

				// All three tray orientations use one base kind, WorkspaceToolBarTray, which lies
				// outside the nine container levels. Backgrounds use the plain overload and
				// borders add the Border location, so the horizontal, round and vertical pairs
				// receive identical inputs.
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayHorizontalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceToolBarTray, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayHorizontalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceToolBarTray, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayRoundBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceToolBarTray, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayRoundBorderNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceToolBarTray, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayVerticalBackgroundNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceToolBarTray, ColorModifiers.None));
				// This is the last brush in this branch. The branch now holds the same 67 brush
				// keys as the high contrast branch, so any key added to one branch must also be
				// added to the other.
				AddBrushResource(data, AssetResourceKeys.WorkspaceToolBarTrayVerticalBorderNormalBrushKey, Grayscale(data, ColorBaseKind.WorkspaceToolBarTray, ColorLocation.Border, ColorStates.Normal, ColorModifiers.None));
			}
		}
	}
}
