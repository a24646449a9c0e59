using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Workflow.Client.Models;
using IGPHelper = ArcGIS.Desktop.Workflow.Client.Steps.IGPHelper;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
  /// <summary>
  /// Runs the step's geoprocessing tool with the step's parameter values (in their order): directly, or in the tool
  /// dialog prefilled with them, the result coming when the user's run ends (a dialog closed without a run, or a
  /// cancelled token, cancels the task).
  /// </summary>
  internal class GPHelper : IGPHelper
  {
    public Task<IGPResult> ExecuteTool(string toolPath, IEnumerable<NameValuePair> parameters, CancellationToken cancelToken) =>
      Geoprocessing.ExecuteToolAsync(toolPath, parameters.Select(p => p.Value), null, cancelToken);

    public Task<IGPResult> OpenToolDialog(string toolPath, IEnumerable<NameValuePair> parameters, CancellationToken cancelToken)
    {
      var result = new TaskCompletionSource<IGPResult>();
      cancelToken.Register(() => result.TrySetCanceled());
      Geoprocessing.OpenToolDialog(toolPath, parameters.Select(p => p.Value), null, false, (eventName, o) =>
      {
        if (eventName == "OnEndExecute")
          result.TrySetResult(o as IGPResult);
        else if (eventName == "OnClose")
          result.TrySetCanceled();
      });
      return result.Task;
    }

    /// <summary>A tool's output value as a job property takes it: dates in the invariant round-trip form, booleans in lower case, the rest as given.</summary>
    public string ConvertResult(string datatype, string value)
    {
      if (value == null)
        return null;
      switch (datatype)
      {
        case "GPDate":
          return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date) ? date.ToString("o", CultureInfo.InvariantCulture) : value;
        case "GPBoolean":
          return value.ToLowerInvariant();
        default:
          return value;
      }
    }
  }
}
