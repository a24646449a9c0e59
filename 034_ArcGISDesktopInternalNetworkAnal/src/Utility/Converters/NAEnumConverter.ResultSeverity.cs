using System.Collections.Generic;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
  internal static partial class NAEnumConverter
  {
    #region Result severity

    /// <summary>Abort is abort; error, empty and geodatabase error are errors; a warning warns; the rest succeed.</summary>
    internal static NAResultSeverityType MessageTypeToResultSeverityType(GPMessageType messageType) =>
      messageType >= GPMessageType.Abort ? NAResultSeverityType.Abort
      : messageType >= GPMessageType.Error ? NAResultSeverityType.Error
      : messageType >= GPMessageType.Warning ? NAResultSeverityType.Warning
      : NAResultSeverityType.Success;

    /// <summary>The worse of the two (None, Success, Warning, Error, Abort in rising order).</summary>
    internal static NAResultSeverityType CompositeResultSeverityType(NAResultSeverityType a, NAResultSeverityType b) => a > b ? a : b;

    /// <summary>The worst of the messages' severities, at least the minimum; no messages give the minimum.</summary>
    internal static NAResultSeverityType CompositeResultSeverityType(this IEnumerable<IGPMessage> messages, NAResultSeverityType minimum)
    {
      var result = minimum;
      foreach (var message in messages ?? [])
        result = CompositeResultSeverityType(result, MessageTypeToResultSeverityType(message.Type));
      return result;
    }

    internal static bool IsCanceled(this NAResultSeverityType severity) => severity == NAResultSeverityType.Abort;

    /// <summary>Errors and aborts fail (a canceled result is failed too).</summary>
    internal static bool IsFailed(this NAResultSeverityType severity) => severity >= NAResultSeverityType.Error;

    internal static bool IsFailed(this GPMessageType messageType) => MessageTypeToResultSeverityType(messageType).IsFailed();

    /// <summary>0 is success, as for a geoprocessing result; a failed one gives 1.</summary>
    internal static int ResultSeverityTypeToErrorCode(this NAResultSeverityType severity) => severity.IsFailed() ? 1 : 0;

    #endregion

    /// <summary>The task type's localized name as the task messages head it.</summary>
    internal static string TaskTypeToString(NATaskType taskType) => taskType switch
    {
      NATaskType.Solve => LocalResources.NATaskItemsViewRes.AnalysisTaskType_SolveType_Header,
      NATaskType.MakeNewNALayer => LocalResources.NATaskItemsViewRes.AnalysisTaskType_MakeNewNALayer_Header,
      NATaskType.LoadLocations => LocalResources.NATaskItemsViewRes.AnalysisTaskType_LoadLocations_Header,
      _ => LocalResources.NATaskItemsViewRes.AnalysisTaskType_Undefined
    };

    internal static GPMessageBoxStyle ResultSeverityTypeToGPMessageBoxStyle(NAResultSeverityType severity)
      => severity.IsFailed() ? GPMessageBoxStyle.Error : severity == NAResultSeverityType.Warning ? GPMessageBoxStyle.Warning : GPMessageBoxStyle.Default;
  }
}
