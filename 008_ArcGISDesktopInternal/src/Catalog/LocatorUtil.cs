/*
 * Writes geocoding diagnostic lines to the framework event log. Output is gated once by a
 * /geoc_log command-line switch and again on each call by EventLog.IsEnabled.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
    public class LocatorUtil
  {
    public static bool _geocodeDiagnosticModeEnabled = false;
    static String m_header = "GC:#";

    static LocatorUtil()
    {
      // Read once when the class is first used, though the public field can still be changed at
      // run time.
      _geocodeDiagnosticModeEnabled = Environment.CommandLine.Contains("/geoc_log");
    }

    public static Object[] ToParams(params Object[] paramList)
    {
      return paramList;
    }

    /// <summary>
    /// Reads the extra arguments as name, value pairs, two at a time. For example, callIndex 3,
    /// funcName Geocode, then "count", 7 writes "GC:# Geocode_3 count=7".
    /// </summary>
    public static void LogMsg(int callIndex,[CallerMemberName] string funcName = "", params Object[] paramList)
    {
      if (!_geocodeDiagnosticModeEnabled)
      {
        return;
      }

      if (EventLog.IsEnabled)
      {
        StringBuilder line = new StringBuilder(m_header, 50);
        line.Append($" {funcName}_{callIndex}");

        //Add method paramaters and results
        for (int i = 0; i < paramList.Length; i++,i++)
        {
          line.Append(" " + paramList[i]?.ToString() + "=" + paramList[i + 1]?.ToString());
         }

        EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Debug, line.ToString(), true);
      }
    }
  }
}
