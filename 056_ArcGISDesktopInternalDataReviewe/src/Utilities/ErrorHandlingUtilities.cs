using System;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.Utilities
{
  /// <summary>
  /// Tells the user of a failure of a reviewer command in the framework's message dialog; an
  /// exception is also written to the event log.
  /// </summary>
  internal static class ErrorHandlingUtilities
  {
    internal static void ShowError(string title, Exception ex)
    {
      ShowError(title, MessageType.Error, ex);
    }

    internal static void ShowError(string title, MessageType messageType, Exception ex)
    {
      Utilities.TraceException(ex);
      ShowError(title, ex?.Message, messageType);
    }

    internal static void ShowError(string title, string message, MessageType messageType = MessageType.Error)
    {
      new ErrorMessageDialog(title, message, messageType).ShowDialog();
    }
  }
}
