namespace ArcGIS.Desktop.Editing
{
  /// <summary>How a row differs between two versions; the values are those the geodatabase gives.</summary>
  internal enum VersionDifferenceType
  {
    Insert = 0,
    DeleteNoChange = 1,
    UpdateNoChange = 2,
    UpdateUpdate = 3,
    UpdateDelete = 4,
    DeleteUpdate = 5,
  }
}
