/*
 * Wraps each edit to indoors categories as an undoable Operation: rename, icon update, adding
 * default categories or a single category, removal, moving, and updates to the expression, field
 * mappings, search fields and suggestion template. Each concrete class stores its arguments in the
 * constructor, and Do or DoAsync passes them with the map path to the matching call on the
 * CategoryManager singleton. The number that call returns becomes the operation ID. An ID of -1
 * makes Do return false and turns off CanUndo and CanRedo, while UndoAsync, RedoAsync and Dispose
 * hand the operation's _id back to the same manager.
 */
using System;
using System.Collections.Generic;
using ServiceContracts;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Shared base for every category edit. It holds the map path and progressor used by the
  /// forwarding calls and sends undo, redo and disposal to CategoryManager. Subclasses only supply
  /// Name and the Do and DoAsync bodies.
  /// </summary>
  internal abstract class CategoryOperation : Operation
  {
    /// <summary>
    /// Set on the first Dispose so the manager is asked to remove this operation only once, even if
    /// Dispose is called again.
    /// </summary>
    protected bool _disposed;
    /// <summary>
    /// Only AddDefaultCategoriesOperation and AddCategoryOperation assign this field; in the other
    /// subclasses it stays null.
    /// </summary>
    protected IndoorsCategory _indoorsCategory;
    protected string _mapPath;
    /// <summary>
    /// Never null after construction because the constructor substitutes Progressor.None. Do and
    /// DoAsync set it to null after their manager call returns.
    /// </summary>
    protected Progressor _progressor;

    /// <summary>
    /// Being private, this constructor cannot be chained from subclasses, so each one must go
    /// through the (mapPath, progressor) constructor.
    /// </summary>
    private CategoryOperation() { }

    public CategoryOperation(string mapPath, Progressor progressor)
    {
      _mapPath = mapPath;
      // Lets callers omit the progressor: a null argument becomes Progressor.None, so the first
      // DoAsync never forwards null.
      _progressor = progressor == null ? Progressor.None : progressor;
    }

    /// <summary>
    /// Runs the base Dispose first, then asks the manager once to drop its entry for _id.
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
    /// Undo is offered only when the manager returned an ID of 0 or more from Do or DoAsync. After
    /// a -1 result, both this and CanRedo are false.
    /// </summary>
    public override bool CanUndo => base.ID > -1;

    public override bool CanRedo => base.ID > -1;

    /// <summary>
    /// Category operations and GroupOperation both report this same resource string as their
    /// Category.
    /// </summary>
    public override string Category => CategoryOperationsRes.IndoorsCategories;

    /// <summary>
    /// Redo makes no local change; it returns the manager's task for redoing the edit recorded
    /// under _id.
    /// </summary>
    protected override Task RedoAsync()
    {
      return CategoryManager.GetCategoryManager().RedoOperation(_id);
    }

    /// <summary>
    /// Undo likewise returns the manager's task for _id, so every undo and redo goes through
    /// CategoryManager.
    /// </summary>
    protected override Task UndoAsync()
    {
      return CategoryManager.GetCategoryManager().UndoOperation(_id);
    }
  }

  #region Rename Category

  internal class RenameCategoryOperation : CategoryOperation
  {
    private Guid _itemId;
    private string _name;

    public RenameCategoryOperation(string mapPath, Guid itemId, string name, Progressor progressor = null) : base(mapPath, progressor)
    {
      _itemId = itemId;
      _name = name;
    }

    public override string Name => CategoryOperationsRes.OperationRenameCategory;

    protected override async Task DoAsync()
    {
      // The awaited manager result becomes the ID, so a -1 from the async path also leaves CanUndo
      // false. The progressor is then cleared because it is only needed for this first run.
      base.ID = await CategoryManager.GetCategoryManager().RenameCategoryNativeAsync(_mapPath, _itemId, _name, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      // The synchronous path calls the non-async manager method, which takes no progressor.
      base.ID = CategoryManager.GetCategoryManager().RenameCategoryNative(_mapPath, _itemId, _name);
      _progressor = null;
      // Success means any ID other than -1. For example, a returned 5 gives true and enables undo,
      // while -1 gives false and leaves undo disabled.
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Update category icons

  internal class UpdateCategoryIconsOperation : CategoryOperation
  {
    private Guid _itemId;
    private IconInfo _iconInfo;

    public UpdateCategoryIconsOperation(string mapPath, Guid itemId, IconInfo iconInfo, Progressor progressor = null) : base(mapPath, progressor)
    {
      _itemId = itemId;
      _iconInfo = iconInfo;
    }

    public override string Name => CategoryOperationsRes.OperationUpdateIcons;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().UpdateIconsNativeAsync(_mapPath, _itemId, _iconInfo, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().UpdateIconsNative(_mapPath, _itemId, _iconInfo);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion  

  #region Add default categories

  internal class AddDefaultCategoriesOperation : CategoryOperation
  {
    private IndoorsGroup _group;
    private int _layerId;
    private string _layerName;
    private bool _newGroup;

    /// <summary>
    /// The layer is identified by both its numeric ID and its name. newGroup is passed unchanged to
    /// the manager with the group and category.
    /// </summary>
    public AddDefaultCategoriesOperation(string mapPath, IndoorsGroup group, int layerID, string layerName, bool newGroup, IndoorsCategory category, Progressor progressor = null) : base(mapPath, progressor)
    {
      // Stores what DeepCopy returns for the group passed by ref, not the caller's variable
      // directly. The category is handled the same way below.
      _group = IndoorsGroup.DeepCopy(ref group);
      _layerId = layerID;
      _layerName = layerName;
      _indoorsCategory = IndoorsCategory.DeepCopy(ref category);
      _newGroup = newGroup;
    }

    public override string Name => CategoryOperationsRes.OperationAddDefaultCategories;

    protected override async Task DoAsync()
    {
      // The stored group, layer ID, layer name, newGroup flag and category are all forwarded
      // together in one manager call.
      base.ID = await CategoryManager.GetCategoryManager().AddDefaultCategoriesNativeAsync(_mapPath, _group, _layerId, _layerName, _newGroup, _indoorsCategory, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().AddDefaultCategoriesNative(_mapPath, _group, _layerId, _layerName, _newGroup, _indoorsCategory);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Add category

  internal class AddCategoryOperation : CategoryOperation
  {
    private Guid _groupId;

    public AddCategoryOperation(string mapPath, Guid groupId, IndoorsCategory category, Progressor progressor = null) : base(mapPath, progressor)
    {
      _groupId = groupId;
      // The new category is stored in the base class's _indoorsCategory field together with the ID
      // of the group it belongs to.
      _indoorsCategory = IndoorsCategory.DeepCopy(ref category);
    }

    public override string Name => CategoryOperationsRes.OperationAddCategory;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().AddCategoryNativeAsync(_mapPath, _groupId, _indoorsCategory, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().AddCategoryNative(_mapPath, _groupId, _indoorsCategory);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Remove categories

  internal class RemoveCategoriesOperation : CategoryOperation
  {
    /// <summary>
    /// A list owned by this operation. The constructor copies the caller's IDs into it, so later
    /// additions to or removals from the caller's list do not change what Do sends.
    /// </summary>
    private List<Guid> _indoorsCategoryIds = new List<Guid>();

    public RemoveCategoriesOperation(string mapPath, List<Guid> categoryIds, Progressor progressor = null) : base(mapPath, progressor)
    {
      // AddRange throws ArgumentNullException if categoryIds is null, so the operation cannot be
      // built without an ID list. An empty list is accepted and forwarded as is.
      _indoorsCategoryIds.AddRange(categoryIds);
    }

    public override string Name => CategoryOperationsRes.OperationRemoveCategories;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().RemoveCategoriesNativeAsync(_mapPath, _indoorsCategoryIds, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().RemoveCategoriesNative(_mapPath, _indoorsCategoryIds);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Remove groups and categories

  internal class RemoveGroupsAndCategoriesOperation : CategoryOperation
  {
    private List<Guid> _indoorsGroupIds = new List<Guid>();
    private List<Guid> _indoorsCategoryIds = new List<Guid>();

    public RemoveGroupsAndCategoriesOperation(string mapPath, List<Guid> groupIds, List<Guid> categoryIds, Progressor progressor = null) : base(mapPath, progressor)
    {
      // Group IDs and category IDs are copied into two separate owned lists and passed to a single
      // manager call.
      _indoorsGroupIds.AddRange(groupIds);
      _indoorsCategoryIds.AddRange(categoryIds);
    }

    public override string Name => CategoryOperationsRes.OperationRemoveGroupsAndCategories;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().RemoveGroupsAndCategoriesNativeAsync(_mapPath, _indoorsGroupIds, _indoorsCategoryIds, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().RemoveGroupsAndCategoriesNative(_mapPath, _indoorsGroupIds, _indoorsCategoryIds);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Move categories

  internal class MoveCategoriesOperation : CategoryOperation
  {
    /// <summary>
    /// Unlike the remove operations, the move operation keeps the caller's list objects themselves
    /// and uses string IDs rather than Guids.
    /// </summary>
    private List<string> _indoorsCategoryIds;
    private List<string> _oldGroupIds;
    private string _newGroupId;
    private int _newIndex;

    public MoveCategoriesOperation(string mapPath, List<string> categoryIds, List<string> oldGroupIds, string newGroupId, int newIndex, Progressor progressor = null) : base(mapPath, progressor)
    {
      // Stores references rather than copies, so changes the caller makes to these lists before Do
      // runs are what the manager receives.
      _indoorsCategoryIds = categoryIds;
      _oldGroupIds = oldGroupIds;
      _newGroupId = newGroupId;
      // The target position within newGroupId is forwarded unchanged. This class does no range
      // check.
      _newIndex = newIndex;
    }

    public override string Name => CategoryOperationsRes.OperationMoveCategories;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().MoveCategoriesNativeAsync(_mapPath, _indoorsCategoryIds, _oldGroupIds, _newGroupId, _newIndex, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().MoveCategoriesNative(_mapPath, _indoorsCategoryIds, _oldGroupIds, _newGroupId, _newIndex);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Update category expression

  internal class UpdateCategoryExpressionOperation : CategoryOperation
  {
    private Guid _categoryId = Guid.Empty;
    private string _expression = string.Empty;

    public UpdateCategoryExpressionOperation(string mapPath, Guid categoryId, string expression, Progressor progressor = null) : base(mapPath, progressor)
    {
      _categoryId = categoryId;
      _expression = expression;
    }

    public override string Name => CategoryOperationsRes.OperationUpdateExpression;

    protected override async Task DoAsync()
    {
      // The category ID and expression string go to the manager in the same call as the
      // progressor.
      base.ID = await CategoryManager.GetCategoryManager().UpdateExpressionNativeAsync(_mapPath, _categoryId, _expression, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().UpdateExpressionNative(_mapPath, _categoryId, _expression);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Update category field mappings

  internal class UpdateCategoryFieldMappingsOperation : CategoryOperation
  {
    private IndoorsCategoryInfo _categoryInfo;
    private Guid _categoryId = Guid.Empty;

    public UpdateCategoryFieldMappingsOperation(string mapPath, IndoorsCategoryInfo categoryInfo, Progressor progressor = null) : base(mapPath, progressor)
    {
      // Guid.Parse runs before anything else is stored. An id that is null or not in GUID form
      // makes the constructor throw, so no operation is created.
      _categoryId = Guid.Parse(categoryInfo.id);
      _categoryInfo = categoryInfo;
    }

    public override string Name => CategoryOperationsRes.OperationUpdateFieldMappings;

    protected override async Task DoAsync()
    {
      // Only the whole categoryInfo object is forwarded to the manager, not the parsed category
      // ID.
      base.ID = await CategoryManager.GetCategoryManager().UpdateFieldMappingsNativeAsync(_mapPath, _categoryInfo, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().UpdateFieldMappingsNative(_mapPath, _categoryInfo);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion

  #region Update category search fields

  internal class UpdateCategorySearchFieldsOperation : CategoryOperation
  {
    private Guid _categoryId = Guid.Empty;
    private List<string> _searchFields = new List<string>();

    public UpdateCategorySearchFieldsOperation(string mapPath, Guid categoryId, List<string> searchFields, Progressor progressor = null) : base(mapPath, progressor)
    {
      _categoryId = categoryId;
      // The search field names are copied into this operation's own list. A null searchFields
      // throws ArgumentNullException from AddRange.
      _searchFields.AddRange(searchFields);
    }

    public override string Name => CategoryOperationsRes.OperationUpdateSearchFields;

    protected override async Task DoAsync()
    {
      base.ID = await CategoryManager.GetCategoryManager().UpdateSearchFieldsNativeAsync(_mapPath, _categoryId, _searchFields, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().UpdateSearchFieldsNative(_mapPath, _categoryId, _searchFields);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion  

  #region Update category suggestion template

  internal class UpdateCategorySuggestionTemplateOperation : CategoryOperation
  {
    private Guid _categoryId = Guid.Empty;
    private string _suggestionTemplate = string.Empty;

    public UpdateCategorySuggestionTemplateOperation(string mapPath, Guid categoryId, string suggestionTemplate, Progressor progressor = null) : base(mapPath, progressor)
    {
      _categoryId = categoryId;
      _suggestionTemplate = suggestionTemplate;
    }

    public override string Name => CategoryOperationsRes.OperationUpdateSuggestionTemplate;

    protected override async Task DoAsync()
    {
      // The template string is forwarded exactly as passed to the constructor.
      base.ID = await CategoryManager.GetCategoryManager().UpdateSuggestionTemplateNativeAsync(_mapPath, _categoryId, _suggestionTemplate, _progressor);
      _progressor = null;
    }

    protected override bool Do()
    {
      base.ID = CategoryManager.GetCategoryManager().UpdateSuggestionTemplateNative(_mapPath, _categoryId, _suggestionTemplate);
      _progressor = null;
      return !(base.ID == -1);
    }
  }

  #endregion
}
