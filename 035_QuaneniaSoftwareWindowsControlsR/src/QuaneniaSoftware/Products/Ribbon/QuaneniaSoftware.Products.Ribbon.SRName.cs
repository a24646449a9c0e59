/*
 * Lists the string resource names that markup may request. SRExtension.ProvideValue runs
 * Enum.Parse on the requested name against this enum and throws an ArgumentException for any name
 * not declared here; only after that check does it pass the name to SR.GetString.
 */
namespace QuaneniaSoftware.Products.Ribbon {

	/// <summary>
	/// Specifies the names of the string resources that can be retrieved.
	/// </summary>
	public enum SRName {
		/// <summary>
		/// Enum.Parse is called without ignoreCase, so names match case-sensitively, and renaming a
		/// member makes markup that still uses the old spelling fail.
		/// </summary>
		UIApplicationButtonLabelText,
		UIApplicationButtonScreenTipHeaderText,
		UIColorPickerGalleryItemShadeDarkerToolTip,
		UIColorPickerGalleryItemShadeLighterToolTip,
		UICustomizeMenuItemMinimizeRibbonText,
		UICustomizeRibbonText,
		UICopyCommandIDText,
		UICopyCommandIDTooltip,
		UICustomizeMenuItemCustomizeQatText,
		UICustomizeMenuItemAddToQatText,
		UICustomizeQatMenuHeaderText,
		UICustomizeMenuItemMoreCommandsText,
		UICustomizeMenuItemRemoveFromQatText,
		UICustomizeMenuItemShowAboveRibbonText,
		UICustomizeMenuItemShowBelowRibbonText,
		UICustomizeMenuItemShowQatAboveRibbonText,
		UICustomizeMenuItemShowQatBelowRibbonText,
		UICustomizeQatApplicationMenuText,
		UICustomizeQatSeparatorText,
		UICustomizeQatTabText,
		UIPopupGalleryFilterAllText,
		UIQuickAccessToolBarCustomizeButtonToolTip,
		UIQuickAccessToolBarOverflowButtonToolTip,
		UIRecentDocumentListHeaderText,
		UIRecentDocumentPinButtonPinAutomationName,
		UIRecentDocumentPinButtonUnpinAutomationName,
		UIRecentDocumentPinButtonPinToolTip,
		UIRecentDocumentPinButtonUnpinToolTip,
		UIScreenTipPressF1ForMoreHelpText,
		UIScreenTipDisabledTitle,
		UIScreenTipToggleMinimizationDownDescription,
		UIScreenTipToggleMinimizationDownHeader,
		UIScreenTipToggleMinimizationUpDescription,
		UIScreenTipToggleMinimizationUpHeader,
		/// <summary>
		/// ProvideValue passes the member's exact spelling, not its numeric value, to SR.GetString.
		/// </summary>
		UIAddToQatTooltip,
		UIRemoveFromQATTooltip
	}
}
