using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
  /// <summary>The task assistant's lookups of the project's layouts and toolboxes.</summary>
  internal static partial class TaskUtil
  {
    // The custom toolbox files whose tools a task names as toolbox\tool, whatever toolset holds them.
    private static readonly string[] CustomToolboxExtensions = { ".atbx", ".tbx", ".pyt" };

    internal static IEnumerable<LayoutProjectItem> GetAllLayoutProjectItems()
    {
      return Project.Current?.GetItems<LayoutProjectItem>() ?? Enumerable.Empty<LayoutProjectItem>();
    }

    /// <summary>The layout of the project's layout item with this path (read on the worker thread); null when none has it.</summary>
    internal static async Task<Layout> GetLayoutAsync(string path)
    {
      LayoutProjectItem item = GetAllLayoutProjectItems().FirstOrDefault(i => string.Equals(i.Path, path, StringComparison.OrdinalIgnoreCase));
      if (item == null)
        return null;
      return await QueuedTask.Run(() => item.GetLayout());
    }

    internal static IEnumerable<GeoprocessingProjectItem> GetProjectToolboxes()
    {
      return Project.Current?.GetItems<GeoprocessingProjectItem>();
    }

    /// <summary>
    /// Where a tool's path names its custom toolbox: the index of the toolbox file's extension and the
    /// extension's length, so the first index + length characters are the toolbox's path; (-1, 0) when
    /// the path holds no custom toolbox.
    /// </summary>
    internal static (int toolsetIndex, int toolIndex) GetCustomGPToolIndexOf(string path)
    {
      if (!string.IsNullOrEmpty(path))
      {
        foreach (string ext in CustomToolboxExtensions)
        {
          int index = path.LastIndexOf(ext + "\\", StringComparison.OrdinalIgnoreCase);
          if (index >= 0)
            return (index, ext.Length);
        }
      }
      return (-1, 0);
    }

    /// <summary>
    /// A tool item's type ID as a parameter type: "tool_model" gives "model", "tool_script" "script",
    /// "tool_function" "function"; every other geoprocessing item is "GP".
    /// </summary>
    internal static string TranslateGPTypeID(string typeID)
    {
      const string toolPrefix = "tool_";
      if (!string.IsNullOrEmpty(typeID) && typeID.StartsWith(toolPrefix, StringComparison.OrdinalIgnoreCase))
      {
        string type = typeID.Substring(toolPrefix.Length).ToLowerInvariant();
        if (type == "model" || type == "script" || type == "function")
          return type;
      }
      return "GP";
    }
  }

  /// <summary>
  /// The task assistant's own Safe extension: the editing and mapping parts each give one, and both are
  /// in scope in its files; this nearer one answers for them.
  /// </summary>
  internal static class TaskAssistantEnumerableExtensions
  {
    internal static IEnumerable<T> Safe<T>(this IEnumerable<T> items) => TaskUtil.Safe(items);
  }
}
