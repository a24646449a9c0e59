/*
 * Builds a serializable record of a catalog item's name, path and a type tag. The tag comes from
 * the first matching substring in the item's type text. The static factory only wraps the
 * constructor.
 */
using System;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  [Serializable()]
  internal class ClipboardProjectItemView
  {
    public string ItemName { get; set; }
    public string ItemPath { get; set; }
    public string ItemType { get; set; }

    public ClipboardProjectItemView(Item item)
    {
      this.ItemName = item.Name;
      this.ItemPath = item.Path;
      // The tag stays empty when no substring below matches. Checks run in order and the first
      // match wins, so a type text containing both "Feature Dataset" and "Feature Class" gets
      // "FeatureDataset". A type text such as "File Geodatabase Table" yields "Table".
      string type = "";
      if (item.Type.Contains("Feature Dataset"))
      {
        type = "FeatureDataset";
      }
      else if (item.Type.Contains("Feature Class"))
      {
        type = "FeatureClass";
      }
      else if (item.Type.Contains("Table"))
      {
        type = "Table";
      }
      else if (item.Type.Contains("Relationship"))
      {
        type = "RelationshipClass";
      }
      else if(item.Type.Contains("Raster Dataset"))
      {
        type = "RasterDataset";
      }
      else if (item.Type.Contains("Mosaic Dataset"))
      {
        type = "MosaicDataset";
      }
      else if (item.Type.Contains("Trajectory Dataset"))
      {
        type = "TrajectoryDataset";
      }
      this.ItemType = type;
    }

    /// <summary>
    /// Gives the same result as calling the constructor, in a form usable as a method group, for
    /// example in a LINQ Select.
    /// </summary>
    public static ClipboardProjectItemView ToClipboardProjectItemView(Item item)
    {
      return new ClipboardProjectItemView(item);
    }
  }
}
