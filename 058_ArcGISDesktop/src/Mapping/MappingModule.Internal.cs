using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  internal sealed partial class MappingModule
  {
    /// <summary>The mapping module as the internal callers use it (null while the module made from the configuration does not implement the contract).</summary>
    internal static IInternalMappingModule Internal => FrameworkApplication.FindModule(ModuleID) as IInternalMappingModule;

    /// <summary>What the editing module offers other parts (null while it is not loaded).</summary>
    internal static IEditingExternal EditingExternal => FrameworkApplication.FindModule(Editor.EditingModuleID) as IEditingExternal;
  }
}
