/*
 * Holds an immutable text, message type and code behind IGPMessage, defaulting to Error with code
 * -1. It also provides two static helpers: one focuses the active map view, and one receives tool
 * execution callbacks by event name.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

using System;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
  /// <summary>
  /// Geoprocessing message implementation used internally to associate
  /// a message with errors: the geoprocessing tool can return messages with its result based
  /// on the outcome parameter values it generated in the process.
  /// </summary>
  internal sealed class NATaskMessage : IGPMessage
  {
    private readonly string _text;
    private readonly GPMessageType _type;
    private readonly int _error_code;

    internal NATaskMessage(string text, GPMessageType type = GPMessageType.Error, int code = -1)
    {
      _text = text;
      _type = type;
      _error_code = code;
    }

    internal static void SetMapViewFocus()
    {
      // The active map view is cast to the internal view type, and ?. skips focusing when there is
      // none.
      var activeMapView = (Internal.Mapping.View)NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;

      activeMapView?.Focus();
    }

    internal static void LogGPExecuteToolCallback(string toolpath, string eventName, object eventValue)
    {
      const string codePattern = @"GPNATOOLEXECUTE({0})";

      string.Format(codePattern, string.IsNullOrEmpty(toolpath) ? "<toolpath>" : toolpath);

      // Unrecognized event names fall through the switch. Exceptions, such as a failed cast of a
      // non-bool interrupt value, are swallowed.
      try
      {
        switch (eventName)
        {
          case "OnMessage":
            IGPMessage gpMsg = eventValue as IGPMessage;
            var msgText = (eventValue as IGPMessage)?.Text;
            if (gpMsg != null
            && gpMsg.Type.ToString() != null) { }
            break;
          case "interrupt":
            bool cancel = (bool)eventValue;
            break;
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Explicit interface members, so these values are readable only through IGPMessage.
    /// </summary>
    int IGPMessage.ErrorCode { get { return _error_code; } }

    string IGPMessage.Text { get { return _text; } }

    GPMessageType IGPMessage.Type { get { return _type; } }
  }

}
