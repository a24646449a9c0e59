using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Extensions
{
  /// <summary>
  /// The extension methods' way to the application's modules they hand work to.
  /// </summary>
  internal sealed class DesktopExtensionsModule
  {
    /// <summary>Gets the one instance.</summary>
    internal static DesktopExtensionsModule Current { get; } = new DesktopExtensionsModule();

    /// <summary>Gets the mapping module, or null until mapping is loaded.</summary>
    internal IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
  }
}
