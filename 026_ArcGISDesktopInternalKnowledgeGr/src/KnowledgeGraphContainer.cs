using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The project's container of investigations (its key "KnowledgeGraph"), which the module walks
  /// to reach each investigation item of the project.
  /// </summary>
  public sealed class KnowledgeGraphContainer : ProjectItemContainer<KnowledgeGraphInvestigationProjectItem>
  {
    public KnowledgeGraphContainer() : base(KnowledgeGraphConstants.KnowledgeGraphContainerID) { }

    /// <summary>Makes the investigation item of the path and adds it to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      var item = (KnowledgeGraphInvestigationProjectItem)CreateItemPrototype(name, path, containerType, data);
      Add(item);
      return item;
    }

    /// <summary>The investigation item of the path as the item index knows it (else of the name and path given); it is not added.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue iiv = ItemInfoHelper.GetItemInfoValue(path) ?? new ItemInfoValue();
      if (iiv.name == null)
      {
        iiv.name = name;
        iiv.catalogPath = path;
      }
      var item = new KnowledgeGraphInvestigationProjectItem(iiv);
      ((IItemInternal)item).PropertiesXml = data;
      return item;
    }
  }
}
