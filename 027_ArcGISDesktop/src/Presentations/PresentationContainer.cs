using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>The project's container of presentations (its key "Presentation"): the presentation project items of the project.</summary>
  public sealed class PresentationContainer : ProjectItemContainer<PresentationProjectItem>
  {
    internal const string ContainerType = PresentationsModule.Constants.ProjectItemType;

    internal PresentationContainer() : base(ContainerType) { }

    /// <summary>The current project's container of presentations; null without a project.</summary>
    internal static PresentationContainer Current => Project.Current?.GetProjectItemContainer(ContainerType) as PresentationContainer;

    /// <summary>The presentation item of the path in the current project; null where it has none.</summary>
    internal static PresentationProjectItem FindProjectItemByPath(string path) => string.IsNullOrEmpty(path) ? null : Current?[path];

    /// <summary>Makes the presentation item of the path and adds it to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      Item item = CreateItemPrototype(name, path, containerType, data);
      if (item is PresentationProjectItem presentationItem)
        Add(presentationItem);
      return item;
    }

    /// <summary>The presentation item of the path as the item index knows it (else of the name and path given); it is not added.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue iiv = ItemInfoHelper.GetItemInfoValue(path) ?? new ItemInfoValue();
      if (iiv.name == null)
      {
        iiv.name = name;
        iiv.catalogPath = path;
      }
      var item = new PresentationProjectItem(iiv);
      ((IItemInternal)item).PropertiesXml = data;
      return item;
    }
  }
}
