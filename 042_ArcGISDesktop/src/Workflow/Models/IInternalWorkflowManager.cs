using System;

namespace ArcGIS.Desktop.Workflow.Models
{
    /// <summary>
    /// A manager kept per workflow connection: the workflow module creates one of each type for a
    /// connection path, sets its Path, renames it with the connection and disposes it when the
    /// connection goes.
    /// </summary>
    internal interface IInternalWorkflowManager : IDisposable
    {
        string Path { get; set; }
    }
}
