using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// One run of a task group's tool on one analysis layer (or for one layer to be made): its
  /// parameter values come from the group's parameter source, its result and finish time are kept
  /// for the messages window.
  /// </summary>
  internal sealed class NATaskItem
  {
    internal NATaskItem(NALayerIdentifier naLayerIdentifier, NATaskGroupDescriptor taskGroupDescriptor, IEnumerable<string> overrideParameterValues = null)
    {
      NALayerIdentifier = naLayerIdentifier;
      TaskGroupDescriptor = taskGroupDescriptor;
      OverrideParameterValues = overrideParameterValues;
    }

    internal NALayerIdentifier NALayerIdentifier { get; }

    internal NATaskGroupDescriptor TaskGroupDescriptor { get; }

    internal IEnumerable<string> OverrideParameterValues { get; }

    /// <summary>The messages the tool's validation reported for this item.</summary>
    internal IEnumerable<IGPMessage> ValidateMessages { get; set; }

    /// <summary>Null until the item has run.</summary>
    internal IGPResult Result { get; private set; }

    internal DateTime? UniversalTimeAtFinish { get; private set; }

    internal NAResultSeverityType ResultSeverityType => Result?.Messages.CompositeResultSeverityType(
      Result.IsCanceled ? NAResultSeverityType.Abort : Result.IsFailed ? NAResultSeverityType.Error : NAResultSeverityType.None) ?? NAResultSeverityType.None;

    internal string DisplayName => NALayerIdentifier?.QualifiedName ?? string.Empty;

    /// <summary>The task type's header and the layer's name, as the progressor shows the item.</summary>
    internal string Describe()
    {
      string header = TaskGroupDescriptor?.TaskType switch
      {
        NATaskType.Solve => NATaskItemsViewRes.AnalysisTaskType_SolveType_Header,
        NATaskType.MakeNewNALayer => string.Format(NATaskItemsViewRes.AnalysisTaskType_MakeNewNALayer_Header_Format_SolveTypeArg, NASolveTypeConverter.SolveTypeToLocalizedName(NALayerIdentifier.SolveType)),
        NATaskType.LoadLocations => NATaskItemsViewRes.AnalysisTaskType_LoadLocations_Header,
        _ => string.Empty
      };
      return string.IsNullOrEmpty(DisplayName) ? header : string.Format("{0}: '{1}'", header, DisplayName);
    }

    /// <summary>
    /// Gets the parameter values and, when they hold no error, runs the tool; either way the item
    /// then has a result and a finish time.
    /// </summary>
    internal async Task ExecuteAsync(GPToolExecuteEventHandler handler, CancellationToken? cancelToken, Progressor progressor)
    {
      var source = TaskGroupDescriptor?.ParameterValuesSource;
      if (source == null)
        Result = new NATaskItemResult();
      else
      {
        var (values, messages) = await source.GetParameterValuesAsTextAsync(NALayerIdentifier, OverrideParameterValues, true, progressor);
        if (messages.CompositeResultSeverityType(NAResultSeverityType.None).IsFailed())
          Result = new NATaskItemResult(messages);
        else
        {
          var flags = GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread;
          if (source.GeneratesNewDerivedOutputNALayer)
            flags |= GPExecuteToolFlags.AddOutputsToMap;
          var gpResult = await Geoprocessing.ExecuteToolAsync(source.GetToolPath(NALayerIdentifier.SolveType), values, null, cancelToken, handler, flags);
          Result = new NATaskItemResult(gpResult, (messages ?? []).Concat(ValidateMessages ?? []));
        }
      }
      UniversalTimeAtFinish = DateTime.UtcNow;
    }
  }

  /// <summary>The task items made so far, the latest one of each task type and layer.</summary>
  internal sealed class NATaskItems
  {
    private readonly Dictionary<(NATaskType, NALayerIdentifier), NATaskItem> _items = [];

    internal NATaskItem QueueTaskItem(NALayerIdentifier naLayerIdentifier, NATaskGroupDescriptor taskGroupDescriptor, IEnumerable<string> overrideParameterValues)
    {
      if (naLayerIdentifier == null || taskGroupDescriptor == null)
        return null;
      var item = new NATaskItem(naLayerIdentifier, taskGroupDescriptor, overrideParameterValues);
      lock (_items)
        _items[(taskGroupDescriptor.TaskType, naLayerIdentifier)] = item;
      return item;
    }

    /// <summary>The items of that task type for the layers, made (not run) where a layer has none.</summary>
    internal NATaskItem[] EnsureExists(NATaskType taskType, IEnumerable<NALayerIdentifier> naLayerIdentifiers)
    {
      lock (_items)
        return (naLayerIdentifiers ?? []).Where(nalid => nalid != null).Select(nalid =>
          _items.TryGetValue((taskType, nalid), out var item) ? item
            : _items[(taskType, nalid)] = new NATaskItem(nalid, new NATaskGroupDescriptor(taskType))).ToArray();
    }
  }

  internal static class NATaskItemExtensions
  {
    /// <summary>The worst severity of the items' results.</summary>
    internal static NAResultSeverityType CompositeResultSeverityType(this IEnumerable<NATaskItem> items)
      => (items ?? []).Aggregate(NAResultSeverityType.None, (severity, item) => NAEnumConverter.CompositeResultSeverityType(severity, item.ResultSeverityType));
  }
}
