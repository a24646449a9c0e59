namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>An item that a gallery lists (the framework's gallery items and the parts' own kinds).
  /// No caller reads an item through it; it only lets lists hold items of several kinds.</summary>
  public interface IGalleryItem
  {
  }
}
