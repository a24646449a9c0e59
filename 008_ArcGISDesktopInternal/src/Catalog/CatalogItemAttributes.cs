using System;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>The group of the catalog's places that a root or category item stands in.</summary>
  internal enum CoreContainerCategory
  {
    Online
  }

  /// <summary>Marks a root item of the catalog's places: its type id, group, order and menus.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  internal class CatalogRootItemAttribute : Attribute
  {
    public CatalogRootItemAttribute(string typeID) => TypeID = typeID;

    public string TypeID { get; }
    public CoreContainerCategory Category { get; set; }
    public int Order { get; set; }
    public int MaxRecentCount { get; set; }
    public string BrowseContextMenu { get; set; }
    public string DragContextMenu { get; set; }
    public string AddItemContextMenu { get; set; }
  }

  /// <summary>Marks a category item of the catalog's places (by its name) in a group, in order.</summary>
  [AttributeUsage(AttributeTargets.Class)]
  internal class CatalogCategoryItemAttribute : Attribute
  {
    public CatalogCategoryItemAttribute(string name) => Name = name;

    public string Name { get; }
    public CoreContainerCategory Category { get; set; }
    public int Order { get; set; }
  }
}
