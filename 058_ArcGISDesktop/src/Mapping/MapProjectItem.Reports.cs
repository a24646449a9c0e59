using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class MapProjectItem
  {
    /// <summary>
    /// An item of the name, catalog path and type that stands for no map of the project (the
    /// report wizard's "remove" entry in its map list is one with empty path and type).
    /// </summary>
    public static MapProjectItem CreateMapProjectItem(string name, string path, string typeID) =>
      new MapProjectItem(new ItemInfoValue { name = name, title = name, catalogPath = path, typeID = typeID });
  }
}
