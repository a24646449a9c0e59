namespace ArcGIS.Desktop.Sharing
{
  /// <summary>
  /// The kinds of style objects that an analyzer result's object info names (its types, beside its typeIDs): a
  /// sharing class is a class the map lacks, its typeID the path to add. No file gives the engine's number, so
  /// it is numbered in the program's range for new values.
  /// </summary>
  internal enum SharingStyleObjectTypes
  {
    SharingClassType = 740
  }
}
