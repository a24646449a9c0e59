using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The modules a project starts when it opens: their ids, one a line, kept in the project's
  /// module settings under the core module's id.
  /// </summary>
  public sealed partial class CoreModule
  {
    private const string AutoStartModulesSettingsName = "esri_core_module";

    internal static async Task AddAutoStartModule(Project project, string moduleID)
    {
      var ids = await ReadAutoStartModulesAsync(project);
      if (ids.Contains(moduleID, StringComparer.OrdinalIgnoreCase))
        return;
      ids.Add(moduleID);
      await WriteAutoStartModulesAsync(project, ids);
    }

    internal static async Task RemoveAutoStartModule(Project project, string moduleID)
    {
      var ids = await ReadAutoStartModulesAsync(project);
      if (ids.RemoveAll(id => string.Equals(id, moduleID, StringComparison.OrdinalIgnoreCase)) > 0)
        await WriteAutoStartModulesAsync(project, ids);
    }

    internal static async Task<bool> TestAutoStartModule(Project project, string moduleID) =>
      (await ReadAutoStartModulesAsync(project)).Contains(moduleID, StringComparer.OrdinalIgnoreCase);

    /// <summary>Starts the project's auto-start modules (the framework creates each the first time it is asked for).</summary>
    private static async Task StartAutoStartModulesAsync(Project project)
    {
      foreach (var id in await ReadAutoStartModulesAsync(project))
        FrameworkApplication.FindModule(id);
    }

    private static async Task<List<string>> ReadAutoStartModulesAsync(Project project)
    {
      string text = await GetModuleSettingsAsync(project.ID, AutoStartModulesSettingsName);
      return (text ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    private static Task WriteAutoStartModulesAsync(Project project, List<string> ids) =>
      ids.Count == 0
        ? RemoveModuleSettingsAsync(project.ID, AutoStartModulesSettingsName)
        : PutModuleSettingsAsync(project.ID, AutoStartModulesSettingsName, string.Join("\n", ids));
  }
}
