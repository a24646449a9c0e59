/*
 * Builds an IGPResult from validation messages plus an optional geoprocessing result. Canceled,
 * failed and the error code are first derived from the combined message severity. When a result is
 * given, they are then overwritten with the result's own values. Error messages are the subset of
 * stored messages whose type counts as failed. Values and value types are copied from the result,
 * and environments, parameters and the return value throw NotSupportedException.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Helper class to wrap geoprocessing results from a NATaskItem instance.
  /// </summary>
  internal sealed class NATaskItemResult : IGPResult
  {
    private int _errorCode;
    /// <summary>
    /// Create this instance using result object from a geoprocessing
    /// tool invocation.
    /// </summary>
    internal NATaskItemResult(IGPResult gpResult, IEnumerable<IGPMessage> validateMessages, NAResultSeverityType minimumResultSeverity = NAResultSeverityType.None)
    {
      // Treat the geoprocessing invoke mechanism as the arbiter. If IsFailed is true,
      // then there exist elements of IGPResult.Messages that are "error" .
      var msgs = new List<IGPMessage>();

      if (validateMessages != null)
      {
        DebugOutputGPMessages("Validate", validateMessages);
        msgs.AddRange(validateMessages);
      }

      // ErrorMessages go only to the debug helper; the error subset is rebuilt from the merged
      // messages in Reset.
      if (gpResult is IGPResult result)
      {
        if (result.ErrorMessages != null)
        {
          DebugOutputGPMessages("Errors", result.ErrorMessages);
        }

        if (result.Messages != null)
        {
          DebugOutputGPMessages("General", result.Messages);
          msgs.AddRange(result.Messages);
        }
      }

      // Must run before copying values, because Reset clears _values and _valueTypes.
      Reset(msgs, minimumResultSeverity);

      // The tool's own flags and code replace the severity-derived ones set by Reset.
      if (gpResult != null)
      {
        _isCanceled = gpResult.IsCanceled;
        _isFailed = gpResult.IsFailed;
        _errorCode = gpResult.ErrorCode;
        if (gpResult.ValueTypes != null)
        {
          _valueTypes.AddRange(gpResult.ValueTypes);
        }
        if (gpResult.Values != null)
        {
          _values.AddRange(gpResult.Values);
        }
      }
    }

    internal NATaskItemResult(IEnumerable<IGPMessage> messages = null, NAResultSeverityType minimumResultSeverity = NAResultSeverityType.None)
    {
      Reset(messages, minimumResultSeverity);
    }

    /// <summary>
    /// Derives the three status fields from the combined severity of the messages, with
    /// minimumResultSeverity passed to the combining extension. It then replaces every stored list;
    /// null messages leave them empty.
    /// </summary>
    private void Reset(IEnumerable<IGPMessage> messages = null, NAResultSeverityType minimumResultSeverity = NAResultSeverityType.None)
    {
      var resultSeverityType = messages.CompositeResultSeverityType(minimumResultSeverity);
      _isCanceled = resultSeverityType.IsCanceled();
      _isFailed = resultSeverityType.IsFailed();
      _errorCode = resultSeverityType.ResultSeverityTypeToErrorCode();

      _messages.Clear();
      _errorMessages.Clear();
      _valueTypes.Clear();
      _values.Clear();

      // Materializing once means a lazy sequence is enumerated only once for both lists.
      var aMsgs = (messages != null) ? messages.ToArray() : null;
      aMsgs = aMsgs ?? new IGPMessage[] { };
      var aMsgsAny = aMsgs;
      _messages.AddRange(aMsgsAny);
      _errorMessages.AddRange(aMsgsAny.Where(msg => msg.Type.IsFailed()));
    }

    internal void DebugOutputGPMessages(string header, IEnumerable<IGPMessage> messages)
    {
      // Returns at once when no debugger is attached.
      if (!Debugger.IsAttached)
      {
        return;
      }

      var msgAny = (messages != null) ? messages.ToArray() : null;
      msgAny = msgAny ?? new IGPMessage[] { };

      foreach (var msg in msgAny)
      {
      }
    }

    int IGPResult.ErrorCode { get { return _errorCode; } }

    /// <summary>
    /// Counts only Warning messages, not errors.
    /// </summary>
    bool IGPResult.HasWarnings { get { if (_messages != null) { return _messages.Any(msg => msg.Type == GPMessageType.Warning); } return false; } }

    IEnumerable<IGPMessage> IGPResult.ErrorMessages { get { return _errorMessages; } }

    bool IGPResult.IsCanceled { get { return _isCanceled; } }

    bool IGPResult.IsFailed { get { return _isFailed; } }

    IEnumerable<IGPMessage> IGPResult.Messages { get { return _messages; } }

    IReadOnlyList<string> IGPResult.ValueTypes { get { return _valueTypes; } }

    IReadOnlyList<string> IGPResult.Values { get { return _values; } }

    IEnumerable<Tuple<string, string, string>> IGPResult.Environments => throw new NotSupportedException();

    IEnumerable<Tuple<string, string, string, bool>> IGPResult.Parameters => throw new NotSupportedException();

    string IGPResult.ReturnValue => throw new NotSupportedException();

    /// <summary>
    /// Initialized inline, so they exist before either constructor body calls Reset.
    /// </summary>
    private readonly List<string> _values = new List<string>();
    private readonly List<string> _valueTypes = new List<string>();
    private readonly List<IGPMessage> _errorMessages = new List<IGPMessage>();
    private readonly List<IGPMessage> _messages = new List<IGPMessage>();
    private bool _isFailed;
    private bool _isCanceled;
  }


}
