/*
 * Declares a COM interface, bound by its GUID, whose methods mostly return their results as
 * strings: queries, paged listings, item data fetches and folder edits. Most listing methods take
 * start and num as a paging pair, and several also take SortFieldOptions, a bbox string and
 * isAlphabetical. Because the interface derives straight from IUnknown, its vtable slots follow
 * declaration order, so members can't be inserted or reordered without matching the native side.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    [Guid("EC1BE9DF-E898-4012-A823-CB8D6CAA7F79")]
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAGOBrowseService
    {
		string GetOrgProperties(string orgID);

		string GetPortalsSelf();

		string GetEsriSelf();

		string GetSearch(string query, int start, int num);

		string GetSearchContentUsers(string query, SortFieldOptions options, string bbox, bool isAlphabetical, bool withTags, int start, int num);

		string GetCommunityGroups(string query, int start, int num);

		string GetCommunityUsers();

		string GetContentUsers();

		string GetContentUsersFolder(string folderID, int start, int num);

		string GetContentGroups(string groupID);

		string GetGroupsLivingAtlas(string query, int start, int num);

		/// <summary>
		/// Returns one string and hands a second back through portalURL; GetContentGroup below has
		/// the same parameter list.
		/// </summary>
		string GetContentLivingAtlas(string groupIdPart, string categoryPart, string userQueryPart, SortFieldOptions options, string bbox, bool isAlphabetical, bool withTags, int start, int num, out string portalURL);

		string GetContainerServiceManifest(string url, bool bAppendToken);

		string GetImageServiceManifest(string url, string oids, bool bAppendToken);

		string GetContentItemsData(string itemID, string itemTypeID, string downloadPath);

		/// <summary>
		/// Both arrays and the result travel as SAFEARRAYs of BSTRs under default COM marshaling.
		/// </summary>
		string[] GetMultipleContentItemsData(string[] itemIDs, string[] downloadPath);

		string GetContentItemSourceUri();

		/// <summary>
		/// The struct goes by reference in both directions, so native code may overwrite the
		/// caller's copy.
		/// </summary>
		void GetContentItemItemInfoValue(string sourceUri, [In, Out] ref ItemInfoValue itemInfoValue);

		void DeleteItem(string folderID, string itemID);

		string GetSolutionTemplates();

		string GetSolutionTemplateData(string itemID, string downloadPath);

		/// <summary>
		/// Explicit VARIANT_BOOL return, where zero is false and -1 is true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
        bool CanDeletePortalService(ref ItemInfoValue iiv);

		string GetContentItemPackInfo(string itemID, string itemTypeID, string downloadPath);

		string GetDownloadAndUnpackingLocation(string itemType);

		string CreateFolder(string portalURL, string folderName);

		/// <summary>
		/// Returns bool without a MarshalAs attribute, so COM interop's default bool marshaling
		/// applies.
		/// </summary>
		bool DeleteFolder(string portalURL, string folderName);

		bool RenameFolder(string portalURL, string oldFolderName, string newFolderName);

		string GetSearchContentUsersByCategory(string query, string category, SortFieldOptions options, string bbox, bool isAlphabetical, int start, int num);

		string GetSearchSorted(string query, SortFieldOptions options, bool isAlphabetical, string bbox, int start, int num);

		string GetCategorySchema(string ID);

		string GetUserAccess(string query, SortFieldOptions options, bool isAlphabetical, bool userOnly, int start, int num);

		string GetGroupCategorySchema(string ID);

		string GetContentUsersFolderSorted(string query, string folderID, SortFieldOptions options, bool isAlphabetical, int start, int num);

		string GetContentGroup(string groupIdPart, string categoryPart, string userQueryPart, SortFieldOptions options, string bbox, bool isAlphabetical, bool withTags, int start, int num, out string portalURL);

		string GetLivingAtlasRegions(string locale);
    }
}
