/*
 * Wraps either a map layer or a project item under one display name and resolves the raster extent
 * behind it. Each constructor sets only one of Layer and Item; GetRasterExtent checks Layer first,
 * then Item, and returns null when neither yields a raster.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows.Controls;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Intelligence.Common.Controls;

public class LayerItem
{
  public LayerItem(Layer layer)
  {
    Layer = layer;
    Name = layer.Name;
  }
  public LayerItem(Item item)
  {
    Item = item;
    Name = item.Name;
  }

  public Item Item { get; }
  public Layer Layer { get; }
  public string Name { get; }
  public Envelope GetRasterExtent()
  {
    Interop.ThrowOnWrongThread();
    if (Layer is not null)
    {
      var handle = MappingModule.Current.RasterLayerService.GetRasterHandle(Project.Current.GetID(), Layer.Map.URI, Layer.URI);
      // A zero handle means no raster backs the layer, so there is no extent.
      if (handle == IntPtr.Zero)
        return null;
      using (var rasterWrapper = Interop.CreateWrapperOnDataHandle<Raster>(handle))
        return rasterWrapper?.GetExtent();
    }
    if (Item is not null)
    {
      using (var dataset = ItemFactory.Instance.GetDataset(Item))
        return dataset is RasterDataset rds ? rds.GetExtent() : null;
    }
    return null;
  }
}
