namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  internal static partial class ImageResourceUtility
  {
    /// <summary>The key of an application image: prefix, category, base name and suffix (the size) joined, e.g. ("Turn", "Left", "16", "NetworkAnalyst") gives "NetworkAnalystTurnLeft16"; null parts count as empty.</summary>
    internal static string GetImageResourceKey(string category, string baseName, string suffix = "", string prefix = "")
    {
      return (prefix ?? string.Empty) + (category ?? string.Empty) + (baseName ?? string.Empty) + (suffix ?? string.Empty);
    }
  }
}
