/*
 * Registers raster function history entries as project items of type "RFxHistory" for the
 * project's History tab. The container's CreateItem and CreateItemPrototype both build an item
 * description and pass it to the project item cache. RFxHistoryInfoItem reports the same type ID
 * back through GetInfo.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterProcessing
{
  internal class RFxHistoryInfoItem : Internal.Core.ProjectItem
  {
    public RFxHistoryInfoItem(ItemInfoValue iiv)
      : base(iiv)
    {
    }

    /// <summary>
    /// GetInfo returns the item's name and path with empty data, tagged with the container's type
    /// ID so it maps back to this container.
    /// </summary>
    public override ProjectItemInfo GetInfo()
    {
      ProjectItemInfo pItemInfo = new ProjectItemInfo()
      {
        Name = Name,
        Path = Path,
        Data = string.Empty,
        Type = RFxHistoryItemContainer.c_TypeID
      };
      return pItemInfo;
    }
  }

  /// <summary>
  /// To be used in the History Project tab
  /// </summary>
  internal class RFxHistoryItemContainer : ProjectItemContainer<RFxHistoryInfoItem>
  {
    /// <summary>
    /// This one constant is used as the container type, the item type in CreateItemPrototype and
    /// the type reported by GetInfo. Those three must match.
    /// </summary>
    internal const string c_TypeID = "RFxHistory";
    public RFxHistoryItemContainer()
      : base(c_TypeID)
    { }

    public override void Initialize()
    {
      base.Initialize();
    }

    public override void Dispose()
    {
      base.Dispose();
    }

    /// <summary>
    /// The name is used as both name and title. Items are marked as non-containers that appear only
    /// in browse dialogs, and are created through the shared cache.
    /// </summary>
    public override Item CreateItemPrototype(string name, string path, string containerType, string data)
    {
      ItemInfoValue iiv = new ItemInfoValue()
      {
        name = name,
        title = name,
        catalogPath = path,
        typeID = @"rfx_historyInfo",
        type = c_TypeID,
        typeKeywords = "rfx,history",
        tags = "functions,history,rft",
        isContainer = "FALSE",
        browseDialogOnly = "TRUE",
      };
      var pItem = ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);
      return pItem;
    }

    /// <summary>
    /// CreateItem delegates to CreateItemPrototype, so both calls produce identical cached items.
    /// </summary>
    public override Item CreateItem(string name, string path, string containerType, string data)
    {
      return CreateItemPrototype(name, path, containerType, data);
    }

    public override void Remove(string path)
    {
      base.Remove(path);
    }
  }
}
