using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing.SAModels;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// The project's container of suitability model and comparison containers (.sam, .sac files); every item of
  /// the module is typed with its key, which the project finds the container by.
  /// </summary>
  public sealed class SAModelsContainer : ProjectItemContainer<SAModelsProjectItem>
  {
    internal const string ContainerKey = "SAModels";

    public SAModelsContainer() : base(ContainerKey) { }

    /// <summary>Makes the item of the path and adds it to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      var item = (SAModelsProjectItem)CreateItemPrototype(name, path, containerType, data);
      item._in_project = true;
      Add(item);
      return item;
    }

    /// <summary>The item of the path as the item index knows it (else of the name and path given); it is not added.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue iiv = ItemInfoHelper.GetItemInfoValue(path) ?? new ItemInfoValue();
      if (iiv.name == null)
      {
        iiv.name = name;
        iiv.catalogPath = path;
        iiv.typeID = string.Equals(System.IO.Path.GetExtension(path), CatalogSAM.ComparisonExtension, System.StringComparison.OrdinalIgnoreCase)
          ? CatalogSAM.ComparisonContainerId : CatalogSAM.ContainerId;
      }
      return new SAModelsProjectItem(iiv, true, path);
    }
  }
}
