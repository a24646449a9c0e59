/*
 * Declares a project's logging: its log folder and display log path, writing categorized lines and
 * geoprocessing messages, deleting log files, and rolling the UI logger against a size threshold.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.Project.Interfaces
{
  internal interface ILoggingProject
  {
    void DeleteLogFiles();

    string ProcessingLogFolder { get; }

    string DisplayLogPath { get; }

    string Name { get; }

    void Log(object msg, ProjectWorkflowCategory lineSource, ProjectLogLevel level, MessageType messageType);

    void LogGpMessage(object msg, GPMessageType type = default);

    bool RollUiLoggerIfLargerThan(long ifLargerThan = 0L);
  }
}
