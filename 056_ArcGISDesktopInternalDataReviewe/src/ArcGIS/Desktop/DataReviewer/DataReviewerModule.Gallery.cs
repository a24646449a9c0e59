using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;

namespace ArcGIS.Desktop.DataReviewer
{
  /// <summary>
  /// What the validation results gallery (ValidationResultsItemViewModel and its items) reads from the module: the gallery's
  /// view model, which registers itself here, the native cancel of one execution by its handle or of all, and the log file
  /// the finished runs are written to.
  /// </summary>
  internal sealed partial class DataReviewerModule
  {
    private static string _ruleExecutionLogFilePath;

    internal ValidationResultsItemViewModel customControlViewModel { get; set; }

    /// <summary>One log file a session, made on first use (RuleExecutionLogUtilities creates its folder).</summary>
    internal static string RuleExecutionLogFilePath => _ruleExecutionLogFilePath ??= RuleExecutionLogUtilities.CreateNewLogFilePath();

    internal Task<bool> CancelNativeExecution(string executionId, IntPtr handle) =>
      QueuedTask.Run(() => ReviewerRunDataCheckAttributeRuleService.Cancel(handle));

    internal bool CancelAllExecutions()
    {
      ReviewerRunDataCheckAttributeRuleService.CancelAll();
      return true;
    }
  }
}
