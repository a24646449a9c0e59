using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Framework.Diagnostics
{
/// <summary>
/// This interface offers statistics on the framework's use and performance.  It provides information on start up time, 
/// memory footprint, dll loading, command button pressing, pane opens/closes, etc.
/// </summary>
public interface IFrameworkMetrics
{  
  // Machine/Process Stats
  TimeSpan StartupTime { get; }
  /// <summary>
  /// Time spent on licensing during startup.
  /// </summary>
  TimeSpan LicenseTime { get; }
  /// <summary>
  /// DLL counts taken at startup; the Local variants count a subset of those.
  /// </summary>
  int      StartupDLLCount { get; }
  int      StartupLocalDLLCount { get; }
  /// <summary>
  /// Memory in bytes, wide enough for large processes.
  /// </summary>
  Int64    StartupMemoryUsage { get; }
  int      StartupThreadCount { get; }
  int      CurrentDLLCount { get; }
  int      CurrentLocalDLLCount { get; }
  int      CurrentThreadCount { get; }
  Int64    CurrentMemoryUsage { get; }
  
  // CIM Stats
  /// <summary>
  /// How many times has ICSE::Get() been called on a background thread?
  /// </summary>
  uint     GetCIMReadCounter { get; }

  /// <summary>
  /// How many times has ICSE::Get() or ICSE::Set...() been called on a background thread?
  /// </summary>
  uint     GetCIMUpdateCounter { get; }

  /// <summary>
  /// How many times has ICSE::Get() been called on a background thread?
  /// </summary>
  uint     GetUICIMReadCounter { get; }

  /// <summary>
  /// How many times has ICSE::Get() or ICSE::Set...() been called on a background thread?
  /// </summary>
  uint     GetUICIMUpdateCounter { get; }
  
  // Task Stats.  All are in milliseconds.
  uint     TotalHungTime { get; }
  /// <summary>
  /// Task statistics, all in milliseconds as uint, so each wraps after about 49.7 days of
  /// accumulated time.
  /// </summary>
  uint     TotalTaskTime { get; }
  uint     TotalBlockedTime { get; }
  uint     TotalPaneConstructTime { get; }
  uint     TotalRequestCount { get; }
  uint     TotalRequestCancelCount { get; }
  
  // HTTP Request Stats
  uint HTTPRequestCount { get; }
  /// <summary>
  /// Counters for HTTP requests that were cancelled or timed out.
  /// </summary>
  uint HTTPRequestCancelCount { get; }
  uint HTTPRequestTimeoutCount { get; }
  /// <summary>
  /// Snapshot of requests still in flight when called.
  /// </summary>
  ActiveHTTPRequest[] GetActiveHTTPRequests();
  
  /// <summary>
  /// Gets the value of a specific named metric.  Used for Custom Diagnostic Panes.
  /// </summary>
  /// <param name="metricName">The name of the metric to look up.</param>
  /// <returns>The metric's value is returned.  If the metric does not exist, 0 is returned.</returns>
  Int64 ReadNamedMetric(string metricName);

  /// <summary>
  /// Writes the value to a specific named metric.  Used for Custom Diagnostic Panes.
  /// Created if none with that name exists.
  /// </summary>
  /// <param name="metricName">The name of the metric to look up.</param>
  /// <param name="value">The value to write.</param>
  void WriteNamedMetric(string metricName, Int64 value);

  /// <summary>
  /// Gets a list of all metrics created on a named metrics list.  Used for Custom Diagnostic Panes
  /// </summary>
  /// <returns>List of metric names.</returns>
  IList<string> GetNamedMetricNames();
}
}
