using System.Resources;

namespace ArcGIS.Desktop.Internal.Mapping.LocalResources
{
  /// <summary>The texts of the map controls, from the resources beside this class.</summary>
  internal static class MapControlStrings
  {
    private static readonly ResourceManager _resources = new ResourceManager(typeof(MapControlStrings));

    public static string LabelMissingLayer => _resources.GetString(nameof(LabelMissingLayer));
  }
}
