/*
 * Declares a COM callback interface whose methods report bookmark additions, updates, removals,
 * moves, regrouping, folder renames and reordering, along with requests to go to a time or a
 * range. OnBatchedSyncStart, OnBatchedSyncPush and OnBatchedSyncEnd make up a batch. Only the push
 * carries old and new indexes with a bookmark, and only the end carries the map path and a scroll
 * offset.
 */
using ArcGIS.Core.CIM;
using System;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
	[Guid("D30A262A-B70E-4240-9708-0F5A48CCE2C7")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface IBookmarksSync
	{
		void OnAddBookmark(
						[In, MarshalAs(UnmanagedType.Struct)] ref BookmarkInfo bookmarkInfo,
						bool isMapLoad,
						bool isProjectLoad);

		void OnUpdateBookmark(
						[In, MarshalAs(UnmanagedType.Struct)] ref BookmarkInfo bookmarkInfo);

		void OnRemoveBookmarks(string mapPath, int[] bookmarkIndices);

		void OnMoveBookmarks(string mapPath, int[] oldIndices, int[] newIndices);

		/// <summary>
		/// The time and range arguments repeat BookmarkInfo's start and end time, time reference
		/// XML, time relation and range fields, passed one by one rather than as the struct.
		/// </summary>
		void OnGoToTemporalBookmark(double startTime, double endTime, string timeReferenceXML, esriTimeRelation timeRelation);

		void OnGoToRangeBookmark(double rangeMin, double rangeMax, string rangeName, RangeRelation relation, bool isExclusion, string layerRanges);

		void OnBatchedSyncStart();

		void OnBatchedSyncPush(int oldIndex, int newIndex, ref BookmarkInfo bookmarkInfo);

		void OnBatchedSyncEnd(string mapPath, double scrollOffset);

		void OnAddBookmarks(bool isMapLoad, bool isProjectLoad);

		void OnUpdateBookmarks();

		void OnRegroupBookmarks(string mapPath);

		void OnRenameBookmarkFolder(string mapPath, string oldName, string newName);

		void OnReorderBookmarks(string mapPath, int[] newIndices);

		void OnUpdateAllThumbnailsCompleted(string mapPath, bool isCanceled);
	}
}
