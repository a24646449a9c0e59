/*
 * Holds a name and a file count, both kept as text and set by column position: 0 sets Name, 1 sets
 * FileCount, and any other position is ignored.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
  internal class StatsNameFileCountItem 
  {
    public string Name { get; set; }

    public string FileCount { get; set; }

    private static readonly int _propsCount = 2; 

    public void SetPropsFromIndex(int index, string value)
    {
      if (index < 0 || index >= _propsCount)
        return;
      switch (index)
      {
        case 0:
          Name = value;
          break;
        case 1:
          FileCount = value;
          break;
      }
    }
  }
}
