namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class Bookmark
  {
    /// <summary>The bookmark's description, from its definition.</summary>
    public string Description => _definition?.Description;
  }
}
