using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Map
  {
    /// <summary>Adds the item's data to the map (insert index -1, as the add data commands give it); the layers are made on the worker thread.</summary>
    internal void Add(Item item) =>
      _ = ((IInternalMap)this).AddItemInfosAsync(new[] { ((IItemInternal)item).ItemInfoValue }, -1);
  }
}
