using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  internal class ArrangeablePlace : ItemPlace
  {
    internal ArrangeablePlace(ItemInfoValue iiv)
      : base(iiv)
    { }
      
    /// <summary>
    /// Every item goes in at the same index, so each new one lands before the one inserted just
    /// before it and the array ends up reversed.
    /// </summary>
    internal void InsertChildren(int index, Item[] items)
    {
      foreach (Item item in items)
        this.InsertChild(index, item); 
    }
  }
}
