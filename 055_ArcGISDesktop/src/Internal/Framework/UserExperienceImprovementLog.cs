using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The user experience improvement log: the application's usage events, which the engine's log
  /// keeps while the user takes part in the program (declarations of the native log).
  /// </summary>
  public static class UserExperienceImprovementLog
  {
    [DllImport("DADFLib.dll", CharSet = CharSet.Unicode, EntryPoint = "EUEI_BeginLogging")]
    private static extern void BeginLoggingNative(string session);

    [DllImport("DADFLib.dll", EntryPoint = "EUEI_EndLogging")]
    private static extern void EndLoggingNative();

    [DllImport("DADFLib.dll", EntryPoint = "EUEI_SendReport")]
    private static extern void SendReportNative();

    [DllImport("DADFLib.dll", EntryPoint = "EUEI_IsLoggingEnabled")]
    [return: MarshalAs(UnmanagedType.U1)]
    private static extern bool IsLoggingEnabledNative();

    [DllImport("DADFLib.dll", CharSet = CharSet.Unicode, EntryPoint = "EUEI_Log")]
    private static extern void LogNative(int eventType, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] values);

    /// <summary>Starts the session's log (the session's name; empty for the application's).</summary>
    public static void BeginLogging(string session) => BeginLoggingNative(session ?? string.Empty);

    public static void EndLogging() => EndLoggingNative();

    /// <summary>Hands the finished log on for sending.</summary>
    public static void SendReport() => SendReportNative();

    /// <summary>True while the user takes part (the log keeps events).</summary>
    public static bool EUEIIsLoggingEnabled() => IsLoggingEnabledNative();

    /// <summary>Logs an event with its values, when the user takes part.</summary>
    public static void Log(UserExperienceEventType eventType, params string[] values)
    {
      if (EUEIIsLoggingEnabled())
        LogNative((int)eventType, values ?? new string[0]);
    }

    /// <summary>Logs an event with its two values (what and which), when the user takes part.</summary>
    public static void EUEILog3(UserExperienceEventType eventType, string value1, string value2) => Log(eventType, value1, value2);
  }
}
