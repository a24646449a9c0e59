using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The project's container of the geoprocessing history (its key "GPHistory"): an item for each tool run, made from the
  /// run's record that the project keeps. The core makes it from the configuration's project containers.
  /// </summary>
  internal sealed class HistoryContainer : ProjectItemContainer<HistoryProjectItem>
  {
    internal const string ContainerKey = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.HistoryContainerKey;

    public HistoryContainer() : base(ContainerKey) { }

    /// <summary>The run's item made from its record and added to the container.</summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      var item = CreateItemPrototype(name, path, containerType, data) as HistoryProjectItem;
      if (item != null)
        Add(item);
      return item;
    }

    /// <summary>The run's item made from its record; a record that can't be read makes an item marked failed.</summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      return new HistoryProjectItem(name, path, containerType, toolHistoryData.FromString(data));
    }
  }
}
