using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>The editing entry points the task items call: what a map of the project holds.</summary>
  public static partial class EditingModuleInternal
  {
    /// <summary>
    /// The layers and the standalone tables of the current project's map at the URI, as pairs of
    /// URI and name (layers first, tables second), read on the worker thread by the engine's task service.
    /// </summary>
    public static Task<Tuple<IReadOnlyList<KeyValuePair<string, string>>, IReadOnlyList<KeyValuePair<string, string>>>> GetContentUrisFromMap(string mapUri) =>
      QueuedTask.Run(() =>
      {
        var taskService = ServiceManager.Find<ITaskService>() ?? throw new InvalidOperationException("The task service is not available.");
        taskService.GetContentUrisFromMap(Project.Current.GetID(), mapUri, out var layerUris, out var layerNames, out var tableUris, out var tableNames);
        return Tuple.Create(UriNamePairs(layerUris, layerNames), UriNamePairs(tableUris, tableNames));
      });

    // The engine gives the URIs and the names in two arrays that line up by index.
    private static IReadOnlyList<KeyValuePair<string, string>> UriNamePairs(string[] uris, string[] names) =>
      (uris ?? new string[0]).Select((uri, i) => new KeyValuePair<string, string>(uri, names != null && i < names.Length ? names[i] : string.Empty)).ToList();
  }
}
