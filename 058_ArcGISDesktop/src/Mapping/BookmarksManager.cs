/*
 * Passes each bookmark edit to the engine's bookmark service and returns the service's step id.
 * Each edit comes as a pair. The synchronous Native method must already run on the worker thread
 * and goes through Edit, which adds the current project's id. The Async twin queues that method
 * with QueuedTask.Run and the caller's progressor. The step-id methods look the service up again
 * and cast it to IDesktopServiceOperations to redo, undo or drop a step by its id.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The bookmark edits of the maps, done by the engine's bookmark service on the worker thread.
  /// Each edit returns the id under which the engine keeps the step (-1 when nothing was done);
  /// the bookmark operations hand that id back here to undo, redo or drop the step.
  /// </summary>
  internal partial class BookmarksManager
  {
    /// <summary>
    /// Looked up again on every access rather than cached, so it can be null whenever the service
    /// is not registered; every caller below checks for that.
    /// </summary>
    private static IBookmarkService BookmarkService => ServiceManager.Find<IBookmarkService>();

    /// <summary>Runs one bookmark edit of the engine for the current project (-1 without the service).</summary>
    private static int Edit(Func<IBookmarkService, int, int> edit)
    {
      // Throws when called off the worker thread, so the Native methods can only be called from
      // there; callers on other threads use the Async wrappers.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var service = BookmarkService;
      // The project id is read at call time, so the edit goes to whichever project is current when
      // the queued work runs, not when it was queued.
      return service == null ? -1 : edit(service, Project.Current.GetID());
    }

    #region Bookmark edits

    /// <summary>
    /// Plain viewer bookmark: no video URI and an elapsed time of 0.0.
    /// </summary>
    internal static int CreateBookmarkFromViewerNative(string name, string mapPath, int viewerId, string description) =>
      CreateBookmarkFromViewerNative(name, mapPath, viewerId, description, null, 0.0);

    internal static int CreateBookmarkFromViewerNative(string name, string mapPath, int viewerId, string description, string videoURI, double videoElapsedTime)
    {
      // Index is -1 here; UpdateBookmarkFromViewerAsync instead fills it with the bookmark's
      // position found by name. The lambda captures this local, so the ref argument refers to the
      // captured variable.
      var bookmarkInfo = new BookmarkInfo { name = name, mapPath = mapPath, description = description, videoURI = videoURI, videoElapsedTime = videoElapsedTime, index = -1 };
      return Edit((service, projectId) => service.AddBookmarkFromViewer(projectId, viewerId, ref bookmarkInfo));
    }

    /// <summary>
    /// The progressor goes to QueuedTask.Run, not to the service, so it covers the whole queued
    /// call.
    /// </summary>
    internal static Task<int> CreateBookmarkFromViewerNativeAsync(string name, string mapPath, int viewerId, string description, Progressor progressor) =>
      QueuedTask.Run(() => CreateBookmarkFromViewerNative(name, mapPath, viewerId, description), progressor);

    internal static Task<int> CreateBookmarkFromViewerNativeAsync(string name, string mapPath, int viewerId, string description, string videoURI, double videoElapsedTime, Progressor progressor) =>
      QueuedTask.Run(() => CreateBookmarkFromViewerNative(name, mapPath, viewerId, description, videoURI, videoElapsedTime), progressor);

    internal static int AddBookmarkNative(string mapPath, string bookmarkXml) =>
      Edit((service, projectId) => service.AddBookmark(projectId, mapPath, bookmarkXml));

    internal static Task<int> AddBookmarkNativeAsync(string mapPath, string bookmarkXml, Progressor progressor) =>
      QueuedTask.Run(() => AddBookmarkNative(mapPath, bookmarkXml), progressor);

    internal static int RemoveBookmarkNative(string mapPath, int index) =>
      Edit((service, projectId) => service.RemoveBookmark(projectId, mapPath, index));

    internal static Task<int> RemoveBookmarkNativeAsync(string mapPath, int index, Progressor progressor) =>
      QueuedTask.Run(() => RemoveBookmarkNative(mapPath, index), progressor);

    /// <summary>
    /// The info is taken by value and passed by ref from the lambda's captured copy; nothing the
    /// service writes into it goes back to the caller, who only gets the step id.
    /// </summary>
    internal static int UpdateBookmarkFromViewerNative(int viewerId, BookmarkInfo bookmarkInfo) =>
      Edit((service, projectId) => service.UpdateBookmark(projectId, viewerId, ref bookmarkInfo));

    internal static Task<int> UpdateBookmarkFromViewerNativeAsync(int viewerId, BookmarkInfo bookmarkInfo, Progressor progressor) =>
      QueuedTask.Run(() => UpdateBookmarkFromViewerNative(viewerId, bookmarkInfo), progressor);

    internal static int UpdateBookmarkFromDefinitionNative(string mapPath, int index, string bookmarkXml) =>
      Edit((service, projectId) => service.UpdateBookmarkFromDefinition(projectId, mapPath, index, bookmarkXml));

    internal static Task<int> UpdateBookmarkFromDefinitionNativeAsync(string mapPath, int index, string bookmarkXml, Progressor progressor) =>
      QueuedTask.Run(() => UpdateBookmarkFromDefinitionNative(mapPath, index, bookmarkXml), progressor);

    /// <summary>
    /// Moves a single bookmark; BatchedMoveBookmarkNative moves several in one step.
    /// </summary>
    internal static int MoveBookmarkNative(string mapPath, int currentIndex, int targetIndex) =>
      Edit((service, projectId) => service.MoveBookmark(projectId, mapPath, currentIndex, targetIndex));

    internal static Task<int> MoveBookmarkNativeAsync(string mapPath, int currentIndex, int targetIndex, Progressor progressor) =>
      QueuedTask.Run(() => MoveBookmarkNative(mapPath, currentIndex, targetIndex), progressor);

    /// <summary>
    /// One engine step for all the indices, so one undo restores them all.
    /// </summary>
    internal static int BatchedRemoveBookmarkNative(string mapPath, int[] indices) =>
      Edit((service, projectId) => service.BatchedRemoveBookmark(projectId, mapPath, indices));

    internal static Task<int> BatchedRemoveBookmarkNativeAsync(string mapPath, int[] indices, Progressor progressor) =>
      QueuedTask.Run(() => BatchedRemoveBookmarkNative(mapPath, indices), progressor);

    internal static int BatchedSortBookmarkNative(string mapPath, int[] newIndices) =>
      Edit((service, projectId) => service.BatchedSortBookmark(projectId, mapPath, newIndices));

    internal static Task<int> BatchedSortBookmarkNativeAsync(string mapPath, int[] newIndices, Progressor progressor) =>
      QueuedTask.Run(() => BatchedSortBookmarkNative(mapPath, newIndices), progressor);

    internal static int BatchedImportBookmarkNative(string mapPath, string[] paths, long mapViewingMode) =>
      Edit((service, projectId) => service.BatchedImportBookmark(projectId, mapPath, paths, mapViewingMode));

    internal static Task<int> BatchedImportBookmarkNativeAsync(string mapPath, string[] paths, long mapViewingMode, Progressor progressor) =>
      QueuedTask.Run(() => BatchedImportBookmarkNative(mapPath, paths, mapViewingMode), progressor);

    internal static int BatchedRemoveTimeExtentNative(string mapPath, int[] indices) =>
      Edit((service, projectId) => service.BatchedRemoveTimeExtent(projectId, mapPath, indices));

    internal static Task<int> BatchedRemoveTimeExtentNativeAsync(string mapPath, int[] indices, Progressor progressor) =>
      QueuedTask.Run(() => BatchedRemoveTimeExtentNative(mapPath, indices), progressor);

    internal static int BatchedRemoveRangeExtentNative(string mapPath, int[] indices) =>
      Edit((service, projectId) => service.BatchedRemoveRangeExtent(projectId, mapPath, indices));

    internal static Task<int> BatchedRemoveRangeExtentNativeAsync(string mapPath, int[] indices, Progressor progressor) =>
      QueuedTask.Run(() => BatchedRemoveRangeExtentNative(mapPath, indices), progressor);

    internal static int BatchedMoveBookmarkNative(string mapPath, int[] currentIndices, int targetIndex, double oldScrollOffset, double newScrollOffset) =>
      Edit((service, projectId) => service.BatchedMoveBookmark(projectId, mapPath, currentIndices, targetIndex, oldScrollOffset, newScrollOffset));

    internal static Task<int> BatchedMoveBookmarkNativeAsync(string mapPath, int[] currentIndices, int targetIndex, double oldScrollOffset, double newScrollOffset, Progressor progressor) =>
      QueuedTask.Run(() => BatchedMoveBookmarkNative(mapPath, currentIndices, targetIndex, oldScrollOffset, newScrollOffset), progressor);

    /// <summary>
    /// Called by BatchedRegroupBookmarksAsync, which turns its bookmarks into definition indices
    /// and drops any it cannot find. Both scroll offsets are handed to the service unchanged.
    /// </summary>
    internal static int BatchedRegroupBookmarksNative(string mapPath, int[] currentIndices, int targetIndex, double oldScrollOffset, double newScrollOffset, string newGroupName) =>
      Edit((service, projectId) => service.BatchedRegroupBookmarks(projectId, mapPath, currentIndices, targetIndex, oldScrollOffset, newScrollOffset, newGroupName));

    internal static Task<int> BatchedRegroupBookmarksNativeAsync(string mapPath, int[] currentIndices, int targetIndex, double oldScrollOffset, double newScrollOffset, string newGroupName, Progressor progressor) =>
      QueuedTask.Run(() => BatchedRegroupBookmarksNative(mapPath, currentIndices, targetIndex, oldScrollOffset, newScrollOffset, newGroupName), progressor);

    #endregion

    #region Steps kept by the engine

    /// <summary>
    /// When the service is missing or lacks IDesktopServiceOperations, the null-conditional call
    /// does nothing and the task completes normally.
    /// </summary>
    internal static Task RedoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          (BookmarkService as IDesktopServiceOperations)?.ReDo(id);
        }
        catch (COMException)
        {
          // Only a COMException is replaced, by an Exception carrying this message; any other
          // exception reaches the awaiting caller unchanged.
          throw new Exception("ReDo Failed.");
        }
      });
    }

    /// <summary>
    /// Mirrors RedoOperation: a missing service is a silent no-op and a COMException is rethrown as
    /// a plain Exception.
    /// </summary>
    internal static Task UndoOperation(int id)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          (BookmarkService as IDesktopServiceOperations)?.UnDo(id);
        }
        catch (COMException)
        {
          throw new Exception("UnDo Failed.");
        }
      });
    }

    /// <summary>Drops the engine's record of the step; a stale or unknown id is ignored.</summary>
    internal static async void RemoveOperation(int id)
    {
      // Being async void, the caller cannot await this; the empty catch swallows every failure, so
      // a stale or unknown id never surfaces as an unobserved exception.
      try
      {
        await QueuedTask.Run(() => (BookmarkService as IDesktopServiceOperations)?.Remove(id));
      }
      catch { }
    }

    #endregion

    /// <summary>
    /// Removes every bookmark of the map, on the worker thread ahead of any call queued after it.
    /// The removal is not kept as an undoable step.
    /// </summary>
    internal void ClearMapBookmarks(string mapPath)
    {
      // The task is not returned, so callers cannot await the clearing or see its failures;
      // ordering comes only from the worker thread's queue.
      QueuedTask.Run(() =>
      {
        var service = BookmarkService;
        if (service == null)
          return;
        var projectId = Project.Current.GetID();
        // GetLength(0) is the first dimension of the returned bookmark array; a null array counts
        // as 0 and ends the call.
        var count = service.GetMapBookmarksProject(projectId, mapPath)?.GetLength(0) ?? 0;
        if (count == 0)
          return;
        // Builds every index of the map, e.g. count 3 gives [0, 1, 2], so one batched step removes
        // them all. It calls the service directly rather than Edit, because this already runs on
        // the worker thread.
        var id = service.BatchedRemoveBookmark(projectId, mapPath, Enumerable.Range(0, count).ToArray());
        // A step id above -1 means the engine recorded the removal; dropping that record at once
        // is what keeps the clearing out of undo. With -1 there is no step to drop.
        if (id > -1)
          (service as IDesktopServiceOperations)?.Remove(id);
      });
    }
  }
}
