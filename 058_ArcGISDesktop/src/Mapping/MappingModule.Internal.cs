using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The mapping module as the internal callers use it (null until the module is made).</summary>
    internal static IInternalMappingModule Internal => FrameworkApplication.FindModule(ModuleID) as IInternalMappingModule;
  }
}
