/*
 * Exposes an online item's properties through paired get and set calls on a COM interface: title,
 * description, snippet, thumbnail path and query, item ID, cache key, source portal URL and two
 * basemap flags. String getters return BSTRs, and setters take their strings with default COM
 * marshalling.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using System.Runtime.InteropServices;

[ComImport]
[Guid("A239FB69-DD98-49CF-88A6-6D273528C3A2")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsable(EditorBrowsableState.Never)]
interface IOnlineItemInterop
{
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetTitle();
	void SetTitle(string title);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetDescription();
	void SetDescription(string description);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSnippet();
	void SetSnippet(string snippet);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetThumbnailFilePath();
	void SetThumbnailFilePath(string thumbnailFilePath);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetItemId();
	void SetItemId(string itemId);

	/// <summary>
	/// With no MarshalAs, the bool getters and setters use the two-byte VARIANT_BOOL that COM
	/// interop applies by default.
	/// </summary>
	bool GetIsDefaultBasemap();
	void SetIsDefaultBasemap(bool isDefaultBasemap);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetItemCacheKey();
	void SetItemCacheKey(string key);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetThumbnailQuery();
	void SetThumbnailQuery(string thumbnailQuery);

	bool GetIs2DBasemap();
	void SetIs2DBasemap(bool is2DBasemap);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSourcePortalUrl();
	void SetSourcePortalUrl(string sourcePortalUrl);
}
