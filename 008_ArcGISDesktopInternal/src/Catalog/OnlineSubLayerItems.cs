using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>A layer or table of a portal service, shown under the service's item.</summary>
  internal class OnlineSubLayerItem : PortalItem
  {
    public OnlineSubLayerItem(ItemInfoValue iiv, string layerID, string parentLayerID, ConfigurationKeywordType containerType)
      : base(iiv)
    {
      LayerID = layerID;
      ParentLayerID = parentLayerID;
      ContainerType = containerType;
    }

    /// <summary>The layer's id in its service.</summary>
    public string LayerID { get; }

    /// <summary>The id of the group or controller layer it stands in; empty for a top layer.</summary>
    public string ParentLayerID { get; }

    /// <summary>The controller dataset (utility network, parcel fabric, topology) the layer belongs to.</summary>
    internal ConfigurationKeywordType ContainerType { get; }
  }

  /// <summary>A group layer of a portal service: its sub layers are its children.</summary>
  internal class OnlineSubGroupLayerItem : OnlineSubLayerItem
  {
    public OnlineSubGroupLayerItem(ItemInfoValue iiv, string layerID, IEnumerable<int> subLayerIDs, string parentLayerID, ConfigurationKeywordType containerType)
      : base(iiv, layerID, parentLayerID, containerType)
    {
      SubLayerIDs = (subLayerIDs ?? Enumerable.Empty<int>()).Select(id => id.ToString()).ToList();
    }

    /// <summary>The ids of the group's sub layers, as the service lists them.</summary>
    public IReadOnlyList<string> SubLayerIDs { get; }

    /// <summary>Puts a sub layer under the group (once).</summary>
    public void AddSubLayerChild(Item child)
    {
      if (child != null && !GetChildren().Contains(child))
        ((IItemInternal)this).AddChild(child);
    }
  }

  /// <summary>A tool (task) of a portal geoprocessing service, shown under the service's item.</summary>
  internal class OnlineSubToolItem : PortalItem, IOnlineItem
  {
    private string _folderID;
    private string _owner;

    public OnlineSubToolItem(ItemInfoValue iiv) : base(iiv)
    {
    }

    string IOnlineItem.FolderID { get => _folderID ?? FolderID; set => _folderID = value; }
    string IOnlineItem.Owner { get => _owner ?? Owner; set => _owner = value; }
  }
}
