using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.GeoProcessing {
  public static partial class SearchTools {
    internal sealed partial class cache_item {
      public ToolInfo get_tool() {
        return _t;
      }
    }

    /// <summary>
    /// The search's tools by their ids, first tool kept where two share one. The system tools are read once; the
    /// tables with the project's tools are made again after the project's toolboxes change. The model builder's
    /// own tools (the "mb" toolbox) are in only where asked for. Every table shares the system tools' items, so
    /// the embeddings given to them are seen by all.
    /// </summary>
    internal static Dictionary<string, cache_item> get_cache(bool with_project, bool with_model_tools) {
      lock(locks) {
        ref var cache = ref (with_project ? ref (with_model_tools ? ref _cacheMB : ref _cache)
                                          : ref (with_model_tools ? ref _cacheSystemMB : ref _cacheSystem));
        if(cache is not null)
          return cache;
        if(_cacheSystemMB is null)
          _cacheSystemMB = make_cache(load_tools(ToolboxUtil.system_toolboxes));
        if(_cacheSystem is null)
          _cacheSystem = _cacheSystemMB.Where(it => it.Value.get_tool().toolboxalias != "mb").ToDictionary(it => it.Key, it => it.Value);
        if(with_project) {
          var project = GeoprocessingModule.GetProjectContainer(false)?.Cast<GeoprocessingProjectItem>().Select(it => it.Path).ToArray() ?? [];
          var tools = new Dictionary<string, cache_item>(with_model_tools ? _cacheSystemMB : _cacheSystem);
          foreach(var it in make_cache(load_tools(project)))
            tools.TryAdd(it.Key, it.Value);
          cache = tools;
        }
        return cache;
      }
    }

    private static IEnumerable<ToolInfo> load_tools(IEnumerable<string> toolboxes) {
      var loaded = toolboxes.SelectMany(path => {
        try {
          return ToolboxUtil.loadToolbox(path);
        } catch {
          return Array.Empty<ToolInfoViewModel>();
        }
      }).ToArray();
      return ToolboxUtil.toflat(loaded).Where(it => it.IsExecutable);
    }

    private static Dictionary<string, cache_item> make_cache(IEnumerable<ToolInfo> tools) {
      var cache = new Dictionary<string, cache_item>();
      foreach(var tool in tools) {
        var ti = tool;
        cache.TryAdd(ti.ItemID, new cache_item(in setup_tool_icon(ref ti)));
      }
      return cache;
    }

    /// <summary>
    /// The tool of the id, its call name ("alias.name") or its path, among the system and project tools (the
    /// model builder's own tools too); null where none is.
    /// </summary>
    internal static ToolInfo getToolInfo(string id) {
      if(string.IsNullOrEmpty(id))
        return null;
      var all = get_cache(true, true);
      if(all.TryGetValue(id, out var item))
        return item.get_tool();
      return all.Values.Select(it => it.get_tool()).FirstOrDefault(it =>
        string.Equals(it.getExecutePathShort(true), id, StringComparison.OrdinalIgnoreCase)
        || string.Equals(it.GetPhysicalPath(), id, StringComparison.OrdinalIgnoreCase));
    }
  }
}
