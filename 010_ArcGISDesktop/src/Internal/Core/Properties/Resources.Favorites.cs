/*
 * Exposes favorites, catalog browsing, portal, cloud drive, search and help text as static string
 * properties of the partial Resources class. Each property reads its value by passing a key
 * identical to its own name, plus an empty argument array, to GetResourceString.
 */
using System;
using System.Resources;

namespace ArcGIS.Desktop.Internal.Core.Properties;

internal partial class Resources
{
	/// <summary>
	/// Expression-bodied properties repeat the lookup on every read instead of caching the result
	/// in a field.
	/// </summary>
	public static string SavePortalProject_VersionMismatch_DialogTitle_OwnerAdmin => GetResourceString("SavePortalProject_VersionMismatch_DialogTitle_OwnerAdmin", Array.Empty<string>());

	public static string SavePortalProject_VersionMismatch_DialogTitle_User => GetResourceString("SavePortalProject_VersionMismatch_DialogTitle_User", Array.Empty<string>());

	public static string CatalogBrowsingOptionsView_FavoritesCustomLocationRadioButtonText => GetResourceString("CatalogBrowsingOptionsView_FavoritesCustomLocationRadioButtonText", Array.Empty<string>());

	public static string CatalogBrowsingOptionsView_FavoritesDefaultLocationRadioButtonText => GetResourceString("CatalogBrowsingOptionsView_FavoritesDefaultLocationRadioButtonText", Array.Empty<string>());

	public static string CatalogBrowsingOptionsView_FavoritesExpanderText => GetResourceString("CatalogBrowsingOptionsView_FavoritesExpanderText", Array.Empty<string>());

	public static string CatalogBrowsingOptionsView_TitleText => GetResourceString("CatalogBrowsingOptionsView_TitleText", Array.Empty<string>());

	public static string BrowseFavoritesFile_DialogTitle => GetResourceString("BrowseFavoritesFile_DialogTitle", Array.Empty<string>());

	public static string ExportFavorites => GetResourceString("ExportFavorites", Array.Empty<string>());

	public static string ExportFavoritesToFile => GetResourceString("ExportFavoritesToFile", Array.Empty<string>());

	public static string BackstagePortalConnections => GetResourceString("BackstagePortalConnections", Array.Empty<string>());

	/// <summary>
	/// Renaming a property does not change its lookup, because the key is a separate string literal
	/// that must match the resource entry.
	/// </summary>
	public static string Search => GetResourceString("Search", Array.Empty<string>());

	public static string CheckingStatus => GetResourceString("CheckingStatus", Array.Empty<string>());

	public static string SigningInStatus => GetResourceString("SigningInStatus", Array.Empty<string>());

	public static string FavoritesSecondaryMenu_SystemFavorites => GetResourceString("FavoritesSecondaryMenu_SystemFavorites", Array.Empty<string>());

	public static string FavoritesSecondaryMenu_UserFavorites => GetResourceString("FavoritesSecondaryMenu_UserFavorites", Array.Empty<string>());

	public static string MyFavorites => GetResourceString("MyFavorites", Array.Empty<string>());

	public static string EditDescription => GetResourceString("EditDescription", Array.Empty<string>());

	public static string EditDescription_tooltip => GetResourceString("EditDescription_tooltip", Array.Empty<string>());

	public static string PortalListRefreshAll => GetResourceString("PortalListRefreshAll", Array.Empty<string>());

	public static string ExportSystemFavoritesToFile => GetResourceString("ExportSystemFavoritesToFile", Array.Empty<string>());

	public static string ExportSystemFavorites => GetResourceString("ExportSystemFavorites", Array.Empty<string>());

	public static string ExportFavoritesRibbonButtonTipTitle => GetResourceString("ExportFavoritesRibbonButtonTipTitle", Array.Empty<string>());

	public static string ExportFavoritesRibbonButtonTipText => GetResourceString("ExportFavoritesRibbonButtonTipText", Array.Empty<string>());

	public static string FileDoesNotExist => GetResourceString("FileDoesNotExist", Array.Empty<string>());

	public static string CloudDriveFileLockRecoveryView_Progressor_CheckingInFiles => GetResourceString("CloudDriveFileLockRecoveryView_Progressor_CheckingInFiles", Array.Empty<string>());

	public static string OnlineHelpLanguage => GetResourceString("OnlineHelpLanguage", Array.Empty<string>());

	public static string CatalogBrowsingOptionsView_FavoritesCacheFolderDefaultLocationRadioButtonText => GetResourceString("CatalogBrowsingOptionsView_FavoritesCacheFolderDefaultLocationRadioButtonText", Array.Empty<string>());

	public static string CatalogBrowsingOptionsView_FavoritesCacheFolderCustomLocationRadioButtonText => GetResourceString("CatalogBrowsingOptionsView_FavoritesCacheFolderCustomLocationRadioButtonText", Array.Empty<string>());

	public static string HelpButtonText => GetResourceString("HelpButtonText", Array.Empty<string>());

	public static string toolDialog_T_info => GetResourceString("toolDialog_T_info", Array.Empty<string>());

	public static string toolDialog_RunModes => GetResourceString("toolDialog_RunModes", Array.Empty<string>());

	public static string EditProjectView_OneDriveLoggedOutLocationErrorCaption => GetResourceString("EditProjectView_OneDriveLoggedOutLocationErrorCaption", Array.Empty<string>());

	public static string EditProjectView_OneDriveLoggedOutLocationErrorText => GetResourceString("EditProjectView_OneDriveLoggedOutLocationErrorText", Array.Empty<string>());

	public static string InvalidItemTooltipForOneDriveError => GetResourceString("InvalidItemTooltipForOneDriveError", Array.Empty<string>());

	public static string DocumentationNotInstalled => GetResourceString("DocumentationNotInstalled", Array.Empty<string>());

	/// <summary>
	/// Entries without placeholders still pass Array.Empty, which supplies an empty array without
	/// allocating a new one on each call.
	/// </summary>
	public static string CatalogBrowsingOptionsView_FavoritesFileNeedsJsonExtension => GetResourceString("CatalogBrowsingOptionsView_FavoritesFileNeedsJsonExtension", Array.Empty<string>());

	public static string RepathItem_FailedToRenameOneDriveFolder => GetResourceString("RepathItem_FailedToRenameOneDriveFolder", Array.Empty<string>());

	public static string SemanticSearch => GetResourceString("SemanticSearch", Array.Empty<string>());

	public static string SemanticSearchEnabled => GetResourceString("SemanticSearchEnabled", Array.Empty<string>());
}
