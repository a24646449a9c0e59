using System;
using System.Globalization;
using System.IO;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.Logging
{
    /// <summary>
    /// Writes a session's messages, one a line with their time and type, to a log file in the
    /// session's logs folder; when the file reaches the size limit the next message starts a new file.
    /// </summary>
    internal class FileLogger : IFileLoggerSync
    {
        internal const string c_LogFileExtension = ".log";
        internal const string c_ClearLogsMarker = "---------- Logs cleared ----------";

        private readonly string _logFolder;
        private readonly string _sessionID;
        private readonly long _maxFileSize;
        private readonly object _lock = new object();
        private string _logFilePath;

        public FileLogger(string logFolder, string sessionID, long maxFileSize)
        {
            _logFolder = logFolder;
            _sessionID = sessionID;
            _maxFileSize = maxFileSize;
        }

        /// <summary>The file written to now; empty before the first message.</summary>
        internal string LogFilePath => _logFilePath ?? string.Empty;

        public void LogMessages(IGPMessage[] messages)
        {
            if (messages == null)
                return;
            foreach (var message in messages)
            {
                if (message != null)
                    LogMessage(message.Type, message.Text);
            }
        }

        public void LogMessage(GPMessageType msgType, string msgText)
        {
            WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, msgType, msgText));
        }

        public void AddClearLogsMarker() => WriteLine(c_ClearLogsMarker);

        private void WriteLine(string line)
        {
            if (string.IsNullOrEmpty(_logFolder))
                return;
            lock (_lock)
            {
                try
                {
                    if (_logFilePath == null || (_maxFileSize > 0 && File.Exists(_logFilePath) && new FileInfo(_logFilePath).Length >= _maxFileSize))
                        _logFilePath = NewLogFilePath();
                    File.AppendAllText(_logFilePath, line + Environment.NewLine);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        // <session>_<time>.log in the logs folder, with a counter where that name is taken.
        private string NewLogFilePath()
        {
            Directory.CreateDirectory(_logFolder);
            string baseName = string.Format(CultureInfo.InvariantCulture, "{0}_{1:yyyyMMdd_HHmmss}", string.IsNullOrEmpty(_sessionID) ? "Log" : _sessionID, DateTime.Now);
            string path = Path.Combine(_logFolder, baseName + c_LogFileExtension);
            for (int i = 1; File.Exists(path); i++)
                path = Path.Combine(_logFolder, string.Format(CultureInfo.InvariantCulture, "{0}_{1}{2}", baseName, i, c_LogFileExtension));
            return path;
        }
    }
}
