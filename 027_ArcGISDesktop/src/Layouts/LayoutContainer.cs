using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>The project's container of layouts (its key "Layout"): the layout project items of the project.</summary>
  public sealed class LayoutContainer : ProjectItemContainer<LayoutProjectItem>
  {
    internal const string ContainerType = "Layout";

    internal LayoutContainer() : base(ContainerType) { }

    /// <summary>Makes the layout item of the path and adds it to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is LayoutProjectItem layoutItem)
        Add(layoutItem);
      return item;
    }

    /// <summary>The layout item of the path as the item index knows it (else of the name and path given); it is not added.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue iiv = ItemInfoHelper.GetItemInfoValue(path) ?? new ItemInfoValue();
      if (iiv.name == null)
      {
        iiv.name = name;
        iiv.catalogPath = path;
      }
      var item = new LayoutProjectItem(iiv);
      ((IItemInternal)item).PropertiesXml = data;
      return item;
    }
  }
}
