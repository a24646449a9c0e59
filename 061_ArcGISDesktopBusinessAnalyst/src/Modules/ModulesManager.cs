using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.Modules
{
  /// <summary>
  /// Simple class for getting access to the ArcGIS modules.
  /// </summary>
  internal static class ModulesManager
  {
    /// <summary>
    /// Tries to locate the module using its name and casts it into
    /// the specified (T) type.
    /// </summary>
    /// <typeparam name="T">Module type.</typeparam>
    /// <param name="moduleId">Module ID/Name.</param>
    /// <returns>Cast module.</returns>
    private static T FindModule<T>(string moduleId) where T : class
    {
      // Gives null when no module has this ID or the module is not a T, so callers must handle
      // null.
      return FrameworkApplication.FindModule(moduleId) as T;
    }

    /// <summary>
    /// Returns the ArcGIS Pro core mapping module.
    /// </summary>
    public static IInternalMappingModule MapModule
    {
      // The module is looked up on every access and nothing is cached. The ID must match the
      // host's module ID exactly.
      get { return FindModule<IInternalMappingModule>("esri_mapping"); }
    }

    /// <summary>
    /// Returns the ArcGIS Pro core module.
    /// </summary>
    public static IInternalCoreModule CoreModule
    {
      get { return FindModule<IInternalCoreModule>("esri_core_module"); }
    }

    /// <summary>
    /// Returns the core Business Analyst Module.
    /// </summary>
    public static BusinessAnalystModule BusinessAnalystModule
    {
      // This can be null if the module is not loaded.
      get { return FindModule<BusinessAnalystModule>("esri_businessAnalyst_Module"); }
    }
  }
}
