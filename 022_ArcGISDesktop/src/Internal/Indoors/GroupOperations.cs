/*
 * Wraps edits to indoors groups as undoable Operations: adding a group, grouping categories under
 * a group, renaming, removing and moving groups. They follow the same pattern as the category
 * operations. The constructor stores the arguments, Do or DoAsync forwards them to the
 * CategoryManager singleton and keeps the returned number as the ID, and -1 marks a failed Do and
 * turns off undo and redo. Undo, redo and disposal return to the manager with the operation's _id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Base for group edits. Its constructor, Dispose, CanUndo, CanRedo, Category and undo/redo
  /// bodies match those of CategoryOperation line for line, and all of them forward to
  /// CategoryManager.
  /// </summary>
  internal abstract class GroupOperation : Operation
  {
    /// <summary>
    /// Makes Dispose call RemoveOperation on the manager only on its first call.
    /// </summary>
    protected bool _disposed;
    protected IndoorsGroup _indoorsGroup;
    protected string _mapPath;
    protected Progressor _progressor;

    private GroupOperation() { }

    public GroupOperation(string mapPath, Progressor progressor)
    {
      _mapPath = mapPath;
      // A null progressor is replaced with Progressor.None so the first DoAsync forwards a
      // non-null value.
      _progressor = progressor == null ? Progressor.None : progressor;
    }

    /// <summary>
    /// The base Dispose runs first. The manager is then told once to drop _id.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      if (!_disposed)
      {
        _disposed = true;
        CategoryManager.GetCategoryManager().RemoveOperation(_id);
      }
    }

    /// <summary>
    /// True only when Do or DoAsync got back an ID of 0 or more. A -1 result disables both undo and
    /// redo.
    /// </summary>
    public override bool CanUndo => base.ID > -1;

    public override bool CanRedo => base.ID > -1;

    public override string Category => CategoryOperationsRes.IndoorsCategories;

    protected override Task RedoAsync()
    {
      return CategoryManager.GetCategoryManager().RedoOperation(_id);
    }

    protected override Task UndoAsync()
    {
      return CategoryManager.GetCategoryManager().UndoOperation(_id);
    }
  }

  #region Add group

  internal class AddGroupOperation : GroupOperation
  {
    public AddGroupOperation(string mapPath, IndoorsGroup group, Progressor progressor = null) : base(mapPath, progressor)
    {
      // Stores what DeepCopy returns for the group passed by ref. GroupCategoriesOperation reuses
      // this constructor, so it stores the group the same way.
      _indoorsGroup = IndoorsGroup.DeepCopy(ref group);
    }

    public override string Name => CategoryOperationsRes.OperationAddGroup;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().AddGroupNativeAsync(_mapPath, _indoorsGroup, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().AddGroupNative(_mapPath, _indoorsGroup);
      _progressor = null;
      // Returns false only when the manager hands back -1. Any other ID counts as done.
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Group categories

  /// <summary>
  /// Inherits the stored group from AddGroupOperation and overrides both Do methods. It therefore
  /// calls GroupCategoriesNative with the category IDs instead of AddGroupNative.
  /// </summary>
  internal class GroupCategoriesOperation : AddGroupOperation
  {
    private List<string> _indoorsCategoryIds;

    public GroupCategoriesOperation(string mapPath, IndoorsGroup group, List<string> categoryIds, Progressor progressor = null) : base(mapPath, group, progressor)
    {
      // Keeps the caller's list itself, so later edits to that list before Do runs are what gets
      // forwarded.
      _indoorsCategoryIds = categoryIds;
    }

    public override string Name => CategoryOperationsRes.OperationGroupCategories;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().GroupCategoriesNativeAsync(_mapPath, _indoorsGroup, _indoorsCategoryIds, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().GroupCategoriesNative(_mapPath, _indoorsGroup, _indoorsCategoryIds);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Rename group

  internal class RenameGroupOperation : GroupOperation
  {
    private Guid _itemId;
    private string _name;

    public RenameGroupOperation(string mapPath, Guid itemId, string name, Progressor progressor = null) : base(mapPath, progressor)
    {
      _itemId = itemId;
      _name = name;
    }

    public override string Name => CategoryOperationsRes.OperationRenameGroup;

    protected override async Task DoAsync()
    {
      // Renaming a group goes through the same RenameCategoryNative manager call as category
      // renaming, with the group's item ID.
      base.ID = await CategoryManager.GetCategoryManager().RenameCategoryNativeAsync(_mapPath, _itemId, _name, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().RenameCategoryNative(_mapPath, _itemId, _name);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Remove groups

  internal class RemoveGroupsOperation : GroupOperation
  {
    private List<Guid> _indoorsGroupIds = new List<Guid>();

    public RemoveGroupsOperation(string mapPath, List<Guid> groupIds, Progressor progressor = null) : base(mapPath, progressor)
    {
      // The group IDs are copied into an owned list. A null groupIds throws ArgumentNullException
      // from AddRange.
      _indoorsGroupIds.AddRange(groupIds);
    }

    public override string Name => CategoryOperationsRes.OperationRemoveGroups;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().RemoveGroupsNativeAsync(_mapPath, _indoorsGroupIds, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().RemoveGroupsNative(_mapPath, _indoorsGroupIds);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Move groups

  internal class MoveGroupsOperation : GroupOperation
  {
    private int _newIndex;
    private List<string> _indoorsGroupIds = new List<string>();

    public MoveGroupsOperation(string mapPath, List<string> groupIds, int newIndex, Progressor progressor = null) : base(mapPath, progressor)
    {
      // Replaces the empty list from the field initializer with the caller's list reference, so
      // the caller's later changes are visible. newIndex is forwarded without any range check.
      _indoorsGroupIds = groupIds;
      _newIndex = newIndex;
    }

    public override string Name => CategoryOperationsRes.OperationMoveGroup;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().MoveGroupsNativeAsync(_mapPath, _indoorsGroupIds, _newIndex, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().MoveGroupsNative(_mapPath, _indoorsGroupIds, _newIndex);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion
}
