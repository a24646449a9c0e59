using System;
using System.Diagnostics;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Small helpers the editing code shares.</summary>
  internal static class EditUtil
  {
    /// <summary>
    /// Handles an exception that is caught so that a UI callback goes on: it is written to the
    /// trace listeners and not rethrown.
    /// </summary>
    internal static void BlindCatchHandler(Exception e)
    {
      Trace.TraceWarning("Editing: exception caught and not rethrown: {0}", e);
    }
  }
}
