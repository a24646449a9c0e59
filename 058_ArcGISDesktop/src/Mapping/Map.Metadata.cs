using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The map's metadata, kept by the project's item index under the map's URI and the item type of
  /// its kind of map, and the properties the map offers an Arcade expression.
  /// </summary>
  public sealed partial class Map : IMetadataInfo, ArcGIS.Core.Internal.Arcade.IArcadeEvaluatorObject
  {
    /// <summary>The item type of the map's project item (a map, a scene, a basemap).</summary>
    private string ItemTypeID
    {
      get
      {
        switch (MapType)
        {
          case MapType.Scene:
            return "cim_map_scene";
          case MapType.Basemap:
            return "cim_map_basemap";
          default:
            return "cim_map_map";
        }
      }
    }

    /// <summary>The map's metadata in XML.</summary>
    public string GetMetadata()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ServiceManager.Find<IItemInfoService>().GetMetadata(Project.Current.GetID(), URI, ItemTypeID).xml;
    }

    /// <summary>Replaces the map's metadata; the XML must be well formed and the metadata editable.</summary>
    public void SetMetadata(string metadataXml)
    {
      if (!GetCanEditMetadata())
        throw new InvalidOperationException("Metadata cannot be edited");
      new XmlDocument().LoadXml(metadataXml);
      ServiceManager.Find<IItemInfoService>().PutMetadata(Project.Current.GetID(), URI, ItemTypeID, string.Empty, metadataXml);
    }

    /// <summary>Whether the map's metadata can be edited.</summary>
    public bool GetCanEditMetadata()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ItemInfoHelper.GetCanEditMetadata(new ItemInfoValue { typeID = ItemTypeID, catalogPath = URI });
    }

    /// <summary>The map's name and URI, by the names an Arcade expression reads them.</summary>
    Dictionary<string, object> ArcGIS.Core.Internal.Arcade.IArcadeEvaluatorObject.ArcadeProperties =>
      new Dictionary<string, object> { { "name", Name }, { "uri", URI } };
  }
}
