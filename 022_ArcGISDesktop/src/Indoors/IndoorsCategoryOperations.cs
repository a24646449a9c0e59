/*
 * Wraps indoor category edits (renaming, icons, expressions, field mappings, search fields,
 * suggestion templates, adding, removing and moving) as undoable operations over the
 * CategoryManager singleton. Each subclass captures its arguments in the constructor, deep-copying
 * category and group objects and copying some id lists. It then calls the matching manager method
 * from Do or DoAsync and stores the returned id in ID. An id of -1 means failure: Do returns
 * false, and CanUndo and CanRedo stay false. Undo, redo and disposal all pass the stored id back
 * to the manager, which holds the real state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal abstract class CategoryOperation : ArcGIS.Desktop.Framework.Contracts.Operation
  {
    /// <summary>
    /// Set on the first Dispose, so the manager is asked to remove this operation's entry only
    /// once.
    /// </summary>
    protected bool _disposed = false;
    protected IndoorsCategory _indoorsCategory = null;
    protected string _mapPath = null;
    protected Progressor _progressor = null;

    /// <summary>
    /// Private, so every subclass must pass a map path and progressor through the public
    /// constructor.
    /// </summary>
    private CategoryOperation() { }
    public CategoryOperation(string mapPath, Progressor progressor)
    {
      _mapPath = mapPath;
      // Null becomes Progressor.None, so the manager always gets a progressor object on the first
      // run.
      _progressor = (progressor == null) ? Progressor.None : progressor;
    }

    public override void Dispose()
    {
      // The base cleanup runs on every call. Only the manager removal below is guarded.
      base.Dispose();
      if (_disposed == false)
      {
        _disposed = true;
        ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveOperation(_id);
      }
    }
    /// <summary>
    /// Any id of 0 or more turns undo and redo on. An id of -1, the failure result, turns both off.
    /// </summary>
    public override bool CanUndo { get { return (base.ID > -1); } }
    public override bool CanRedo { get { return (base.ID > -1); } }
    /// <summary>
    /// Returns the same category string as the group operations, so both kinds of edit fall under
    /// one undo category.
    /// </summary>
    public override string Category { get { return CategoryOperationsRes.IndoorsCategories; } }
    /// <summary>
    /// Sealed, so undo and redo for every subclass replay the stored _id through the manager and
    /// never rerun Do.
    /// </summary>
    protected sealed override Task RedoAsync()
    { return ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RedoOperation(_id); }
    protected sealed override Task UndoAsync()
    { return ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UndoOperation(_id); }
  }

  /// <summary>
  /// Calls the same manager rename method as RenameGroupOperation. The item id chooses which entry
  /// is renamed.
  /// </summary>
  internal sealed class RenameCategoryOperation : CategoryOperation
  {
    Guid _itemId = Guid.Empty;
    string _name = string.Empty;
    public RenameCategoryOperation(string mapPath, System.Guid itemId, string name, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _itemId = itemId;
      _name = name;
    }

    public override string Name { get { return CategoryOperationsRes.OperationRenameCategory; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RenameCategoryNativeAsync(_mapPath, _itemId, _name, _progressor);
      // Cleared after the first run, because redo goes through the manager by id and takes no
      // progressor.
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RenameCategoryNative(_mapPath, _itemId, _name);
      _progressor = null;
      // Success is any id other than -1. For example, -1 makes Do return false and also leaves
      // CanUndo false.
      return (base.ID != -1);
    }
  }

  internal sealed class UpdateCategoryIconsOperation : CategoryOperation
  {
    Guid _itemId = Guid.Empty;
    /// <summary>
    /// Stored as given and passed to the manager unchanged.
    /// </summary>
    ServiceContracts.IconInfo _iconInfo;
    public UpdateCategoryIconsOperation(string mapPath, Guid itemId, ServiceContracts.IconInfo iconInfo, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _itemId = itemId;
      _iconInfo = iconInfo;
    }

    public override string Name { get { return CategoryOperationsRes.OperationUpdateIcons; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateIconsNativeAsync(_mapPath, _itemId, _iconInfo, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateIconsNative(_mapPath, _itemId, _iconInfo);
      _progressor = null;
      return (base.ID != -1);
    }
  }
  internal sealed class AddDefaultCategoriesOperation : CategoryOperation
  {
    IndoorsGroup _group = null;
    int _layerId = -1;
    /// <summary>
    /// Passed to the manager along with the group, layer id and category, to be used there.
    /// </summary>
    bool _newGroup = false;
    public AddDefaultCategoriesOperation(string mapPath, IndoorsGroup group, int layerID, bool newGroup, IndoorsCategory category, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      // Both the group and the category are deep-copied, so the caller can keep editing its own
      // objects without changing what this operation adds.
      _group = IndoorsGroup.DeepCopy(ref group);
      _layerId = layerID;
      _indoorsCategory = IndoorsCategory.DeepCopy(ref category);
      _newGroup = newGroup;
    }

    public override string Name { get { return CategoryOperationsRes.OperationAddDefaultCategories; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().AddDefaultCategoriesNativeAsync(_mapPath, _group, _layerId, _newGroup, _indoorsCategory, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().AddDefaultCategoriesNative(_mapPath, _group, _layerId, _newGroup, _indoorsCategory);
      _progressor = null;
      return (base.ID != -1);
    }
  }

  internal sealed class AddCategoryOperation : CategoryOperation
  {
    Guid _groupId = Guid.Empty;
    public AddCategoryOperation(string mapPath, Guid groupId, IndoorsCategory category, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _groupId = groupId;
      // Only the category is deep-copied. The target group is named by its id alone.
      _indoorsCategory = IndoorsCategory.DeepCopy(ref category);
    }

    public override string Name { get { return CategoryOperationsRes.OperationAddCategory; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().AddCategoryNativeAsync(_mapPath, _groupId, _indoorsCategory, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().AddCategoryNative(_mapPath, _groupId, _indoorsCategory);
      _progressor = null;
      return (base.ID != -1);
    }
  }

  internal sealed class RemoveCategoriesOperation : CategoryOperation
  {
    List<Guid> _indoorsCategoryIds = new List<Guid>();
    public RemoveCategoriesOperation(string mapPath, List<Guid> categoryIds, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      // AddRange fills this operation's own list, so the caller may reuse or clear its list
      // afterward. A null list throws ArgumentNullException here.
      _indoorsCategoryIds.AddRange(categoryIds);
    }
    public override string Name { get { return CategoryOperationsRes.OperationRemoveCategories; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveCategoriesNativeAsync(_mapPath, _indoorsCategoryIds, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveCategoriesNative(_mapPath, _indoorsCategoryIds);
      _progressor = null;
      return (base.ID != -1);
    }
  }

  internal sealed class RemoveGroupsAndCategoriesOperation : CategoryOperation
  {
    List<Guid> _indoorsGroupIds = new List<Guid>();
    List<Guid> _indoorsCategoryIds = new List<Guid>();
    public RemoveGroupsAndCategoriesOperation(string mapPath, List<Guid> groupIds, List<Guid> categoryIds, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      // Both lists are copied into fresh lists, group ids first. If either argument is null, the
      // constructor throws before the operation exists.
      _indoorsGroupIds.AddRange(groupIds);
      _indoorsCategoryIds.AddRange(categoryIds);
    }
    public override string Name { get { return CategoryOperationsRes.OperationRemoveGroupsAndCategories; } }
    protected sealed override async Task DoAsync()
    {
      // One manager call removes the groups and categories together, and its single returned id
      // makes them one undo step.
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveGroupsAndCategoriesNativeAsync(_mapPath,_indoorsGroupIds, _indoorsCategoryIds, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().RemoveGroupsAndCategoriesNative(_mapPath, _indoorsGroupIds, _indoorsCategoryIds);
      _progressor = null;
      return (base.ID != -1);
    }
  }

  internal sealed class MoveCategoriesOperation : CategoryOperation
  {
    /// <summary>
    /// These lists are kept by reference, not copied, so the manager sees the caller's lists as
    /// they are when the operation runs.
    /// </summary>
    List<string> _indoorsCategoryIds = null;
    /// <summary>
    /// Carries the source group ids alongside the category ids, so the manager receives both the
    /// old and the new placement.
    /// </summary>
    List<string> _oldGroupIds = null;
    string _newGroupId = string.Empty;
    int _newIndex = -1;
    public MoveCategoriesOperation(string mapPath, List<string> categoryIds, List<string> oldGroupIds, string newGroupId, int newIndex, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _indoorsCategoryIds = categoryIds;
      _oldGroupIds = oldGroupIds;
      // The target group and index are passed to the manager unchanged.
      _newGroupId = newGroupId;
      _newIndex = newIndex;
    }
    public override string Name { get { return CategoryOperationsRes.OperationMoveCategories; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().MoveCategoriesNativeAsync(_mapPath, _indoorsCategoryIds, _oldGroupIds, _newGroupId, _newIndex, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().MoveCategoriesNative(_mapPath, _indoorsCategoryIds, _oldGroupIds, _newGroupId, _newIndex);
      _progressor = null;
      return (base.ID != -1);
    }
  }

  internal sealed class UpdateCategoryExpressionOperation : CategoryOperation
  {
    Guid _categoryId = Guid.Empty;
    string _expression = string.Empty;
    public UpdateCategoryExpressionOperation(string mapPath, Guid categoryId, string expression, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _categoryId = categoryId;
      // The expression is stored as given. An empty or null string goes to the manager as it is.
      _expression = expression;
    }

    public override string Name { get { return CategoryOperationsRes.OperationUpdateExpression; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateExpressionNativeAsync(_mapPath, _categoryId, _expression, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateExpressionNative(_mapPath, _categoryId, _expression);
      _progressor = null;
      return (base.ID != -1);
    }
  }
  internal sealed class UpdateCategoryFieldMappingsOperation : CategoryOperation
  {
    /// <summary>
    /// Held as received and handed to the manager whole on each run.
    /// </summary>
    ServiceContracts.IndoorsCategoryInfo _categoryInfo;
    Guid _categoryId = Guid.Empty;
    public UpdateCategoryFieldMappingsOperation(string mapPath, ServiceContracts.IndoorsCategoryInfo categoryInfo, Progressor progressor = null)
        : base(mapPath, progressor)
    {
      // Guid.Parse runs in the constructor. An id that is not a GUID string throws
      // FormatException, and a null id throws ArgumentNullException, both before the operation
      // exists.
      _categoryId = Guid.Parse(categoryInfo.id);
      _categoryInfo = categoryInfo;
    }

    public override string Name { get { return CategoryOperationsRes.OperationUpdateFieldMappings; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateFieldMappingsNativeAsync(_mapPath, _categoryInfo, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateFieldMappingsNative(_mapPath, _categoryInfo);
      _progressor = null;
      return (base.ID != -1);
    }
  }

  internal sealed class UpdateCategorySearchFieldsOperation : CategoryOperation
  {
    Guid _categoryId = Guid.Empty;
    List<string> _searchFields = new List<string>();
    public UpdateCategorySearchFieldsOperation(string mapPath, Guid categoryId, List<string> searchFields, Progressor progressor = null)
      : base(mapPath, progressor)
    {
      _categoryId = categoryId;
      // Copied into this operation's own list, so later changes to the caller's list do not reach
      // the manager. A null list throws ArgumentNullException.
      _searchFields.AddRange(searchFields);
    }

    public override string Name { get { return CategoryOperationsRes.OperationUpdateSearchFields; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateSearchFieldsNativeAsync(_mapPath, _categoryId, _searchFields, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateSearchFieldsNative(_mapPath, _categoryId, _searchFields);
      _progressor = null;
      return (base.ID != -1);
    }
  }
  internal sealed class UpdateCategorySuggestionTemplateOperation : CategoryOperation
  {
    Guid _categoryId = Guid.Empty;
    string _suggestionTemplate = string.Empty;
    public UpdateCategorySuggestionTemplateOperation(string mapPath, Guid categoryId, string suggestionTemplate, Progressor progressor = null)
           : base(mapPath, progressor)
    {
      _categoryId = categoryId;
      // The template string is stored as given and passed straight to the manager.
      _suggestionTemplate = suggestionTemplate;
    }

    public override string Name { get { return CategoryOperationsRes.OperationUpdateSuggestionTemplate; } }
    protected sealed override async Task DoAsync()
    {
      base.ID = await ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateSuggestionTemplateNativeAsync(_mapPath, _categoryId, _suggestionTemplate, _progressor);
      _progressor = null;
    }
    protected sealed override bool Do()
    {
      base.ID = ArcGIS.Desktop.Indoors.CategoryManager.GetCategoryManager().UpdateSuggestionTemplateNative(_mapPath, _categoryId, _suggestionTemplate);
      _progressor = null;
      // Returns false only for -1, the same failure check every other operation here uses.
      return (base.ID != -1);
    }
  }
}
