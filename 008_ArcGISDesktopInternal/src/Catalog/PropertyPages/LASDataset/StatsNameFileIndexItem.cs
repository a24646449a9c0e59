/*
 * Holds a name and file index pair that callers fill one field at a time by position, parsing the
 * text into the index.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
  internal class StatsNameFileIndexItem
  {
    private static readonly int _propsCount = 2; // Always the same: Name & FileIndex

    #region Properties

    public string Name { get; set; }

    public long FileIndex { get; set; }

    #endregion Properties

    public void SetPropsFromIndex(int index, string value)
    {
      // Positions other than 0 and 1 are silently ignored.
      if (index < 0 || index >= _propsCount) { return; }

      switch (index)
      {
        case 0:
          Name = value;
          break;

        case 1:
          // Text that is not a valid 64-bit integer throws.
          FileIndex = long.Parse(value);
          break;
      }
    }
  }
}
