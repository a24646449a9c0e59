/*
 * Maps SRName values to the English text of the ribbon's labels, tooltips and menu items. Both
 * GetString overloads resolve through the one dictionary, and a miss never throws: the enum
 * overload returns the value's name, and the string overload first parses the name into an SRName,
 * returning the input string itself if it doesn't parse. Entries such as the color picker shade
 * tooltips and the tab text hold {0} and {1} placeholders, and GetString returns them unformatted.
 */
using System;
using System.Collections.Generic;

namespace QuaneniaSoftware.Products.Ribbon {

	/// <summary>The ribbon library's string resources.</summary>
	internal static class SR {

		/// <summary>
		/// The initializer uses index assignment, so a key listed twice takes its last text instead
		/// of throwing at type initialization. Enum values with no entry fall back to their names,
		/// so an SRName missing here shows up in the UI as its identifier, like
		/// "UIRecentDocumentListHeaderText". A numeric string such as "999" also parses as an
		/// SRName; with no matching entry, the enum overload then returns "999".
		/// </summary>
		private static readonly Dictionary<SRName, string> Strings = new Dictionary<SRName, string> {
			[SRName.UIApplicationButtonLabelText] = "File",
			[SRName.UIApplicationButtonScreenTipHeaderText] = "File",
			[SRName.UIColorPickerGalleryItemShadeDarkerToolTip] = "{0}, Darker {1}%",
			[SRName.UIColorPickerGalleryItemShadeLighterToolTip] = "{0}, Lighter {1}%",
			[SRName.UICustomizeMenuItemMinimizeRibbonText] = "Minimize the Ribbon",
			[SRName.UICustomizeRibbonText] = "Customize the Ribbon...",
			[SRName.UICopyCommandIDText] = "Copy Command ID",
			[SRName.UICopyCommandIDTooltip] = "Copy the ID of this command to the clipboard.",
			[SRName.UICustomizeMenuItemCustomizeQatText] = "Customize Quick Access Toolbar...",
			[SRName.UICustomizeMenuItemAddToQatText] = "Add to Quick Access Toolbar",
			[SRName.UICustomizeQatMenuHeaderText] = "Customize Quick Access Toolbar",
			[SRName.UICustomizeMenuItemMoreCommandsText] = "More Commands...",
			[SRName.UICustomizeMenuItemRemoveFromQatText] = "Remove from Quick Access Toolbar",
			[SRName.UICustomizeMenuItemShowAboveRibbonText] = "Show Above the Ribbon",
			[SRName.UICustomizeMenuItemShowBelowRibbonText] = "Show Below the Ribbon",
			[SRName.UICustomizeMenuItemShowQatAboveRibbonText] = "Show Quick Access Toolbar Above the Ribbon",
			[SRName.UICustomizeMenuItemShowQatBelowRibbonText] = "Show Quick Access Toolbar Below the Ribbon",
			[SRName.UICustomizeQatApplicationMenuText] = "Application Menu",
			[SRName.UICustomizeQatSeparatorText] = "<Separator>",
			[SRName.UICustomizeQatTabText] = "{0} Tab",
			[SRName.UIPopupGalleryFilterAllText] = "All",
			[SRName.UIQuickAccessToolBarCustomizeButtonToolTip] = "Customize Quick Access Toolbar",
			[SRName.UIQuickAccessToolBarOverflowButtonToolTip] = "More Controls",
			[SRName.UIRecentDocumentListHeaderText] = "Recent Documents",
			[SRName.UIRecentDocumentPinButtonPinAutomationName] = "Pin",
			[SRName.UIRecentDocumentPinButtonUnpinAutomationName] = "Unpin",
			[SRName.UIRecentDocumentPinButtonPinToolTip] = "Pin this document to the list",
			[SRName.UIRecentDocumentPinButtonUnpinToolTip] = "Unpin this document from the list",
			[SRName.UIScreenTipPressF1ForMoreHelpText] = "Press F1 for more help.",
			[SRName.UIScreenTipDisabledTitle] = "This command is currently disabled.",
			[SRName.UIScreenTipToggleMinimizationDownDescription] = "Show the Ribbon so that it is always expanded.",
			[SRName.UIScreenTipToggleMinimizationDownHeader] = "Expand the Ribbon",
			[SRName.UIScreenTipToggleMinimizationUpDescription] = "Show only the tab names on the Ribbon.",
			[SRName.UIScreenTipToggleMinimizationUpHeader] = "Minimize the Ribbon",
			[SRName.UIAddToQatTooltip] = "Add this command to the Quick Access Toolbar.",
			[SRName.UIRemoveFromQATTooltip] = "Remove this command from the Quick Access Toolbar.",
		};

		/// <summary>Returns the string of the named resource.</summary>
		public static string GetString(SRName name) => Strings.TryGetValue(name, out var text) ? text : name.ToString();

		/// <summary>Returns the string of the resource of the given name.</summary>
		public static string GetString(string name) => Enum.TryParse(name, out SRName value) ? GetString(value) : name;
	}
}
