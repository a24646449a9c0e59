/*
 * Wraps indoor group edits (adding, grouping categories, renaming, removing and reordering) as
 * undoable operations that hand the work to the shared CategoryManager singleton. Each operation
 * runs once through Do or DoAsync, which stores the id the manager returns in ID. Undo and redo
 * later replay that entry through the manager by id instead of repeating the work here. A returned
 * id of -1 marks failure: Do returns false, and undo and redo stay off. Disposing an operation
 * asks the manager to drop its entry.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal abstract class GroupOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    /// <summary>
    /// Set on the first Dispose, so the manager's RemoveOperation runs at most once even if Dispose
    /// is called again.
    /// </summary>
    protected bool _disposed = false;
    protected IndoorsGroup _indoorsGroup = null;
    protected string _mapPath = null;
    protected Progressor _progressor = null;

    /// <summary>
    /// Private, so no subclass can be built without going through the constructor that records the
    /// map path and progressor.
    /// </summary>
    private GroupOperation() { }
    public GroupOperation(string mapPath, Progressor progressor)
    {
      _mapPath = mapPath;
      // A null progressor becomes Progressor.None, so the first Do or DoAsync never hands the
      // manager a null progressor.
      _progressor = (progressor == null) ? Progressor.None : progressor;
    }

    public override void Dispose()
    {
      // base.Dispose runs on every call. Only the manager cleanup below is guarded by the flag.
      base.Dispose();
      if (_disposed == false)
      {
        _disposed = true;
        ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveOperation(_id);
      }
    }
    /// <summary>
    /// An ID of -1, the failure value, turns both undo and redo off. Any ID of 0 or higher turns
    /// them on.
    /// </summary>
    public override bool CanUndo { get { return (base.ID > -1); } }
    public override bool CanRedo { get { return (base.ID > -1); } }
    public override string Category { get { return CategoryOperationsRes.IndoorsCategories; } }
    /// <summary>
    /// Sealed, so every subclass undoes and redoes the same way: the manager replays the entry
    /// stored under _id, and the progressor plays no part.
    /// </summary>
    protected sealed override Task RedoAsync()
    { return ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RedoOperation(_id); }
    protected sealed override Task UndoAsync()
    { return ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UndoOperation(_id); }
  }

  internal class AddGroupOperation : GroupOperation
  {
    public AddGroupOperation(string mapPath, IndoorsGroup group, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      // The group is deep-copied, so later changes to the caller's group, its icons or its nested
      // categories do not change what this operation adds.
      _indoorsGroup = IndoorsGroup.DeepCopy(ref group);
    }

    public override string Name { get { return CategoryOperationsRes.OperationAddGroup; } }
    protected override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().AddGroupNativeAsync(_mapPath, _indoorsGroup, _progressor);
      // The progressor is dropped after the first run, because later replays go through
      // RedoOperation, which takes none.
      _progressor = null;
    }
    protected override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().AddGroupNative(_mapPath, _indoorsGroup);
      _progressor = null;
      // True unless the manager returned -1. For example, an ID of 7 gives true and leaves CanUndo
      // true.
      return (base.ID != -1);
    }
  }

  /// <summary>
  /// Inherits AddGroupOperation's constructor, so the group is deep-copied. Both run methods are
  /// replaced to group the given categories under it. The category id list is kept by reference,
  /// not copied.
  /// </summary>
  class GroupCategoriesOperation : AddGroupOperation
  {
    List<string> _indoorsCategoryIds = null;
    public GroupCategoriesOperation(string mapPath, IndoorsGroup group, List<string> categoryIds, Progressor progressor = null)
      : base(mapPath, group, progressor)
    {
      _indoorsCategoryIds = categoryIds;
    }
    public override string Name { get { return CategoryOperationsRes.OperationGroupCategories; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().GroupCategoriesNativeAsync(_mapPath, _indoorsGroup, _indoorsCategoryIds, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().GroupCategoriesNative(_mapPath, _indoorsGroup, _indoorsCategoryIds);
      _progressor = null;
      return (base.ID != -1);
    }
  }

  internal class RenameGroupOperation : GroupOperation
  {
    System.Guid _itemId = Guid.Empty;
    string _name = string.Empty;
    public RenameGroupOperation(string mapPath, System.Guid itemId, string name, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _itemId = itemId;
      _name = name;
    }

    public override string Name { get { return CategoryOperationsRes.OperationRenameGroup; } }
    protected sealed override async Task DoAsync()
    {
      // Renaming a group uses the same manager rename call that RenameCategoryOperation uses, with
      // the group's item id choosing what is renamed.
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RenameCategoryNativeAsync(_mapPath, _itemId, _name, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RenameCategoryNative(_mapPath, _itemId, _name);
      _progressor = null;
      return (base.ID != -1);
    }
  }
  internal sealed class RemoveGroupsOperation : GroupOperation
  {
    List<Guid> _indoorsGroupIds = new List<Guid>();
    public RemoveGroupsOperation(string mapPath, List<Guid> groupIds, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      // AddRange copies the ids into this operation's own list, so later changes to the caller's
      // list have no effect. A null list throws here.
      _indoorsGroupIds.AddRange(groupIds);
    }

    public override string Name { get { return CategoryOperationsRes.OperationRemoveGroups; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveGroupsNativeAsync(_mapPath, _indoorsGroupIds, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveGroupsNative(_mapPath, _indoorsGroupIds);
      _progressor = null;
      return (base.ID != -1);
    }
  }
  internal sealed class MoveGroupsOperation : GroupOperation
  {
    List<string> _indoorsGroupIds = new List<string>();
    int _newIndex = -1;
    public MoveGroupsOperation(string mapPath, List<string> groupIds, int newIndex, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      // Unlike RemoveGroupsOperation, this keeps the caller's list itself, so changes made to it
      // before the operation runs are seen by the manager.
      _indoorsGroupIds = groupIds;
      // The target index is passed to the manager unchanged.
      _newIndex = newIndex;
    }

    public override string Name { get { return CategoryOperationsRes.OperationMoveGroup; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().MoveGroupsNativeAsync(_mapPath, _indoorsGroupIds, _newIndex, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().MoveGroupsNative(_mapPath, _indoorsGroupIds, _newIndex);
      _progressor = null;
      return (base.ID != -1);
    }
  }
}
