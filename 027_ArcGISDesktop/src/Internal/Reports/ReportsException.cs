using System;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// The report service's errors as the reports throw them: a native error as the managed exception
  /// that its code maps to, any other as it came.
  /// </summary>
  internal static class ReportsException
  {
    internal static Exception Translate(Exception exc) => ArcGIS.Core.ExceptionTranslator.Translate(exc, hr => null);
  }
}
