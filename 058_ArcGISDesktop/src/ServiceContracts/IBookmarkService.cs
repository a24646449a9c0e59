/*
 * Declares the COM interface that loads, adds, updates, removes, moves, sorts, regroups, imports,
 * exports and navigates to the bookmarks of a map, and refreshes their thumbnails. Maps are
 * addressed by a project ID and a map path. Bookmarks are referred to by integer index or by an
 * XML definition, and the Batched calls take index arrays so that many bookmarks are handled in
 * one call.
 */
using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	/// <summary>
	/// With ComImport and InterfaceIsIUnknown, methods bind by vtable slot in declaration order, so
	/// inserting or reordering a method shifts every later slot.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("3D86A472-6157-4958-B981-914DDFF06458")]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface IBookmarkService
	{
		void LoadBookmarks(
						int projectID);

		void LoadMapBookmarks(
						int projectID,
						string mapPath);

		/// <summary>
		/// Returns a two-dimensional SAFEARRAY of VARIANTs as object[,]; this declaration fixes
		/// neither of its dimensions.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
		object[,] GetMapBookmarksProject(
						int projectID,
						string mapPath);

		int AddBookmark(
						int projectID,
						string mapPath,
						string bookmarkXml);

		int CaptureViewer(
						int viewerID);

		/// <summary>
		/// [In] on a ref struct with string fields marshals it to native code without copying
		/// changes back to the caller.
		/// </summary>
		int AddBookmarkFromViewer(
						int projectID,
						int viewerId,
						[In, MarshalAs(UnmanagedType.Struct)]
						ref BookmarkInfo bookmarkInfo);

		int UpdateBookmarkFromDefinition(
						int projectID,
						string mapPath,
						int bookmark,
						string bookmarkXml);

		int UpdateBookmark(
						int projectID,
						int viewerId,
						[In, MarshalAs(UnmanagedType.Struct)]
						ref BookmarkInfo bookmarkInfo);

		int RemoveBookmark(
						int projectID,
						string mapPath,
						int bookmark);

		int MoveBookmark(
						int projectID,
						string mapPath,
						int oldIndex,
						int newIndex);

		int BatchedRemoveBookmark(
						int projectID,
						string mapPath,
						int[] bookmarkIndices);

		int BatchedSortBookmark(
						int projectID,
						string mapPath,
						int[] bookmarkIndices);

		/// <summary>
		/// mapViewingMode is a long here but an int in ImportBookmarksFromFiles, so the two import
		/// calls pass different widths.
		/// </summary>
		int BatchedImportBookmark(
						int projectID,
						string mapPath,
						string[] paths,
						long mapViewingMode);

		int BatchedRemoveTimeExtent(
						int projectID,
						string mapPath,
						int[] bookmarkIndices);

		int BatchedRemoveRangeExtent(
						int projectID,
						string mapPath,
						int[] bookmarkIndices);

		/// <summary>
		/// newIndex is a long, while the indices in oldIndices are ints.
		/// </summary>
		int BatchedMoveBookmark(
						int projectID,
						string mapPath,
						[In] int[] oldIndices,
						long newIndex,
						double oldScrollOffset,
						double newScrollOffset);

		int BatchedRegroupBookmarks(
						int projectID,
						string mapPath,
						[In] int[] oldIndices,
						long newIndex,
						double oldScrollOffset,
						double newScrollOffset,
						string newGroupName);

		void GoTo(
						int projectID,
						string mapPath,
						int bookmark,
						int viewerID,
						bool zoomTo,
						bool ignoreNullTimeRange);

		void GoToDefinition(
						int projectID,
						string mapPath,
						string cimBookmarkXML,
						int viewerID,
						bool zoomTo,
						bool ignoreNullTimeRange);

		string GetBookmarkDefinition(
						int projectID,
						string mapPath,
						int bookmark);

		void ExportBookmarksToFile(
						string path,
						int projectID,
						string mapPath);

		void ExportSelectedBookmarksToFile(
						string path,
						int projectID,
						string mapPath,
						[In] int[] bookmarkIndices);

		void ImportBookmarksFromFiles(
						string[] paths,
						int projectID,
						string mapPath,
						int mapViewingMode);

		/// <summary>
		/// IsUpdatingAllThumbnails and CancelUpdatingAllThumbnails are keyed by the same project ID
		/// and map path, without the viewer ID or map copy path this call takes.
		/// </summary>
		void UpdateAllThumbnails(
						int projectID,
						int viewerID,
						string mapPath,
						string mapCopyPath,
						MapViewingMode mapViewingMode);

		bool IsUpdatingAllThumbnails(
						int projectID,
						string mapPath);

		void CancelUpdatingAllThumbnails(
						int projectID,
						string mapPath);
	}
}
