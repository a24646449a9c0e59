/*
 * Declares a disposable logger that writes lines and exposes an integer log level.
 */
using System;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
    internal interface ILogger : IDisposable
    {
        void WriteLine(string line);

        Int32 LogLevel { get; }
    }
}
