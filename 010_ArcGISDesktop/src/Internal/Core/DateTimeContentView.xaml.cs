namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Popup fields, all held as strings.
  /// </summary>
  public struct InternalItemPopupInfo
  {
    // the DisplayType - ie Feature Service, Group Layer, Excel etc
    public string DisplayType;

    // Name of the item, this could be the office filename or a portal Title
    public string Name;

    // The Last modified date, this could be the office file date or a Portal Modified Time
    public string ModifiedTime;

    // The Portal owner name
    public string Owner;

    // The system path to the item.
    // - Office:      Local filename on users machine.
    // - Portal Item: Item Path eg "folder/item"
    public string Path;
  }
}
