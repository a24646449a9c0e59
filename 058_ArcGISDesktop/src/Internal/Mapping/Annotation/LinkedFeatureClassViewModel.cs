/*
 * Pairs an item with an optional parent item and shows them as one slash-joined name.
 */
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  internal class LinkedFeatureClassViewModel
  {
    public Item Item { get; set; }
    public Item ParentItem { get; set; }

    public string Name
    {
      get
      {
        // With parent "P" and item "A" this gives "P/A"; a null item still yields "P/".
        if (ParentItem != null)
        {
          return string.Format("{0}/{1}", ParentItem?.Name, Item?.Name);
        }
        return Item?.Name;
      }
    }
  }
}
