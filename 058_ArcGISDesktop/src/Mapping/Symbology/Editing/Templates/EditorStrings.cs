using System.Resources;

namespace ArcGIS.Desktop.Mapping.Symbology.Editing.Templates
{
  /// <summary>The texts of the color ramp editors, from the resources beside this class.</summary>
  internal static class EditorStrings
  {
    private static readonly ResourceManager _resources = new ResourceManager(typeof(EditorStrings));

    public static string ColorRamps => _resources.GetString(nameof(ColorRamps));

    public static string Type => _resources.GetString(nameof(Type));
  }
}
