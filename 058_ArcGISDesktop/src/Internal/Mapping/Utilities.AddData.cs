using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The extract locations module (its id as its configuration declares it), or null while it is not loaded.</summary>
    public static ArcGIS.Desktop.Internal.Core.IInternalExtractLocationsModule FindExtractLocationsModule() =>
      FrameworkApplication.FindModule("esri_extractlocations_module") as ArcGIS.Desktop.Internal.Core.IInternalExtractLocationsModule;
  }
}
