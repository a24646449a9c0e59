namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>A choice of how billboarded 3D markers turn to the viewer, with its image (a path in this assembly).</summary>
  public class BillboardItem
  {
    public BillboardItem(string label, string imagePath)
    {
      Label = label;
      ImagePath = imagePath;
    }

    public string Label { get; }

    public string ImagePath { get; }
  }
}
