/*
 * Wraps each bookmark edit as an undoable operation: create, add from XML, remove, update, move,
 * sort, import, clear time or range extents, and regroup. Every subclass runs its edit through a
 * BookmarksManager native call, synchronously in Do or asynchronously in DoAsync, and stores the
 * returned value in ID. Undo and redo hand that ID back to BookmarksManager, and Dispose removes
 * it there once. A returned ID of -1 means the edit failed: Do returns false, and CanUndo and
 * CanRedo report false.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;
using System;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Base for all bookmark operations. The label shown for the operation is _nameFormat with
  /// _bookmarkName substituted into it.
  /// </summary>
  internal abstract class BookmarkOperation : Framework.Contracts.Operation
  {
    /// <summary>
    /// Makes sure BookmarksManager.RemoveOperation runs at most once, even if Dispose is called
    /// again.
    /// </summary>
    protected bool _disposed = false;
    protected string _bookmarkName;
    protected string _nameFormat;
    protected Progressor _progressor = null;
    protected bool _isAsync = false;
    protected string _bookmarkDescription;

    public BookmarkOperation(string bookmarkName, string nameFormat, bool isAsync, Progressor progressor)
    {
      _bookmarkName = bookmarkName;
      _nameFormat = nameFormat;
      _isAsync = isAsync;
      _progressor = progressor;
    }

    /// <summary>
    /// The base is disposed on every call, but the manager entry is released only on the first
    /// call.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      if (!_disposed)
      {
        _disposed = true;
        BookmarksManager.RemoveOperation(ID);
      }
    }

    public override string Name
    {
      get { return string.Format(_nameFormat, _bookmarkName); }
    }

    public override bool CanUndo
    {
      // An ID of -1 marks a failed edit, so no undo or redo is offered for it.
      get { return base.ID > -1; }
    }

    public override bool CanRedo
    {
      get { return base.ID > -1; }
    }

    public override string Category
    {
      get { return OperationsRes.BookmarkCategory; }
    }

    /// <summary>
    /// Redo and undo hold no state of their own. The manager looks up and reverses the edit by the
    /// ID stored during Do or DoAsync.
    /// </summary>
    protected override Task RedoAsync()
    {
      return BookmarksManager.RedoOperation(ID);
    }

    protected override Task UndoAsync()
    {
      return BookmarksManager.UndoOperation(ID);
    }
  }

  /// <summary>
  /// Creates a bookmark from a viewer's current view. The second constructor also records a video
  /// URI and elapsed time.
  /// </summary>
  internal class CreateBookmarkOperation : BookmarkOperation
  {
    private string _mapPath;
    private int _viewerId;
    private string _videoURI;
    private double _videoElapsedTime;

    public CreateBookmarkOperation(string bookmarkName, string mapPath, int viewerId, string bookmarkDescription,
      Progressor progressor)
      : base(bookmarkName, OperationsRes.BookmarkCreateFmt, true, progressor)
    {
      _mapPath = mapPath;
      _viewerId = viewerId;
      _bookmarkDescription = bookmarkDescription;
    }

    public CreateBookmarkOperation(string bookmarkName, string mapPath, int viewerId, string bookmarkDescription,
      string videoURI, double videoElapsedTime, Progressor progressor)
      : base(bookmarkName, OperationsRes.BookmarkCreateFmt, true, progressor)
    {
      _mapPath = mapPath;
      _viewerId = viewerId;
      _bookmarkDescription = bookmarkDescription;
      _videoURI = videoURI;
      _videoElapsedTime = videoElapsedTime;
    }

    protected override async Task DoAsync()
    {
      // A null or empty video URI selects the plain overload. Otherwise the video position is
      // stored with the bookmark.
      if (!String.IsNullOrEmpty(_videoURI))
        ID = await BookmarksManager.CreateBookmarkFromViewerNativeAsync(_bookmarkName, _mapPath, _viewerId,
          _bookmarkDescription, _videoURI, _videoElapsedTime, _progressor);
      else
        ID = await BookmarksManager.CreateBookmarkFromViewerNativeAsync(_bookmarkName, _mapPath, _viewerId,
        _bookmarkDescription, _progressor);
      // The progressor is used only for this first run. Undo and redo go through the manager by ID
      // and never read it, so each subclass clears it here.
      _progressor = null;
    }

    protected override bool Do()
    {
      if (!String.IsNullOrEmpty(_videoURI))
        ID = BookmarksManager.CreateBookmarkFromViewerNative(_bookmarkName, _mapPath, _viewerId, _bookmarkDescription,
          _videoURI, _videoElapsedTime);
      else
        ID = BookmarksManager.CreateBookmarkFromViewerNative(_bookmarkName, _mapPath, _viewerId, _bookmarkDescription);
      _progressor = null;
      // Every subclass's Do follows this pattern: false when the manager returns -1.
      return ID != -1;
    }
  }

  /// <summary>
  /// Adds a bookmark from its XML definition to the map at _mapPath.
  /// </summary>
  internal class AddBookmarkOperation : BookmarkOperation
  {
    private string _mapPath;
    private string _bookmarkXml;

    public AddBookmarkOperation(string mapPath, string name, string bookmarkXml, Progressor progressor)
      : base(name, OperationsRes.BookmarkCreateFmt, true, progressor)
    {
      _mapPath = mapPath;
      _bookmarkXml = bookmarkXml;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.AddBookmarkNativeAsync(_mapPath, _bookmarkXml, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.AddBookmarkNative(_mapPath, _bookmarkXml);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Removes the single bookmark at _index in the map.
  /// </summary>
  internal class RemoveBookmarkOperation : BookmarkOperation
  {
    private string _mapPath;
    private int _index;

    public RemoveBookmarkOperation(string bookmarkName, string mapPath, int index, Progressor progressor)
      : base(bookmarkName, OperationsRes.BookmarkRemoveFmt, true, progressor)
    {
      _mapPath = mapPath;
      _index = index;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.RemoveBookmarkNativeAsync(_mapPath, _index, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.RemoveBookmarkNative(_mapPath, _index);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Updates a bookmark from a viewer. The rename flag only chooses between the rename and update
  /// labels. bookmarkInfo supplies the label name, so it must not be null.
  /// </summary>
  internal class UpdateBookmarkOperation : BookmarkOperation
  {
    private ServiceContracts.BookmarkInfo _bookmarkInfo;
    private int _viewerId = -1;

    public UpdateBookmarkOperation(int viewerId, bool rename, ServiceContracts.BookmarkInfo bookmarkInfo, bool isAsync, Progressor progressor)
      : base(bookmarkInfo.name, rename ? OperationsRes.BookmarkRenameFmt : OperationsRes.BookmarkUpdateFmt, isAsync, progressor)
    {
      _viewerId = viewerId;
      _bookmarkInfo = bookmarkInfo;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.UpdateBookmarkFromViewerNativeAsync(_viewerId, _bookmarkInfo, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.UpdateBookmarkFromViewerNative(_viewerId, _bookmarkInfo);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Replaces the bookmark at _index with the supplied XML definition.
  /// </summary>
  internal class UpdateBookmarkFromDefinitionOperation : BookmarkOperation
  {
    private string _mapPath;
    private int _index;
    private string _bookmarkXml;

    public UpdateBookmarkFromDefinitionOperation(string bookmarkName, string mapPath, int index, string bookmarkXml, Progressor progressor)
      : base(bookmarkName, OperationsRes.BookmarkUpdateFmt, true, progressor)
    {
      _mapPath = mapPath;
      _index = index;
      _bookmarkXml = bookmarkXml;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.UpdateBookmarkFromDefinitionNativeAsync(_mapPath, _index, _bookmarkXml, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.UpdateBookmarkFromDefinitionNative(_mapPath, _index, _bookmarkXml);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Moves one bookmark from _currentIndex to _targetIndex.
  /// </summary>
  internal class MoveBookmarkOperation : BookmarkOperation
  {
    private string _mapPath;
    private int _currentIndex;
    private int _targetIndex;

    public MoveBookmarkOperation(string bookmarkName, string mapPath, int currentIndex, int targetIndex, Progressor progressor)
      : base(bookmarkName, OperationsRes.BookmarkMoveFmt, true, progressor)
    {
      _mapPath = mapPath;
      _currentIndex = currentIndex;
      _targetIndex = targetIndex;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.MoveBookmarkNativeAsync(_mapPath, _currentIndex, _targetIndex, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.MoveBookmarkNative(_mapPath, _currentIndex, _targetIndex);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// The label depends on the count. One index shows the bookmark name with the singular format.
  /// Three indices show "3" with the plural format. indices must not be null.
  /// </summary>
  internal class BatchedRemoveBookmarkOperation : BookmarkOperation
  {
    private string _mapPath;
    private int[] _indices;

    public BatchedRemoveBookmarkOperation(string bookmarkName, string mapPath, int[] indices, Progressor progressor)
      : base(indices.Length == 1 ? bookmarkName : indices.Length.ToString(), indices.Length == 1 ? OperationsRes.BookmarkRemoveFmt : OperationsRes.BookmarksRemoveFmt, true, progressor)
    {
      _mapPath = mapPath;
      _indices = indices;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.BatchedRemoveBookmarkNativeAsync(_mapPath, _indices, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.BatchedRemoveBookmarkNative(_mapPath, _indices);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// The caller's operationName is the entire format, and the bookmark name is empty.
  /// </summary>
  internal class BatchedSortBookmarkOperation : BookmarkOperation
  {
    private string _mapPath;
    private int[] _newIndices;

    public BatchedSortBookmarkOperation(string mapPath, int[] newIndices, string operationName, Progressor progressor)
      : base("", operationName, true, progressor)
    {
      _mapPath = mapPath;
      _newIndices = newIndices;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.BatchedSortBookmarkNativeAsync(_mapPath, _newIndices, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.BatchedSortBookmarkNative(_mapPath, _newIndices);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Imports bookmarks from every file in _paths, passing the map viewing mode along to the
  /// manager.
  /// </summary>
  internal class BatchedImportBookmarkOperation : BookmarkOperation
  {
    private string _mapPath;
    private string[] _paths;
    private long _mapViewingMode;

    public BatchedImportBookmarkOperation(string mapPath, string[] paths, long mapViewingMode,
      Progressor progressor)
      : base("", OperationsRes.BookmarksImportFmt, true, progressor)
    {
      _mapPath = mapPath;
      _paths = paths;
      _mapViewingMode = mapViewingMode;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.BatchedImportBookmarkNativeAsync(_mapPath, _paths, _mapViewingMode, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.BatchedImportBookmarkNative(_mapPath, _paths, _mapViewingMode);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Clears the time extent of the bookmarks at _indices. It uses the same singular and plural
  /// labelling as batched remove.
  /// </summary>
  internal class BatchedRemoveTimeExtentOperation : BookmarkOperation
  {
    private string _mapPath;
    private int[] _indices;

    public BatchedRemoveTimeExtentOperation(string bookmarkName, string mapPath, int[] indices, Progressor progressor)
      : base(indices.Length == 1 ? bookmarkName : indices.Length.ToString(), indices.Length == 1 ? OperationsRes.BookmarkRemoveTimeFmt : OperationsRes.BookmarksRemoveTimeFmt, true, progressor)
    {
      _mapPath = mapPath;
      _indices = indices;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.BatchedRemoveTimeExtentNativeAsync(_mapPath, _indices, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.BatchedRemoveTimeExtentNative(_mapPath, _indices);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Clears the range extent of the bookmarks at _indices. It uses the same singular and plural
  /// labelling as batched remove.
  /// </summary>
  internal class BatchedRemoveRangeExtentOperation : BookmarkOperation
  {
    private string _mapPath;
    private int[] _indices;

    public BatchedRemoveRangeExtentOperation(string bookmarkName, string mapPath, int[] indices, Progressor progressor)
      : base(indices.Length == 1 ? bookmarkName : indices.Length.ToString(), indices.Length == 1 ? OperationsRes.BookmarkRemoveRangeFmt : OperationsRes.BookmarksRemoveRangeFmt, true, progressor)
    {
      _mapPath = mapPath;
      _indices = indices;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.BatchedRemoveRangeExtentNativeAsync(_mapPath, _indices, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.BatchedRemoveRangeExtentNative(_mapPath, _indices);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Moves several bookmarks to _targetIndex and passes the list scroll offsets from before and
  /// after to the manager. The fields are protected so the regroup subclass can reuse them.
  /// </summary>
  internal class BatchedMoveBookmarkOperation : BookmarkOperation
  {
    protected string _mapPath;
    protected int[] _currentIndices;
    protected int _targetIndex;
    protected double _oldScrollOffset;
    protected double _newScrollOffset;

    public BatchedMoveBookmarkOperation(string bookmarkName, string mapPath, int[] currentIndices, int targetIndex, double oldScrollOffset, double newScrollOffset, Progressor progressor)
      : base(currentIndices.Length == 1 ? bookmarkName : currentIndices.Length.ToString(), currentIndices.Length == 1 ? OperationsRes.BookmarkMoveFmt : OperationsRes.BookmarksMoveFmt, true, progressor)
    {
      _mapPath = mapPath;
      _currentIndices = currentIndices;
      _targetIndex = targetIndex;
      _oldScrollOffset = oldScrollOffset;
      _newScrollOffset = newScrollOffset;
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.BatchedMoveBookmarkNativeAsync(_mapPath, _currentIndices, _targetIndex, _oldScrollOffset, _newScrollOffset, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.BatchedMoveBookmarkNative(_mapPath, _currentIndices, _targetIndex, _oldScrollOffset, _newScrollOffset);
      _progressor = null;
      return ID != -1;
    }
  }

  /// <summary>
  /// Reuses the move fields but calls the regroup native methods with a group name. The label
  /// starts as the move label and changes to folder create or folder rename using the new group
  /// name. isNewFolder wins when both flags are set.
  /// </summary>
  internal class BatcheRegroupBookmarksOperation : BatchedMoveBookmarkOperation
  {
    private string _newGroupName;

    public BatcheRegroupBookmarksOperation(string bookmarkName, string mapPath, int[] currentIndices, int targetIndex, double oldScrollOffset, double newScrollOffset, string newGroupName, bool isNewFolder, bool isRenameFolder, Progressor progressor)
      : base(bookmarkName, mapPath, currentIndices, targetIndex, oldScrollOffset, newScrollOffset, progressor)
    {
      _newGroupName = newGroupName;
      if (isNewFolder)
      {
        _bookmarkName = newGroupName;
        _nameFormat = OperationsRes.BookmarkFolderCreateFmt;
      }
      else if (isRenameFolder)
      {
        _bookmarkName = newGroupName;
        _nameFormat = OperationsRes.BookmarkFolderRenameFmt;
      }
    }

    protected override async Task DoAsync()
    {
      ID = await BookmarksManager.BatchedRegroupBookmarksNativeAsync(_mapPath, _currentIndices, _targetIndex, _oldScrollOffset, _newScrollOffset, _newGroupName, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      ID = BookmarksManager.BatchedRegroupBookmarksNative(_mapPath, _currentIndices, _targetIndex, _oldScrollOffset, _newScrollOffset, _newGroupName);
      _progressor = null;
      return ID != -1;
    }
  }
}
