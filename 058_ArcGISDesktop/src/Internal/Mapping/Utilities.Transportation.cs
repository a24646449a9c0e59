using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The legend class's patch drawn for the color settings (its plain patch when it has none for them); null for no class.</summary>
    public static ImageSource QueryLegendPatchForColorSettings(LegendClass legendClass, ColorManagementSettings colorSettings) =>
      legendClass?.GetPatchForColorSettings(colorSettings);
  }
}
