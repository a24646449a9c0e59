/*
 * Gives the bars library its user-interface texts: SRName names each text, and SR maps each name
 * to its English wording in a static dictionary. GetString looks a name up and, only when
 * arguments are passed, formats the text with them using the current culture. A name with no
 * dictionary entry falls back to the enum member's own name rather than failing. Ribbon menus and
 * headings, recent document groups and toolbar menus read their labels through it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QuaneniaSoftware.Products.Bars {

	/// <summary>The names of the bars library's string resources.</summary>
	public enum SRName {
		/// <summary>
		/// Each member here needs a matching entry in Strings; a member added without one shows its
		/// identifier as its label.
		/// </summary>
		UIApplicationButtonText,
		UIDockableToolBarMenuHeaderToolBarsText,
		/// <summary>
		/// The only entry here with a placeholder, so it is the one meant to be passed an argument.
		/// </summary>
		UIExternalHeaderFormatText,
		UIRecentDocumentControlDateTimeColumnText,
		UIRecentDocumentControlNameColumnText,
		UIRecentDocumentGroupFutureText,
		UIRecentDocumentGroupOlderText,
		UIRecentDocumentGroupOtherText,
		UIRecentDocumentGroupPinnedText,
		UIRecentDocumentGroupTodayText,
		UIRecentDocumentGroupYesterdayText,
		UIRibbonMenuItemAllFilterText,
		UIRibbonMenuHeaderCustomizeQatText,
		UIRibbonMenuHeaderRibbonLayoutText,
		UIRibbonMenuHeaderShowRibbonText,
		UIRibbonMenuItemAddToQatText,
		UIRibbonMenuItemAlwaysShowRibbonText,
		UIRibbonMenuItemClassicRibbonText,
		UIRibbonMenuItemCollapseRibbonText,
		UIRibbonMenuItemHideQatItemLabelsText,
		UIRibbonMenuItemHideQatText,
		UIRibbonMenuItemMinimizeText,
		UIRibbonMenuItemRemoveFromQatText,
		UIRibbonMenuItemShowAboveRibbonText,
		UIRibbonMenuItemShowBelowRibbonText,
		UIRibbonMenuItemShowQatItemLabelsText,
		UIRibbonMenuItemShowQatText,
		UIRibbonMenuItemSimplifiedRibbonText,
	}

	/// <summary>The bars library's string resources (the library ships no resource file, so the texts stand here).</summary>
	internal static class SR {

		/// <summary>
		/// Keyed by SRName and filled once when SR is first used; nothing writes to it afterwards,
		/// so all lookups only read it.
		/// </summary>
		private static readonly Dictionary<SRName, string> Strings = new Dictionary<SRName, string> {
			[SRName.UIApplicationButtonText] = "File",
			[SRName.UIDockableToolBarMenuHeaderToolBarsText] = "Toolbars",
			[SRName.UIExternalHeaderFormatText] = "{0}:",
			[SRName.UIRecentDocumentControlDateTimeColumnText] = "Date modified",
			[SRName.UIRecentDocumentControlNameColumnText] = "Name",
			[SRName.UIRecentDocumentGroupFutureText] = "Future",
			[SRName.UIRecentDocumentGroupOlderText] = "Older",
			[SRName.UIRecentDocumentGroupOtherText] = "Other",
			[SRName.UIRecentDocumentGroupPinnedText] = "Pinned",
			[SRName.UIRecentDocumentGroupTodayText] = "Today",
			[SRName.UIRecentDocumentGroupYesterdayText] = "Yesterday",
			[SRName.UIRibbonMenuItemAllFilterText] = "All",
			[SRName.UIRibbonMenuHeaderCustomizeQatText] = "Customize Quick Access Toolbar",
			[SRName.UIRibbonMenuHeaderRibbonLayoutText] = "Ribbon Layout",
			[SRName.UIRibbonMenuHeaderShowRibbonText] = "Show Ribbon",
			[SRName.UIRibbonMenuItemAddToQatText] = "Add to Quick Access Toolbar",
			[SRName.UIRibbonMenuItemAlwaysShowRibbonText] = "Always Show Ribbon",
			[SRName.UIRibbonMenuItemClassicRibbonText] = "Classic Ribbon",
			[SRName.UIRibbonMenuItemCollapseRibbonText] = "Collapse Ribbon",
			[SRName.UIRibbonMenuItemHideQatItemLabelsText] = "Hide Command Labels",
			[SRName.UIRibbonMenuItemHideQatText] = "Hide Quick Access Toolbar",
			[SRName.UIRibbonMenuItemMinimizeText] = "Minimize the Ribbon",
			[SRName.UIRibbonMenuItemRemoveFromQatText] = "Remove from Quick Access Toolbar",
			[SRName.UIRibbonMenuItemShowAboveRibbonText] = "Show Above the Ribbon",
			[SRName.UIRibbonMenuItemShowBelowRibbonText] = "Show Below the Ribbon",
			[SRName.UIRibbonMenuItemShowQatItemLabelsText] = "Show Command Labels",
			[SRName.UIRibbonMenuItemShowQatText] = "Show Quick Access Toolbar",
			[SRName.UIRibbonMenuItemSimplifiedRibbonText] = "Simplified Ribbon",
		};

		/// <summary>Returns the string of the named resource, formatted with the arguments if any are given.</summary>
		public static string GetString(SRName name, params object[] args) {
			// For a missing entry, name.ToString() yields the member's name, for example
			// "UIApplicationButtonText" instead of "File".
			var text = Strings.TryGetValue(name, out var value) ? value : name.ToString();
			// With null or no arguments the text comes back unformatted, so braces stay literal.
			// GetString(SRName.UIExternalHeaderFormatText, "Font") formats "{0}:" into "Font:". A
			// placeholder index beyond the arguments makes string.Format throw FormatException.
			return (args != null && args.Length > 0) ? string.Format(CultureInfo.CurrentCulture, text, args) : text;
		}
	}
}
