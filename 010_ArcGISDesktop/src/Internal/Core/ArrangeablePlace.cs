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
    /// Items go in at consecutive indexes starting at the given index, so the array keeps its order.
    /// </summary>
    internal void InsertChildren(int index, Item[] items)
    {
      foreach (Item item in items)
        this.InsertChild(index++, item); 
    }
  }
}
