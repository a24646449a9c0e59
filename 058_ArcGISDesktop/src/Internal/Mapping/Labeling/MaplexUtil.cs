using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>
  /// The Maplex engine's placement properties that a new annotation feature class starts from.
  /// </summary>
  internal static class MaplexUtil
  {
    /// <summary>New Maplex general placement properties with their default values.</summary>
    internal static CIMMaplexGeneralPlacementProperties DefaultMaplexGeneralPlacementProperties() => new CIMMaplexGeneralPlacementProperties();
  }

  /// <summary>
  /// The standard engine's placement properties that a new annotation feature class starts from.
  /// </summary>
  internal static class StandardUtil
  {
    /// <summary>New standard general placement properties with their default values.</summary>
    internal static CIMStandardGeneralPlacementProperties DefaultStandardGeneralPlacementProperties() => new CIMStandardGeneralPlacementProperties();
  }
}
